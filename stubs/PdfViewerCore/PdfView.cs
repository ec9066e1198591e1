// Stand-in: the core of the ActiveX PDF viewers that can't be had here (CFCA's PDFViewer for
// QRCodePDF.NORLERIA/QRCodePDF1, XSPDF for PDF.NORLERIA, HWPostil for PDF.Garvadex). Each viewer's adapter (stubs/AxPDFViewerLib, ...)
// derives from PdfView and maps its own members and events onto this API.
//
// PdfView API (a WinForms UserControl: toolbar, page sidebar, one page shown at a time)
//   Coordinates are PDF points with the origin at the bottom-left of the page; pages count from 1.
//   Document:  Open(path) throws when the file is missing or not a PDF; Close(); FilePath;
//              PageCount; CurrentPage (0 with no document); GoToPage(n) (clamped);
//              GetPageSize(n); the open file is changed in place by every seal and removal.
//   View:      ToolbarVisible, SidebarVisible, RemoveEnabled (the toolbar's "删除签章" button,
//              which calls RemoveLast()); pages are rendered at 96 dpi (pdftoppm).
//   Text:      FindText(text, matchCase) -> List<TextHit> (page, box).
//   Placing:   ArmClick() - the next left click on the page raises PagePointClicked (page, x, y).
//   Signing:   AddPosition(page, x, y) queues a seal centre (throws outside the page);
//              Sign(page, x, y, image) seals at that point, or with page 0 at every queued
//              position (image null: invisible signature); SignCrossPage(image, first, last, y,
//              leftEdge) splits the image over the pages' edge as one signature (0: all pages,
//              y 0: middle). Each call raises SignHash once with the SHA-256 of the file; an
//              empty Signature cancels: nothing is stamped and InvalidOperationException is
//              thrown. Queued positions are dropped after each call. SignAlgorithm ("RSA").
//              SealAdded follows a stamp.
//   Seals:     Seals (List<SealInfo>), SignatureCount, RemoveLast(), RemoveAll(): each removal
//              raises SealRemoving (Cancel keeps the seal), then SealRemoved.
//   Errors:    LastError holds the message of the last failure.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Windows.Forms;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.X509;

namespace PdfViewerCore
{
    public class PagePointEventArgs : EventArgs
    {
        public int Page { get; set; }
        public float X { get; set; }
        public float Y { get; set; }
    }

    public class SignHashEventArgs : EventArgs
    {
        public string SignAlgorithm { get; set; }
        public string HashAlgorithm { get; set; }
        /// <summary>SHA-256 (Base64) of the file before the signature is stamped.</summary>
        public string Hash { get; set; }
        /// <summary>Set by the handler: the signature value (Base64); empty cancels.</summary>
        public string Signature { get; set; }
    }

    public class SealEventArgs : EventArgs
    {
        public SealInfo Seal { get; set; }
        /// <summary>Set by a SealRemoving handler to keep the seal.</summary>
        public bool Cancel { get; set; }
    }

    /// <summary>
    /// The viewer core: see the API at the top of this file.
    /// </summary>
    public class PdfView : UserControl
    {
        private const int Dpi = 96;
        private readonly ToolStrip _toolbar = new ToolStrip();
        private readonly ToolStripLabel _pageLabel = new ToolStripLabel();
        private readonly ToolStripButton _removeButton = new ToolStripButton("删除签章") { Visible = false };
        private readonly ListBox _sidebar = new ListBox { Dock = DockStyle.Left, Width = 110, Visible = false };
        private readonly Panel _pagePanel = new Panel { Dock = DockStyle.Fill, AutoScroll = true, BackColor = Color.Gray };
        private readonly PictureBox _pageBox = new PictureBox { SizeMode = PictureBoxSizeMode.AutoSize, Location = new Point(8, 8) };
        private readonly List<KeyValuePair<int, PointF>> _positions = new List<KeyValuePair<int, PointF>>();
        private List<SizeF> _pageSizes = new List<SizeF>();
        private string _renderDir;
        private int _currentPage;
        private bool _armed;

        public event EventHandler<PagePointEventArgs> PagePointClicked;
        public event EventHandler<SignHashEventArgs> SignHash;
        public event EventHandler<SealEventArgs> SealAdded;
        public event EventHandler<SealEventArgs> SealRemoving;
        public event EventHandler<SealEventArgs> SealRemoved;

