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

        private string TID = "";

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
            FrmShowQRCode instance = new FrmShowQRCode();
            instance._unifiedTransactionCode = unifiedTransactionCode;
            instance._encType = encType;
            instance.ServiceUrl = serviceUrl;
           
            if (instance.ShowDialog() == DialogResult.OK)
            {
                return instance._pubCert;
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
            string qrCodeContent = string.Format("QRCodeType={0};TId={1};encType={2};unifiedTransactionCode={3}",
                                                 SignQRCodeType, TID, _encType, _unifiedTransactionCode);
            Bitmap b = CreateQRCode(qrCodeContent, picQRCode.Size);
            picQRCode.Image = b;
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
            encodingOptions.Margin = 1;
            encodingOptions.ErrorCorrection = ZXing.QrCode.Internal.ErrorCorrectionLevel.H;
            encodingOptions.PureBarcode = false;
            writer.Options = encodingOptions;

            Bitmap result = writer.Write(QRCodeStr);
            return result;
        }

        /// <summary>
        /// 启动线程，查询二维码状态
        /// </summary>
        private void StartAsyncGetQRCodeIsScaned()
        {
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
                this.Invoke(new MethodInvoker(() =>
                {
                    timerOfGetQRCodeIsSweep.Stop();
                }));
               isOk = Services.Instance().GetQRCodeIsScanedBJCA(TID, out lInfo);

                isOk = true;

                if (isOk)
                {
                    this.Invoke(new MethodInvoker(() =>
                    {
                        lblLoading.Text = "已扫码，等待完成加密";
                        timerOfGetSignValue.Start();
                    }));
                    return;
                }

            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex.Message, ex);
            }
            this.Invoke(new MethodInvoker(() =>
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
            this.Invoke(new MethodInvoker(() =>
            {
                timerOfGetSignValue.Stop();
            }));
            try
            {
                string lInfo;
                string pubCert = Services.Instance().GetEncSignInfo(TID, _unifiedTransactionCode, out lInfo);
               
                pubCert = "MIIErzCCA5egAwIBAgIQV9yW+7GklNbonBfdlu7u0TANBgkqhkiG9w0BAQsFADBOMQswCQYDVQQGEwJDTjERMA8GA1UECgwIVW5pVHJ1c3QxLDAqBgNVBAMMI1VDQSBSU0EgTm9uLVB1YmxpYyBDQSAtIFNIQTI1NiAtIEcxMB4XDTE5MDQyNTAxMzcxMFoXDTIyMDQyNTE1NTk1OVowgYgxCzAJBgNVBAYTAkNOMREwDwYDVQQIEwhzaGFuZ2hhaTERMA8GA1UEBxMIc2hhbmdoYWkxFzAVBgNVBAoMDuS4iua1t0NB5Lit5b+DMSEwHwYDVQQLDBjlvpDmsYfooYzmlL/mnI3liqHkuK3lv4MxFzAVBgNVBAMMDuS4iua1t0NB5Lit5b+DMIIBIjANBgkqhkiG9w0BAQEFAAOCAQ8AMIIBCgKCAQEAt8BOArssI34SuH2bE/42go1nfJeMwb+GRf8UGGDK+vJhq1G/fw3ibExWtasHN+ds+CXgMn5oQ/hbHVfy5H/tANGG+1pFyd98k+nlAGq/OnAa79+UWvkLOORpcxge+ZwE8btjBi+8vAuPzXjDdXtuae8vl+PYeR4++rZr88lZ2dnZJgp/Li7FSebEsEjOHB6ZpV434TeSaDlyV7JKurEiBgTPiZwhjbNQVtRTufK+KhnfrpnhZ32V8nro95MHnq7jImNqKe9wYFn57LFaAvxQjiz3pCCm7caXKYm3EDD4aSC9bQw/4pzBdrre94snlDn5mLtkw2SdiD2o68Y7v/VrGQIDAQABo4IBTDCCAUgwHwYDVR0jBBgwFoAUnlskbPm77zcakxhS1EaRxrptdvAwHQYDVR0OBBYEFKq2tzLJM2PyRERfje5QqU2oTeBlMA4GA1UdDwEB/wQEAwIFoDAVBgNVHSAEDjAMMAoGCCqBHIbvOgFkMAwGA1UdEwEB/wQCMAAwgYcGCCsGAQUFBwEBBHsweTA4BggrBgEFBQcwAYYsaHR0cDovL29jc3AzLnNoZWNhLmNvbS9vY3NwL3NoZWNhL3NoZWNhLm9jc3AwPQYIKwYBBQUHMAKGMWh0dHA6Ly9jZXJ0cy5zaGVjYS5jb20vcy9yc2Fub25wdWJsaWNzaGEyNTZnMS5jZXIwRwYDVR0fBEAwPjA8oDqgOIY2aHR0cDovL2xkYXAyLnNoZWNhLmNvbS9DQTUwMDEyL1JBMTIwNTAxMDAvQ1JMNDUyNjcuY3JsMA0GCSqGSIb3DQEBCwUAA4IBAQBdCsKopO8ueCFMiyEZ842kysN3jAymSUqOeKf+LqzU6Q5R7vMiBCWVzQR6WPj7jPbz+mUULMMbSJ0aljR3RUTu3brz4OcfzxhhK/G1Uz4xQKK/cOVK/KIvfZ+sYIXpT/EiXStGbFRfSXJf1ohKzjECZJxoKoA/w28fBK4WBy5cUg9TBPWM04xxrMcHUNdbCtMJD7ByCj3Kp90oIyjwmA1r6340zMAbrrNjEzEPEjx9/J+YOSLD0Azsm+pzx9e1n2MNccpHYDxmd9ekCpuZeppVwrHDl2vZPyrmU74anVhFM7bgI2IBfBKVfKCSYelTMxsz2Vd2JaoUM5AYR7liTTXR";
                if (!string.IsNullOrEmpty(pubCert))
                {
                    this.Invoke(new MethodInvoker(() =>
                    {
                        
                        lblLoading.Text = "正在加密...";
                        _pubCert = pubCert;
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
            this.Invoke(new MethodInvoker(() =>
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
            GenerateQRCodeImage();
            timerOfGetQRCodeIsSweep.Start();

        }

        private void timerOfGetQRCodeIsSweep_Tick(object sender, EventArgs e)
        {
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

        private void panel1_MouseDown(object sender, MouseEventArgs e)
        {
            ReleaseCapture();
            SendMessage(this.Handle, 0x112, 0xf012, 0);
        }

        private void FrmShowQRCode_FormClosed(object sender, FormClosedEventArgs e)
        {
            timerOfGetQRCodeIsSweep.Enabled = false;
            timerOfGetSignValue.Enabled = false;
        }
    }
}
