// Stands in for CFCA's CryptoKit client control CryptoKitLib.CryptoAgentClass (a USB certificate key)
// over the soft key (stubs/SoftKey): only the members plug-in CA.NORLERIA calls. Certificates are selected
// by subject/issuer DN text (contained in the DN) and serial number (hex), "" matching any; the soft
// key's certificate serves for signing and encryption. Signatures are Base64 PKCS#7, message
// envelopes Base64 CMS enveloped data, file envelopes DER. Failures throw, as the control does.
using System;
using System.IO;
using System.Linq;
using System.Text;
using Org.BouncyCastle.Asn1.X509;
using SoftKey;

namespace CryptoKitLib
{
    public class CryptoAgentClass
    {
        private KeyCert _signCert;
        private KeyCert _encCert;

        /// <summary>
        /// Selects the signing certificate; false when the key holds none that matches.
        /// </summary>
        public bool SelectCertificate(string subjectDN, string issuerDN, string serialNumber)
        {
            _signCert = Select(subjectDN, issuerDN, serialNumber);
            return _signCert != null;
        }

        /// <summary>
        /// Selects the encryption certificate and returns it (Base64), "" when none matches.
        /// </summary>
        public string SelectEncryptCertificate(string subjectDN, string issuerDN, string serialNumber)
        {
            _encCert = Select(subjectDN, issuerDN, serialNumber);
            return _encCert == null ? "" : SoftKeyStore.ToBase64(_encCert.Certificate);
        }

        /// <summary>
        /// SerialNumber, SubjectDN, SubjectCN or CertTimeTo (yyyy-MM-dd HH:mm:ss) of the signing certificate.
        /// </summary>
        public string GetSignCertInfo(string infoType)
        {
            return Info(Selected(_signCert), infoType);
        }

        public string GetEncryptCertInfo(string infoType)
        {
            return Info(Selected(_encCert), infoType);
        }

        public string SignMsgPKCS7(string source, string hashAlg, bool attached)
        {
            return Convert.ToBase64String(SoftKeyStore.SignCms(Selected(_signCert), Encoding.UTF8.GetBytes(source), attached, hashAlg));
        }

        public bool VerifyMsgSignaturePKCS7Attached(string signature, string alg)
        {
            return SoftKeyStore.VerifyCms(Convert.FromBase64String(signature), null);
        }

        public string SignFilePKCS7Detached(string file, string hashAlg)
        {
            return Convert.ToBase64String(SoftKeyStore.SignCms(Selected(_signCert), File.ReadAllBytes(file), false, hashAlg));
        }

        public bool VerifyFileSignaturePKCS7Detached(string signature, string alg, string file)
        {
            return SoftKeyStore.VerifyCms(Convert.FromBase64String(signature), File.ReadAllBytes(file));
        }

        /// <summary>
        /// Opens a file envelope with the key's private key.
        /// </summary>
        public bool DecryptFileCMSEnvelope(string inFile, string alg, string outFile)
        {
            File.WriteAllBytes(outFile, SoftKeyStore.OpenEnvelope(File.ReadAllBytes(inFile), SoftKeyStore.Certificates()));
            return true;
        }

        public string DecryptMsgCMSEnvelope(string envelope, string alg)
        {
            return Encoding.UTF8.GetString(SoftKeyStore.OpenEnvelope(Convert.FromBase64String(envelope), SoftKeyStore.Certificates()));
        }

        private static KeyCert Select(string subjectDN, string issuerDN, string serialNumber)
        {
            return SoftKeyStore.Certificates().FirstOrDefault(k => k.Certificate.SubjectDN.ToString().Contains(subjectDN)
                && k.Certificate.IssuerDN.ToString().Contains(issuerDN)
                && (serialNumber == "" || string.Equals(Info(k, "SerialNumber"), serialNumber, StringComparison.OrdinalIgnoreCase)));
        }

        private static KeyCert Selected(KeyCert cert)
        {
            if (cert == null)
                throw new InvalidOperationException("未选择证书");
            return cert;
        }

        private static string Info(KeyCert key, string infoType)
        {
            switch (infoType)
            {
                case "SerialNumber": return key.Certificate.SerialNumber.ToString(16).ToUpperInvariant();
                case "SubjectDN": return key.Certificate.SubjectDN.ToString();
                case "SubjectCN": return key.Certificate.SubjectDN.GetValueList(X509Name.CN).FirstOrDefault() ?? "";
                case "CertTimeTo": return key.Certificate.NotAfter.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss");
                default: throw new ArgumentException("不支持的证书信息：" + infoType);
            }
        }
    }
}
