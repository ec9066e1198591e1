// Stands in for the BJCA client COM library XTXAppCOMLib (IXTXApp / XTXAppClass, the SOF_ interface
// of a USB certificate key) over the soft key (stubs/SoftKey): only the members plug-in CA.BeiJing.RalviLin calls.
// A certificate id is "container/SOFTKEY01"; the soft key's certificate serves for signing and as
// the exchange (encryption) certificate. Certificates are passed as Base64 DER (PEM is read too),
// signatures are Base64 PKCS#1 SHA-1 with RSA, symmetric encryption is AES-256-CBC under the
// SHA-256 of the key text with the IV in front. Failures return ""/false and set the last error.
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.X509;
using SoftKey;
using X509Certificate = Org.BouncyCastle.X509.X509Certificate;

namespace XTXAppCOMLib
{
    public interface IXTXApp
    {
        bool SetUserConfig(int type, string config);
        string SOF_GetUserList();
        string SOF_GetAllContainerName(string certId);
        string SOF_ExportUserCert(string certId);
        string SOF_ExportExChangeUserCert(string certId);
        string SOF_GetCertInfo(string cert, short type);
        string SOF_GetCertInfoByOid(string cert, string oid);
        string SOF_SignData(string certId, string data);
        bool SOF_VerifySignedData(string cert, string data, string signValue);
        string SOF_SignFile(string certId, string file);
        bool SOF_VerifySignedFile(string cert, string file, string signValue);
        string SOF_GenRandom(int length);
        string SOF_EncryptData(string key, string data);
        string SOF_DecryptData(string key, string data);
        bool SOF_SymEncryptFile(string key, string inFile, string outFile);
        bool SOF_SymDecryptFile(string key, string inFile, string outFile);
        string SOF_PubKeyEncrypt(string cert, string data);
        int SOF_GetLastError();
        string SOF_GetLastErrMsg();
    }

    public class XTXAppClass : IXTXApp
    {
        /// <summary>
        /// The device id, the part of every certificate id after "/".
        /// </summary>
        private const string KeySN = "SOFTKEY01";

        private int _lastError;
        private string _lastErrMsg = "";

        /// <summary>
        /// Accepts the option: the soft key has none to set.
        /// </summary>
        public bool SetUserConfig(int type, string config)
        {
            return true;
        }

        /// <summary>
        /// "CN||container/SOFTKEY01" per certificate, joined by "&amp;&amp;&amp;"; "" when the key is pulled.
        /// </summary>
        public string SOF_GetUserList()
        {
            return Run(() => string.Join("&&&", SoftKeyStore.Certificates().Select(k => Name(k.Certificate.SubjectDN, X509Name.CN) + "||" + k.Container + "/" + KeySN)), "");
        }

        public string SOF_GetAllContainerName(string certId)
        {
            return Run(() => string.Join("&&&", SoftKeyStore.Certificates().Select(k => k.Container)), "");
        }

        public string SOF_ExportUserCert(string certId)
        {
            return Run(() => SoftKeyStore.ToBase64(Key(certId).Certificate), "");
        }

        public string SOF_ExportExChangeUserCert(string certId)
        {
            return SOF_ExportUserCert(certId);
        }

        /// <summary>
        /// 1 version, 2 serial (hex), 5 issuer, 7 subject, 11/12 valid from/to (yyyyMMddHHmmss, local
        /// time), 17 organisation (subject O); other types give "".
        /// </summary>
        public string SOF_GetCertInfo(string cert, short type)
        {
            return Run(() =>
            {
                X509Certificate c = SoftKeyStore.ParseCert(cert);
                switch (type)
                {
                    case 1: return c.Version.ToString();
                    case 2: return c.SerialNumber.ToString(16).ToUpperInvariant();
                    case 5: return c.IssuerDN.ToString();
                    case 7: return c.SubjectDN.ToString();
                    case 11: return c.NotBefore.ToLocalTime().ToString("yyyyMMddHHmmss");
                    case 12: return c.NotAfter.ToLocalTime().ToString("yyyyMMddHHmmss");
                    case 17: return Name(c.SubjectDN, X509Name.O);
                    default: throw new ArgumentException("不支持的证书信息类型：" + type);
                }
            }, "");
        }

