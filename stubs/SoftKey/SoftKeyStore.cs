// Stands in for the certificate store of a USB certificate key: the "soft key" behind the device
// stand-ins (XTXAppCOMLib, CryptoKitLib, utccrypt, PRIDEVIOAdapt), and the server's encryption key
// for the server stand-in. Real RSA cryptography (BouncyCastle) with the test certificates that
// stubs/softkey/make.sh made once; the build copies them to softkey/ beside SoftKey.dll:
//   softkey/key/*.pfx       the inserted key: one container per file (container = file name), each a
//                           certificate with its private key, used both to sign and to decrypt
//   softkey/expiring/*.pfx  the same key with a certificate valid for 30 days
//   softkey/server.pfx      the server's encryption certificate and private key (server.cer, its
//                           certificate, ships as CA.BeiJing.RalviLin's BJCA.RalviLin.cer and CA.NORLERIA.NorveLio's serverPubCert)
// Setting: the key folder is the environment variable SOFTKEY_DIR, else softkey/key beside this
// assembly. The key is inserted while the folder holds a .pfx, pulled when it holds none.
// API (static SoftKeyStore; certificates are BouncyCastle X509Certificate, keys KeyCert):
//   KeyFolder, Certificates(), Server(), ParseCert(Base64 or PEM), ToBase64(cert),
//   Sign/Verify (PKCS#1), Encrypt/Decrypt (RSA PKCS#1 v1.5),
//   SignCms/VerifyCms (PKCS#7 signed data, attached or detached),
//   Envelope/OpenEnvelope (CMS enveloped data, AES-128-CBC).
// The server stand-in: Decrypt(Server(), data) opens what SOF_PubKeyEncrypt made for server.cer,
// OpenEnvelope(data, new[] { Server() }) opens the envelopes made to it, Sign(Certificates()[0], hash)
// signs for the person holding the key.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Encodings;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;

namespace SoftKey
{
    /// <summary>
    /// A certificate of the soft key with its private key and container name.
    /// </summary>
    public class KeyCert
    {
        public string Container { get; set; }
        public X509Certificate Certificate { get; set; }
        public AsymmetricKeyParameter PrivateKey { get; set; }
    }

    public static class SoftKeyStore
    {
        /// <summary>
        /// The environment variable naming the key folder.
        /// </summary>
        public const string FolderSetting = "SOFTKEY_DIR";

        private static string BaseFolder
        {
            get { return Path.Combine(Path.GetDirectoryName(typeof(SoftKeyStore).Assembly.Location), "softkey"); }
        }

        /// <summary>
        /// The key folder (SOFTKEY_DIR, else softkey/key beside this assembly); setting it sets SOFTKEY_DIR.
        /// </summary>
        public static string KeyFolder
        {
            get { return Environment.GetEnvironmentVariable(FolderSetting) ?? Path.Combine(BaseFolder, "key"); }
            set { Environment.SetEnvironmentVariable(FolderSetting, value); }
        }

        /// <summary>
        /// The certificates of the inserted key in container order; empty when the key is pulled.
        /// </summary>
        public static List<KeyCert> Certificates()
        {
            if (!Directory.Exists(KeyFolder))
                return new List<KeyCert>();
            return Directory.GetFiles(KeyFolder, "*.pfx").OrderBy(f => f, StringComparer.Ordinal).Select(Load).ToList();
        }

        /// <summary>
        /// The server's encryption certificate with its private key.
        /// </summary>
        public static KeyCert Server()
        {
            return Load(Path.Combine(BaseFolder, "server.pfx"));
        }

        /// <summary>
        /// Reads a PFX file with an empty password.
        /// </summary>
        private static KeyCert Load(string pfxFile)
        {
            using (FileStream stream = File.OpenRead(pfxFile))
            {
                Pkcs12Store store = new Pkcs12StoreBuilder().Build();
                store.Load(stream, new char[0]);
                string alias = store.Aliases.First(store.IsKeyEntry);
                return new KeyCert
                {
                    Container = Path.GetFileNameWithoutExtension(pfxFile),
                    Certificate = store.GetCertificate(alias).Certificate,
                    PrivateKey = store.GetKey(alias).Key
                };
            }
        }

