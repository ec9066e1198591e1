// Stand-in for the XSPDF viewer ActiveX and its interop assembly (AxXSPDFComSDKEpLib), used by PDF.NORLERIA:
// a WinForms control on the shared viewer core (stubs/PdfViewerCore) with the members and events
// PDF.NORLERIA calls. Seals are signed by the inserted key of the soft key (stubs/SoftKey): CMS signed data
// of the document's SHA-256, so each seal's signer is that key's certificate.
// The vendor's licence stays in force: FX_SignPDF_AddAboutLicense accepts no key, so documents
// show unlicensed and XSShowSealDlg refuses to seal. Only a test's own call to the internal
// LicenseForTest (visible to the test assembly alone) marks one viewer licensed; no setting, file
// or start reaches it.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Xml.Linq;
using iTextSharp.text.pdf;
using Org.BouncyCastle.Asn1.X509;
using PdfViewerCore;
using SoftKey;

[assembly: InternalsVisibleTo("Security.Tests")]

namespace AxXSPDFComSDKEpLib
{
    /// <summary>
    /// The viewer control. Positions are PDF points from the page's bottom-left corner.
    /// </summary>
    public class AxActiveX : PdfView, ISupportInitialize
    {
        private readonly Label _unlicensedLabel = new Label { Text = "XSPDF 未授权", Dock = DockStyle.Bottom, ForeColor = Color.Red, TextAlign = ContentAlignment.MiddleCenter };
        private bool _licensed;
        private bool _showSignTime;
        private byte[] _sealImage;

        /// <summary>签章完成后</summary>
        public event EventHandler AfterSignPDF;

        /// <summary>删除签章后(工具栏"删除签章"删除最后一个签章)</summary>
        public event EventHandler AfterDelSignature;

