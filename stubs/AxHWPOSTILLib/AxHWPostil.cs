// Stand-in for the HWPostil viewer ActiveX and its interop assembly (AxHWPOSTILLib), used by PDF.Garvadex:
// a WinForms control on the shared viewer core (stubs/PdfViewerCore) with the members and the
// event that PDF.Garvadex uses. The vendor's seal system is replaced by a plain sign-in: Login takes the
// seal of the inserted soft key (stubs/SoftKey), which signs every seal (CMS over the document
// hash) and whose holder's name is drawn on the seal image.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Org.BouncyCastle.Asn1.X509;
using PdfViewerCore;
using SoftKey;

namespace AxHWPOSTILLib
{
    /// <summary>
    /// NotifyAfterAction: lActionType 5 a seal added, 3 a seal deleted.
    /// </summary>
    public class _DHWPostilEvents_NotifyAfterActionEvent
    {
        public int lActionType;
    }

    public delegate void _DHWPostilEvents_NotifyAfterActionEventHandler(object sender, _DHWPostilEvents_NotifyAfterActionEvent e);

    /// <summary>
    /// The viewer control. Pages count from 1; return values as the callers read them.
    /// </summary>
    public class AxHWPostil : PdfView, ISupportInitialize
    {
        /// <summary>CurrAction: the next click on a page places the seal of the signed-in user.</summary>
        private const int ActionAddSeal = 2568;

        private readonly ContextMenuStrip _defMenu = new ContextMenuStrip();
        private KeyCert _key;
        private byte[] _sealImage;
        private int _showView;
        private int _currAction;
        private bool _saved;

        public event _DHWPostilEvents_NotifyAfterActionEventHandler NotifyAfterAction;

