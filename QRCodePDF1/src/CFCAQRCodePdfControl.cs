/*
 * Hosts an ActiveX PDF viewer and signs the loaded document with a seal image, where the signature
 * value for each hash comes back from a QR-code scan. Callers set the service URL, access token,
 * transaction code, org type and platform code, then call InitializePdfComponent and LoadFile.
 * AddSeal chooses a signing mode and image: keyword mode signs at once, and the other modes arm
 * click placement. The viewer then raises NotifyClickPoint and NotifySignHash, and the hash either
 * goes to an OnSignHash subscriber or is shown as a QR code whose scan returns the signature.
 * _gSigAppearanceType, _selectedSignImage and _signImageBase64Str are written in AddSeal and read
 * by both handlers.
 */
using WELRITEC.SweepCodeSignService.Model;
using WELRITEC.SweepCodeSignService.Package;
using PDF.Interface;
using System;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using AxPDFViewerLib;
using PDFViewerLib;
using System.Threading;

namespace QRCodePDF1
{
    /// <summary>
    /// 带二维码的 PDF 组件，用于进行 PDF 类型签名。<br />implements <see cref="PDF.Interface.IPdf"/>, <see cref="PDF.Interface.IPdfQRCode"/>, <see cref="PDF.Interface.IPdfRemoveSign"/>
    /// </summary>
    public partial class CFCAQRCodePdfControl : UserControl, IPdf, IPdfQRCode, IPdfRemoveSign
    {
        /// <summary>
        /// Path given to the last successful LoadFile; SaveAs copies from it and PathName returns
        /// it.
        /// </summary>
        private string _currFileName;
        /// <summary>
        /// Preset seal image in base64, set by SetSignImageByStr. When it is non-empty, AddSeal
        /// skips the service-backed picker and NotifySignHash sends seal belong "02" and image type
        /// "01".
        /// </summary>
        private string _signImageBase64Str;

        /// <summary>
        /// 接入机构类型
        /// </summary>
        private string _CAOrgType;

        /// <summary>
        /// 电子签名服务的应用平台编码
        /// </summary>
        private string _platformCode;

        /// <summary>
        /// 电子签名服务
        /// </summary>
        private ISweepCodeSignService _sweepCodeSignService;

        /// <summary>
        /// Reads true only when all three viewer setup calls in InitializePdfComponent returned
        /// without throwing.
        /// </summary>
        private bool _isInitSuccess = false;
        /// <summary>
        /// Message of the last caught exception, returned by GetLastErrorMsg.
        /// </summary>
        private string _lastErrorMsg = "";
        private bool _fileIsModified;
        /// <summary>
        /// Set by LoadFile and cleared by CloseDoc; a failed LoadFile leaves it as it was.
        /// </summary>
        private bool _isOpening;
        /// <summary>
        /// Image picked in the service-backed form. Its SealImage wins over the preset image in the
        /// click handler, and its belong and type values feed the QR request only when no preset
        /// image is set.
        /// </summary>
        private SignImage _selectedSignImage;
        /// <summary>
        /// Filled through out parameters by both selection forms; _keywordCount is the number of
        /// viewer find results read in keyword mode.
        /// </summary>
        private string _keyword;
        private int _keywordCount;
        /// <summary>
        /// Signing mode as a string, compared in NotifyClickPoint and NotifySignHash. With the
        /// default value, a click before any selection puts the seal on every page.
        /// </summary>
        private string _gSigAppearanceType = "image_batch_signing";
        /// <summary>
        /// Set by NotifySignHash when no signature value came back. The error handlers read it so
        /// that a cancelled scan shows no message box.
        /// </summary>
        private bool isCancelSign;
        /// <summary>
        /// Held here and returned by the property; the setter does not pass the value to the
        /// viewer.
        /// </summary>
        private int _showScrollBarButton;
        private bool _showDefMenu;
        /// <summary>
        /// Empty defaults let AddSeal's IsNullOrEmpty check reject a URL or transaction code that
        /// was never set.
        /// </summary>
        private string _serviceUrl = "";
        private string _accessToken = "";
        private string _unifiedTransactionCode = "";