        /// <summary>
        /// A certificate from Base64 DER text or PEM.
        /// </summary>
        public static X509Certificate ParseCert(string text)
        {
            return new X509Certificate(Convert.FromBase64String(Regex.Replace(text, "-----[^-]*-----|\\s", "")));
        }

        public static string ToBase64(X509Certificate cert)
        {
            return Convert.ToBase64String(cert.GetEncoded());
        }

        /// <summary>
        /// PKCS#1 signature with the named hash ("SHA-1", "SHA-256").
        /// </summary>
        public static byte[] Sign(KeyCert key, byte[] data, string hash = "SHA-1")
        {
            ISigner signer = SignerUtilities.GetSigner(hash.Replace("-", "") + "withRSA");
            signer.Init(true, key.PrivateKey);
            signer.BlockUpdate(data, 0, data.Length);
            return signer.GenerateSignature();
        }

        /// <summary>
        /// Checks a PKCS#1 SHA-1 signature.
        /// </summary>
        public static bool Verify(X509Certificate cert, byte[] data, byte[] signature)
        {
            ISigner signer = SignerUtilities.GetSigner("SHA1withRSA");
            signer.Init(false, cert.GetPublicKey());
            signer.BlockUpdate(data, 0, data.Length);
            return signer.VerifySignature(signature);
        }

        /// <summary>
        /// RSA PKCS#1 v1.5 encryption to the certificate's public key.
        /// </summary>
        public static byte[] Encrypt(X509Certificate to, byte[] data)
        {
            Pkcs1Encoding rsa = new Pkcs1Encoding(new RsaEngine());
            rsa.Init(true, to.GetPublicKey());
            return rsa.ProcessBlock(data, 0, data.Length);
        }

        public static byte[] Decrypt(KeyCert key, byte[] data)
        {
            Pkcs1Encoding rsa = new Pkcs1Encoding(new RsaEngine());
            rsa.Init(false, key.PrivateKey);
            return rsa.ProcessBlock(data, 0, data.Length);
        }

        /// <summary>
        /// PKCS#7 signed data carrying the signer's certificate; attached holds the content too.
        /// </summary>
        public static byte[] SignCms(KeyCert key, byte[] data, bool attached, string hash = "SHA-1")
        {
            CmsSignedDataGenerator generator = new CmsSignedDataGenerator();
            generator.AddSigner(key.PrivateKey, key.Certificate, DigestUtilities.GetObjectIdentifier(hash).Id);
            generator.AddCertificate(key.Certificate);
            return generator.Generate(new CmsProcessableByteArray(data), attached).GetEncoded();
        }

        /// <summary>
        /// Checks every signer of PKCS#7 signed data with the certificate it carries; content is the
        /// signed content of a detached signature, null for an attached one. False for a wrong or
        /// unreadable signature.
        /// </summary>
        public static bool VerifyCms(byte[] cms, byte[] content)
        {
            try
            {
                CmsSignedData signed = content == null ? new CmsSignedData(cms) : new CmsSignedData(new CmsProcessableByteArray(content), cms);
                ICollection<SignerInformation> signers = signed.GetSignerInfos().GetSigners();
                return signers.Count > 0 && signers.All(s => signed.GetCertificates().EnumerateMatches(s.SignerID).Any(s.Verify));
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// CMS enveloped data (AES-128-CBC) to the certificate.
        /// </summary>
        public static byte[] Envelope(byte[] data, X509Certificate to)
        {
            CmsEnvelopedDataGenerator generator = new CmsEnvelopedDataGenerator();
            generator.AddKeyTransRecipient(to);
            return generator.Generate(new CmsProcessableByteArray(data), CmsEnvelopedGenerator.Aes128Cbc).GetEncoded();
        }

        /// <summary>
        /// Opens CMS enveloped data with the first of the keys it is addressed to.
        /// </summary>
        public static byte[] OpenEnvelope(byte[] cms, IEnumerable<KeyCert> keys)
        {
            CmsEnvelopedData enveloped = new CmsEnvelopedData(cms);
            foreach (KeyCert key in keys)
            {
                foreach (RecipientInformation recipient in enveloped.GetRecipientInfos().GetRecipients())
                {
                    if (recipient.RecipientID.Match(key.Certificate))
                        return recipient.GetContent(key.PrivateKey);
                }
            }
            throw new CmsException("数字信封的接收者不在本证书中");
        }
    }
}
