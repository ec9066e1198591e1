// Stands in for the key adapter PRIDEVIOAdapt.Driver.UKEY.LorvoTo (reads the certificate of the
// inserted USB key) over the soft key (stubs/SoftKey): only the member plug-in CA.NORLERIA.NorveLio calls.
using System.Linq;
using Newtonsoft.Json;
using SoftKey;

namespace PRIDEVIOAdapt.Driver.UKEY
{
    public class LorvoTo
    {
        /// <summary>
        /// JSON {"Code","Message","Result"}: Code "0" with Result "DN||serial||from&amp;to" (serial in hex,
        /// dates yyyy-MM-dd HH:mm:ss local time) for the key's first certificate; Code "3" and no
        /// Result when the key is pulled.
        /// </summary>
        public string GetCertDn()
        {
            KeyCert key = SoftKeyStore.Certificates().FirstOrDefault();
            if (key == null)
                return JsonConvert.SerializeObject(new { Code = "3", Message = "无相应证书", Result = (string)null });
            var cert = key.Certificate;
            string result = cert.SubjectDN + "||" + cert.SerialNumber.ToString(16).ToUpperInvariant() + "||"
                + cert.NotBefore.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss") + "&" + cert.NotAfter.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss");
            return JsonConvert.SerializeObject(new { Code = "0", Message = "", Result = result });
        }
    }
}