        public CFCAQRCodePdfControl()
        {
            // Creates the viewer and wires its events; InitializePdfComponent must still run
            // before signing.
            InitializeComponent();
        }

        public string PdfType()
        {
            // Delegates to the static GetPdfType so the name is also available without an
            // instance.
            return GetPdfType();
        }  //返回组件类型名称

        public static string GetPdfType()
        {
            return "QRCodePDF1";
        }

        /// <summary>
        /// 初始化Pdf组件
        /// </summary>
        public void InitializePdfComponent()
        {
            try
            {
                this._isInitSuccess = true;
                // Puts the viewer in external RSA signer mode; the hash handler below supplies the
                // signature values.
                this.axAxPDFViewer1.CompatibleWith2ndGenerationKey(false);
                this.axAxPDFViewer1.SetUseExternalSigner("RSA");
                // Enables signature removal with level 2, the same level SetSignView uses.
                this.IsRemoveSignature(true);
            }
            catch (Exception ex)
            {
                // Any setup call that throws makes IsInitSuccess false and keeps the message for
                // GetLastErrorMsg.
                this._isInitSuccess = false;
                this._lastErrorMsg = ex.Message;
            }
        }

        /// <summary>
        /// 获取PDF控件初始化(加载)是否成功
        /// </summary>
        public bool IsInitSuccess
        {
            get { return this._isInitSuccess; }
        }

        /// <summary>
        /// 获取PDFcontrol控件对象
        /// </summary>
        public UserControl Control
        {
            get { return this; }
        }

        /// <summary>
        /// 设置控件停靠属性
        /// </summary>
        public DockStyle Dock
        {
            get { return this.axAxPDFViewer1.Dock; }
            set { this.axAxPDFViewer1.Dock = value; }
        }

        /// <summary>
        /// 获取文件正在打开状态属性
        /// </summary>
        public bool IsOpening
        {
            get { return _isOpening; }
        }

