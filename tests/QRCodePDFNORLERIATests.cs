/*
 * Drives the PDF control that PdfHelper creates for ID 006, hosted in a shown Form. It covers
 * loading and paging, saving a copy, placing seals in several modes, sealing through CATest's
 * FrmMain with a seal approved via the server, and removing seals from the viewer's context menu.
 * Dialogs the control opens are answered by the Answer, Choose, ChooseSeal and Scan helpers
 * imported statically, and MakePdf writes the input file into the per-test folder. Signing goes
 * through the test's OnSignHash handler.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CATest;
using PDF.Helper;
using PDF.Interface;
using SoftKey;
using Xunit;
using static Security.Tests.QRCodePDF1Tests;
using static Security.Tests.SweepCodeSignTests;

namespace Security.Tests
{
    /// <summary>
    /// QRCodePDF.NORLERIA on QRCodePDF1's dialogs and the viewer stand-in: load and show, seal with a
    /// set image in every mode, seal with a seal of the service's list approved by QR code in CATest,
    /// remove last / all from its context menu, count, save as.
    /// </summary>
    public class QRCodePDFNORLERIATests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "pdftest" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The control is added to this 900×900 form, and the form is shown before any file is
        /// loaded.
        /// </summary>
        private readonly Form _host = new Form { Size = new Size(900, 900) };

        public QRCodePDFNORLERIATests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            // Disposing the host also disposes the PDF control added to its Controls.
            _host.Dispose();
            Directory.Delete(_dir, true);
        }

        /// <summary>QRCodePDF.NORLERIA as PdfHelper creates it, in a shown form, with a user, a set image and the host signing.</summary>
        private IPdf Open(int pages)
        {
            IPdf pdf = PdfHelper.GetPDF("006");
            _host.Controls.Add(pdf.Control);
            _host.Show();
            // The same object implements IPdfQRCode, which takes the user name and access token.
            // The last test shows that an empty token makes AddSeal fail.
            IPdfQRCode qrCode = (IPdfQRCode)pdf;
            qrCode.SetUserName("user");
            qrCode.SetAccessToken("token");
            qrCode.SetSignImageByStr(SealImage());
            // The handler answers each signing request with the hash text prefixed by "signed:".
            qrCode.OnSignHash += (signAlg, hashAlg, hash, attached, userParam) => "signed:" + hash;
            Assert.True(pdf.LoadFile(MakePdf(_dir, pages)));
            return pdf;
        }

        [Fact]
        public void LoadsShowsPagesAndSavesAs()
        {
            IPdf pdf = Open(2);
            Assert.Equal(2, pdf.PageCount);
            pdf.CurrPage = 2;
            Assert.Equal(2, pdf.CurrPage);
            Assert.NotNull(Descendants(pdf.Control).OfType<PictureBox>().First().Image);
            ((QRCodePDF.NORLERIA.CFCAQRCodePdfControl)pdf).SetPreview();
            Assert.False(Descendants(pdf.Control).OfType<ToolStrip>().First().Visible);
            string copy = Path.Combine(_dir, "copy.pdf");
            Assert.True(pdf.SaveAs(copy));
            // SaveAs writes a byte-identical copy of the loaded file.
            Assert.Equal(File.ReadAllBytes(pdf.PathName), File.ReadAllBytes(copy));
            Assert.True(pdf.CloseDoc(0));
            Assert.False(pdf.IsOpening);
        }

        [Fact]
        public void SealsASetImageOnOnePageAllPagesCrossPageAndAtKeywords()
        {
            IPdf pdf = Open(2);
            // Each mode is picked in the dialog AddSeal opens, and the click at 300,300 on the
            // page then places the seal.
            foreach (string mode in new[] { "rbCurrPage", "rbAllPages", "rbQiFeng" })
            {
                using (Answer(Choose(mode)))
                    Assert.True(pdf.AddSeal());
                ClickPage(pdf.Control, 300, 300);
            }
            // The keyword mode places its seals with no page click.
            using (Answer(Choose("rbKeyWord", "keyword")))
                Assert.True(pdf.AddSeal());
            // On two pages, current page gives 1, all pages gives 2, cross-page gives 1 and
            // keyword gives 2, for 6 signatures. The stamped-page list has 7 entries (four on page
            // 1, three on page 2), so the cross-page seal stamps both pages.
            Assert.Equal(1 + 2 + 1 + 2, pdf.SignatureCount());
            Assert.Equal(new[] { 1, 1, 1, 1, 2, 2, 2 }, StampedPages(pdf.PathName));
        }

        [Fact]
        public void SealFromTheServiceListIsApprovedByQRCodeInCATest()
        {
            using (ServerFixture server = new ServerFixture())
            using (FrmMain main = new FrmMain { Tag = "PDF&&006" })
            {
                main.Show();
                IPdf pdf = Descendants(main).OfType<IPdf>().Single();
                bool chosen = false;
                // The answer records that the seal list dialog appeared and then picks the first
                // seal.
                using (Answer(form =>
                {
                    chosen = true;
                    return ChooseSeal(0)(form);
                }))
                {
                    Field<Button>(main, "btnSeal").PerformClick();
                    // Waits until the list has been answered and no modal form remains, before
                    // clicking the page.
                    WaitFor(() => chosen && !Application.OpenForms.Cast<Form>().Any(f => f.Modal));
                }
                // The click places the seal, and the Scan answer approves it through the server.
                using (Answer(Scan(server)))
                    ClickPage(pdf.Control, 300, 300);
                Assert.Equal(1, pdf.SignatureCount());
                var seal = Descendants(pdf.Control).OfType<AxPDFViewerLib.AxAxPDFViewer>().Single().Seals.Single();
                // The placed seal's certificate serial, as hex from ToString(16), matches the
                // first SoftKeyStore certificate.
                Assert.Equal(SoftKeyStore.Certificates()[0].Certificate.SerialNumber.ToString(16), seal.SignerCertSN);
                main.Close();
            }
        }

        [Fact]
        public void RemovesLastAndAllFromTheContextMenuAndNeedsAUserToSeal()
        {
            IPdf pdf = Open(2);
            // Two keyword seals plus two all-pages seals, the latter placed by the one click
            // below, give four.
            using (Answer(Choose("rbKeyWord", "keyword")))
                pdf.AddSeal();
            using (Answer(Choose("rbAllPages")))
                pdf.AddSeal();
            ClickPage(pdf.Control, 300, 300);
            Assert.Equal(4, pdf.SignatureCount());

            ContextMenuStrip menu = Descendants(pdf.Control).OfType<AxPDFViewerLib.AxAxPDFViewer>().Single().ContextMenuStrip;
            // "Remove last" takes off one signature. "Remove all" then clears the rest and leaves
            // no stamped pages in the file.
            menu.Items["tsmiRemoveLastSignature"].PerformClick();
            Assert.Equal(3, pdf.SignatureCount());
            menu.Items["tsmiRemoveAllSignatures"].PerformClick();
            Assert.Equal(0, pdf.SignatureCount());
            Assert.Empty(StampedPages(pdf.PathName));

            ((IPdfQRCode)pdf).SetAccessToken("");
            using (Dialogs dialogs = new Dialogs())
            {
                Assert.False(pdf.AddSeal());
                Assert.Contains("用户名或授权码为空，不能进行签章操作！", dialogs.Messages);
            }
        }
    }
}
