/*
 * Tests the CATest program's FrmMain, its encrypt and decrypt round trip, and the QR code dialog.
 * FrmMain reads its Tag as three ampersand-separated parts: a mode ("CA" or "PDF"), a CA type id
 * and a PDF type id. Each Dialogs scope either runs a callback on every form it sees or collects
 * the texts of the message boxes it swallows. The QR code test drives the dialog against a
 * ServerFixture: the phone's scan is played by decoding the shown bitmap with ZXing and posting
 * the text back.
 */
using System;
using System.Drawing;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CA.Helper;
using CA.Helper.Model;
using CATest;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// FrmMain choosing its test from the Tag; encrypting and decrypting; the QR code dialog on the server stand-in.
    /// </summary>
    public class CATestTests
    {
        [Fact]
        public void QRCodeDialogClosesWithTheCertificateOnceItsCodeIsScaned()
        {
            // First case: the scan is posted, and the dialog must return the Base64 of the first
            // soft-key certificate.
            using (ServerFixture server = new ServerFixture())
            using (new Dialogs(form =>
            {
                // The phone reads the code shown and scans it, once.
                PictureBox picture = (PictureBox)form.Controls.Find("picQRCode", true)[0];
                // The callback can run more than once for the same form, so Tag marks that the
                // scan was already posted and stops a second post.
                if (picture.Tag == null)
                    picture.Tag = server.Post("scanQRCode", "qrCode=" + WebUtility.UrlEncode(new ZXing.BarcodeReader().Decode((Bitmap)picture.Image).Text));
            }))
            {
                // The server answers the scan with the first certificate the soft key store holds,
                // and the dialog returns that certificate as Base64.
                Assert.Equal(SoftKey.SoftKeyStore.ToBase64(SoftKey.SoftKeyStore.Certificates()[0].Certificate), FrmShowQRCode.ExecShowQRCode(server.Server.Url, "T1", "x"));
            }
            // Closed just as a status query starts: the query ends quietly.
            Form dialog = null;
            // Set inside the timer's Tick handler, so it stays null unless the dialog's status
            // timer fired at least once.
            Thread polling = null;
            // Reads a private instance field of whatever dialog has been captured by the time the
            // lambda runs, not at the time it was created.
            Func<string, object> field = name => typeof(FrmShowQRCode).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog);
            using (ServerFixture server = new ServerFixture())
            using (new Dialogs(form =>
            {
                // Only the first form seen is captured and given the extra Tick handler.
                if (dialog != null)
                    return;
                // The Tick handler grabs the polling thread the dialog started, then closes the
                // form while that query may still be running.
                dialog = form;
                ((System.Windows.Forms.Timer)field("timerOfGetQRCodeIsSweep")).Tick += (sender, e) => { polling = (Thread)field("_getQRCodeIsSweepedThread"); form.Close(); };
            }))
            {
                // With no scan, closing the dialog makes ExecShowQRCode return an empty string.
                Assert.Equal("", FrmShowQRCode.ExecShowQRCode(server.Server.Url, "T2", "x"));
                // The query thread must end by itself within five seconds after the close, with no
                // exception escaping.
                Assert.True(polling.Join(5000));
            }
        }

        [Fact]
        public void CATestEncryptsATextAndDecryptsItBack()
        {
            // With Tag "CA&CA.NORLERIA&x", FrmMain opens in CA mode with the type id CA.NORLERIA.
            using (Dialogs dialogs = new Dialogs())
            using (FrmMain form = new FrmMain { Tag = "CA&CA.NORLERIA&x" })
            {
                form.Show();
                Func<string, Control> find = name => form.Controls.Find(name, true)[0];
                ((Button)find("btnEncStr")).PerformClick();
                // Encrypting an empty source shows exactly one message and nothing more.
                Assert.Equal(new[] { "要加密的字符串为空!" }, dialogs.Messages);
                find("tbSourceStr").Text = "投标报价 123.45";
                ((Button)find("btnEncStr")).PerformClick();
                ((Button)find("btnDecStr")).PerformClick();
                Assert.NotEqual("", find("tbEncString").Text);
                // Decrypting the encrypted text gives back the original mixed Chinese and numeric
                // string unchanged.
                Assert.Equal("投标报价 123.45", find("tbDecStr").Text);
                form.Close();
            }
        }

        [Fact]
        public void FrmMainRunsTheTestItsTagNames()
        {
            // The fake type goes into the shared CAConfig list so that "test-ca" is a known id.
            // The finally block removes it so other tests never see it.
            CATypeInfo type = new CATypeInfo { Id = "test-ca", Name = "test-ca", AssemblyFile = "none.dll", ClassName = "none" };
            CAConfig.CAConfigManager().CATypeList.Add(type);
            try
            {
                using (Dialogs dialogs = new Dialogs())
                {
                    FrmMain ca = new FrmMain { Tag = "CA&test-ca&no-such-pdf" };
                    ca.ShowDialog();
                    // CA mode with a known type id hosts a control named FrmEncAndDecStr.
                    Assert.Single(ca.Controls.Find("FrmEncAndDecStr", true));

                    FrmMain pdf = new FrmMain { Tag = "PDF&test-ca&no-such-pdf" };
                    pdf.ShowDialog();
                    // PDF mode does not host that control. An unknown PDF id produces a message
                    // ending with that id.
                    Assert.Empty(pdf.Controls.Find("FrmEncAndDecStr", true));
                    Assert.Contains("签章组件初始化失败：no-such-pdf", dialogs.Messages);

                    new FrmMain { Tag = "CA&no-such-ca&no-such-pdf" }.ShowDialog();
                    // An unknown CA id produces a message ending with the missing id.
                    Assert.Contains("未找到CA类型：no-such-ca", dialogs.Messages);
                }
            }
            finally
            {
                CAConfig.CAConfigManager().CATypeList.Remove(type);
            }
        }
    }
}
