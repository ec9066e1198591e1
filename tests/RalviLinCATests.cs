/*
 * Tests CAHelper with the RalviLin CA type against SoftKeyStore's certificates: key detection,
 * certificate selection and listing, organisation data and expiry, encryption to the server
 * certificate, signing, and password file encryption. It also provides Open, TempDir and
 * ExpiringKey, which NORLERIATests reuses. A Dialogs scope given a callback that sets
 * DialogResult.OK accepts the certificate selection this plug-in shows; without that callback the
 * selection is cancelled. Tests that change the static SoftKeyStore.KeyFolder reset it in finally.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using CA.Helper;
using CA.Interface;
using CA.Interface.Model;
using SoftKey;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// The BJCA plug-in CA.BeiJing.RalviLin through CAHelper on the soft key.
    /// </summary>
    public class RalviLinCATests : IDisposable
    {
        private const string CaId = "BJCA.RalviLin";
        /// <summary>
        /// This is the ID the plug-in reports for the key's single certificate, and also the
        /// encryption certificate ID.
        /// </summary>
        private const string CertId = "user/SOFTKEY01";

        private readonly string _dir = TempDir();

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        /// <summary>
        /// Creates the helper for the CA type and chooses the certificate (FrmSelCert answered OK).
        /// </summary>
        internal static CAHelper Open(string caId)
        {
            CAHelper helper = new CAHelper(caId);
            // Stops the test at once if the plug-in object failed to initialise, before any
            // certificate is chosen.
            Assert.True(helper.CAComObjInitSuccess);
            Assert.True(helper.GetCertID());
            return helper;
        }

        internal static string TempDir()
        {
            // GetRandomFileName gives a new name on each call, so tests never share a folder.
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            return dir;
        }

        internal static string ExpiringKey
        {
            // Points to the "expiring" folder under "softkey" next to the SoftKeyStore assembly.
            // Its certificate ends within 31 days.
            get { return Path.Combine(Path.GetDirectoryName(typeof(SoftKeyStore).Assembly.Location), "softkey", "expiring"); }
        }

        [Fact]
        public void KeyIsFoundWhileInsertedAndMissedWhenPulled()
        {
            using (Dialogs dialogs = new Dialogs())
            {
                CAHelper helper = new CAHelper(CaId);
                Assert.Equal("BJCA.RalviLin", helper.CaType);
                // hasCAKey is evaluated on each call, so it turns false once KeyFolder points at
                // the empty folder.
                Assert.True(helper.hasCAKey());
                SoftKeyStore.KeyFolder = _dir;
                try
                {
                    Assert.False(helper.hasCAKey());
                    Assert.False(helper.GetCertID());
                    // The two failed calls together record exactly this one message.
                    Assert.Equal(new[] { "没有检测到证书！请确认CA Key已经插入." }, dialogs.Messages);
                }
                finally
                {
                    SoftKeyStore.KeyFolder = null;
                }
            }
        }

        [Fact]
        public void ChosenCertificateGivesItsEncryptionCertificateId()
        {
            using (Dialogs dialogs = new Dialogs())
            {
                // Cancelling the selection leaves no certificate.
                Assert.False(new CAHelper(CaId).GetCertID());
            }
            // With OK as the answer, selection succeeds and the selection form is the only message
            // recorded.
            using (Dialogs dialogs = new Dialogs(f => f.DialogResult = DialogResult.OK))
            {
                CAHelper helper = Open(CaId);
                Assert.Equal(new[] { "选择证书" }, dialogs.Messages);
                Assert.Equal(CertId, helper.GetCurrentCertID());
                Assert.Equal(CertId, helper.GetCurrentEncCertID());
                // A certificate of a key that is not inserted: no encryption certificate for it.
                helper.SetCurrentCertByID("user/SOFTKEY02");
                // SOFTKEY02 is not a certificate on the inserted key, so the encryption ID and the
                // exported exchange certificate are both empty strings rather than null.
                Assert.Equal("", helper.GetCurrentEncCertID());
                Assert.Equal("", helper.ExportExchangeCert());
            }
        }

        [Fact]
        public void ListsTheKeysCertificates()
        {
            using (Dialogs dialogs = new Dialogs())
            {
                CAHelper helper = new CAHelper(CaId);
                Assert.True(helper.CanListCert());
                // Assert.Single fails unless the list holds exactly one certificate, and returns
                // that certificate.
                CertInfo cert = Assert.Single(helper.GetCertInfoList());
                Assert.Equal("张三@测试单位@91110000MA00000001", cert.CertName);
                Assert.Equal(CertId, cert.CertID);
                Assert.Contains("CN=Soft Key Test CA", cert.CertPublisher);
                // Choosing a certificate by ID skips the selection form, so no message is
                // recorded.
                helper.SetCurrentCertByID(cert.CertID);
                Assert.Equal("测试单位", helper.GetOrgName());
                Assert.Empty(dialogs.Messages);
            }
        }

        [Fact]
        public void OrganisationValidToAndExpiryWarning()
        {
            using (Dialogs dialogs = new Dialogs(f => f.DialogResult = DialogResult.OK))
            {
                CAHelper helper = Open(CaId);
                Assert.Equal("测试单位", helper.GetOrgName());
                Assert.Equal("91110000MA00000001", helper.GetOrgID());
                Assert.True(helper.GetValidTo() > DateTime.Now.AddYears(5));
                Assert.Equal(1, helper.CheckCertExpire());
                SoftKeyStore.KeyFolder = ExpiringKey;
                try
                {
                    // GetValidTo picks up the expiring key after the folder change without a new
                    // GetCertID.
                    Assert.True(helper.GetValidTo() < DateTime.Now.AddDays(31));
                    Assert.Equal(0, helper.CheckCertExpire());
                    // Messages accumulate over the scope: first the selection, then the expiry
                    // warning.
                    Assert.Equal(new[] { "选择证书", "证书过期提醒" }, dialogs.Messages);
                }
                finally
                {
                    SoftKeyStore.KeyFolder = null;
                }
            }
        }

        [Fact]
        public void PublicKeyEncryptsToTheServerCertificate()
        {
            using (new Dialogs(f => f.DialogResult = DialogResult.OK))
            {
                string enc = Open(CaId).PubKeyEnc("投标报价 123.45");
                // PubKeyEnc encrypts to the server certificate, so the result is decrypted here
                // with the server's key.
                Assert.Equal("投标报价 123.45", Encoding.UTF8.GetString(SoftKeyStore.Decrypt(SoftKeyStore.Server(), Convert.FromBase64String(enc))));
            }
        }

        [Fact]
        public void SignsAndVerifiesData()
        {
            using (new Dialogs(f => f.DialogResult = DialogResult.OK))
            {
                CAHelper helper = Open(CaId);
                string signature = helper.SignData("<bid>100</bid>");
                Assert.True(helper.VerifySignedData("<bid>100</bid>", signature));
                Assert.False(helper.VerifySignedData("<bid>101</bid>", signature));
                // A failed verification leaves its reason for GetLastErrorMsg.
                Assert.Equal("验证签名失败", helper.GetLastErrorMsg());
                // Another signer's signature checks against the certificate given, not the chosen one.
                InterfaceCA ca = FrmSelCAType.GetCA(CaId);
                // The plug-in is used directly through InterfaceCA. It is initialised and given a
                // certificate, as CAHelper does, before verifying.
                ca.InitializeCAComObj();
                ca.GetCertID();
                KeyCert server = SoftKeyStore.Server();
                signature = Convert.ToBase64String(SoftKeyStore.Sign(server, Encoding.UTF8.GetBytes("<bid>100</bid>")));
                // Made with the server's key, the signature verifies against the server
                // certificate passed in, even though a different certificate was chosen.
                Assert.True(ca.VerifySignedData(SoftKeyStore.ToBase64(server.Certificate), "<bid>100</bid>", signature));
            }
        }

        [Fact]
        public void SignsAndVerifiesAFile()
        {
            using (new Dialogs(f => f.DialogResult = DialogResult.OK))
            {
                CAHelper helper = Open(CaId);
                string file = Path.Combine(_dir, "bid.zip");
                File.WriteAllText(file, "bid file");
                string signature = helper.SignFile(file);
                Assert.True(helper.VerifySignedFile(file, signature));
                File.AppendAllText(file, ".");
                Assert.False(helper.VerifySignedFile(file, signature));
            }
        }

        [Fact]
        public void PasswordEncryptsAFileAndDecryptsItBack()
        {
            using (new Dialogs(f => f.DialogResult = DialogResult.OK))
            {
                CAHelper helper = Open(CaId);
                string password = helper.GetEncryptPassword();
                Assert.Matches("^[0-9A-F]{32}$", password);
                // Each call gives a new password.
                Assert.NotEqual(password, helper.GetEncryptPassword());
                string file = Path.Combine(_dir, "bid.zip");
                byte[] content = Encoding.UTF8.GetBytes("标书内容");
                File.WriteAllBytes(file, content);
                string encFile;
                Assert.Equal(password, helper.UsePasswordEncryptFile(file, out encFile, password));
                // The encrypted file is written next to the source with ".enc" appended.
                Assert.Equal(file + ".enc", encFile);
                Assert.False(File.ReadAllBytes(encFile).SequenceEqual(content));
                // Decrypting with an empty password returns false.
                Assert.False(helper.DecryptFile(encFile, file + ".out", ""));
                Assert.True(helper.DecryptFile(encFile, file + ".out", password));
                Assert.Equal(content, File.ReadAllBytes(file + ".out"));
            }
        }
    }
}
