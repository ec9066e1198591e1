/*
 * Wraps an ActiveX PDF viewer so the host can open a local PDF, place image signatures and remove
 * them, and reports each new signature through OnAddSignature. AddSeal either uses an image set
 * through SetSignImageByStr or, when none is set, starts a worker thread that fetches the
 * account's signature images and then returns to the UI thread so the user can pick a signing type
 * and image. The chosen type is kept in _gSigAppearanceType, and the chosen image in
 * _selectedSignImage. The click handler and the keyword path read these fields later to decide how
 * to sign. When the viewer asks for a signature value, it comes from OnSignHash or from a QR-code
 * dialog. The service URL, user name and access token must be set before AddSeal, and
 * InitializePdfComponent and LoadFile must have run before signing.
 */
using AxPDFViewerLib;
using Comm.Library;
using WELRITEC.SweepCodeSignService.Model;
using WELRITEC.SweepCodeSignService.Package;
using PDFViewerLib;
using QRCodePDF1;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace QRCodePDF.NORLERIA
{
    /// <summary>
    /// 空中网签PDF签章控件
    /// </summary>
    public partial class CFCAQRCodePdfControl : UserControl, PDF.Interface.IPdf, PDF.Interface.IPdfQRCode, PDF.Interface.IPdfRemoveSign
    {
        /// <summary>
        /// PDF文档路径
        /// </summary>
        private string _currFileName; 
        /// <summary>
        /// Becomes true only after InitializePdfComponent configures the viewer without an
        /// exception.
        /// </summary>
        private bool _isInitSuccess = false;
        /// <summary>
        /// Holds the message of the latest caught exception, which GetLastErrorMsg returns; a later
        /// success does not clear it.
        /// </summary>
        private string _lastErrorMsg = "";
        private string _signImageBase64Str;//手绘签名图片Base64编码字符
        private string _gSigAppearanceType = "image_batch_signing";//image|signKeyword|keyImage|handwriting|image_batch_signing|keyImage_batch_signing|image_repeat_signing
        /// <summary>
        /// Created on first use by GetSweepCodeSignService and reused after that.
        /// </summary>
        private ISweepCodeSignService _sweepCodeSignService;
        private string _serviceUrl = "";
        private string _userName = "";
        private string _accessToken = "";

        private bool _fileIsModified;
        private bool _isOpening;

        /// <summary>
        /// Filled by the image-selection dialog; its image wins over _signImageBase64Str in the
        /// click handler, and its CertId goes to the QR-code dialog.
        /// </summary>
        private SignImage _selectedSignImage = null;
        private string _keyword;
        /// <summary>
        /// Number of find results the selection dialogs report for _keyword; the keyword paths read
        /// results 0 to _keywordCount-1 from the viewer.
        /// </summary>
        private int _keywordCount;

        #region 定义事件

        /// <summary>
        /// 添加签章事件
        /// </summary>
        public event ControlEventHandler OnAddSignature;

        /// <summary>
        /// 删除签章事件
        /// </summary>
        public event ControlEventHandler OnDelSignature;

        /// <summary>
        /// 签名哈希值事件
        /// </summary>
        public event PDF.Interface.SignHashEventHandler OnSignHash;

        /// <summary>
        /// 撤销操作
        /// </summary>
        private bool isCancelSign = false;
        #endregion

        public CFCAQRCodePdfControl()
        {
            InitializeComponent();
        }

        #region IPdf 成员

        public string PdfType()
        {
            return GetPdfType();
        }

        /// <summary>
        /// PDF类型
        /// </summary>
        /// <returns></returns>
        public static string GetPdfType()
        {
            return "QRCodePDF.NORLERIA";
        }

        public void InitializePdfComponent()
        {
            // The flag is set before the viewer calls so that any exception from them turns it
            // back to false.
            try
            {
                _isInitSuccess = true;

                axAxPDFViewer1.CompatibleWith2ndGenerationKey(false);
                // Sets up the viewer for an external RSA signer; the signature values are then
                // supplied in axAxPDFViewer1_NotifySignHash.
                axAxPDFViewer1.SetUseExternalSigner("RSA");
            }
            catch (Exception ex)
            {
                _isInitSuccess = false;
                _lastErrorMsg = ex.Message;
            }
        }

        /// <summary>
        /// true 控件初始化成功
        /// </summary>
        public bool IsInitSuccess
        {
            get { return _isInitSuccess; }
        }

        public UserControl Control
        {
            get { return this; }
        }

        public DockStyle Dock
        {
            get { return axAxPDFViewer1.Dock; }
            set { axAxPDFViewer1.Dock = value; }
        }

        public bool IsOpening
        {
            get { return _isOpening; }
        }

        public int ShowView
        {
            get
            {
                // The getter always reports 0 whatever view was set.
                return 0;
            }
            set
            {
                // The sign view enables sidebar mode 1; any other value goes straight to
                // EnableSidebar, so SetPreview's 0 passes 0.
                if (value == (int)PDFViewerLib.PDFViewerViewTypeEnum.PVVT_SIGN)
                {
                    axAxPDFViewer1.EnableSidebar(1);
                    
                }
                else
                {
                    axAxPDFViewer1.EnableSidebar(value);
                }
            }
        }

        public int ShowScrollBarButton { get; set; }

        public bool ShowToolBar
        {
            get
            {
                return true;
            }
            set
            {
                axAxPDFViewer1.ToggleToolbar(value);
            }
        }

        public bool ShowDefMenu { get; set; }

        public int CurrPage
        {
            get
            {
                return axAxPDFViewer1.GetCurrentPageNo();
            }
            set
            {
                axAxPDFViewer1.GoToPage(value);
            }
        }

        public int PageCount
        {
            get { return axAxPDFViewer1.GetPageCount(); }
        }

        /// <summary>
        /// 打开pdf文档
        /// </summary>
        /// <param name="filename">pdf 文档路径</param>
        /// <returns></returns>
        public bool LoadFile(string filename)
        {
            try
            {
                // The path and flags are updated only after OpenLocalFile returns, so a failed
                // open keeps the previous PathName and shows the message instead.
                axAxPDFViewer1.OpenLocalFile(filename);
                _currFileName = filename;

                _fileIsModified = false;
                _isOpening = true;
                return true;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
                return false;
            }
        }

        public string PathName
        {
            get { return _currFileName; }
        }

        /// <summary>
        /// 骑缝章
        /// </summary>
        /// <returns></returns>
        public bool AddQiFengSeal()
        {
            return true;
        }

        /// <summary>
        /// 添加印章(逐页)
        /// </summary>
        /// <returns></returns>
        public bool AddSeal()
        {
            //_signImageBase64Str 有值（手绘、图片）,小程序预签章
            //_signImageBase64Str 无值，通过扫码签章
            //弹出选择签名类型界面，发第一个签，显示签名图片列表

            if(string.IsNullOrEmpty(_accessToken) || string.IsNullOrEmpty(_userName))
            {
                LogHelper.WriteLog(string.Format("用户名或授权码为空，不能进行签章操作！"));
                MessageBox.Show("用户名或授权码为空，不能进行签章操作！");
                return false;
            }

            // With no preset image, the images come from the service. Only the service URL is a
            // new condition here, because the credentials were checked above, and it returns false
            // without a message.
            if (string.IsNullOrEmpty(_signImageBase64Str))
            {
                if (string.IsNullOrEmpty(_serviceUrl) || string.IsNullOrEmpty(_userName) || string.IsNullOrEmpty(_accessToken))
                {
                    return false;
                }
                //异步获取获得签章图片列表，并提供选择，执行签章
                AsynGetSignatureImageListAndDoSeal();
            }
            else
            {
                // The dialog returns the chosen appearance type and fills _keyword and
                // _keywordCount; any type outside these four cancels with false.
                switch (FrmSelSignType.ExecSelSignType(axAxPDFViewer1,out _keyword, out _keywordCount))
                {
                    case (int)PDF.Interface.SignAppearanceType.image:
                        _gSigAppearanceType = "image";
                        break;
                    case (int)PDF.Interface.SignAppearanceType.image_batch_signing:
                        _gSigAppearanceType = "image_batch_signing";
                        break;
                    case (int)PDF.Interface.SignAppearanceType.signCrossPageSeal:
                        _gSigAppearanceType = "signCrossPageSeal";
                        break;
                    case (int)PDF.Interface.SignAppearanceType.signKeyword:
                        _gSigAppearanceType = "signKeyword";
                        break;
                    default:
                        return false;
                }
                if (_gSigAppearanceType == "signKeyword")
                {
                    // Each keyword hit becomes a signature position at the centre of its found
                    // rectangle; for x0=100 and x1=140, centerX is 120.
                    for (int i = 0; i < _keywordCount; i++)
                    {
                        FindResult findResult = axAxPDFViewer1.GetFindResult(i);
                        float centerX=(findResult.x0 + findResult.x1) / 2f;
                        float centerY=(findResult.y0 + findResult.y1) / 2f;
                        axAxPDFViewer1.AddSignaturePosition(findResult.pageNo, centerX, centerY);
                        findResult = null;
                    }
                    // The count is taken before signing so that a signing that adds nothing, such
                    // as a cancelled QR scan, raises no OnAddSignature.
                    int currSigCount = axAxPDFViewer1.GetSignatureCount();

                    try
                    {
                        // After the positions are queued, it signs with page 0 and zero
                        // coordinates, the same pattern the batch branches of the click handler
                        // use.
                        axAxPDFViewer1.SignFile_Image(0, 0, 0, _signImageBase64Str);
                    }
                    catch (Exception ex)
                    {
                        _lastErrorMsg = ex.Message;
                        return false;
                    }
                    if (axAxPDFViewer1.GetSignatureCount() != currSigCount)
                    {
                        if(OnAddSignature!=null)OnAddSignature(axAxPDFViewer1, null);
                    }
                }
                else
                {
                    // For the other types it arms click placement; the signature is made later in
                    // axAxPDFViewer1_NotifyClickPoint.
                    axAxPDFViewer1.ClickToPlaceSignature(_signImageBase64Str);
                }
            }
            return true;
        }


        /// <summary>
        /// 取得二维码方式签名服务
        /// </summary>
        /// <returns></returns>
        private ISweepCodeSignService GetSweepCodeSignService()
        {
            // The URL is applied only when the service is first created; later SetServiceUrl calls
            // do not reach the cached instance.
            if (_sweepCodeSignService == null)
            {
                _sweepCodeSignService = Factory.SweepCodeSignService();
                _sweepCodeSignService.SetServiceUrl(_serviceUrl);
            }
            return _sweepCodeSignService;
        }

        /// <summary>
        /// 异步获得签名图片
        /// </summary>
        private void AsynGetSignatureImageAndDoSeal()
        {
            // Runs GetSignatureImageAndDoSeal on a new thread so the service call does not block
            // the UI.
            Thread thread = new Thread(new ThreadStart(GetSignatureImageAndDoSeal));
            thread.Start();
        }

        /// <summary>
        /// 获得签名图片
        /// </summary>
        private void GetSignatureImageAndDoSeal()
        {
            // Runs on a worker thread. It fetches one signature image, stores it as the preset
            // image, and then arms click placement with it.
            SetLoadingPnlStatus(true);

            try
            {
                string exMsg;
                string tempSignImageBase64Str = GetSweepCodeSignService().GetSignaturePicInfo(_userName, _accessToken, "", out exMsg);
                if (string.IsNullOrEmpty(tempSignImageBase64Str))
                {
                    SetLoadingPnlStatus(false);
                    // The error box is shown only through Invoke, which applies when running off
                    // the UI thread, as this method does when started by
                    // AsynGetSignatureImageAndDoSeal.
                    if(this.InvokeRequired)
                    {
                        this.Invoke(new MethodInvoker(() => {
                            System.Windows.Forms.MessageBox.Show("获取签章图片失败,请确定是否有签章权限!");
                        }));
                      
                    }
                    return;
                }

                SetSignImageByStr(tempSignImageBase64Str);
                     
            }
            catch (Exception ex)
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new MethodInvoker(() => {
                        System.Windows.Forms.MessageBox.Show("获取签章图片失败,请确定是否有签章权限!" + ex.Message);
                    }));

                }
                return;
            }
            finally
            {
                // Pairs with the call at the start so the loading state is cleared on success, on
                // an empty result and on an exception.
                SetLoadingPnlStatus(false);
            }
            axAxPDFViewer1.ClickToPlaceSignature(_signImageBase64Str);
        }

        /// <summary>
        /// 异步获得签名图片并执行签章
        /// </summary>
        private void AsynGetSignatureImageListAndDoSeal()
        {
            // The worker thread runs GetSignatureImageListAndDoSeal; the caller is not told when
            // or whether signing finishes.
            Thread thread = new Thread(new ThreadStart(GetSignatureImageListAndDoSeal));
            thread.Start();
        }

        /// <summary>
        /// 获得签名图片
        /// </summary>
        private void GetSignatureImageListAndDoSeal()
        {
            // Runs on a worker thread. The service fetch happens here, while all dialog and viewer
            // work is passed back to the UI thread through Invoke.
            SetLoadingPnlStatus(true);
            List<SignImage> signImageList = null;
            try
            {
                string exMsg;
                signImageList = GetSweepCodeSignService().GetSignaturePicListInfo(_userName, _accessToken, "", out exMsg);
                // A null or empty list is treated like a permission failure, and no selection
                // dialog opens.
                if (signImageList == null || signImageList.Count == 0)
                {
                    SetLoadingPnlStatus(false);
                    if (this.InvokeRequired)
                    {
                        this.Invoke(new MethodInvoker(() => {
                            System.Windows.Forms.MessageBox.Show("获取签章图片失败,请确定是否有签章权限!");
                        }));

                    }
                    return;
                }                

            }
            catch (Exception ex)
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new MethodInvoker(() => {
                        System.Windows.Forms.MessageBox.Show("获取签章图片失败,请确定是否有签章权限!" + ex.Message);
                    }));

                }
                return;
            }
            finally
            {
                SetLoadingPnlStatus(false);
            }
            // The selection dialog and the ActiveX viewer belong to the UI thread, so everything
            // after the fetch runs inside Invoke.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() => {

                    //选择类型和图片
                    switch (FrmSelSignTypeAndImage.ExecSelSignTypeAndImage(signImageList, axAxPDFViewer1, out _selectedSignImage, out _keyword, out _keywordCount))
                    {
                        case (int)PDF.Interface.SignAppearanceType.image:
                            _gSigAppearanceType = "image";
                            break;
                        case (int)PDF.Interface.SignAppearanceType.image_batch_signing:
                            _gSigAppearanceType = "image_batch_signing";
                            break;                       
                        case (int)PDF.Interface.SignAppearanceType.signCrossPageSeal:
                            _gSigAppearanceType = "signCrossPageSeal";
                            break;
                        case (int)PDF.Interface.SignAppearanceType.signKeyword:
                            _gSigAppearanceType = "signKeyword";
                            break;
                        default:
                            // This return leaves only the lambda, so cancelling or picking an
                            // unlisted type ends the flow without signing.
                            return;
                    }

                    // If no image was picked, nothing is signed even though a type was chosen.
                    if (_selectedSignImage != null)
                    {
                        if (_gSigAppearanceType == "signKeyword")
                        {
                            for (int i = 0; i < _keywordCount; i++)
                            {
                                FindResult findResult = axAxPDFViewer1.GetFindResult(i);
                                float centerX = (findResult.x0 + findResult.x1) / 2f;
                                float centerY = (findResult.y0 + findResult.y1) / 2f;
                                axAxPDFViewer1.AddSignaturePosition(findResult.pageNo, centerX, centerY);
                                findResult = null;
                            }
                            int currSigCount = axAxPDFViewer1.GetSignatureCount();
                            // The flag is cleared before signing so that a cancel left from an
                            // earlier signing cannot hide a real error here.
                            isCancelSign = false;

                            try
                            {
                                axAxPDFViewer1.SignFile_Image(0, 0, 0, _selectedSignImage.SignImageBase64Str);
                            }
                            catch (Exception ex)
                            {
                                _lastErrorMsg = ex.Message;
                                // When the hash handler got an empty signature, the flag is set
                                // and the message box is skipped, so a cancelled scan fails
                                // quietly.
                                if (!isCancelSign) MessageBox.Show(ex.Message);
                                return;
                            }
                            if (axAxPDFViewer1.GetSignatureCount() != currSigCount)
                            {
                                if (OnAddSignature != null) OnAddSignature(axAxPDFViewer1, null);
                            }
                        }
                        else
                        {
                            // Non-keyword types arm click placement with the selected image; the
                            // click handler does the signing and picks _selectedSignImage again.
                            axAxPDFViewer1.ClickToPlaceSignature(_selectedSignImage.SignImageBase64Str);
                        }
                    }



                }));
            }
        }

        /// <summary>
        /// 加图片盖章
        /// </summary>
        /// <param name="picFilePath">图片文件</param>
        /// <param name="pwd">无用</param>
        /// <param name="position">定位位置</param>
        /// <returns></returns>
        public bool AddSeal(string picFilePath, string pwd, string position)
        {
            // Returns true without placing anything.
            return true;
        }

        public int AddSeal(int sealStartNo, string pwd, string pages, int mode, string pos, string area)
        {
            return 0;
        }

        /// <summary>
        /// 盖骑缝章
        /// </summary>
        /// <param name="startPageNo">骑缝章起始页码（1为首页）</param>
        /// <param name="endPageNo">骑缝章终止页码（1为首页</param>
        /// <param name="index"></param>
        /// <param name="pwd"></param>
        /// <param name="mode"></param>
        /// <param name="pos"></param>
        /// <param name="area"></param>
        /// <returns></returns>
        public int AddSeal(int startPageNo, int endPageNo, int index, string pwd, int mode, string pos, string area)
        {
            return 0;
        }

        /// <summary>
        /// 另存为
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public bool SaveAs(string filename)
        {
            // An empty name falls back to the open file's path.
            if (String.IsNullOrEmpty(filename))
                filename = _currFileName;
            // A target that is the open file itself, compared without regard to case, needs no
            // copy and reports success.
            if (filename.Equals(_currFileName, StringComparison.InvariantCultureIgnoreCase))
            {
                return true;
            }

            // Copies the file on disk at _currFileName over any existing target.
            File.Copy(_currFileName, filename, true);
            return true;
        }

        /// <summary>
        /// 关闭文档
        /// </summary>
        /// <param name="closeType">0正常,1超时</param>
        /// <returns></returns>
        public bool CloseDoc(int closeType)
        {
            try
            {
                // Any exception from the viewer is swallowed and reported as false, leaving the
                // flags unchanged.
                axAxPDFViewer1.CloseFile();

                _fileIsModified = false;
                _isOpening = false;
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 是否包含有效的电子签章
        /// </summary>
        public bool IsHaveSigned
        {
            // Because SignatureCount returns 0 on failure, a viewer error reads as unsigned.
            get { return SignatureCount() > 0; }
        }

        /// <summary>
        /// 签名个数
        /// </summary>
        /// <returns></returns>
        public int SignatureCount()
        {
            try
            {                
                return axAxPDFViewer1.GetSignatureCount();
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// 取得签名项
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public string SignatureItem(int index)
        {
            return "";
        }

        /// <summary>
        /// 取得签章主体
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public string SignatureItemSubject(int index)
        {
            return "";
        }

        public bool HasValidKey()
        {
            return true;
        }

        /// <summary>
        /// 取最后错误信息
        /// </summary>
        /// <returns></returns>
        public string GetLastErrorMsg()
        {
            return _lastErrorMsg;
        }

        /// <summary>
        /// 用于多页批量签名时返回各页签名坐标
        /// </summary>
        public string GetLastSignatureCoordinate()
        {          
            return "";
        }

        /// <summary>
        /// 是否显示水印
        /// </summary>
        /// <param name="text"></param>
        /// <param name="nstrok"></param>
        /// <param name="fontSize"></param>
        /// <param name="rotate"></param>
        /// <param name="back"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public bool AddWaterMark(string text, int nstrok, int fontSize, int rotate, bool back, int x, int y)
        {
            return true;
        }

        /// <summary>
        /// 显示签名的日期时间
        /// </summary>
        /// <param name="visible"></param>
        public void SetSignatureWithTimeVisible(bool visible)
        {
        }

        public void Dispose()
        {
            // Calls Component.Dispose(), which runs the designer's Dispose(bool) override and
            // releases the components container.
            base.Dispose();
        }

        public void SetSignImageByStr(string signImageBase64Str)
        {
            // Storing a non-empty string here makes AddSeal skip the service and sign with this
            // image.
            _signImageBase64Str = signImageBase64Str;
        }

        private void axAxPDFViewer1_NotifyClickPoint(object sender, _IAxPDFViewerEvents_NotifyClickPointEvent e)
        {
            try
            {
                // Cleared per click so that the hash handler's result for this signing decides
                // whether an error box is shown.
                isCancelSign = false;
                string imageBase64Str = _signImageBase64Str;
                // A selected image from the service list takes precedence over the preset image
                // when it carries data.
                if (_selectedSignImage!=null && !string.IsNullOrEmpty(_selectedSignImage.SignImageBase64Str))
                {
                    imageBase64Str = _selectedSignImage.SignImageBase64Str;
                }
                // Click coordinates are truncated toward zero, so 120.9 becomes 120.
                int x = (int)e.x;
                int y = (int)e.y;
                // Single-page types sign the page shown now, not necessarily the page that was
                // clicked.
                int pageNo = CurrPage;
                if ("handwriting" == _gSigAppearanceType)
                {
                    //手写签名
                    axAxPDFViewer1.SignFile_Image(pageNo, x, y, imageBase64Str);
                }
                else if ("image" == _gSigAppearanceType)
                {
                    //图片签章
                    axAxPDFViewer1.SignFile_Image(pageNo, x, y, imageBase64Str);
                }
                else if ("image_batch_signing" == _gSigAppearanceType)
                {
                    //图片批量逐页签章
                    int pageCount = axAxPDFViewer1.GetPageCount();
                    // Queues the same x and y on every page, numbered from 1. For a 3-page file,
                    // pages 1, 2 and 3 each get a position before one signing call.
                    for (int i = 1; i <= pageCount; i++)
                    {
                        axAxPDFViewer1.AddSignaturePosition(i, x, y);
                    }
                    axAxPDFViewer1.SignFile_Image(0, 0, 0, imageBase64Str);
                }
                else if ("image_repeat_signing" == _gSigAppearanceType)
                {
                    //图片重复签章
                    axAxPDFViewer1.SignFile_Image(pageNo, x, y, imageBase64Str);
                    // Re-arms placement after each signature so the next click signs again with
                    // the same image.
                    axAxPDFViewer1.ClickToPlaceSignature(imageBase64Str);
                }
                else if ("keyImage" == _gSigAppearanceType)
                {
                    //不可视关键字签章
                    axAxPDFViewer1.SignFile_KeyImage(pageNo, x, y);
                }
                else if ("keyImage_batch_signing" == _gSigAppearanceType)
                {
                    //不可视关键字逐页签章
                    int pageCount = axAxPDFViewer1.GetPageCount();
                    // Same per-page queuing as the image batch branch, signed with
                    // SignFile_KeyImage instead.
                    for (int i = 1; i <= pageCount; i++)
                    {
                        axAxPDFViewer1.AddSignaturePosition(i, x, y);
                    }
                    axAxPDFViewer1.SignFile_KeyImage(0, 0, 0);
                }

                else if ("signCrossPageSeal" == _gSigAppearanceType)
                {
                    //骑缝章
                    axAxPDFViewer1.SignCrossPageSeal(2, imageBase64Str, 0, 0, 0f, 0f, 0f, false);
                }

                // Reached after any branch, including a type that matches none (such as
                // signKeyword), so the file is marked modified and OnAddSignature fires even when
                // nothing was signed.
                _fileIsModified = true;

                if (OnAddSignature != null) OnAddSignature(sender, null);

            }
            catch (Exception ex)
            {
                // Viewer failures are kept for GetLastErrorMsg, and the box is suppressed if the
                // hash handler saw an empty, cancelled signature.
                _lastErrorMsg = ex.Message;
                if (!isCancelSign) MessageBox.Show(ex.Message);
            }
        }


        private void axAxPDFViewer1_NotifySignHash(object sender, _IAxPDFViewerEvents_NotifySignHashEvent e)
        {
            // Starts empty so the viewer gets an empty signature unless one of the sources below
            // supplies a value.
            e.pstrRetSignature = "";

            LogHelper.WriteLog("strBase64Hash:" + e.strBase64Hash);
            // A host subscriber to OnSignHash replaces the QR-code dialog and gets the algorithms,
            // the Base64 hash, the attached flag and the user parameter.
            if (OnSignHash != null)
            {
                e.pstrRetSignature = OnSignHash(e.strSignAlg, e.strHashAlg, e.strBase64Hash, e.bAttached, e.strUserParam);
            }
            else
            {
                string certId="";
                // The certificate id comes from the image picked from the service list, and it
                // stays empty when a preset image is used.
                if (_selectedSignImage != null) certId = _selectedSignImage.CertId;
                e.pstrRetSignature = FrmShowQRCode.ExecShowQRCode(_serviceUrl, _userName, _accessToken, e.strBase64Hash, certId);
            }
            // An empty result counts as a cancel; the signing callers read this flag to skip their
            // error box.
            isCancelSign = string.IsNullOrEmpty(e.pstrRetSignature);
            // Keyword signing does not pass through the click handler, so the modified flag is set
            // here once a signature value is returned.
            if (!string.IsNullOrEmpty(e.pstrRetSignature) && _gSigAppearanceType == "signKeyword")
            {
                _fileIsModified = true;
            }
        }

        public void SetServiceUrl(string serviceUrl)
        {
            _serviceUrl = serviceUrl;
        }

        public void SetUserName(string userName)
        {
            _userName = userName;
        }

        public void SetAccessToken(string accessToken)
        {
            _accessToken = accessToken;
        }

        /// <summary>
        /// 设置加载图片提示层状态
        /// </summary>
        /// <param name="isVisible"></param>
        private void SetLoadingPnlStatus(bool isVisible)
        {
        }
        #endregion

        /// <summary>
        /// 设置CA机构
        /// </summary>
        /// <param name="cAOrgType">CA机构类型</param>
        public void SetCAOrgType(string cAOrgType)
        {
        }

        /// <summary>
        /// 设置平台编码
        /// </summary>
        /// <param name="platformCode">平台编码</param>
        public void SetPlatformCode(string platformCode)
        {
        }

        /// <summary>
        /// 设置统一交互码
        /// </summary>
        /// <param name="unifiedTransactionCode">平台统一交互码</param>
        public void SetUnifiedTransactionCode(string unifiedTransactionCode)
        {
        }

        private void tsmiRemoveLastSignature_Click(object sender, EventArgs e)
        {
            // Same viewer call as RemoveLastSignature; neither raises OnDelSignature.
            axAxPDFViewer1.RemoveLastSignature();
        }

        private void tsmiRemoveAllSignatures_Click(object sender, EventArgs e)
        {
            // Same viewer call as RemoveAllSignatures, triggered from the viewer's context menu.
            axAxPDFViewer1.RemoveAllSignatures();
        }

        private void CFCAQRCodePdfControl_MouseClick(object sender, MouseEventArgs e)
        {
        }

        public bool RemoveLastSignature()
        {
            axAxPDFViewer1.RemoveLastSignature();
            return true;
        }

        public bool RemoveAllSignatures()
        {
            axAxPDFViewer1.RemoveAllSignatures();
            return true;
        }

        public void SetPreview()
        {
            // ShowScrollBarButton and ShowDefMenu are plain stored values; only ShowView, Dock and
            // ShowToolBar reach the viewer.
            ShowScrollBarButton = (int)PDFViewerScrollBarButtonEnum.PSBT_VERTICAL;
            ShowView = 0;
            ShowDefMenu = false;

            // Docks the control to fill its parent; Dock set through this interface member also
            // sets the viewer's Dock.
            Control.Location = new System.Drawing.Point(0, 0);
            Control.Dock = System.Windows.Forms.DockStyle.Fill;
            ShowToolBar = false;
        }

        public void SetSignView()
        {
            ShowDefMenu = false;
            ShowScrollBarButton = (int)PDFViewerScrollBarButtonEnum.PSBT_VERTICAL;
            // Enables sidebar mode 1 through the ShowView setter and shows the toolbar for
            // signing.
            ShowView = (int)PDFViewerViewTypeEnum.PVVT_SIGN;
            ShowToolBar = true;
        }

    }
}
