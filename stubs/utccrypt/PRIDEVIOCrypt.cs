// Stands in for the utccrypt key control utccrypt.PRIDEVIOCrypt (signing and enveloping with a USB
// certificate key) over the soft key (stubs/SoftKey): only the members plug-in CA.NORLERIA.NorveLio calls.
// The signing certificate is the key's certificate whose subject DN is the one given (as the
// adapter PRIDEVIOAdapt's GetCertDn reports it). Signatures are Base64 PKCS#7 detached (SHA-1),
// envelopes CMS enveloped data (AES-128-CBC) to the given certificate (Base64 or PEM), Base64 for
// messages and DER for files. A failed signature or check gives "" or false.
using System;
using System.IO;
using System.Linq;
using System.Text;
using SoftKey;

namespace utccrypt
{
    public class PRIDEVIOCrypt
    {
        /// <param name="pin">unused: the soft key has no PIN</param>
        /// <param name="option">unused</param>
        public string PRIDEVIOSignMessageDetached(string message, string certDn, string pin, string option)
        {
            return Sign(Encoding.UTF8.GetBytes(message), certDn);
        }

        public bool PRIDEVIOVerifyMessageSignatureDetached(string signature, string message)
        {
            return Verify(signature, Encoding.UTF8.GetBytes(message));
        }

        public string PRIDEVIOSignFileDetachedOutMsg(string file, string certDn, string pin, string option)
        {
            return File.Exists(file) ? Sign(File.ReadAllBytes(file), certDn) : "";
        }

        public bool PRIDEVIOVerifyFileSignatureDetached(string signature, string file)
        {
            return File.Exists(file) && Verify(signature, File.ReadAllBytes(file));
        }

        /// <param name="option">unused</param>
        public bool PRIDEVIOEnvelopFile(string inFile, string outFile, string option, string cert)
        {
            File.WriteAllBytes(outFile, SoftKeyStore.Envelope(File.ReadAllBytes(inFile), SoftKeyStore.ParseCert(cert)));
            return true;
        }

        /// <param name="option">unused</param>
        public string PRIDEVIOEnvelopeMessage(string message, string option, string cert)
        {
            return Convert.ToBase64String(SoftKeyStore.Envelope(Encoding.UTF8.GetBytes(message), SoftKeyStore.ParseCert(cert)));
        }

        private static string Sign(byte[] data, string certDn)
        {
            KeyCert key = SoftKeyStore.Certificates().FirstOrDefault(k => k.Certificate.SubjectDN.ToString() == certDn);
            return key == null ? "" : Convert.ToBase64String(SoftKeyStore.SignCms(key, data, false));
        }

        private static bool Verify(string signature, byte[] data)
        {
            try
            {
                return SoftKeyStore.VerifyCms(Convert.FromBase64String(signature), data);
            }
            catch (FormatException)
            {
                return false;
            }
        }
    }
}
