/*
 * Tests the Garvadex PDF control that PdfHelper creates for PDF type "015", hosted in a shown
 * 900×900 form. Open adds the control to the host, hooks its add and delete signature events, and
 * loads a generated PDF with the requested number of pages. Tests then drive it through page and
 * view properties, arm a seal and click a page, make a cross-page seal, save, close or delete.
 * Results are checked by reading the saved file with QRCodePDF1Tests helpers and PdfFile. The
 * event counters are fields because the events can arrive after the call that caused them, so
 * tests wait with WaitFor.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CATest;
using PDF.Garvadex;
using PDF.Helper;
using PdfViewerCore;
using SoftKey;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// PDF.Garvadex created from PDF.config, on the HWPostil stand-in signed in with the soft
    /// key: init, open, pages and views, seal by click, cross-page seal, count, save, close, events.
    /// </summary>
    public class GarvadexPdfControlTests : IDisposable
    {
        /// <summary>
        /// One temporary folder per test instance; Dispose deletes it along with every PDF written
        /// there.
        /// </summary>
        private readonly string _dir = RalviLinCATests.TempDir();
        private readonly Form _host = new Form { Size = new Size(900, 900) };
        /// <summary>
        /// Keeps the event args of every delete event, so a test can check which control raised it.
        /// </summary>
        private readonly List<ControlEventArgs> _deleted = new List<ControlEventArgs>();
        private int _added;

        public void Dispose()
        {
            _host.Dispose();
            Directory.Delete(_dir, true);
        }

        /// <summary>
        /// The control must be in a shown form before LoadFile. Handlers are attached before
        /// loading, so any event raised by the load is also counted.
        /// </summary>
        private GarvadexPdfControl Open(int pages)
        {
            GarvadexPdfControl pdf = (GarvadexPdfControl)PdfHelper.GetPDF("015");
            Assert.True(pdf.IsInitSuccess);
            _host.Controls.Add(pdf.Control);
            _host.Show();
            pdf.OnAddSignature += (s, e) => _added++;
            pdf.OnDelSignature += (s, e) => _deleted.Add(e);
            Assert.True(pdf.LoadFile(QRCodePDF1Tests.MakePdf(_dir, pages)));
            return pdf;
        }

        [Fact]
        public void OpensShowsPagesAndSwitchesPreviewAndSignViews()
        {
            GarvadexPdfControl pdf = Open(3);
            Assert.True(pdf.IsOpening);
            Assert.Equal(3, pdf.PageCount);
            // Page numbers start at 1: with three pages, page 2 is the middle one, and a seal made
            // there is read back as page 2.
            pdf.CurrPage = 2;
            Assert.Equal(2, pdf.CurrPage);

            ToolStrip toolbar = QRCodePDF1Tests.Descendants(pdf).OfType<ToolStrip>().First();
            ListBox sidebar = QRCodePDF1Tests.Descendants(pdf).OfType<ListBox>().First();
            // Preview hides the toolbar, the sidebar and the default menu. The sign view shows the
            // first two again.
            pdf.SetPreview();
            Assert.False(toolbar.Visible || sidebar.Visible || pdf.ShowDefMenu);
            pdf.SetSignView();
            Assert.True(toolbar.Visible && sidebar.Visible);
            Assert.Equal(128, pdf.ShowView);

            // A failed load also leaves IsOpening false, so the earlier document no longer counts
            // as open.
            Assert.False(pdf.LoadFile(Path.Combine(_dir, "missing.pdf")));
            Assert.False(pdf.IsOpening);
        }

        [Fact]
        public void SealsByClickWithTheKeysSealCountsAndTellsTheHost()
        {
            GarvadexPdfControl pdf = Open(3);
            pdf.CurrPage = 2;
            using (Dialogs dialogs = new Dialogs())
            {
                // AddSeal only arms sealing, with no message boxes shown, so the document stays
                // unsigned until a page is clicked.
                Assert.True(pdf.AddSeal());
                Assert.Empty(dialogs.Messages);
            }
            Assert.False(pdf.IsHaveSigned);
            // Clicking at (300, 400) on current page 2 places the seal. The file on disk then has
            // exactly one stamp, on page 2.
            QRCodePDF1Tests.ClickPage(pdf, 300, 400);
            Assert.Equal(1, pdf.SignatureCount());
            Assert.True(pdf.IsHaveSigned);
            Assert.Equal(new[] { 2 }, QRCodePDF1Tests.StampedPages(pdf.PathName));
            SealInfo seal = PdfFile.ReadSeals(pdf.PathName)[0];
            // The seal's signer is the first soft-key certificate, and its CMS signature must
            // verify against the stored hash.
            Assert.Equal(SoftKeyStore.Certificates()[0].Certificate.SubjectDN.ToString(), seal.SignerSubject);
            Assert.True(SoftKeyStore.VerifyCms(Convert.FromBase64String(seal.Signature), Convert.FromBase64String(seal.Hash)));
            // The add event can arrive after the click returns, so the test waits before checking
            // that exactly one was raised.
            QRCodePDF1Tests.WaitFor(() => _added > 0);
            Assert.Equal(1, _added);

            // Sealing is armed for one click only.
            QRCodePDF1Tests.ClickPage(pdf, 300, 400);
            Assert.Equal(1, pdf.SignatureCount());
        }

        [Fact]
        public void CrossPageSealIsOneSignatureOverThePagesItNames()
        {
            GarvadexPdfControl pdf = Open(3);
            // One cross-page seal on a three-page document counts as one signature and stamps
            // pages 1, 2 and 3.
            Assert.True(pdf.AddQiFengSeal());
            Assert.Equal(1, pdf.SignatureCount());
            Assert.Equal(new[] { 1, 2, 3 }, QRCodePDF1Tests.StampedPages(pdf.PathName));

            Assert.True(pdf.LoadFile(QRCodePDF1Tests.MakePdf(_dir, 1)));
            // A one-page document cannot take a cross-page seal. Loading it also reset the count
            // from the previous document to 0.
            Assert.False(pdf.AddQiFengSeal());
            Assert.Equal(0, pdf.SignatureCount());
        }

        [Fact]
        public void SavesAsPdfAndCloses()
        {
            GarvadexPdfControl pdf = Open(2);
            Assert.True(pdf.AddQiFengSeal());
            // SaveAs does not create a missing folder and returns false.
            Assert.False(pdf.SaveAs(Path.Combine(_dir, "missing", "copy.pdf")));
            string copy = Path.Combine(_dir, "copy.pdf");
            Assert.True(pdf.SaveAs(copy));
            // The copy must equal the working file byte for byte, stamps included.
            Assert.Equal(File.ReadAllBytes(pdf.PathName), File.ReadAllBytes(copy));
            Assert.Equal(new[] { 1, 2 }, QRCodePDF1Tests.StampedPages(copy));
            // After CloseDoc(0), the page count is 0 and the path is empty.
            Assert.True(pdf.CloseDoc(0));
            Assert.False(pdf.IsOpening);
            Assert.Equal(0, pdf.PageCount);
            Assert.Equal("", pdf.PathName);
        }

        [Fact]
        public void DeletingASealTellsTheHost()
        {
            GarvadexPdfControl pdf = Open(1);
            Assert.True(pdf.AddSeal());
            QRCodePDF1Tests.ClickPage(pdf, 300, 400);
            // Deletes through the toolbar item whose text is "删除签章"; Single requires exactly one
            // such item.
            QRCodePDF1Tests.Descendants(pdf).OfType<ToolStrip>().First().Items.Cast<ToolStripItem>().Single(i => i.Text == "删除签章").PerformClick();
            Assert.Equal(0, pdf.SignatureCount());
            QRCodePDF1Tests.WaitFor(() => _deleted.Count > 0);
            // The delete event's args name the Garvadex control itself as their Control.
            Assert.Same(pdf, _deleted.Single().Control);
        }

        [Fact]
        public void WithoutTheSealKeyNothingIsArmedOrSealed()
        {
            GarvadexPdfControl pdf = Open(2);
            // Points the key store at a folder that does not exist, so no key is found. The
            // finally block sets it back to null.
            SoftKeyStore.KeyFolder = Path.Combine(_dir, "pulled");
            try
            {
                Assert.False(pdf.AddSeal());
                Assert.False(pdf.AddQiFengSeal());
            }
            finally
            {
                SoftKeyStore.KeyFolder = null;
            }
            // Neither call armed sealing, so a later click adds nothing.
            QRCodePDF1Tests.ClickPage(pdf, 300, 400);
            Assert.Equal(0, pdf.SignatureCount());
        }

        [Fact]
        public void CATestHostsTheControlOnTheTestPdfFillingTheTestArea()
        {
            // PDF mode with id "015" makes FrmMain host this control on SignTest.pdf, sized to its
            // parent's whole client area.
            using (FrmMain form = new FrmMain { Tag = "PDF&x&015" })
            {
                form.Show();
                GarvadexPdfControl pdf = QRCodePDF1Tests.Descendants(form).OfType<GarvadexPdfControl>().Single();
                Assert.EndsWith("SignTest.pdf", pdf.PathName);
                Assert.Equal(pdf.Parent.ClientSize, pdf.Size);
                form.Close();
            }
        }
    }
}
