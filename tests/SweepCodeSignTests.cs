/*
 * Drives CATest's FrmMain through its signing UI with QRCodePDF1's PDF control, answering each
 * dialog it opens through Answer and the helpers imported statically from QRCodePDF1Tests. Scan
 * and ChooseSeal build dialog handlers: ChooseSeal ticks a seal tile and the current-page option,
 * and Scan decodes the QR picture with ZXing and posts its text to the server, as the phone would.
 * SealByQRCode must run before a test inspects _pdf, because it shows the form, finds the single
 * IPdf and hooks the add and delete counters. Dispose closes the form before disposing the server.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using CATest;
using PDF.Interface;
using QRCodePDF1;
using SoftKey;
using Xunit;
using static Security.Tests.QRCodePDF1Tests;

namespace Security.Tests
{
    /// <summary>
    /// QRCodePDF1 in CATest's signature test against the server stand-in: a seal chosen from the
    /// signing service's list, each signature approved by a QR code the phone scans, seal use
    /// recorded; removal approved by a revoke QR code.
    /// </summary>
    public class SweepCodeSignTests : IDisposable
    {
        private readonly ServerFixture _server = new ServerFixture();
        private readonly FrmMain _main = new FrmMain { Tag = "PDF&&007" };
        private IPdf _pdf;
        /// <summary>
        /// Counts of OnAddSignature and OnDelSignature events; only SealByQRCode subscribes them.
        /// </summary>
        private int _added;
        private int _deleted;

        public void Dispose()
        {
            _main.Close();
            _main.Dispose();
            _server.Dispose();
        }

        /// <summary>The phone reads the QR code shown and scans it.</summary>
        internal static Func<Form, bool> Scan(ServerFixture server)
        {
            return form =>
            {
                // PureBarcode tells ZXing the image holds nothing but the code, and TryHarder
                // trades speed for a more thorough search.
                var reader = new ZXing.BarcodeReader { Options = { PureBarcode = true, TryHarder = true } };
                // The code is read from the dialog's picQRCode image; if ZXing finds nothing,
                // Decode returns null and reading Text throws, which fails the test.
                string text = reader.Decode((Bitmap)Field<PictureBox>(form, "picQRCode").Image).Text;
                server.Post("scanQRCode", "qrCode=" + WebUtility.UrlEncode(text));
                return true;
            };
        }

        /// <summary>Ticks the given seal tile of FrmSelSignTypeAndImage, then picks single-page sealing.</summary>
        internal static Func<Form, bool> ChooseSeal(int tile)
        {
            return form =>
            {
                ((CtrlSignImage)Field<FlowLayoutPanel>(form, "flowLayoutPanel1").Controls[tile]).cbSignImage.Checked = true;
                return Choose("rbCurrPage")(form);
            };
        }

        /// <summary>CATest's signature test with QRCodePDF1: "签章", pick the personal seal, click the page, phone approves.</summary>
        private void SealByQRCode()
        {
            _main.Show();
            // Single fails if the form holds no IPdf or more than one.
            _pdf = Descendants(_main).OfType<IPdf>().Single();
            _pdf.OnAddSignature += (s, e) => _added++;
            _pdf.OnDelSignature += (s, e) => _deleted++;
            // The seal chooser opens on the button click; the QR dialog opens only when the page
            // is clicked afterwards, so each needs its own handler scope.
            using (Answer(ChooseSeal(1)))
                Field<Button>(_main, "btnSeal").PerformClick();
            using (Answer(Scan(_server)))
                ClickPage(_pdf.Control, 300, 300);
        }

        [Fact]
        public void SealFromTheServiceListIsApprovedByQRCodeAndItsUseRecorded()
        {
            SealByQRCode();
            Assert.Equal(1, _pdf.SignatureCount());
            Assert.True(_added > 0);
            // The seal use can reach the server after the click returns, so this polls up to 100
            // times at 50 ms, about five seconds, before Single fails.
            for (int i = 0; i < 100 && _server.Server.SealUses.Count == 0; i++)
                Thread.Sleep(50);
            var use = _server.Server.SealUses.Single();
            Assert.Equal("01", use["sealBelong"]);
            Assert.Equal("91110000MA00000001", use["sealToOrgId"]);

            var seal = Descendants(_pdf.Control).OfType<AxPDFViewerLib.AxAxPDFViewer>().Single().Seals.Single();
            // The seal's base64 signature and hash are decoded and the CMS signature is checked
            // against the hash with SoftKeyStore.
            Assert.True(SoftKeyStore.VerifyCms(Convert.FromBase64String(seal.Signature), Convert.FromBase64String(seal.Hash)));
        }

        [Fact]
        public void EmptySealListIsRefused()
        {
            // A new, empty key folder is what leaves the seal list empty; it is set back to null
            // in finally so the change does not outlive this test.
            SoftKeyStore.KeyFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            try
            {
                _main.Show();
                IPdf pdf = Descendants(_main).OfType<IPdf>().Single();
                using (Dialogs dialogs = Answer(form => false))
                {
                    Field<Button>(_main, "btnSeal").PerformClick();
                    // The refusal is shown as a message box, whose text the Dialogs scope
                    // collects.
                    Assert.Contains("获取签章图片失败,请确定是否有签章权限!", dialogs.Messages);
                }
                // A page click with no seal chosen must add no signature.
                ClickPage(pdf.Control, 300, 300);
                Assert.Equal(0, pdf.SignatureCount());
            }
            finally
            {
                SoftKeyStore.KeyFolder = null;
            }
        }

        [Fact]
        public void RemovalWaitsForTheRevokeQRCode()
        {
            SealByQRCode();
            ToolStripItem remove = Descendants(_pdf.Control).OfType<ToolStrip>().Single().Items.Cast<ToolStripItem>().Single(i => i.Text == "删除签章");
            // Declining the revoke QR dialog leaves the seal in place and raises no delete event.
            using (Answer(form => false))
                remove.PerformClick();
            Assert.Equal(1, _pdf.SignatureCount());
            Assert.Equal(0, _deleted);

            // Only a scanned revoke code removes the seal and raises exactly one delete event.
            using (Answer(Scan(_server)))
                remove.PerformClick();
            Assert.Equal(0, _pdf.SignatureCount());
            Assert.Equal(1, _deleted);
        }
    }
}