        public PdfView()
        {
            _toolbar.Items.Add(new ToolStripButton("上一页", null, (s, e) => GoToPage(_currentPage - 1)));
            _toolbar.Items.Add(new ToolStripButton("下一页", null, (s, e) => GoToPage(_currentPage + 1)));
            _toolbar.Items.Add(_pageLabel);
            _toolbar.Items.Add(_removeButton);
            _removeButton.Click += (s, e) => RemoveLast();
            _sidebar.SelectedIndexChanged += (s, e) => GoToPage(_sidebar.SelectedIndex + 1);
            _pageBox.MouseClick += PageBox_MouseClick;
            _pagePanel.Controls.Add(_pageBox);
            Controls.Add(_pagePanel);
            Controls.Add(_sidebar);
            Controls.Add(_toolbar);
        }

        public string SignAlgorithm { get; set; } = "RSA";
        public string FilePath { get; private set; }
        public string LastError { get; protected set; } = "";
        public int PageCount => _pageSizes.Count;
        public int CurrentPage => _currentPage;

        public bool ToolbarVisible
        {
            get { return _toolbar.Visible; }
            set { _toolbar.Visible = value; }
        }

        public bool SidebarVisible
        {
            get { return _sidebar.Visible; }
            set { _sidebar.Visible = value; }
        }

        public bool RemoveEnabled
        {
            get { return _removeButton.Visible; }
            set { _removeButton.Visible = value; }
        }

