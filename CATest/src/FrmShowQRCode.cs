/*
 * Shows a borderless modal window with a QR code and polls a service until a phone scan yields a
 * public certificate, which ExecShowQRCode returns. On load a fresh GUID ties the QR content to
 * later queries. A 5-second timer then starts one worker thread per tick to ask whether the code
 * was scanned; once it was, a second timer polls for the certificate. Each worker stops its own
 * timer on entry and restarts it only when its query fails. Results reach the UI only through
 * InvokeIfOpen, which drops them once the form has closed.
 */
namespace CATest
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Windows.Forms;
    using Comm.Library;
    using WELRITEC.JsonHelper;
    using ZXing.Common;
    using ZXing.QrCode;
    using ZXing;
    using Comm.Controls.Alert;

    /// <summary>
    /// Summary description for FrmShowQRCode.
    /// </summary>
    public partial class FrmShowQRCode : System.Windows.Forms.Form
    {
        /// <summary>
        /// 用户名
        /// </summary>
        private const string DefUserName = "signatureGuest";

        /// <summary>
        /// 签章二维码
        /// </summary>
        private const string SignQRCodeType = "01";

        /// <summary>
        /// Passed in by ExecShowQRCode, then written into the QR content and sent with the
        /// certificate query.
        /// </summary>
        private string _unifiedTransactionCode;

        /// <summary>
        /// 加密类型
        /// </summary>
        private string _encType;

        private string CAOrgType { get; set; }

        private string PlatformCode { get; set; }

        /// <summary>
        /// 获取签章信息
        /// </summary>
        private Thread _getSignValueThread = null;

        /// <summary>
        /// 获取二维码扫描状态
        /// </summary>
        private Thread _getQRCodeIsSweepedThread = null;

        /// <summary>
        /// Set anew on every load by GenerateQRCodeImage. The same value goes into the QR content
        /// and into both service queries, so it links a scan on the phone to this window's polls.
        /// </summary>
        private string TID = "";

        /// <summary>
        /// 窗体已关闭
        /// </summary>
        private bool _closed = false;

        /// <summary>
        /// 图片链接ID
        /// </summary>
        public string _TId = "";

        private string _serviceUrl;

        public string SignValue = "";

        public string _pubCert = "";
        public string HashCode = "";
        private string _userName;
        public string AccessToken = "";
        public string CertId = "";

        /// <summary>
        /// 构造函数
        /// </summary>
        private FrmShowQRCode()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();


          
        }

        /// <summary>
        /// 执行扫码，返回加密公钥证书
        /// </summary>
        /// <param name="serviceUrl">服务URL</param>
        /// <param name="unifiedTransactionCode">统一交易码</param>
        /// <param name="encType">加密类型</param>
        /// <returns></returns>
        public static string ExecShowQRCode(string serviceUrl, string unifiedTransactionCode, string encType)
        {
            // The constructor is private, so callers must come through here; the using block
            // disposes the form and its timers once ShowDialog returns.
            using (FrmShowQRCode instance = new FrmShowQRCode())
            {
                instance._unifiedTransactionCode = unifiedTransactionCode;
                instance._encType = encType;
                // Set before ShowDialog, so the URL is in place before Load starts the first poll
                // timer.
                instance.ServiceUrl = serviceUrl;

                // Only StartGetPubCert sets OK. Closing through picClose leaves the modal result
                // as Cancel, which falls through to the empty string.
                if (instance.ShowDialog() == DialogResult.OK)
                {
                    return instance._pubCert;
                }
            }
            return "";
        }

        /// <summary>
        /// 访问HTTPS服务接口的URL链接
        /// </summary>
        public string ServiceUrl
        {
            get { return _serviceUrl; }
            set
            {
                _serviceUrl = value;
                // The polling threads query through Services.Instance(), so the URL is copied
                // there as well as kept in this form.
                Services.Instance()._serviceUrl = value;
            }
        }

        /// <summary>
        /// 获取或设置用户名
        /// </summary>
        public string UserName
        {
            get
            {
                // Null and empty both fall back to DefUserName, so the getter never returns an
                // empty name.
                return string.IsNullOrEmpty(_userName) ? DefUserName : _userName;
            }
            set
            {
                _userName = value;
            }
        }

        /// <summary>
        /// 生成二维码图片
        /// </summary>
        private void GenerateQRCodeImage()
        {
            TID = Guid.NewGuid().ToString("N");
            // Example: with encType "X" and code "T1" this gives QRCodeType=01;TId=<32 hex
            // digits>;encType=X;unifiedTransactionCode=T1, since the "N" format drops hyphens.
            string qrCodeContent = string.Format("QRCodeType={0};TId={1};encType={2};unifiedTransactionCode={3}",
                                                 SignQRCodeType, TID, _encType, _unifiedTransactionCode);
            // The bitmap is made at the box's own size, 180 by 180 in the designer layout, so
            // StretchImage does not rescale it.
            picQRCode.Image = CreateQRCode(qrCodeContent, picQRCode.Size);
        }

        /// <summary>
        /// 二维码生成
        /// </summary>
        /// <param name="QRCodeStr"></param>
        /// <param name="bitmapSize"></param>
        public static Bitmap CreateQRCode(string QRCodeStr, Size bitmapSize)
        {
            BarcodeWriter writer = new BarcodeWriter();
            writer.Format = BarcodeFormat.QR_CODE;

            var encodingOptions = new QrCodeEncodingOptions();
            encodingOptions.DisableECI = true;
            encodingOptions.CharacterSet = "UTF-8";
            encodingOptions.Width = bitmapSize.Width;
            encodingOptions.Height = bitmapSize.Height;
            // A one-module quiet zone keeps the code large inside the fixed bitmap size.
            encodingOptions.Margin = 1;
            // Level H gives the most error correction, at the cost of a denser code for the same
            // content.
            encodingOptions.ErrorCorrection = ZXing.QrCode.Internal.ErrorCorrectionLevel.H;
            encodingOptions.PureBarcode = false;
            writer.Options = encodingOptions;

            // Copied to a 32-bit bitmap: Mono's GDI+ does not draw ZXing's 24-bit one on a PictureBox.
            using (Bitmap result = writer.Write(QRCodeStr))
                return new Bitmap(result);
        }

        /// <summary>
        /// 在界面线程执行；窗体已关闭时放弃
        /// </summary>
        private void InvokeIfOpen(MethodInvoker action)
        {
            try
            {
                // Invoke is synchronous, so the worker waits until the UI thread has either run
                // the action or skipped it.
                this.Invoke(new MethodInvoker(() =>
                {
                    // This check runs on the UI thread, where FormClosed sets _closed, so a result
                    // that arrives after close cannot restart a timer or touch controls.
                    if (!_closed)
                        action();
                }));
            }
            catch (InvalidOperationException)
            {
                // 窗体句柄已销毁
            }
        }

        /// <summary>
        /// 启动线程，查询二维码状态
        /// </summary>
        private void StartAsyncGetQRCodeIsScaned()
        {
            // A new thread per tick keeps the blocking service call off the UI thread; the field
            // holds only the most recent thread.
            _getQRCodeIsSweepedThread = new Thread(StartGetQRCodeIsScaned);
            _getQRCodeIsSweepedThread.Start();
        }

        /// <summary>
        /// 轮询查询二维码状态
        /// </summary>
        private void StartGetQRCodeIsScaned()
        {
            string lInfo;
            bool isOk;
            try
            {
                // The timer is stopped first so that no new tick fires while this query is in
                // flight; how the query ends decides whether the timer restarts.
                InvokeIfOpen(new MethodInvoker(() =>
                {
                    timerOfGetQRCodeIsSweep.Stop();
                }));
               // A false result and an exception both fall through to the restart below, so scan
               // polling repeats every 5 seconds until a scan is seen or the form closes.
               isOk = Services.Instance().GetQRCodeIsScanedBJCA(TID, out lInfo);

                if (isOk)
                {
                    InvokeIfOpen(new MethodInvoker(() =>
                    {
                        lblLoading.Text = "已扫码，等待完成加密";
                        // Hands over to the certificate timer; the return below skips the restart,
                        // so scan polling ends here.
                        timerOfGetSignValue.Start();
                    }));
                    return;
                }

            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex.Message, ex);
            }
            InvokeIfOpen(new MethodInvoker(() =>
            {
                timerOfGetQRCodeIsSweep.Start();
            }));
        }

        /// <summary>
        /// 查询服务器,开始轮询获取公钥证书
        /// </summary>
        private void StartAsyncGetSignValue()
        {
            _getSignValueThread = new Thread(StartGetPubCert);
            _getSignValueThread.Start();
        }

        /// <summary>
        /// 轮询查询公钥证书
        /// </summary>
        private void StartGetPubCert()
        {
            InvokeIfOpen(new MethodInvoker(() =>
            {
                timerOfGetSignValue.Stop();
            }));
            try
            {
                string lInfo;
                // Uses the same TID as the QR content. A null or empty result means the
                // certificate is not ready yet.
                string pubCert = Services.Instance().GetEncSignInfo(TID, _unifiedTransactionCode, out lInfo);
               
                if (!string.IsNullOrEmpty(pubCert))
                {
                    InvokeIfOpen(new MethodInvoker(() =>
                    {
                        
                        lblLoading.Text = "正在加密...";
                        // Stored before Close, so ExecShowQRCode can read it after ShowDialog
                        // returns OK.
                        _pubCert = pubCert;
                        // ExecShowQRCode checks for this value before it returns _pubCert.
                        DialogResult = DialogResult.OK;
                        Close();
                    }));
                    return;
                }

            }
            catch (Exception e)
            {
                LogHelper.WriteLog(e.Message, e);
            }
            // Reached on an empty result or an exception, so certificate polling repeats every 5
            // seconds.
            InvokeIfOpen(new MethodInvoker(() =>
            {
                timerOfGetSignValue.Start();
            }));
        }

        private void picClose_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        private void FrmShowQRCode_Load(object sender, EventArgs e)
        {
            // The QR code and its TID must exist before the first poll, so generation comes before
            // the timer starts.
            GenerateQRCodeImage();
            timerOfGetQRCodeIsSweep.Start();

        }

        private void timerOfGetQRCodeIsSweep_Tick(object sender, EventArgs e)
        {
            // The tick runs on the UI thread; the query itself runs on a new thread.
            StartAsyncGetQRCodeIsScaned();
        }

        private void timerOfGetSignValue_Tick(object sender, EventArgs e)
        {
            StartAsyncGetSignValue();
        }

        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();
        [DllImport("user32.dll")]
        public static extern bool SendMessage(IntPtr hwnd, int wMsg, int wParam, int lParam);

        private void pnlTitle_MouseDown(object sender, MouseEventArgs e)
        {
            ReleaseCapture();
            // The form uses FormBorderStyle.None, so this handler on the title panel is where a
            // mouse press is turned over to the window; capture is released before the message is
            // sent to the form's own handle.
            SendMessage(this.Handle, 0x112, 0xf012, 0);
        }

        private void FrmShowQRCode_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Worker threads that are still running see this flag through InvokeIfOpen and drop
            // their results instead of restarting the timers disabled below.
            _closed = true;
            timerOfGetQRCodeIsSweep.Enabled = false;
            timerOfGetSignValue.Enabled = false;
        }
    }
}