        /// <summary>
        /// 设置文档显示模式
        /// </summary>
        public int ShowView
        {
            get
            {
                // Returns 0 whatever value was last set.
                return 0;
            }
            set
            {
                // The sign view maps to sidebar value 1; any other value is passed to
                // EnableSidebar unchanged, so SetPreview's 0 becomes EnableSidebar(0).
                if (value == (int)PDFViewerViewTypeEnum.PVVT_SIGN)
                {
                    this.axAxPDFViewer1.EnableSidebar(1);
                }
                else
                {
                    this.axAxPDFViewer1.EnableSidebar(value);
                }
            }
        }
        /// <summary>
        /// 设置文档显示滚动条属性
        /// </summary>
        public int ShowScrollBarButton
        {
            get { return this._showScrollBarButton; }
            set { this._showScrollBarButton = value; }
        }
        /// <summary>
        /// 设置文档显示工具条属性
        /// </summary>
        public bool ShowToolBar
        {
            get
            {
                // Returns true even after the toolbar was hidden.
                return true;
            }
            set
            {
                this.axAxPDFViewer1.ToggleToolbar(value);
            }
        }
        /// <summary>
        /// 设置文档显示右键菜单属性
        /// </summary>
        public bool ShowDefMenu
        {
            get { return this._showDefMenu; }
            set { this._showDefMenu = value; }
        }
        /// <summary>
        /// 设置文档当前显示页数属性
        /// </summary>
        public int CurrPage
        {
            get
            {
                return this.axAxPDFViewer1.GetCurrentPageNo();
            }
            set
            {
                this.axAxPDFViewer1.GoToPage(value);
            }
        }
        /// <summary>
        /// 获取文档共有页数属性
        /// </summary>
        public int PageCount
        {
            get
            {
                return this.axAxPDFViewer1.GetPageCount();
            }
        }
        /// <summary>
        /// 加载本地PDF文件
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public bool LoadFile(string filename)
        {
            try
            {
                // If OpenLocalFile throws, the earlier file name and flags are kept and the error
                // goes to a message box, not to _lastErrorMsg.
                this.axAxPDFViewer1.OpenLocalFile(filename);
                this._currFileName = filename;
                this._fileIsModified = false;
                this._isOpening = true;
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 获取当前已经加载的PDF文件的路径文件名
        /// </summary>
        public string PathName
        {
            get { return this._currFileName; }
        }

        /// <summary>
        /// 添加标准的骑缝章，此函数未使用，仅做兼容用
        /// </summary>
        /// <returns></returns>
        public bool AddQiFengSeal()
        {
            try
            {
                // Does nothing and reports success.
                return true;
            }
            catch
            {
                return false;
            }
        }
       
        /// <summary>
        /// 添加公章，此函数为新添加的签章函数，可替代旧的签章函数
        /// </summary>
        /// <returns></returns>
        public bool AddSeal()
        {
            // With no preset image, the service-backed picker chooses both mode and image;
            // otherwise only the mode is chosen and the preset image is used.
            if (string.IsNullOrEmpty(_signImageBase64Str))
            {
                // Returns false with no UI when the URL or transaction code is missing; the access
                // token is not checked here.
                if (string.IsNullOrEmpty(_serviceUrl) || string.IsNullOrEmpty(_unifiedTransactionCode))
                {
                    return false;
                }

               // AddSeal still returns true when the user cancels the picker.
               ShowSignImageForm();
            }
            else
            {
                // Any result outside the four modes, such as a cancel, returns false and keeps the
                // previous _gSigAppearanceType; the out parameters are overwritten either way.
                switch (FrmSelSignType.ExecSelSignType(axAxPDFViewer1, out _keyword, out _keywordCount))
                {
                case (int)SignAppearanceType.image:
                    _gSigAppearanceType = "image";
                    break;
                case (int)SignAppearanceType.image_batch_signing:
                    _gSigAppearanceType = "image_batch_signing";
                    break;
                case (int)SignAppearanceType.signCrossPageSeal:
                    _gSigAppearanceType = "signCrossPageSeal";
                    break;
                case (int)SignAppearanceType.signKeyword:
                    _gSigAppearanceType = "signKeyword";
                    break;
                default:
                    return false;
                }

                // Keyword mode signs at once. Each find result's box centre becomes a signature
                // position; for example x0=100, x1=140, y0=50, y1=60 gives (120, 55) on
                // result.pageNo. The positions are then signed with page 0 and coordinates 0, the
                // same pattern the batch click path uses.
                if (_gSigAppearanceType == "signKeyword")
                {
                    for (int i = 0; i < _keywordCount; i++)
                    {
                        FindResult result = axAxPDFViewer1.GetFindResult(i);
                        float x = (result.x0 + result.x1) / 2;
                        float y = (result.y0 + result.y1) / 2;
                        axAxPDFViewer1.AddSignaturePosition(result.pageNo, x, y);
                        result = null;
                    }
                    // The count is taken before signing, and OnAddSignature fires only if it
                    // changed, so a signing run that adds nothing raises no event.
                    int iSigCount = axAxPDFViewer1.GetSignatureCount();

                    try
                    {
                        axAxPDFViewer1.SignFile_Image(0, 0, 0, _signImageBase64Str);
                    }
                    catch (Exception ex)
                    {
                        // In this preset-image path the error is only stored; no message box is
                        // shown.
                        this._lastErrorMsg = ex.Message;
                        return false;
                    }
                    
                    if (axAxPDFViewer1.GetSignatureCount() != iSigCount)
                    {
                        OnAddSignature?.Invoke(axAxPDFViewer1, null);
                    }
                }
                else
                {
                    // The other modes only arm click placement; signing happens in
                    // NotifyClickPoint when the user clicks the page.
                    axAxPDFViewer1.ClickToPlaceSignature(_signImageBase64Str);
                }
            }
            return true;
        }

        /// <summary>
        /// 获取电子签名服务
        /// </summary>
        /// <returns></returns>
        private ISweepCodeSignService GetSweepCodeSignService()
        {
            // Created once on first use with the URL current at that moment; later SetServiceUrl
            // calls do not reach the cached service.
            if (_sweepCodeSignService == null)
            {
                _sweepCodeSignService = Factory.SweepCodeSignService();
                _sweepCodeSignService.SetServiceUrl(_serviceUrl);
            }
            return _sweepCodeSignService;
        }

        private void ShowSignImageForm()
        {
            // The form gets the token, transaction code, URL and viewer, and returns the mode, the
            // chosen image and the keyword results. An unknown result returns early, leaving the
            // previous mode in place.
            switch (FrmSelSignTypeAndImage.ExecSelSignTypeAndImage(_accessToken, _unifiedTransactionCode, _serviceUrl, axAxPDFViewer1, out _selectedSignImage, out _keyword, out _keywordCount))
            {
                case (int)SignAppearanceType.image:
                    _gSigAppearanceType = "image";
                    break;
                case (int)SignAppearanceType.image_batch_signing:
                    _gSigAppearanceType = "image_batch_signing";
                    break;

                case (int)SignAppearanceType.signCrossPageSeal:
                    _gSigAppearanceType = "signCrossPageSeal";
                    break;

                case (int)SignAppearanceType.signKeyword:
                    _gSigAppearanceType = "signKeyword";
                    break;
                default:
                    return;
            }

            // A null image means nothing is signed or armed, even though the mode string was
            // already updated above.
            if (_selectedSignImage != null)
            {
                if (_gSigAppearanceType == "signKeyword")
                {
                    for (int i = 0; i < _keywordCount; i++)
                    {
                        FindResult result = axAxPDFViewer1.GetFindResult(i);
                        float x = (result.x0 + result.x1) / 2;
                        float y = (result.y0 + result.y1) / 2;
                        axAxPDFViewer1.AddSignaturePosition(result.pageNo, x, y);
                        result = null;
                    }
                    int iSigCount = axAxPDFViewer1.GetSignatureCount();
                    // Cleared before signing so the catch below shows the viewer's error unless
                    // NotifySignHash marked the hash as unanswered.
                    isCancelSign = false;

                    try
                    {
                        axAxPDFViewer1.SignFile_Image(0, 0, 0, _selectedSignImage.SealImage);
                    }
                    catch (Exception ex)
                    {
                        this._lastErrorMsg = ex.Message;
                        // Unlike the preset path in AddSeal, this path shows the viewer's error
                        // description to the user.
                        if (!isCancelSign) MessageBox.Show(axAxPDFViewer1.GetLastErrorDesc());
                        return;
                    }

                    if (axAxPDFViewer1.GetSignatureCount() != iSigCount)
                    {
                        OnAddSignature?.Invoke(axAxPDFViewer1, null);
                    }
                }
                else
                {
                    axAxPDFViewer1.ClickToPlaceSignature(_selectedSignImage.SealImage);
                }
            }
        }


        /// <summary>
        /// 添加图片签章，此函数未使用，仅做兼容用
        /// </summary>
        /// <param name="picFilePath"></param>
        /// <param name="pwd"></param>
        /// <param name="position"></param>
        /// <returns></returns>
        public bool AddSeal(string picFilePath, string pwd, string position)
        {
            try
            {
                // Does nothing and reports success.
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// 添加新点击签章方式，此函数未使用，仅做兼容用
        /// </summary>
        /// <returns></returns>
        public int AddSeal(int sealStartNo, string pwd, string pages, int mode, string pos, string area)
        {
            // Both of these overloads return 0 without touching the viewer.
            return 0;
        }

        /// <summary>
        /// 添加新指定关键字签章方式，此函数未使用，仅做兼容用
        /// </summary>
        /// <returns></returns>
        public int AddSeal(int startPageNo, int endPageNo, int index, string pwd, int mode, string pos, string area)
        {
            return 0;
        }

        /// <summary>
        /// 另存PDF文档
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public bool SaveAs(string filename)
        {
            // An empty name means save in place. The comparison ignores case, so a path that
            // differs only in case is not copied.
            if (string.IsNullOrEmpty(filename)) filename = _currFileName;
            if (filename.Equals(_currFileName, StringComparison.InvariantCultureIgnoreCase))
            {
                return true;
            }
            // Copies the file on disk at _currFileName and overwrites any existing target.
            System.IO.File.Copy(_currFileName, filename, true);

            return true;
        }

        /// <summary>
        /// 关闭文档
        /// 此函数在新提供的函数中已不再使用
        /// </summary>
        /// <param name="closeType"></param>
        /// <returns></returns>
        public bool CloseDoc(int closeType)
        {
            try
            {
                // Clears the modified and opening flags only if the viewer closes without
                // throwing.
                this.axAxPDFViewer1.CloseFile();
                this._fileIsModified = false;
                this._isOpening = false;
                return true;
            }
            catch
            {
                return false;
            }
        }

        public bool IsHaveSigned
        {
            get
            {
                // Any viewer error makes SignatureCount return 0, so this reads false.
                return this.SignatureCount() > 0;
            }
        }

        public int SignatureCount()
        {
            try
            {
                return this.axAxPDFViewer1.GetSignatureCount();
            }
            catch
            {
                return 0;
            }
        }
        /// <summary>
        /// 获取签章信息 传入序号一般为1
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public string SignatureItem(int index)
        {
             // Returns an empty string for every index.
             return "";
        }
        /// <summary>
        /// 获取签章信息主题内容（组织机构名称）
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public string SignatureItemSubject(int index)
        {
            return "";
        }

        public bool HasValidKey()
        {
            // Always reports a valid key.
            return true;

        }

        public string GetLastErrorMsg()
        {
            return this._lastErrorMsg;
        }

        public string GetLastSignatureCoordinate()
        {
            return "";
        }

        /// <summary>
        /// Raised with null arguments, from AddSeal's count check, from NotifySignHash when a value
        /// arrives, and at the end of NotifyClickPoint; subscribers should not read the event
        /// arguments.
        /// </summary>
        public event ControlEventHandler OnAddSignature;
        /// <summary>
        /// Raised from NotifySignatureRemoved with the viewer as sender and null arguments.
        /// </summary>
        public event ControlEventHandler OnDelSignature;

        public bool AddWaterMark(string text, int nstrok, int fontSize, int rotate, bool back, int x, int y)
        {
            // Adds nothing and reports success.
            return true;
        }

        /// <summary>
        /// 签名时显示签名域中时间
        /// </summary>
        /// <param name="visible"></param>
        public void SetSignatureWithTimeVisible(bool visible)
        {
        }


        public void Dispose()
        {
            // Calls UserControl.Dispose, which runs the Dispose(bool) override and disposes the
            // components container.
            base.Dispose();
        }

        /// <summary>
        /// 扩展组件 - 设置签章图片
        /// </summary>
        /// <param name="signImageBase64Str"></param>
        public void SetSignImageByStr(string signImageBase64Str)
        {
            // Passing null or an empty string sends AddSeal back to the service-backed picker
            // path.
            this._signImageBase64Str = signImageBase64Str;
        }

        /// <summary>
        /// 扩展组件 - 开始签名
        /// </summary>
        public event SignHashEventHandler OnSignHash;

        /// <summary>
        /// Runs when the user clicks the page after ClickToPlaceSignature, and signs at the click
        /// point in the mode chosen by AddSeal.
        /// </summary>
        private void axAxPDFViewer1_NotifyClickPoint(object sender, _IAxPDFViewerEvents_NotifyClickPointEvent e)
        {
            try
            {
                isCancelSign = false;
                // The picked image takes precedence over the preset one when it has image data.
                string signImageBase64Str = _signImageBase64Str;
                if (_selectedSignImage != null && !string.IsNullOrEmpty(_selectedSignImage.SealImage))
                {
                    signImageBase64Str = _selectedSignImage.SealImage;
                }

                // Viewer coordinates are truncated to whole numbers; for example 120.7 becomes
                // 120.
                int x = (int)e.x;
                int y = (int)e.y;
                // Signs on the current page number reported by the viewer.
                int curPage = this.CurrPage;
                if ("handwriting" == this._gSigAppearanceType)
                {
                    this.axAxPDFViewer1.SignFile_Image(curPage, x, y, signImageBase64Str);
                }
                else if ("image" == this._gSigAppearanceType)
                {
                    this.axAxPDFViewer1.SignFile_Image(curPage, x, y, signImageBase64Str);
                }
                else if ("image_batch_signing" == this._gSigAppearanceType)
                {
                    // Batch mode queues the same point on every page, then signs all of them in
                    // one call. For a 3-page file and a click at (200, 300), it queues
                    // (1,200,300), (2,200,300) and (3,200,300).
                    int pageCount = this.axAxPDFViewer1.GetPageCount();
                    // Declared outside the loop so the error message can name the page counter
                    // reached.
                    int i = 1;
                    try
                    {
                        for (i = 1; i <= pageCount; i++)
                        {
                            //签名域位置  页码  X坐标  Y坐标
                            this.axAxPDFViewer1.AddSignaturePosition(i, x, y);
                        }
                        //签名 图片base64字符串
                        this.axAxPDFViewer1.SignFile_Image(0, 0, 0, signImageBase64Str);
                    }
                    catch (Exception)
                    {
                        string errmsg = this.axAxPDFViewer1.GetLastErrorDesc();
                        if (!isCancelSign) MessageBox.Show(string.Format(errmsg + "\n签章位置坐标超出第{0}页页面范围\n坐标X={1}\n坐标Y={2}" ,i, x, y));
                        return;
                    }
                }
                else if ("image_repeat_signing" == this._gSigAppearanceType)
                {
                    // Signs here, then re-arms placement so the next click adds another seal.
                    this.axAxPDFViewer1.SignFile_Image(curPage, x, y, signImageBase64Str);
                    this.axAxPDFViewer1.ClickToPlaceSignature(signImageBase64Str);
                }
                else if ("keyImage" == this._gSigAppearanceType)
                {
                    // The keyImage modes call SignFile_KeyImage and pass no base64 image.
                    this.axAxPDFViewer1.SignFile_KeyImage(curPage, x, y);
                }
                else if ("keyImage_batch_signing" == this._gSigAppearanceType)
                {
                    int pageCount = this.axAxPDFViewer1.GetPageCount();

                    for (int i = 1; i <= pageCount; i++)
                    {
                        this.axAxPDFViewer1.AddSignaturePosition(i, x, y);
                    }
                    this.axAxPDFViewer1.SignFile_KeyImage(0, 0, 0);
                }
                else if ("signCrossPageSeal" == this._gSigAppearanceType)
                {
                    this.axAxPDFViewer1.SignCrossPageSeal(2, signImageBase64Str, 0, 0, 0, 0, 0, false);
                }
                
                // Reached after any branch that neither threw nor returned, including a mode
                // string that matched no branch.
                this._fileIsModified = true;
                if (this.OnAddSignature != null) this.OnAddSignature(sender, null);
            }
            catch (Exception ex)
            {
                this._lastErrorMsg = ex.Message;
                // Shows the viewer's own error text unless NotifySignHash marked the hash as
                // cancelled.
                if (!isCancelSign) MessageBox.Show(axAxPDFViewer1.GetLastErrorDesc());
            }
        }

        /// <summary>
        /// The viewer calls this for each hash it needs signed, and the signature is passed back in
        /// pstrRetSignature.
        /// </summary>
        private void axAxPDFViewer1_NotifySignHash(object sender, _IAxPDFViewerEvents_NotifySignHashEvent e)
        {
            // Starts empty so every path that gets no value returns an empty signature.
            e.pstrRetSignature = "";

            // Writes the base64 hash to the log before signing.
            Comm.Library.LogHelper.WriteLog("strBase64Hash:" + e.strBase64Hash);

            if (this.OnSignHash != null)
            {
                // A subscriber takes over signing: no QR code is shown, and neither OnAddSignature
                // nor the usage record runs from here.
                e.pstrRetSignature = this.OnSignHash(e.strSignAlg, e.strHashAlg, e.strBase64Hash, e.bAttached, e.strUserParam);
            }
            else
            {
                // Defaults used when neither a preset nor a picked image supplies values; a preset
                // image always forces these two codes.
                var sealBelong = "02";
                var sealImageType= "01";

                if (string.IsNullOrEmpty(_signImageBase64Str))
                {
                    if (_selectedSignImage != null)
                        {
                        sealBelong = _selectedSignImage.SealBelong;
                        sealImageType = _selectedSignImage.SealImageType;
                        }
                }
                else
                {
                    sealBelong = "02";
                    sealImageType = "01";
                }

                // Shows the QR code and blocks until the form returns; an empty value means no
                // signature. Tid and caOrgTypeReturned are kept for the usage record below.
                string signatureValue = FrmShowQRCode.ExecShowQRCode(_serviceUrl, _unifiedTransactionCode, _accessToken, _CAOrgType, _platformCode, sealBelong, e.strBase64Hash, sealImageType, out string Tid, out string caOrgTypeReturned);

                if (!string.IsNullOrEmpty(signatureValue))
                {
                    e.pstrRetSignature = signatureValue;
                    if (this.OnAddSignature != null)
                    {
                        this.OnAddSignature(this.axAxPDFViewer1, null);
                    }
                    // The seal usage is recorded on a background thread so the viewer's signing
                    // callback is not held up by the service call. _selectedSignImage is only
                    // assigned on the ShowSignImageForm path; without it no organisation is sent.
                    new Thread(() =>
                    {
                        GetSweepCodeSignService().SetSealImageListInfo(_accessToken, _unifiedTransactionCode, sealBelong, _selectedSignImage?.SealToOrgId, _platformCode, caOrgTypeReturned, Tid, out string result);
                    }).Start();
                }

            }
            // An empty signature counts as a cancel; the click and picker error handlers read this
            // flag.
            isCancelSign = string.IsNullOrEmpty(e.pstrRetSignature);
            // Only keyword mode sets the modified flag here; the click modes set it in
            // NotifyClickPoint.
            if (!string.IsNullOrEmpty(e.pstrRetSignature) && _gSigAppearanceType == "signKeyword")
            {
                _fileIsModified = true;
            }
        }

        /// <summary>
        /// 设置服务器地址
        /// </summary>
        /// <param name="serviceUrl"></param>
        public void SetServiceUrl(string serviceUrl)
        {
            // Used only when the cached sign service is first created and by the QR forms.
            this._serviceUrl = serviceUrl;
        }

        /// <summary>
        /// 设置应用的用户名
        /// </summary>
        /// <param name="userName"></param>
        public void SetUserName(string userName)
        {
        }

        /// <summary>
        /// 设置应用的凭证
        /// </summary>
        /// <param name="accessToken"></param>
        public void SetAccessToken(string accessToken)
        {
            this._accessToken = accessToken;
        }

        private void tsmiRemoveLastSignature_Click(object sender, EventArgs e)
        {
            // Asks the viewer to remove its last signature directly; the public
            // RemoveLastSignature below does not call this.
            this.axAxPDFViewer1.RemoveLastSignature();
        }

        private void tsmiRemoveAllSignatures_Click(object sender, EventArgs e)
        {
            this.axAxPDFViewer1.RemoveAllSignatures();
        }

        private void CFCAQRCodePdfControl_MouseClick(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// 删除最后一个签章
        /// </summary>
        /// <returns></returns>
        public bool RemoveLastSignature()
        {
            // Both public removal methods return false without touching the viewer.
            return false;
        }

        /// <summary>
        /// 删除所有签章
        /// </summary>
        /// <returns></returns>
        public bool RemoveAllSignatures()
        {
            return false;
        }

        /// <summary>
        /// 设置登记服务的接入机构类型
        /// </summary>
        /// <param name="cAOrgType"></param>
        public void SetCAOrgType(string cAOrgType)
        {
            this._CAOrgType = cAOrgType;
        }

        /// <summary>
        /// 设置登记服务的平台标识
        /// </summary>
        /// <param name="platformCode"></param>
        public void SetPlatformCode(string platformCode)
        {
            this._platformCode = platformCode;
        }

        /// <summary>
        /// 设置登记服务的统一业务流水号 transactionID
        /// </summary>
        /// <param name="unifiedTransactionCode"></param>
        public void SetUnifiedTransactionCode(string unifiedTransactionCode)
        {
            this._unifiedTransactionCode = unifiedTransactionCode;
        }
        /// <summary>
        /// The viewer asks here before it removes a signature. Removal is authorized only when the
        /// revoke QR form returns a non-empty result.
        /// </summary>
        private void axAxPDFViewer1_NotifyPreRemoveSignature(object sender, _IAxPDFViewerEvents_NotifyPreRemoveSignatureEvent e)
        {
            string caOrgType = "";
            // The org type comes from the certificate subject: a DN containing "individual" in any
            // case, such as "OU=Individual", gives "01", and any other DN gives "02".
            if (e.strSubjectDN.ToLower().Contains("individual"))
            {
                caOrgType = "01";
            }
            else
            {
                caOrgType = "02";
            }
            // A new GUID without hyphens (32 hex digits) is passed with each revoke request, next
            // to the certificate serial number.
            string result = FrmShowQRCode.ExecShowRevokeSignQRCode(_serviceUrl, _unifiedTransactionCode, _accessToken, _CAOrgType, _platformCode, Guid.NewGuid().ToString("N"), e.strCertSN, caOrgType);

            if (!string.IsNullOrEmpty(result))
            {
                e.pbAuthorized = true;
            }
            else e.pbAuthorized = false;
        }

       

        private void axAxPDFViewer1_NotifySignatureRemoved(object sender, _IAxPDFViewerEvents_NotifySignatureRemovedEvent e)
        {
            // Tells subscribers after the viewer reports a signature removed.
            if (this.OnDelSignature != null)
            {
                this.OnDelSignature(this.axAxPDFViewer1, null);
            }
        }

        /// <summary>
        /// 是否可以删除签章  true可以删除 false禁止删除
        /// </summary>
        /// <param name="isEnable"></param>
        public void IsRemoveSignature(bool isEnable)
        {
            // The viewer gets level 2 to allow removal and 0 to forbid it.
            if (isEnable)
            {
                this.axAxPDFViewer1.EnableRemoveSignature(2);
            }
            else
            {
                this.axAxPDFViewer1.EnableRemoveSignature(0);
            }
        }

        /// <summary>
        /// 预览无签章PDF文档模式
        /// </summary>
        /// <remarks>
        /// ShowView 预览无进度条
        /// ShowScrollBarButton 显示稿边滚动条
        /// ShowDefMenu 预览无右键菜单
        /// ToggleToolbar 显示工具栏
        /// Dock 全屏填充
        /// </remarks>
        public void SetPreview()
        {
            // Preview hides the sidebar and toolbar, fills the parent and forbids removal.
            this.ShowScrollBarButton = (int)PDFViewerScrollBarButtonEnum.PSBT_VERTICAL;//显示稿边
            this.ShowView = 0;//预览模式
            this.ShowDefMenu = false;//取消鼠标右键菜单
            // Control returns this instance, so the UserControl itself is placed at the origin.
            this.Control.Location = new System.Drawing.Point(0, 0);
            // Control is typed as UserControl, so this sets the control's own Dock and not the
            // viewer's, which the Dock property on this class would change.
            this.Control.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ShowToolBar = false;  //隐藏工具栏
            this.IsRemoveSignature(false);  //禁止删除签章
        }

        /// <summary>
        /// 签名、签章操作模式
        /// </summary>
        public void SetSignView()
        {
            // Sign view enables the sign sidebar, shows the toolbar and allows signature removal.
            this.ShowDefMenu = false;
            this.ShowScrollBarButton = (int)PDFViewerScrollBarButtonEnum.PSBT_VERTICAL;
            this.ShowView = (int)PDFViewerViewTypeEnum.PVVT_SIGN;
            this.ShowToolBar = true;  //显示工具栏
            this.IsRemoveSignature(true);  //启用控件右键菜单删除签章
        }
    }
}
