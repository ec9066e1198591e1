using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using iTextSharp.text.pdf;
using PDF.Helper;
using PDF.Interface;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// QRCodePDF1 created from PDF.config, on the viewer stand-in, with a set seal image and
    /// the host answering OnSignHash: load and show, views, seal by click / all pages / cross-page /
    /// keyword, count, save as, close.
    /// </summary>
    public class QRCodePDF1Tests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "pdftest" + Guid.NewGuid().ToString("N"));
        private readonly Form _host = new Form { Size = new Size(900, 900) };
        private readonly List<string> _hashes = new List<string>();
        private int _added;
        private bool _refuse;

        public QRCodePDF1Tests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            _host.Dispose();
            Directory.Delete(_dir, true);
        }

        /// <summary>A PDF of the given pages, each reading "Page n keyword".</summary>
        internal static string MakePdf(string dir, int pages)
        {
            string path = Path.Combine(dir, "doc" + Guid.NewGuid().ToString("N") + ".pdf");
            using (FileStream stream = File.Create(path))
            {
                var doc = new iTextSharp.text.Document(iTextSharp.text.PageSize.A4);
                PdfWriter.GetInstance(doc, stream);
                doc.Open();
                for (int p = 1; p <= pages; p++)
                {
                    doc.NewPage();
                    doc.Add(new iTextSharp.text.Paragraph("Page " + p + " keyword"));
                }
                doc.Close();
            }
            return path;
        }

        /// <summary>A round red seal, PNG in Base64.</summary>
        internal static string SealImage()
        {
            using (Bitmap bmp = new Bitmap(100, 100))
            using (MemoryStream png = new MemoryStream())
            {
                using (Graphics g = Graphics.FromImage(bmp))
                    g.DrawEllipse(new Pen(Color.Red, 6), 5, 5, 90, 90);
                bmp.Save(png, ImageFormat.Png);
                return Convert.ToBase64String(png.ToArray());
            }
        }

        internal static bool IsMessageBox(Form form)
        {
            return form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance) != null;
        }

        /// <summary>
        /// Answers the control's dialogs in turn: message boxes are closed; each new dialog, once no
        /// message box is open and it has loaded, takes the next step. A step returns true to leave its
        /// dialog open (it closes itself); else a dialog still open half a second later is closed, as is
        /// any past the last step.
        /// </summary>
        internal static Dialogs Answer(params Func<Form, bool>[] steps)
        {
            int next = 0, seen = 0;
            Form answered = null;
            bool wait = false;
            return new Dialogs(form =>
            {
                if (IsMessageBox(form))
                    form.Close();
                else if (Application.OpenForms.Cast<Form>().Any(IsMessageBox) || Descendants(form).Any(c => c.Name == "pnlLoadingSignImage" && c.Visible))
                    return;
                else if (form != answered && next >= steps.Length)
                    form.Close();
                else if (form == answered)
                {
                    if (!wait && ++seen > 10)
                        form.Close();
                }
                else
                {
                    answered = form;
                    seen = 0;
                    wait = steps[next++](form);
                }
            });
        }

        /// <summary>Steps that act and are done (a dialog still open afterwards is closed).</summary>
        internal static Dialogs Answer(params Action<Form>[] steps)
        {
            return Answer(steps.Select(step => (Func<Form, bool>)(form =>
            {
                step(form);
                return false;
            })).ToArray());
        }

        /// <summary>Pumps messages (dialogs, the controls' event timers) until done, 10 s at most.</summary>
        internal static void WaitFor(Func<bool> done)
        {
            for (int i = 0; i < 400 && !done(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(25);
            }
            Assert.True(done());
        }

        internal static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>Picks a sign type in FrmSelSignType (or FrmSelSignTypeAndImage) and confirms.</summary>
        internal static Func<Form, bool> Choose(string radio, string keyword = null)
        {
            return form =>
            {
                Field<RadioButton>(form, radio).Checked = true;
                if (keyword != null)
                    Field<TextBox>(form, "txtKeyWord").Text = keyword;
                // Posted, so that a message box it opens is not nested in the answering timer's tick.
                form.BeginInvoke((Action)Field<Button>(form, "btnConfirm").PerformClick);
                return false;
            };
        }

        /// <summary>A user's left click on the shown page, at a pixel of the page image.</summary>
        internal static void ClickPage(Control control, int x, int y)
        {
            PictureBox page = Descendants(control).OfType<PictureBox>().First();
            typeof(Control).GetMethod("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(page, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
        }

        internal static IEnumerable<Control> Descendants(Control control)
        {
            return control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));
        }

        /// <summary>Pages holding a stamp annotation, read back from the file.</summary>
        internal static List<int> StampedPages(string path)
        {
            PdfReader reader = new PdfReader(File.ReadAllBytes(path));
            List<int> pages = Enumerable.Range(1, reader.NumberOfPages)
                .SelectMany(p => Enumerable.Repeat(p, reader.GetPageN(p).GetAsArray(PdfName.Annots)?.Size ?? 0)).ToList();
            reader.Close();
            return pages;
        }

        /// <summary>QRCodePDF1 as PdfHelper creates it, hosted in a shown form, sealing with a set image.</summary>
        private IPdf Open(int pages)
        {
            IPdf pdf = PdfHelper.GetPDF("007");
            Assert.NotNull(pdf);
            _host.Controls.Add(pdf.Control);
            _host.Show();
            ((IPdfQRCode)pdf).SetSignImageByStr(SealImage());
            ((IPdfQRCode)pdf).OnSignHash += (signAlg, hashAlg, hash, attached, userParam) =>
            {
                _hashes.Add(hash);
                return _refuse ? "" : Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("signed:" + hash));
            };
            pdf.OnAddSignature += (s, e) => _added++;
            Assert.True(pdf.LoadFile(MakePdf(_dir, pages)));
            return pdf;
        }

        [Fact]
        public void LoadsShowsPagesViewsSavesAndCloses()
        {
            IPdf pdf = Open(3);
            Assert.True(pdf.IsOpening);
            Assert.Equal(3, pdf.PageCount);
            pdf.CurrPage = 2;
            Assert.Equal(2, pdf.CurrPage);

            ToolStrip toolbar = Descendants(pdf.Control).OfType<ToolStrip>().First();
            ((QRCodePDF1.CFCAQRCodePdfControl)pdf).SetPreview();
            Assert.False(toolbar.Visible);
            ((QRCodePDF1.CFCAQRCodePdfControl)pdf).SetSignView();
            Assert.True(toolbar.Visible);

            string copy = Path.Combine(_dir, "copy.pdf");
            Assert.True(pdf.SaveAs(copy));
            Assert.Equal(File.ReadAllBytes(pdf.PathName), File.ReadAllBytes(copy));
            Assert.True(pdf.CloseDoc(0));
            Assert.False(pdf.IsOpening);
            Assert.Equal(0, pdf.PageCount);

            using (Dialogs dialogs = new Dialogs())
            {
                Assert.False(pdf.LoadFile(Path.Combine(_dir, "missing.pdf")));
                Assert.Contains(dialogs.Messages, m => m.Contains("打开文件失败"));
            }
        }

        [Fact]
        public void SealsOnePageByClickThenAllPages()
        {
            IPdf pdf = Open(3);
            pdf.CurrPage = 2;
            using (Answer(Choose("rbCurrPage")))
                Assert.True(pdf.AddSeal());
            ClickPage(pdf.Control, 300, 400);
            Assert.Equal(1, pdf.SignatureCount());
            Assert.Equal(new[] { 2 }, StampedPages(pdf.PathName));
            Assert.Equal(1, _added);

            using (Answer(Choose("rbAllPages")))
                Assert.True(pdf.AddSeal());
            ClickPage(pdf.Control, 300, 400);
            Assert.Equal(4, pdf.SignatureCount());
            Assert.Equal(new[] { 1, 2, 2, 3 }, StampedPages(pdf.PathName));
            Assert.Equal(2, _hashes.Distinct().Count());
            Assert.True(pdf.IsHaveSigned);
        }

        [Fact]
        public void CrossPageSealIsOneSignatureOverEveryPage()
        {
            IPdf pdf = Open(3);
            using (Answer(Choose("rbQiFeng")))
                Assert.True(pdf.AddSeal());
            ClickPage(pdf.Control, 100, 100);
            Assert.Equal(1, pdf.SignatureCount());
            Assert.Equal(new[] { 1, 2, 3 }, StampedPages(pdf.PathName));
        }

        [Fact]
        public void KeywordSealsEveryHitAndRefusesEmptyOrMissingKeyword()
        {
            IPdf pdf = Open(2);
            using (Answer(Choose("rbKeyWord", "KEYWORD")))
                Assert.True(pdf.AddSeal());
            Assert.Equal(2, pdf.SignatureCount());
            Assert.Equal(new[] { 1, 2 }, StampedPages(pdf.PathName));
            Assert.Equal(1, _added);

            foreach (string keyword in new[] { " ", "absent" })
            {
                using (Dialogs dialogs = Answer(Choose("rbKeyWord", keyword)))
                {
                    Assert.False(pdf.AddSeal());
                    Assert.Contains(keyword == " " ? "请输入关键字！" : "没有找到关键字！", dialogs.Messages);
                }
            }
            Assert.Equal(2, pdf.SignatureCount());
        }

        [Fact]
        public void SignatureRefusedByTheHostLeavesTheDocumentUnsigned()
        {
            IPdf pdf = Open(1);
            byte[] before = File.ReadAllBytes(pdf.PathName);
            _refuse = true;
            using (Answer(Choose("rbKeyWord", "keyword")))
                Assert.False(pdf.AddSeal());
            Assert.Equal(0, pdf.SignatureCount());
            Assert.Equal(0, _added);
            Assert.Equal(before, File.ReadAllBytes(pdf.PathName));
        }
    }
}
