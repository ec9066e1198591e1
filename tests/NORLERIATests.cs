/*
 * Exercises two NORLERIA CA IDs through CAHelper against the certificates SoftKeyStore serves,
 * covering certificate IDs, data and file signatures, envelope encryption and expiry checks. Each
 * test runs inside a Dialogs scope, and some tests check its Messages. The helper is opened with
 * RalviLinCATests.Open, which asserts that initialisation succeeded and that a certificate was
 * chosen. Tests that simulate a pulled or expiring key repoint the static SoftKeyStore.KeyFolder
 * and reset it to null in a finally block, because every later test shares that setting.
 */
using System;
using System.IO;
using System.Text;
using CA.Helper;
using Org.BouncyCastle.Cms;
using SoftKey;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// The NORLERIA plug-ins CA.NORLERIA (CryptoKit) and CA.NORLERIA.NorveLio through CAHelper on the soft key.
    /// </summary>
    public class NORLERIATests : IDisposable
    {
        /// <summary>
        /// These are the CA type IDs handed to CAHelper through Open. The Theories run against
        /// both, and each single-plug-in Fact uses one of them directly.
        /// </summary>
        private const string CryptoKit = "CA.NORLERIA";
        private const string NorveLio = "CA.NORLERIA-NorveLio";

        /// <summary>
        /// This is a fresh, empty folder. Pointing KeyFolder at it makes the key appear to hold no
        /// certificates.
        /// </summary>
        private readonly string _dir = RalviLinCATests.TempDir();

        public void Dispose()
        {
            // The recursive delete also removes the files that the file tests wrote here.
            Directory.Delete(_dir, true);
        }

        /// <summary>
        /// Flips the lowest bit of the last decoded byte, so the signature keeps its length and
        /// stays valid Base64 but differs by one bit. For example, a final byte 0x41 becomes 0x40.
        /// </summary>
        private static string Tampered(string signature)
        {
            byte[] bytes = Convert.FromBase64String(signature);
            bytes[bytes.Length - 1] ^= 1;
            return Convert.ToBase64String(bytes);
        }

        [Theory, InlineData(CryptoKit), InlineData(NorveLio)]
        public void CertIdIsTheInsertedKeysSerial(string caId)
        {
            using (Dialogs dialogs = new Dialogs())
            {
                CAHelper helper = RalviLinCATests.Open(caId);
                // The expected ID is the first certificate's serial in hex, upper-cased, with no
                // leading zeros. For example, serial 255 gives "ff" and then "FF".
                string serial = SoftKeyStore.Certificates()[0].Certificate.SerialNumber.ToString(16).ToUpperInvariant();
                Assert.Equal(serial, helper.GetCurrentCertID());
                // For both plug-ins the encryption certificate ID is the same serial as the
                // signing one.
                Assert.Equal(serial, helper.GetCurrentEncCertID());
                SoftKeyStore.KeyFolder = _dir;
                try
                {
                    // With the empty folder no certificate is found, so choosing one again fails.
                    // The finally block restores the default folder even if this assertion throws.
                    Assert.False(helper.GetCertID());
                }
                finally
                {
                    SoftKeyStore.KeyFolder = null;
                }
                // Neither the successful lookups nor the failed one recorded a message for these
                // plug-ins.
                Assert.Empty(dialogs.Messages);
            }
        }

        [Theory, InlineData(CryptoKit), InlineData(NorveLio)]
        public void SignsAndVerifiesData(string caId)
        {
            using (new Dialogs())
            {
                CAHelper helper = RalviLinCATests.Open(caId);
                string signature = helper.SignData("<bid>100</bid>");
                Assert.True(helper.VerifySignedData("<bid>100</bid>", signature));
                // Both checks must fail: a signature with one flipped bit, and changed data under
                // the original signature.
                Assert.False(helper.VerifySignedData("<bid>100</bid>", Tampered(signature)));
                Assert.False(helper.VerifySignedData("<bid>101</bid>", signature));
            }
        }

        [Theory, InlineData(CryptoKit), InlineData(NorveLio)]
        public void SignsAndVerifiesAFile(string caId)
        {
            using (new Dialogs())
            {
                CAHelper helper = RalviLinCATests.Open(caId);
                string file = Path.Combine(_dir, "bid.zip");
                File.WriteAllText(file, "bid file");
                string signature = helper.SignFile(file);
                Assert.True(helper.VerifySignedFile(file, signature));
                // Appending one byte after signing makes the file differ from what was signed.
                File.AppendAllText(file, ".");
                Assert.False(helper.VerifySignedFile(file, signature));
            }
        }

        [Fact]
        public void CryptoKitEnvelopesFileAndMessageAndOpensThem()
        {
            using (new Dialogs())
            {
                CAHelper helper = RalviLinCATests.Open(CryptoKit);
                string password = helper.GetEncryptPassword();
                // The password is 32 uppercase hex digits, which is 128 bits.
                Assert.Matches("^[0-9A-F]{32}$", password);
                string file = Path.Combine(_dir, "bid.zip");
                File.WriteAllText(file, "标书内容");
                string encFile;
                // UsePasswordEncryptFile returns the password it was given and sets encFile to the
                // output path.
                Assert.Equal(password, helper.UsePasswordEncryptFile(file, out encFile, password));
                Assert.True(helper.DecryptFile(encFile, file + ".out", password));
                Assert.Equal("标书内容", File.ReadAllText(file + ".out"));
                // The output is parsed independently with BouncyCastle. It must be CMS
                // EnvelopedData whose content cipher is AES-256-CBC.
                Assert.Equal(CmsEnvelopedGenerator.Aes256Cbc, new CmsEnvelopedData(File.ReadAllBytes(encFile)).EncryptionAlgOid);
                string enc = helper.PubKeyEnc("投标报价 123.45");
                Assert.Equal(CmsEnvelopedGenerator.Aes256Cbc, new CmsEnvelopedData(Convert.FromBase64String(enc)).EncryptionAlgOid);
                Assert.Equal("投标报价 123.45", helper.PriKeyDec(enc));
                string cert = SoftKeyStore.ToBase64(SoftKeyStore.Certificates()[0].Certificate);
                // Enveloping to the user's own Base64 certificate produces a message that
                // PriKeyDec opens with the user's key.
                Assert.Equal("投标报价 123.45", helper.PriKeyDec(helper.Base64PubCertEncryptMsg(cert, "投标报价 123.45")));
            }
        }

        [Fact]
        public void NorveLioEnvelopesFileAndMessageToTheServer()
        {
            using (new Dialogs())
            {
                CAHelper helper = RalviLinCATests.Open(NorveLio);
                // For NorveLio, the file envelope and PubKeyEnc output are addressed to the server
                // certificate. They are therefore opened here with the server's key rather than
                // through the helper.
                KeyCert[] server = { SoftKeyStore.Server() };
                string password = helper.GetEncryptPassword();
                string file = Path.Combine(_dir, "bid.zip");
                File.WriteAllText(file, "标书内容");
                string encFile;
                Assert.Equal(password, helper.UsePasswordEncryptFile(file, out encFile, password));
                Assert.Equal("标书内容", Encoding.UTF8.GetString(SoftKeyStore.OpenEnvelope(File.ReadAllBytes(encFile), server)));
                string enc = helper.PubKeyEnc("投标报价 123.45");
                Assert.Equal("投标报价 123.45", Encoding.UTF8.GetString(SoftKeyStore.OpenEnvelope(Convert.FromBase64String(enc), server)));
                KeyCert[] user = { SoftKeyStore.Certificates()[0] };
                enc = helper.Base64PubCertEncryptMsg(SoftKeyStore.ToBase64(user[0].Certificate), "投标报价 123.45");
                // Base64PubCertEncryptMsg addresses the certificate it is given, so this envelope
                // opens with the user's key instead.
                Assert.Equal("投标报价 123.45", Encoding.UTF8.GetString(SoftKeyStore.OpenEnvelope(Convert.FromBase64String(enc), user)));
            }
        }

        [Theory, InlineData(CryptoKit), InlineData(NorveLio)]
        public void OrganisationValidToAndExpiryWarning(string caId)
        {
            using (Dialogs dialogs = new Dialogs())
            {
                CAHelper helper = RalviLinCATests.Open(caId);
                Assert.Equal("测试单位", helper.GetOrgName());
                Assert.True(helper.GetValidTo() > DateTime.Now.AddYears(5));
                // A certificate valid more than five years ahead makes CheckCertExpire return 1
                // and records no message.
                Assert.Equal(1, helper.CheckCertExpire());
                SoftKeyStore.KeyFolder = RalviLinCATests.ExpiringKey;
                try
                {
                    // GetCertID is called again so the helper reads the certificate from the
                    // expiring key folder.
                    Assert.True(helper.GetCertID());
                    Assert.True(helper.GetValidTo() < DateTime.Now.AddDays(31));
                    // Validity of under 31 days makes CheckCertExpire return 0 and records exactly
                    // one message.
                    Assert.Equal(0, helper.CheckCertExpire());
                    Assert.Equal(new[] { "证书过期提醒" }, dialogs.Messages);
                }
                finally
                {
                    SoftKeyStore.KeyFolder = null;
                }
            }
        }
    }
}