        /// <summary>
        /// The text of the certificate's extension with that OID.
        /// </summary>
        public string SOF_GetCertInfoByOid(string cert, string oid)
        {
            return Run(() =>
            {
                Asn1OctetString ext = SoftKeyStore.ParseCert(cert).GetExtensionValue(new DerObjectIdentifier(oid));
                if (ext == null)
                    throw new ArgumentException("证书中没有扩展项：" + oid);
                Asn1Object value = Asn1Object.FromByteArray(ext.GetOctets());
                return value is IAsn1String ? ((IAsn1String)value).GetString() : Encoding.UTF8.GetString(ext.GetOctets());
            }, "");
        }

        public string SOF_SignData(string certId, string data)
        {
            return Run(() => Convert.ToBase64String(SoftKeyStore.Sign(Key(certId), Encoding.UTF8.GetBytes(data))), "");
        }

        public bool SOF_VerifySignedData(string cert, string data, string signValue)
        {
            return Run(() => Verified(SoftKeyStore.Verify(SoftKeyStore.ParseCert(cert), Encoding.UTF8.GetBytes(data), Convert.FromBase64String(signValue))), false);
        }

        public string SOF_SignFile(string certId, string file)
        {
            return Run(() => Convert.ToBase64String(SoftKeyStore.Sign(Key(certId), File.ReadAllBytes(file))), "");
        }

        public bool SOF_VerifySignedFile(string cert, string file, string signValue)
        {
            return Run(() => Verified(SoftKeyStore.Verify(SoftKeyStore.ParseCert(cert), File.ReadAllBytes(file), Convert.FromBase64String(signValue))), false);
        }

        /// <summary>
        /// Base64 of length random bytes.
        /// </summary>
        public string SOF_GenRandom(int length)
        {
            byte[] bytes = new byte[length];
            using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
            {
                rng.GetBytes(bytes);
            }
            return Convert.ToBase64String(bytes);
        }

        public string SOF_EncryptData(string key, string data)
        {
            return Run(() => Convert.ToBase64String(Sym(true, key, Encoding.UTF8.GetBytes(data))), "");
        }

        public string SOF_DecryptData(string key, string data)
        {
            return Run(() => Encoding.UTF8.GetString(Sym(false, key, Convert.FromBase64String(data))), "");
        }

        public bool SOF_SymEncryptFile(string key, string inFile, string outFile)
        {
            return Run(() => { File.WriteAllBytes(outFile, Sym(true, key, File.ReadAllBytes(inFile))); return true; }, false);
        }

        public bool SOF_SymDecryptFile(string key, string inFile, string outFile)
        {
            return Run(() => { File.WriteAllBytes(outFile, Sym(false, key, File.ReadAllBytes(inFile))); return true; }, false);
        }

        /// <summary>
        /// Base64 of the data RSA-encrypted to the certificate's public key.
        /// </summary>
        public string SOF_PubKeyEncrypt(string cert, string data)
        {
            return Run(() => Convert.ToBase64String(SoftKeyStore.Encrypt(SoftKeyStore.ParseCert(cert), Encoding.UTF8.GetBytes(data))), "");
        }

        public int SOF_GetLastError()
        {
            return _lastError;
        }

        public string SOF_GetLastErrMsg()
        {
            return _lastErrMsg;
        }

        private T Run<T>(Func<T> call, T failed)
        {
            _lastError = 0;
            _lastErrMsg = "";
            try
            {
                return call();
            }
            catch (Exception ex)
            {
                _lastError = 1;
                _lastErrMsg = ex.Message;
                return failed;
            }
        }

        private bool Verified(bool ok)
        {
            if (!ok)
                throw new CryptographicException("验证签名失败");
            return true;
        }

        private static KeyCert Key(string certId)
        {
            KeyCert key = SoftKeyStore.Certificates().FirstOrDefault(k => certId == k.Container + "/" + KeySN);
            if (key == null)
                throw new ArgumentException("证书不存在：" + certId);
            return key;
        }

        private static string Name(X509Name name, DerObjectIdentifier oid)
        {
            return name.GetValueList(oid).FirstOrDefault() ?? "";
        }

        private static byte[] Sym(bool encrypt, string key, byte[] data)
        {
            using (Aes aes = Aes.Create())
            using (SHA256 sha = SHA256.Create())
            {
                aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(key));
                if (encrypt)
                {
                    aes.GenerateIV();
                    return aes.IV.Concat(aes.CreateEncryptor().TransformFinalBlock(data, 0, data.Length)).ToArray();
                }
                aes.IV = data.Take(16).ToArray();
                return aes.CreateDecryptor().TransformFinalBlock(data, 16, data.Length - 16);
            }
        }
    }
}
