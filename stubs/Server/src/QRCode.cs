/*
 * Stand-in for the QR code services CATest calls (FrmShowQRCode, Services): whether a code was
 * scanned, and the encryption certificate of the person who scanned it; with the "phone" that
 * scans a code.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using SoftKey;

namespace ServerStandIn
{
    /// <summary>
    /// A QR code request: the fields of the code (QRCodeType=01;TId=..;encType=..;unifiedTransactionCode=..)
    /// once a phone has scanned it.
    /// </summary>
    public class QRCodeRequest
    {
        public bool IsScaned { get; set; }

        public Dictionary<string, string> Fields { get; } = new Dictionary<string, string>();
    }

    public partial class Server
    {
        private readonly Dictionary<string, QRCodeRequest> _qrCodeRequests = new Dictionary<string, QRCodeRequest>();

        /// <summary>
        /// Called when a phone scans a code; other areas may act on their own kinds of code.
        /// </summary>
        partial void OnQRCodeScaned(QRCodeRequest request);

        private QRCodeRequest GetQRCodeRequest(string tid)
        {
            if (string.IsNullOrEmpty(tid))
                throw new ArgumentException("TId为空");
            QRCodeRequest request;
            if (!_qrCodeRequests.TryGetValue(tid, out request))
            {
                request = new QRCodeRequest();
                _qrCodeRequests.Add(tid, request);
            }
            return request;
        }

        /// <summary>
        /// isScaned "01" once the code of TId was scanned, else "00".
        /// </summary>
        [Endpoint("getQRCodeIsScaned")]
        private object GetQRCodeIsScaned(NameValueCollection form)
        {
            return new { isScaned = GetQRCodeRequest(form["TId"]).IsScaned ? "01" : "00" };
        }

        /// <summary>
        /// encPubCert (Base64 DER) of the soft key's encryption certificate once the code of TId was scanned
        /// for the same transaction.
        /// </summary>
        [Endpoint("getEncSignInfo")]
        private object GetEncSignInfo(NameValueCollection form)
        {
            QRCodeRequest request = GetQRCodeRequest(form["TId"]);
            string code;
            if (!request.IsScaned)
                throw new InvalidOperationException("未扫码");
            if (request.Fields.TryGetValue("unifiedTransactionCode", out code) && code != form["unifiedTransactionCode"])
                throw new InvalidOperationException("统一交易码不符");
            return new { encPubCert = SoftKeyStore.ToBase64(SoftKeyStore.Certificates()[0].Certificate) };
        }

        /// <summary>
        /// The phone: qrCode is the text read from the code; marks its request scanned.
        /// </summary>
        [Endpoint("scanQRCode")]
        private object ScanQRCode(NameValueCollection form)
        {
            Dictionary<string, string> fields = new Dictionary<string, string>();
            foreach (string field in (form["qrCode"] ?? "").Split(';'))
            {
                int i = field.IndexOf('=');
                if (i > 0)
                    fields[field.Substring(0, i)] = field.Substring(i + 1);
            }
            string tid;
            fields.TryGetValue("TId", out tid);
            QRCodeRequest request = GetQRCodeRequest(tid);
            foreach (KeyValuePair<string, string> field in fields)
                request.Fields[field.Key] = field.Value;
            request.IsScaned = true;
            OnQRCodeScaned(request);
            return new { TId = tid };
        }

    }
}
