/*
 * Hosts an ActiveX PDF signing component inside a WinForms UserControl that implements IPdf, and
 * passes document, page, seal and watermark calls on to it. The constructor builds the layout,
 * hands the component a license text read from a file, and sets up two 500 ms timers. When the
 * ActiveX reports that a signature was added or deleted, the matching timer is started. On its
 * first tick the timer stops itself, refreshes the cached signature count and raises
 * OnAddSignature or OnDelSignature, so subscribers run after the ActiveX callback has returned.
 * The cached count is set to -1 by InitializePdfComponent and by a successful CloseDoc.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using AxXSPDFComSDKEpLib;
using PDF.Interface;

namespace PDF.NORLERIA
{
    /// <summary>
    /// CFCALIB PDF控件
    /// </summary>
    public class NORLERIAPdfControl : UserControl, IPdf
    {
        /// <summary>
        /// Started by the add-signature callbacks and stopped on its first tick, so it works as a
        /// one-shot delay before OnAddSignature is raised.
        /// </summary>
        private readonly Timer _timerForFireAddSign;

        /// <summary>
        /// One-shot delay before OnDelSignature, started from the AfterDelSignature handler.
        /// </summary>
        private readonly Timer _timerForFireDelSign;

        private string _currFileName;

        private int _showView = 0;

        private bool _showToolBar = false;

        private bool _isInitSuccess;

        /// <summary>
        /// Cached signature count, where -1 means no document has been read yet. LoadFile,
        /// SignatureCount and both timer ticks refresh it.
        /// </summary>
        private int _signCount;

        private string _lastErrorMsg;

        private AxActiveX axActiveX1;

        private IContainer components = null;

        public NORLERIAPdfControl()
        {
            InitializeComponent();
            // Must run after InitializeComponent, which creates axActiveX1. The license path is
            // relative, so it resolves against the process's current directory, and
            // File.ReadAllText throws if the file is missing.
            axActiveX1.FX_SignPDF_AddAboutLicense(File.ReadAllText("NORLERIAPdfControl.license"));  
            _timerForFireAddSign = new Timer();
            _timerForFireAddSign.Interval = 500;
            _timerForFireAddSign.Tick += _timerForAddSign_Tick;

            _timerForFireDelSign = new Timer();
            _timerForFireDelSign.Interval = 500;
            _timerForFireDelSign.Tick += _timerForFireDelSign_Tick;
        }

        private void _timerForFireDelSign_Tick(object sender, EventArgs e)
        {
            // Stopping first makes each pending Start produce one event. Extra Start calls made
            // while the timer is already running still lead to a single notification.
            _timerForFireDelSign.Stop();
            _signCount = axActiveX1.FX_SignPDF_GetCurrentSignatureCount();
            // The sender is the timer, not this control, and the event argument is null.
            if (OnDelSignature != null)
                OnDelSignature(sender, null);
        }

        private void _timerForAddSign_Tick(object sender, EventArgs e)
        {
            _timerForFireAddSign.Stop();
            _signCount = axActiveX1.FX_SignPDF_GetCurrentSignatureCount();
            if (OnAddSignature != null)
                OnAddSignature(sender, null);
        }

        public string PdfType()
        {
            return GetPdfType();
        }

        public static string GetPdfType()
        {
            return "PDF.NORLERIA";
        }

        public void InitializePdfComponent()
        {
            try
            {

                // Marks the signature count as unknown until a document is loaded.
                _signCount = -1;
                _isInitSuccess = true;
            }
            catch (Exception ex)
            {
                _isInitSuccess = false;
                _lastErrorMsg = ex.Message;
            }
        }

        public bool IsInitSuccess
        {
            get { return _isInitSuccess; }
        }

        public override DockStyle Dock
        {
            // Docking applies to this control and is forwarded to the hosted ActiveX inside it.
            get { return axActiveX1.Dock; }
            set { base.Dock = value; axActiveX1.Dock = value; }
        }

        public UserControl Control
        {
            get { return this; }
        }

        public bool IsOpening
        {
            // A document counts as open when the ActiveX reports at least one page.
            get { return axActiveX1.GetPageCounts() > 0; }
        }

        public int ShowView
        {
            get { return _showView; }
            // The bookmark pane is shown only for 1, and any other value hides it. The value is
            // stored exactly as given.
            set
            {
                //0:隐藏 1:显示
                axActiveX1.ShowBookmark(value == 1);
                _showView = value;
            }
        }

        /// <summary> 显示按钮 </summary>
        public int ShowScrollBarButton { get; set; }

        public bool ShowToolBar
        {
            get { return _showToolBar; }
            set
            {
                axActiveX1.ShowToolBar(value);
                _showToolBar = value;
            }
        }

        public bool ShowDefMenu
        {
            get { throw new Exception("未实现该接口"); }
            set { throw new Exception("未实现该接口"); }
        }

        public int CurrPage
        {
            get { return axActiveX1.Ep_GetCurrentPageNo(); }
            // The page number is narrowed to short before it is passed to the ActiveX.
            set { axActiveX1.Ep_GoToPage((short) value); }
        }

        public int PageCount
        {
            get { return axActiveX1.PageCount; }
        }

        public bool LoadFile(string filename)
        {
            // The file is opened with an empty password.
            if (!axActiveX1.OpenFile(filename, ""))
            {
                return false;
            }
            // The path and count are updated only after a successful open, so a failed open keeps
            // the previous state.
            _currFileName = filename;
            _signCount =  axActiveX1.FX_SignPDF_GetCurrentSignatureCount();
            return true;
        }

        public string PathName
        {
            get { return _currFileName; }
        }

        public bool AddQiFengSeal()
        {
            // The seal dialog is shown only when a document is open. True means the dialog was
            // shown, not that a seal was applied.
            bool isOpening = axActiveX1.GetPageCounts() > 0;
            if (isOpening)
            {
                axActiveX1.XSShowSealDlg();          
                return true;
            }
            else
                return false;
        }

        public bool AddSeal()
        {
            // Same check and dialog as AddQiFengSeal.
            bool isOpening = axActiveX1.GetPageCounts() > 0;
            if (isOpening)
            {
                axActiveX1.XSShowSealDlg();
                return true;
            }
            else
                return false;
        }

        public bool AddSeal(string picFilePath, string pwd, string position)
        {
            throw new Exception("未实现该接口");
        }

        public int AddSeal(int sealStartNo, string pwd, string pages, int mode, string pos, string area)
        {
            throw new Exception("未实现该接口");
        }

        public int AddSeal(int startPageNo, int endPageNo, int index, string pwd, int mode, string pos, string area)
        {
            throw new Exception("未实现该接口");
        }

        public bool SaveAs(string filename)
        {
            // A null or empty name saves back to the path last loaded.
            if(string.IsNullOrEmpty(filename))
                filename = _currFileName;
            return axActiveX1.SaveAs(filename);
        }

        public bool CloseDoc(int closeType)
        {           
            // Success is judged by whether any pages remain after CloseFile. Only then are the
            // path and the cached count cleared.
            axActiveX1.CloseFile();
            if (axActiveX1.GetPageCounts() <= 0)
            {
                _currFileName = "";
                _signCount = -1;
                return true;
            }
            else
                return false;
        }

        public bool IsHaveSigned
        {
            get { return axActiveX1.GetCurrentSignatureCount() > 0; }
        }

        public int SignatureCount()
        {
            // Each call reads a fresh count from the ActiveX and overwrites the cache.
            _signCount = axActiveX1.GetCurrentSignatureCount();
            return _signCount;
        }

        public string SignatureItem(int index)
        {
            // The seal info is split on "||" with empty entries dropped. For example, "a||b||"
            // gives two items, so index 2 returns "".
            string  strSealInfo = axActiveX1.XSReadAllSealInfoFromPDF(1);
            var ssInfoArray = strSealInfo.Split(new String[] { "||" }, StringSplitOptions.RemoveEmptyEntries);
            if (index >= ssInfoArray.Length)
            {
                return "";
            }

            return ssInfoArray[index];
        }

        public string SignatureItemSubject(int index)
        {
            try
            {
                // Any failure, including malformed XML, is caught below and returns "".
                string strSealInfo = axActiveX1.XSReadAllXMLSealInfoFromPDF(1);
                XmlDocument xmlDoc = new XmlDocument();
                // With no resolver set, the parser fetches no external resources while loading the
                // seal XML.
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(strSealInfo);
                // Picks every xssealinfo element anywhere in the document, in document order. The
                // index then selects one, and its inner text is returned.
                XmlNodeList ssInfoArray = xmlDoc.SelectNodes("//xssealinfo");
                if (ssInfoArray == null || ssInfoArray.Count <= index) return "";
                return ssInfoArray[index].InnerText;
            }
            catch
            {
                return "";
            }
        }

        public bool HasValidKey()
        {
            try
            {
                // A key counts as valid when the ActiveX returns a non-empty user name. Exceptions
                // are kept for GetLastErrorMsg.
                return !string.IsNullOrEmpty(axActiveX1.XSReadUserName());
            }
            catch (Exception ex)
            {
                _lastErrorMsg = ex.Message;
            }
            return false;
        }

        public string GetLastErrorMsg()
        {            
            return _lastErrorMsg;
        }

        private void axSZCAPdfSignCtrl1_OnDoSealSuccess(object sender, EventArgs e)
        {
            _timerForFireAddSign.Start();
        }

        public string GetLastSignatureCoordinate()
        {
            throw new Exception("未实现该接口");
        }

        public event ControlEventHandler OnAddSignature;

        public event ControlEventHandler OnDelSignature;

        /// <summary>
        ///  增加水印
        /// </summary>
        /// <param name="text">显示的水印文本</param>
        /// <param name="nstrok">文字粗细度（0-10）</param>
        /// <param name="rotate">旋转的角度（0-360）</param>
        /// <param name="back">是否在背景区显示水印</param>
        /// <param name="x">起始位置横坐标</param>
        /// <param name="y">起始位置纵坐标</param>
        public bool AddWaterMark(string text, int nstrok, int fontSize, int rotate, bool back, int x, int y)
        {
            // Font size, stroke and rotation are narrowed to short. The leading 0 and the two 1
            // arguments are fixed for every call.
            axActiveX1.AddWaterMark(0, text, x, y, (short)fontSize, 1, 1, (short)nstrok, (short)rotate);
            return true;
        }

        public void SetSignatureWithTimeVisible(bool visible)
        {
            // Only the second flag follows the visible argument, and all the other flags are
            // always false.
            axActiveX1.InitSignatureParameter(false, visible, false, false, false, false, false);
        }

        private void axActiveX1_SizeChanged(object sender, EventArgs e)
        {
            // Whenever the ActiveX resizes, it is set back to the size of this control.
            axActiveX1.Size = this.Size;
        }

        private void axActiveX1_AfterSignPDF(object sender, EventArgs e)
        {
            // Signing finished, so start the delay that leads to OnAddSignature.
            _timerForFireAddSign.Start();
        }

        private void axActiveX1_AfterDelSignature(object sender, EventArgs e)
        {
            // A signature was removed, so start the delay that leads to OnDelSignature.
            _timerForFireDelSign.Start();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // The timers are not in the components container, so they are disposed here, and only
            // on the disposing path.
            if (disposing)
            {
                _timerForFireAddSign.Dispose();
                _timerForFireDelSign.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Docks the ActiveX to fill the control and restores its state from resources. It also
        /// wires the delete, sign and size events that drive the timers and sizing above.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(NORLERIAPdfControl));
            this.axActiveX1 = new AxActiveX();
            ((ISupportInitialize)(this.axActiveX1)).BeginInit();
            this.SuspendLayout();
            // 
            // axActiveX1
            // 
            this.axActiveX1.Dock = DockStyle.Fill;
            this.axActiveX1.Enabled = true;
            this.axActiveX1.Location = new Point(0, 0);
            this.axActiveX1.Name = "axActiveX1";
            this.axActiveX1.OcxState = ((AxHost.State)(resources.GetObject("axActiveX1.OcxState")));
            this.axActiveX1.Size = new Size(791, 473);
            this.axActiveX1.TabIndex = 0;
            this.axActiveX1.AfterDelSignature += new EventHandler(this.axActiveX1_AfterDelSignature);
            this.axActiveX1.AfterSignPDF += new EventHandler(this.axActiveX1_AfterSignPDF);
            this.axActiveX1.SizeChanged += new EventHandler(this.axActiveX1_SizeChanged);
            // 
            // NORLERIAPdfControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.axActiveX1);
            this.Name = "NORLERIAPdfControl";
            this.Size = new Size(791, 473);
            ((ISupportInitialize)(this.axActiveX1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
