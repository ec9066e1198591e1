/*
 * Shows a borderless modal dialog with a QR code for a request string, then polls a signing
 * service until the code is scanned, and then until a signature (sign mode) or a revoke
 * confirmation (revoke mode) arrives, when it closes with OK. Each timer tick stops its own timer
 * and makes one service call on a background thread. OnUi passes the result back to the UI thread,
 * which starts the next timer. So there is at most one request in flight, and polls are at least a
 * second apart. Closing with × leaves the result not OK, so callers return "".
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Comm.Library;
using WELRITEC.SweepCodeSignService.Package;
using ZXing;
using ZXing.QrCode;

namespace QRCodePDF1
{
    /// <summary>
    /// 扫码签章/撤销签章二维码：显示签名请求的二维码，轮询签名服务直到手机扫码并完成签名(或确认撤销)
    /// </summary>
    public partial class FrmShowQRCode : Form
    {
        /// <summary>
        /// 签章二维码
        /// </summary>
        private const string SignQRCodeType = "02";

        /// <summary>
        /// 撤销签章二维码
        /// </summary>
        private const string RevokeQRCodeType = "03";

        /// <summary>
        /// Each dialog gets its own service instance, pointed at the URL passed to the constructor.
        /// </summary>
        private readonly ISweepCodeSignService _service = Factory.SweepCodeSignService();
        private readonly string _qrCodeType;
        private readonly string _qrCodeContent;
        private readonly string _accessToken;
        /// <summary>
        /// A new 32-hex-digit GUID without hyphens. It is put into the QR content, keys every poll,
        /// and is handed back to the first ExecShowQRCode's caller.
        /// </summary>
        private readonly string TID = Guid.NewGuid().ToString("N");
        /// <summary>
        /// Written on a polling thread in StartGetSignValue, and read by the Exec methods only
        /// after ShowDialog returns.
        /// </summary>
        private string _signValue = "";
        /// <summary>
        /// Set only when a signature arrives, so it stays "" when the dialog is closed.
        /// </summary>
        private string _caOrgType = "";

        private FrmShowQRCode(string serviceUrl, string accessToken, string qrCodeType, string qrCodeContent)
        {
            InitializeComponent();
            _service.SetServiceUrl(serviceUrl);
            _accessToken = accessToken;
            _qrCodeType = qrCodeType;
            // Example: type "02", TID t and content "userName=u;certId=c;hash=h" give
            // "QRCodeType=02;TId=t;userName=u;certId=c;hash=h".
            _qrCodeContent = string.Format("QRCodeType={0};TId={1};{2}", qrCodeType, TID, qrCodeContent);
            // Revoke mode only relabels the title and the prompt; the polling path is chosen again
            // by _qrCodeType.
            if (qrCodeType == RevokeQRCodeType)
            {
                label1.Text = "扫码撤销签章";
                lblLoading.Text = "请扫码确认撤销签章";
            }
            // The form has no border, so Text is only the window caption; it is kept the same as
            // the title label.
            Text = label1.Text;
        }

        /// <summary>
        /// 扫码签章：返回签名值(关闭时为空)，tid为二维码ID，caOrgTypeReturned为签名者的接入机构类型
        /// </summary>
        public static string ExecShowQRCode(string serviceUrl, string unifiedTransactionCode, string accessToken, string caOrgType, string platformCode, string sealBelong, string base64Hash, string sealImageType, out string tid, out string caOrgTypeReturned)
        {
            FrmShowQRCode frm = new FrmShowQRCode(serviceUrl, accessToken, SignQRCodeType, string.Format("unifiedTransactionCode={0};caOrgType={1};platformCode={2};sealBelong={3};sealImageType={4};hash={5}",
                unifiedTransactionCode, caOrgType, platformCode, sealBelong, sealImageType, base64Hash));
            // tid is set before the dialog is shown, so the caller gets it even when the user
            // closes the dialog.
            tid = frm.TID;
            string signValue = frm.ShowDialog() == DialogResult.OK ? frm._signValue : "";
            // Read on every outcome; it is "" unless a signature arrived.
            caOrgTypeReturned = frm._caOrgType;
            return signValue;
        }

        /// <summary>
        /// 扫码签章(按用户名及证书ID)：返回签名值，关闭时为空
        /// </summary>
        public static string ExecShowQRCode(string serviceUrl, string userName, string accessToken, string base64Hash, string certId)
        {
            // This overload passes the user name and certificate ID instead of the transaction and
            // seal fields, and gives back no TID.
            FrmShowQRCode frm = new FrmShowQRCode(serviceUrl, accessToken, SignQRCodeType, string.Format("userName={0};certId={1};hash={2}", userName, certId, base64Hash));
            return frm.ShowDialog() == DialogResult.OK ? frm._signValue : "";
        }

        /// <summary>
        /// 扫码撤销签章：确认后返回请求ID，关闭时为空
        /// </summary>
        public static string ExecShowRevokeSignQRCode(string serviceUrl, string unifiedTransactionCode, string accessToken, string caOrgType, string platformCode, string requestId, string certSN, string signerType)
        {
            FrmShowQRCode frm = new FrmShowQRCode(serviceUrl, accessToken, RevokeQRCodeType, string.Format("unifiedTransactionCode={0};caOrgType={1};platformCode={2};requestId={3};certSN={4};signerType={5}",
                unifiedTransactionCode, caOrgType, platformCode, requestId, certSN, signerType));
            // On confirmation, this gives back the caller's own requestId, not a value from the
            // service.
            return frm.ShowDialog() == DialogResult.OK ? requestId : "";
        }

        /// <summary>
        /// 二维码生成
        /// </summary>
        public static Bitmap CreateQRCode(string QRCodeStr, Size bitmapSize)
        {
            // Sizes the code to bitmapSize (220×220 for picQRCode), with a one-module margin,
            // error correction level M, and UTF-8 text without an ECI segment.
            BarcodeWriter writer = new BarcodeWriter();
            writer.Format = BarcodeFormat.QR_CODE;
            writer.Options = new QrCodeEncodingOptions
            {
                DisableECI = true,
                CharacterSet = "UTF-8",
                Width = bitmapSize.Width,
                Height = bitmapSize.Height,
                Margin = 1,
                ErrorCorrection = ZXing.QrCode.Internal.ErrorCorrectionLevel.M
            };
            // Copied to a 32-bit bitmap: Mono's GDI+ does not draw ZXing's 24-bit one on a PictureBox.
            using (Bitmap code = writer.Write(QRCodeStr))
                return new Bitmap(code);
        }

        /// <summary>
        /// 在界面线程执行；窗体已关闭时放弃
        /// </summary>
        private void OnUi(Action action)
        {
            // Invoke blocks the polling thread until the action runs on the UI thread. The
            // IsDisposed check and the caught InvalidOperationException cover a form that is
            // closing before or during the call.
            try
            {
                if (!IsDisposed)
                    Invoke(action);
            }
            catch (InvalidOperationException)
            {
            }
        }

        /// <summary>
        /// 轮询二维码是否已扫
        /// </summary>
        private void StartGetQRCodeIsScaned()
        {
            // Runs on a worker thread, and the service message is ignored. Any false result simply
            // starts the scan timer again.
            bool isScaned = _service.GetQRCodeIsScaned(TID, out string msg);
            OnUi(() =>
            {
                if (isScaned)
                {
                    lblLoading.Text = _qrCodeType == SignQRCodeType ? "已扫码，等待完成签名" : "已扫码，等待确认撤销";
                    // Moves to the second phase; the scan timer stays stopped from here on.
                    timerOfGetSignValue.Start();
                }
                else
                {
                    timerOfGetQRCodeIsSweep.Start();
                }
            });
        }

        /// <summary>
        /// 轮询签名值(或撤销结果)
        /// </summary>
        private void StartGetSignValue()
        {
            string msg;
            string caOrgType = "";
            // In sign mode, the poll is done once a non-empty signature has been stored in
            // _signValue. In revoke mode, the service's boolean answer decides.
            bool isDone = _qrCodeType == SignQRCodeType
                ? !string.IsNullOrEmpty(_signValue = _service.GetSignValue(TID, _accessToken, out caOrgType, out msg))
                : _service.GetRevokeSignResult(TID, _accessToken, out msg);
            OnUi(() =>
            {
                if (isDone)
                {
                    // caOrgType is captured from the worker's call and copied to the field on the
                    // UI thread.
                    _caOrgType = caOrgType;
                    // Setting DialogResult on a modal form closes it, and ShowDialog then returns
                    // OK to the Exec method.
                    DialogResult = DialogResult.OK;
                }
                else
                {
                    timerOfGetSignValue.Start();
                }
            });
        }

        private void timerOfGetQRCodeIsSweep_Tick(object sender, EventArgs e)
        {
            // The timer is stopped before the worker starts, so ticks cannot pile up while a
            // request is pending. The worker's callback starts a timer again.
            timerOfGetQRCodeIsSweep.Stop();
            new Thread(StartGetQRCodeIsScaned) { IsBackground = true }.Start();
        }

        private void timerOfGetSignValue_Tick(object sender, EventArgs e)
        {
            timerOfGetSignValue.Stop();
            // Same pattern as the scan poll: one request per tick, and the timer is started again
            // only from the callback.
            new Thread(StartGetSignValue) { IsBackground = true }.Start();
        }

        private void FrmShowQRCode_Load(object sender, EventArgs e)
        {
            LogHelper.WriteLog("扫码二维码：" + _qrCodeContent);
            // The QR image is built after layout, so its size matches the picture box.
            picQRCode.Image = CreateQRCode(_qrCodeContent, picQRCode.Size);
            // Polling starts only once the code is on screen.
            timerOfGetQRCodeIsSweep.Start();
        }

        private void picClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void FrmShowQRCode_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Stops both timers so that no more ticks start requests after the dialog closes.
            timerOfGetQRCodeIsSweep.Enabled = false;
            timerOfGetSignValue.Enabled = false;
        }
    }
}
