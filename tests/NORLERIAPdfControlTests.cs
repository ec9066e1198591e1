/*
 * Tests the NORLERIA PDF control, created by PdfHelper for PDF type "014" on the XSPDF ActiveX
 * viewer. The control is created only when a licence file exists in the current folder, so each
 * test instance switches the current directory to its own temporary folder. Open writes a licence
 * file with no key there and can call the viewer's LicenseForTest. Without that call the control
 * opens and shows documents but refuses to seal. With it, sealing goes through the viewer's image
 * dialog, answered by Seal, and then a page click. Counters for the add and delete events are
 * compared after WaitFor, since the events can arrive late.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AxXSPDFComSDKEpLib;
using PDF.Helper;
using PDF.Interface;
using PdfViewerCore;
using SoftKey;
using Xunit;
using static Security.Tests.QRCodePDF1Tests;

namespace Security.Tests
{
    /// <summary>
    /// PDF.NORLERIA created from PDF.config on the XSPDF viewer stand-in, with a licence file of
    /// no key in the current folder: open, pages and views, sealing refused unlicensed; behind the
    /// licence (the test's own call) seal through the viewer's dialog, items and subjects, the add and
    /// delete events; watermark, save, close.
    /// </summary>
    public class NORLERIAPdfControlTests : IDisposable
    {
        /// <summary>
        /// A unique folder per test instance. It also becomes the current directory, which is where
        /// the licence file is written.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "pdftest" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Saved before the constructor changes the current directory, so Dispose can restore it.
        /// </summary>
        private readonly string _oldDir = Environment.CurrentDirectory;
        private readonly Form _host = new Form { Size = new Size(900, 900) };
        private int _added;
        private int _deleted;

        public NORLERIAPdfControlTests()
        {
            Directory.CreateDirectory(_dir);
            Environment.CurrentDirectory = _dir;
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = _oldDir;
            _host.Dispose();
            Directory.Delete(_dir, true);
        }

        /// <summary>
        /// The control must wrap exactly one AxActiveX viewer; Single throws otherwise.
        /// </summary>
        private static AxActiveX Viewer(IPdf pdf)
        {
            return pdf.Control.Controls.OfType<AxActiveX>().Single();
        }

        private IPdf Open(int pages, bool licensed)
        {
            // Relative path, so the file lands in the current directory, which is the test folder.
            // It must exist before GetPDF is called.
            File.WriteAllText("NORLERIAPdfControl.license", "no key");
            IPdf pdf = PdfHelper.GetPDF("014");
            Assert.NotNull(pdf);
            _host.Controls.Add(pdf.Control);
            _host.Show();
            pdf.OnAddSignature += (s, e) => _added++;
            pdf.OnDelSignature += (s, e) => _deleted++;
            // Licensing happens before the document is loaded.
            if (licensed)
                Viewer(pdf).LicenseForTest();
            Assert.True(pdf.LoadFile(MakePdf(_dir, pages)));
            return pdf;
        }

        /// <summary>Picks the seal image in the viewer's dialog, then clicks the page at a pixel.</summary>
        private static void Seal(IPdf pdf, string image)
        {
            using (Answer(form =>
            {
                // Fills the dialog's private image path field.
                Field<TextBox>(form, "_txtImage").Text = image;
                // The OK click is queued with BeginInvoke, so it runs only after this callback
                // returns and the dialog is processing messages.
                form.BeginInvoke((Action)Field<Button>(form, "_btnOK").PerformClick);
            }))
            {
                // AddSeal shows the dialog and returns after OK. Only the following page click
                // places the seal.
                Assert.True(pdf.AddSeal());
                ClickPage(pdf.Control, 300, 400);
            }
        }

        [Fact]
        public void OpensShowsPagesAndViewsButRefusesToSealUnlicensed()
        {
            // Run before Open writes the licence file: with no file, GetPDF returns null.
            Assert.Null(PdfHelper.GetPDF("014"));
            IPdf pdf = Open(3, false);
            Assert.True(pdf.IsOpening);
            Assert.Equal(3, pdf.PageCount);
            pdf.CurrPage = 2;
            Assert.Equal(2, pdf.CurrPage);
            // The ShowView values 1 and 2 are compared only through the viewer's sidebar
            // visibility.
            pdf.ShowView = 1;
            Assert.True(Viewer(pdf).SidebarVisible);
            pdf.ShowView = 2;
            Assert.False(Viewer(pdf).SidebarVisible);
            pdf.ShowToolBar = false;
            Assert.False(Viewer(pdf).ToolbarVisible);

            using (Dialogs dialogs = new Dialogs())
            {
                // Unlicensed, AddSeal still returns true but shows only the not-authorized message
                // and places no signature.
                Assert.True(pdf.AddSeal());
                Assert.Equal(new[] { "XSPDF 未授权，不能签章" }, dialogs.Messages);
            }
            Assert.Equal(0, pdf.SignatureCount());
            Assert.False(pdf.LoadFile(Path.Combine(_dir, "missing.pdf")));
        }

        [Fact]
        public void SealsThroughTheViewersDialogBehindTheLicenceAndTellsTheHost()
        {
            IPdf pdf = Open(2, true);
            string image = Path.Combine(_dir, "seal.png");
            // The seal image comes from SealImage's Base64 text and is written as a PNG file.
            File.WriteAllBytes(image, Convert.FromBase64String(SealImage()));
            Seal(pdf, image);
            WaitFor(() => _added == 1);
            Assert.Equal(1, pdf.SignatureCount());
            Assert.True(pdf.HasValidKey());

            // The second seal by another key: the server's certificate inserted.
            string key = Path.Combine(_dir, "key");
            Directory.CreateDirectory(key);
            // server.pfx is copied from the softkey folder beside the SoftKeyStore assembly. A
            // seal made with this key carries the server certificate.
            File.Copy(Path.Combine(Path.GetDirectoryName(typeof(SoftKeyStore).Assembly.Location), "softkey", "server.pfx"), Path.Combine(key, "server.pfx"));
            string oldKey = Environment.GetEnvironmentVariable(SoftKeyStore.FolderSetting);
            SoftKeyStore.KeyFolder = key;
            try
            {
                pdf.CurrPage = 2;
                Seal(pdf, image);
                WaitFor(() => _added == 2);
            }
            finally
            {
                // Puts back the environment variable named by FolderSetting, even when the second
                // seal fails.
                Environment.SetEnvironmentVariable(SoftKeyStore.FolderSetting, oldKey);
            }
            Assert.Equal(new[] { 1, 2 }, StampedPages(pdf.PathName));
            // Each item begins with two semicolon-separated numbers, here 1;1 and then 2;2. An
            // index past the last seal, 2, returns an empty string.
            Assert.StartsWith("1;1;", pdf.SignatureItem(0));
            Assert.StartsWith("2;2;", pdf.SignatureItem(1));
            Assert.Equal("", pdf.SignatureItem(2));
            // The first subject is the default key's certificate, the second the server's. An
            // out-of-range index gives an empty string.
            Assert.Contains("张三", pdf.SignatureItemSubject(0));
            Assert.Contains("Bid Server Encryption", pdf.SignatureItemSubject(1));
            Assert.Equal("", pdf.SignatureItemSubject(2));

            // Deleting from the toolbar lowers the count from 2 to 1 and raises exactly one delete
            // event.
            Descendants(pdf.Control).OfType<ToolStrip>().First().Items.OfType<ToolStripButton>().Single(b => b.Text == "删除签章").PerformClick();
            WaitFor(() => _deleted == 1);
            Assert.Equal(1, pdf.SignatureCount());
        }

        [Fact]
        public void WatermarksEveryPageSavesAndCloses()
        {
            IPdf pdf = Open(2, false);
            // The watermark is written into the file, unlicensed, and found on both pages. With x
            // 100 and y 300, its text starts within 99–101 and 290–305.
            Assert.True(pdf.AddWaterMark("内部资料", 2, 30, 0, false, 100, 300));
            TextHit[] hits = PdfFile.FindText(pdf.PathName, "内部资料", false).ToArray();
            Assert.Equal(new[] { 1, 2 }, hits.Select(h => h.Page));
            Assert.InRange(hits[0].X0, 99, 101);
            Assert.InRange(hits[0].Y0, 290, 305);

            // SaveAs into a folder that does not exist fails instead of creating the folder.
            Assert.False(pdf.SaveAs(Path.Combine(_dir, "missing", "copy.pdf")));
            string copy = Path.Combine(_dir, "copy.pdf");
            Assert.True(pdf.SaveAs(copy));
            Assert.Equal(File.ReadAllBytes(pdf.PathName), File.ReadAllBytes(copy));
            // Closing clears IsOpening and the path.
            Assert.True(pdf.CloseDoc(0));
            Assert.False(pdf.IsOpening);
            Assert.Equal("", pdf.PathName);
        }
    }
}