        public AxActiveX()
        {
            Controls.Add(_unlicensedLabel);
            RemoveEnabled = true;
            SignHash += (s, e) => e.Signature = SignWithKey(e.Hash);
            PagePointClicked += (s, e) => PlaceSeal(e);
            SealAdded += (s, e) => AfterSignPDF?.Invoke(this, EventArgs.Empty);
            SealRemoved += (s, e) => AfterDelSignature?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Saved ActiveX state: kept, not used.
        /// </summary>
        public AxHost.State OcxState { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        /// <summary>加载厂商授权：本替身不接受任何授权，返回false</summary>
        public bool FX_SignPDF_AddAboutLicense(string strLicense)
        {
            LastError = "授权无效";
            return false;
        }

        /// <summary>
        /// Test-only: marks this viewer licensed. Reached by the tests' own call alone.
        /// </summary>
        internal void LicenseForTest()
        {
            _licensed = true;
            _unlicensedLabel.Visible = false;
        }

        public int FX_SignPDF_GetCurrentSignatureCount()
        {
            return SignatureCount;
        }

        public int GetCurrentSignatureCount()
        {
            return SignatureCount;
        }

        public int GetPageCounts()
        {
            return PageCount;
        }

        public int Ep_GetCurrentPageNo()
        {
            return CurrentPage;
        }

        public void Ep_GoToPage(short nPageNo)
        {
            GoToPage(nPageNo);
        }

        /// <summary>书签栏(页面列表)</summary>
        public void ShowBookmark(bool bShow)
        {
            SidebarVisible = bShow;
        }

        public void ShowToolBar(bool bShow)
        {
            ToolbarVisible = bShow;
        }

        /// <summary>打开文件，失败返回false；strPassword不使用</summary>
        public bool OpenFile(string strFileName, string strPassword)
        {
            try
            {
                Open(strFileName);
                return true;
            }
            catch (IOException)
            {
                return false;
            }
        }

        /// <summary>另存当前文件(签章已写入文件)</summary>
        public bool SaveAs(string strFileName)
        {
            try
            {
                if (Path.GetFullPath(strFileName) != Path.GetFullPath(FilePath))
                    File.Copy(FilePath, strFileName, true);
                return true;
            }
            catch (Exception ex)
            {
                LastError = "保存失败：" + ex.Message;
                return false;
            }
        }

        public void CloseFile()
        {
            Close();
        }

        /// <summary>
        /// 签章对话框：选择印章图片，确定后单击页面放置签章(由印章KEY签名)，完成后触发AfterSignPDF。未授权时拒绝。
        /// </summary>
        public void XSShowSealDlg()
        {
            if (!_licensed)
            {
                MessageBox.Show(LastError = "XSPDF 未授权，不能签章");
                return;
            }
            using (SealDialog dialog = new SealDialog())
            {
                if (dialog.ShowDialog(FindForm()) != DialogResult.OK)
                    return;
                _sealImage = dialog.SealImage;
            }
            ArmClick();
        }

        /// <summary>印章KEY的用户名(证书CN)，无KEY时为空</summary>
        public string XSReadUserName()
        {
            KeyCert key = SoftKeyStore.Certificates().FirstOrDefault();
            return key == null ? "" : key.Certificate.SubjectDN.GetValueList(X509Name.CN).FirstOrDefault() ?? "";
        }

        /// <summary>全部签章信息，以"||"分隔，每项为 序号;页码;签章人证书主题;签章时间。nType不使用</summary>
        public string XSReadAllSealInfoFromPDF(int nType)
        {
            return string.Join("||", Seals.Select(s => string.Join(";", s.Index, string.Join(",", s.Pages), s.SignerSubject, s.SignTime.ToString("yyyy-MM-dd HH:mm:ss"))));
        }

        /// <summary>全部签章信息(XML)：每个签章一个xssealinfo元素，内容为签章人证书主题。nType不使用</summary>
        public string XSReadAllXMLSealInfoFromPDF(int nType)
        {
            return new XElement("xssealinfos", Seals.Select(s => new XElement("xssealinfo", s.SignerSubject))).ToString();
        }

        /// <summary>
        /// 每页加文字水印：起点(nPosX, nPosY)，字号，笔画粗细(0-10)，旋转角度。nType及两个保留参数不使用。
        /// </summary>
        public bool AddWaterMark(int nType, string strText, int nPosX, int nPosY, short nFontSize, int nReserved1, int nReserved2, short nStroke, short nRotate)
        {
            try
            {
                PdfReader reader = new PdfReader(File.ReadAllBytes(FilePath));
                using (MemoryStream output = new MemoryStream())
                {
                    PdfStamper stamper = new PdfStamper(reader, output);
                    BaseFont font = WatermarkFont();
                    for (int p = 1; p <= reader.NumberOfPages; p++)
                    {
                        PdfContentByte canvas = stamper.GetOverContent(p);
                        canvas.SetGrayFill(0.6f);
                        canvas.SetGrayStroke(0.6f);
                        canvas.SetLineWidth(nStroke / 5f);
                        canvas.BeginText();
                        canvas.SetTextRenderingMode(nStroke > 0 ? PdfContentByte.TEXT_RENDER_MODE_FILL_STROKE : PdfContentByte.TEXT_RENDER_MODE_FILL);
                        canvas.SetFontAndSize(font, nFontSize);
                        canvas.ShowTextAligned(PdfContentByte.ALIGN_LEFT, strText, nPosX, nPosY, nRotate);
                        canvas.EndText();
                    }
                    stamper.Close();
                    File.WriteAllBytes(FilePath, output.ToArray());
                }
                GoToPage(CurrentPage);
                return true;
            }
            catch (Exception ex)
            {
                LastError = "添加水印失败：" + ex.Message;
                return false;
            }
        }

        /// <summary>签章参数：bShowTime 印章下显示签章时间；其余参数不使用</summary>
        public void InitSignatureParameter(bool bReserved1, bool bShowTime, bool bReserved2, bool bReserved3, bool bReserved4, bool bReserved5, bool bReserved6)
        {
            _showSignTime = bShowTime;
        }

        /// <summary>
        /// The click after the seal dialog: seals there, or tells why it could not.
        /// </summary>
        private void PlaceSeal(PagePointEventArgs e)
        {
            byte[] image = _sealImage;
            _sealImage = null;
            if (image == null)
                return;
            try
            {
                Sign(e.Page, e.X, e.Y, _showSignTime ? WithTime(image) : image);
            }
            catch (Exception)
            {
                MessageBox.Show(LastError);
            }
        }

        /// <summary>
        /// Detached CMS signature of the hash by the soft key's first certificate; empty without a key.
        /// </summary>
        private static string SignWithKey(string hash)
        {
            KeyCert key = SoftKeyStore.Certificates().FirstOrDefault();
            return key == null ? "" : Convert.ToBase64String(SoftKeyStore.SignCms(key, Convert.FromBase64String(hash), false, "SHA-256"));
        }

        /// <summary>
        /// The seal image with the signing time written under it.
        /// </summary>
        private static byte[] WithTime(byte[] image)
        {
            using (Image seal = Image.FromStream(new MemoryStream(image)))
            using (Bitmap bitmap = new Bitmap(Math.Max(seal.Width, 120), seal.Height + 16))
            using (MemoryStream png = new MemoryStream())
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.DrawImage(seal, 0, 0, seal.Width, seal.Height);
                    g.DrawString(DateTime.Now.ToString("yyyy-MM-dd HH:mm"), DefaultFont, Brushes.Red, 0, seal.Height);
                }
                bitmap.Save(png, ImageFormat.Png);
                return png.ToArray();
            }
        }

        /// <summary>
        /// A font with Chinese glyphs where one is installed, else Helvetica.
        /// </summary>
        private static BaseFont WatermarkFont()
        {
            string fonts = Environment.GetFolderPath(Environment.SpecialFolder.Fonts);
            string path = new[] { "/usr/share/fonts/truetype/wqy/wqy-microhei.ttc", Path.Combine(fonts, "msyh.ttc"), Path.Combine(fonts, "simsun.ttc") }.FirstOrDefault(File.Exists);
            return path == null ? BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.WINANSI, false) : BaseFont.CreateFont(path + ",0", BaseFont.IDENTITY_H, BaseFont.EMBEDDED);
        }
    }
}