        public AxHWPostil()
        {
            RemoveEnabled = true;
            _defMenu.Items.Add("删除签章", null, (s, e) => RemoveLast());
            ContextMenuStrip = _defMenu;
            PagePointClicked += (s, e) =>
            {
                if (CurrAction != ActionAddSeal)
                    return;
                _currAction = 0;
                Seal(() => Sign(e.Page, e.X, e.Y, _sealImage));
            };
            SignHash += (s, e) =>
            {
                if (_key != null)
                    e.Signature = Convert.ToBase64String(SoftKeyStore.SignCms(_key, Convert.FromBase64String(e.Hash), false, "SHA-256"));
            };
            SealAdded += (s, e) => AfterAction(5);
            SealRemoved += (s, e) => AfterAction(3);
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        /// <summary>非0：已打开文档</summary>
        public int IsOpened()
        {
            return FilePath == null ? 0 : 1;
        }

        /// <summary>
        /// 登录印章系统：取插入的软KEY中的印章(用户名为空时以证书持有人为名，CN中'@'前的部分)，成功返回0
        /// </summary>
        public int Login(string strName, int lType, int lFlag, string strPassword, string strMark)
        {
            _key = SoftKeyStore.Certificates().FirstOrDefault();
            if (_key == null)
            {
                LastError = "未找到印章：请插入印章KEY";
                return -1;
            }
            string name = string.IsNullOrEmpty(strName) ? _key.Certificate.SubjectDN.GetValueList(X509Name.CN).FirstOrDefault().Split('@')[0] : strName;
            _sealImage = DrawSeal(name);
            return 0;
        }

        /// <summary>当前操作：ActionAddSeal 时下一次点击页面盖章，盖章后复位为0</summary>
        public int CurrAction
        {
            get { return _currAction; }
            set
            {
                _currAction = value;
                if (value == ActionAddSeal)
                    ArmClick();
            }
        }

        public int CurrPage
        {
            get { return CurrentPage; }
            set { GoToPage(value); }
        }

        /// <summary>视图：0 预览(无侧栏)，其它显示页面侧栏(128 签章视图)</summary>
        public int ShowView
        {
            get { return _showView; }
            set
            {
                _showView = value;
                SidebarVisible = value != 0;
            }
        }

        /// <summary>滚动条按钮：保存，不使用</summary>
        public int ShowScrollBarButton { get; set; }

        public int ShowToolBar
        {
            get { return ToolbarVisible ? 1 : 0; }
            set { ToolbarVisible = value != 0; }
        }

        /// <summary>右键默认菜单(删除签章)：0 不显示</summary>
        public int ShowDefMenu
        {
            get { return ContextMenuStrip == null ? 0 : 1; }
            set { ContextMenuStrip = value != 0 ? _defMenu : null; }
        }

        /// <summary>隐藏工具栏项：替身的工具栏只有翻页和删除签章，调用被接受</summary>
        public void HideBarItems(int lType1, int lVal1, int lType2, int lVal2, int lType3, int lVal3)
        {
        }

        /// <summary>隐藏菜单项：替身的菜单只有删除签章，调用被接受</summary>
        public void HideMenuItem(int lItem)
        {
        }

        public string PathName
        {
            get { return FilePath ?? ""; }
        }

        /// <summary>打开文件，成功返回0</summary>
        public int LoadFile(string strFileName)
        {
            try
            {
                Open(strFileName);
                _saved = true;
                return 0;
            }
            catch (Exception)
            {
                return -1;
            }
        }

        /// <summary>保存为文件(类型只有"pdf")，成功返回0</summary>
        public int SaveTo(string strFileName, string strType, int lFlag)
        {
            try
            {
                if (FilePath == null || !string.Equals(strType, "pdf", StringComparison.OrdinalIgnoreCase))
                    throw new InvalidOperationException("没有打开的文档或不支持的类型：" + strType);
                if (Path.GetFullPath(strFileName) != Path.GetFullPath(FilePath))
                    File.Copy(FilePath, strFileName, true);
                _saved = true;
                return 0;
            }
            catch (Exception ex)
            {
                LastError = ex.Message;
                return -1;
            }
        }

        /// <summary>1：打开或保存后没有改动</summary>
        public int IsSaved()
        {
            return _saved ? 1 : 0;
        }

        /// <summary>关闭文档，返回0</summary>
        public int CloseDoc(int lType)
        {
            Close();
            return 0;
        }

        /// <summary>
        /// 骑缝章：strPara 以逗号分隔，第6项起为页码；以登录的印章从所列首页到末页骑右边缘、纵向居中盖一个签章。成功返回1
        /// </summary>
        public int AddQifengSeal(int lType, string strPara, string strPassword, string strSealFrom)
        {
            return Seal(() =>
            {
                int[] pages = strPara.Split(',').Skip(5).Where(p => p.Trim() != "").Select(int.Parse).ToArray();
                SignCrossPage(_sealImage, pages.Min(), pages.Max(), 0, false);
            });
        }

        /// <summary>批注个数：251 为签章个数</summary>
        public int GetNoteNum(int lType)
        {
            return lType == 251 ? SignatureCount : 0;
        }

        /// <summary>
        /// Seals as the signed-in user: 1 done, 0 failed (LastError).
        /// </summary>
        private int Seal(Action sign)
        {
            try
            {
                if (_key == null)
                    throw new InvalidOperationException("未登录印章系统");
                sign();
                return 1;
            }
            catch (Exception ex)
            {
                LastError = ex.Message;
                return 0;
            }
        }

        private void AfterAction(int actionType)
        {
            _saved = false;
            NotifyAfterAction?.Invoke(this, new _DHWPostilEvents_NotifyAfterActionEvent { lActionType = actionType });
        }

        /// <summary>
        /// A round red seal with the holder's name, PNG.
        /// </summary>
        private static byte[] DrawSeal(string name)
        {
            using (Bitmap bmp = new Bitmap(120, 120))
            using (Graphics g = Graphics.FromImage(bmp))
            using (Font font = new Font(FontFamily.GenericSansSerif, 11, FontStyle.Bold))
            using (MemoryStream png = new MemoryStream())
            {
                g.DrawEllipse(new Pen(Color.Red, 5), 4, 4, 112, 112);
                g.DrawString(name, font, Brushes.Red, new RectangleF(14, 14, 92, 92), new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center });
                bmp.Save(png, ImageFormat.Png);
                return png.ToArray();
            }
        }
    }
}