        public void Open(string path)
        {
            try
            {
                List<SizeF> sizes = PdfFile.GetPageSizes(path);
                Close();
                FilePath = path;
                _pageSizes = sizes;
                _renderDir = Path.Combine(Path.GetTempPath(), "PdfViewerCore", Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(_renderDir);
                _sidebar.Items.AddRange(Enumerable.Range(1, PageCount).Select(p => (object)("第 " + p + " 页")).ToArray());
                GoToPage(1);
            }
            catch (Exception ex)
            {
                LastError = "打开文件失败：" + ex.Message;
                throw new IOException(LastError, ex);
            }
        }

        public void Close()
        {
            _pageBox.Image = null;
            _sidebar.Items.Clear();
            _pageSizes = new List<SizeF>();
            _positions.Clear();
            _currentPage = 0;
            _armed = false;
            FilePath = null;
            _pageLabel.Text = "";
            if (_renderDir != null && Directory.Exists(_renderDir))
                Directory.Delete(_renderDir, true);
            _renderDir = null;
        }

        public SizeF GetPageSize(int page)
        {
            return _pageSizes[page - 1];
        }

        public void GoToPage(int page)
        {
            if (PageCount == 0)
                return;
            _currentPage = Math.Max(1, Math.Min(PageCount, page));
            ShowPage();
        }

        public List<TextHit> FindText(string text, bool matchCase)
        {
            return FilePath == null ? new List<TextHit>() : PdfFile.FindText(FilePath, text, matchCase);
        }

        public void ArmClick()
        {
            _armed = true;
            _pageBox.Cursor = Cursors.Cross;
        }

        public void AddPosition(int page, float x, float y)
        {
            if (page < 1 || page > PageCount || x < 0 || y < 0 || x > GetPageSize(page).Width || y > GetPageSize(page).Height)
            {
                LastError = "签章位置超出页面范围";
                throw new ArgumentOutOfRangeException(nameof(page), LastError);
            }
            _positions.Add(new KeyValuePair<int, PointF>(page, new PointF(x, y)));
        }

        public void Sign(int page, float x, float y, byte[] image)
        {
            try
            {
                if (page != 0)
                    AddPosition(page, x, y);
                if (_positions.Count == 0)
                    throw new InvalidOperationException(LastError = "没有签章位置");
                SizeF size = SealSize(image);
                SignPlacements(_positions.Select(p => new[] { new SealPlacement
                {
                    Page = p.Key,
                    Image = image,
                    ImageSize = size,
                    Box = new RectangleF(p.Value.X - size.Width / 2, p.Value.Y - size.Height / 2, size.Width, size.Height)
                } }).ToList());
            }
            finally
            {
                _positions.Clear();
            }
        }

        public void SignCrossPage(byte[] image, int firstPage, int lastPage, float y, bool leftEdge)
        {
            firstPage = firstPage <= 0 ? 1 : firstPage;
            lastPage = lastPage <= 0 || lastPage > PageCount ? PageCount : lastPage;
            int count = lastPage - firstPage + 1;
            if (image == null || count < 1)
                throw new InvalidOperationException(LastError = "骑缝章参数错误");
            SizeF size = SealSize(image);
            float slice = size.Width / count;
            SignPlacements(new List<SealPlacement[]> { Enumerable.Range(firstPage, count).Select(p =>
            {
                SizeF pageSize = GetPageSize(p);
                float centre = y > 0 ? y : pageSize.Height / 2;
                float left = leftEdge ? 0 : pageSize.Width - slice;
                return new SealPlacement
                {
                    Page = p,
                    Image = image,
                    ImageSize = size,
                    ImageOffsetX = (p - firstPage) * slice,
                    Box = new RectangleF(left, centre - size.Height / 2, slice, size.Height)
                };
            }).ToArray() });
        }

        public List<SealInfo> Seals => FilePath == null ? new List<SealInfo>() : PdfFile.ReadSeals(FilePath);

        public int SignatureCount => Seals.Count;

        public bool RemoveLast()
        {
            SealInfo last = Seals.LastOrDefault();
            return last != null && Remove(last);
        }

        public int RemoveAll()
        {
            return Enumerable.Reverse(Seals).Count(Remove);
        }

        /// <summary>
        /// Asks SealRemoving, then takes the seal out of the file.
        /// </summary>
        private bool Remove(SealInfo seal)
        {
            SealEventArgs args = new SealEventArgs { Seal = seal };
            SealRemoving?.Invoke(this, args);
            if (args.Cancel)
            {
                LastError = "签章删除未获授权";
                return false;
            }
            PdfFile.RemoveSeals(FilePath, new[] { seal.Index });
            ShowPage();
            SealRemoved?.Invoke(this, args);
            return true;
        }

        /// <summary>
        /// One SignHash for the call, then one signature per placement group, stamped into the file.
        /// </summary>
        private void SignPlacements(List<SealPlacement[]> groups)
        {
            string hash;
            using (SHA256 sha = SHA256.Create())
                hash = Convert.ToBase64String(sha.ComputeHash(File.ReadAllBytes(FilePath)));
            SignHashEventArgs args = new SignHashEventArgs { SignAlgorithm = SignAlgorithm, HashAlgorithm = "SHA256", Hash = hash };
            SignHash?.Invoke(this, args);
            if (string.IsNullOrEmpty(args.Signature))
                throw new InvalidOperationException(LastError = "签名已取消");
            int index = Seals.Select(s => s.Index).DefaultIfEmpty(0).Max();
            foreach (SealPlacement[] group in groups)
            {
                SealInfo seal = new SealInfo { Index = ++index, Signature = args.Signature, Hash = hash, SignTime = DateTime.Now };
                ReadSigner(seal);
                PdfFile.Stamp(FilePath, seal, group);
                SealAdded?.Invoke(this, new SealEventArgs { Seal = seal });
            }
            ShowPage();
        }

        /// <summary>
        /// Signer of a CMS SignedData signature; left empty for a bare signature value.
        /// </summary>
        private static void ReadSigner(SealInfo seal)
        {
            try
            {
                X509Certificate cert = new CmsSignedData(Convert.FromBase64String(seal.Signature)).GetCertificates().EnumerateMatches(null).First();
                seal.SignerSubject = cert.SubjectDN.ToString();
                seal.SignerCertSN = cert.SerialNumber.ToString(16);
            }
            catch (Exception)
            {
                seal.SignerSubject = "";
                seal.SignerCertSN = "";
            }
        }

        /// <summary>
        /// Seal size in points: the image's pixels at 96 dpi; checks that the image can be read.
        /// </summary>
        private SizeF SealSize(byte[] image)
        {
            if (image == null)
                return SizeF.Empty;
            try
            {
                iTextSharp.text.Image img = iTextSharp.text.Image.GetInstance(image);
                return new SizeF(img.Width * 0.75f, img.Height * 0.75f);
            }
            catch (Exception ex)
            {
                throw new InvalidOperationException(LastError = "签章图片无效：" + ex.Message, ex);
            }
        }

        private void ShowPage()
        {
            if (FilePath == null)
                return;
            _pageLabel.Text = string.Format("{0} / {1}", _currentPage, PageCount);
            string png = PdfFile.RenderPage(FilePath, _currentPage, Dpi, Path.Combine(_renderDir, "page" + _currentPage));
            using (Image image = Image.FromFile(png))
                _pageBox.Image = new Bitmap(image);
        }

        private void PageBox_MouseClick(object sender, MouseEventArgs e)
        {
            if (!_armed || e.Button != MouseButtons.Left)
                return;
            _armed = false;
            _pageBox.Cursor = Cursors.Default;
            float scale = Dpi / 72f;
            PagePointClicked?.Invoke(this, new PagePointEventArgs { Page = _currentPage, X = e.X / scale, Y = GetPageSize(_currentPage).Height - e.Y / scale });
        }

        /// <summary>
        /// The host's context menu also opens over the page.
        /// </summary>
        protected override void OnContextMenuStripChanged(EventArgs e)
        {
            base.OnContextMenuStripChanged(e);
            _pagePanel.ContextMenuStrip = _pageBox.ContextMenuStrip = ContextMenuStrip;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Close();
            base.Dispose(disposing);
        }
    }
}
