/*
 * Stand-in for the sweep-code signing service (WELRITEC.SweepCodeSignService, the QR dialogs of
 * QRCodePDF1 and QRCodePDF.NORLERIA): the seal images of the person holding the soft key (an
 * organisation seal and a personal seal per certificate, drawn here), the signatures of QR codes
 * scanned by the phone (QRCodeType=02: the phone signs the code's hash with the soft key, PKCS#7
 * detached over the hash), the removals approved by the phone (QRCodeType=03) and the record of
 * seal use.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Org.BouncyCastle.Asn1.X509;
using SoftKey;
using WELRITEC.SweepCodeSignService.Model;

namespace ServerStandIn
{
    public partial class Server
    {
        /// <summary>
        /// Seal use recorded by setSealImageListInfo: the posted fields.
        /// </summary>
        public List<NameValueCollection> SealUses { get; } = new List<NameValueCollection>();

        /// <summary>
        /// The phone acts on the code it scanned: signs a signing request, approves a removal.
        /// </summary>
        partial void OnQRCodeScaned(QRCodeRequest request)
        {
            string type, hash, certId;
            request.Fields.TryGetValue("QRCodeType", out type);
            if (type == "02" && request.Fields.TryGetValue("hash", out hash))
            {
                request.Fields.TryGetValue("certId", out certId);
                KeyCert key = SealKeys().FirstOrDefault(k => string.IsNullOrEmpty(certId) || CertId(k) == certId);
                if (key == null)
                    throw new InvalidOperationException("手机上没有签章证书");
                request.Fields["signValue"] = Convert.ToBase64String(SoftKeyStore.SignCms(key, Convert.FromBase64String(hash), false, "SHA-256"));
            }
            else if (type == "03")
            {
                request.Fields["isRevoked"] = "01";
            }
        }

        /// <summary>
        /// signImageBase64Str: the personal seal of the key's certificate (certId, or the first).
        /// </summary>
        [Endpoint("getSignaturePicInfo")]
        private object GetSignaturePicInfo(NameValueCollection form)
        {
            SignImage seal = SealImages(form, true).FirstOrDefault(s => s.SealBelong == "01");
            if (seal == null)
                throw new InvalidOperationException("没有签章权限");
            return new { signImageBase64Str = seal.SignImageBase64Str };
        }

        /// <summary>
        /// signImageList of the user's seals (SignImageBase64Str, CertId), all or of certId.
        /// </summary>
        [Endpoint("getSignaturePicListInfo")]
        private object GetSignaturePicListInfo(NameValueCollection form)
        {
            return new { signImageList = SealImages(form, true) };
        }

        /// <summary>
        /// signImageList of the seals usable in the transaction (SealImage, SealBelong, SealImageType, SealToOrgId).
        /// </summary>
        [Endpoint("getSignaturePicListInfo1")]
        private object GetSignaturePicListInfo1(NameValueCollection form)
        {
            if (string.IsNullOrEmpty(form["unifiedTransactionCode"]))
                throw new ArgumentException("统一业务流水号为空");
            return new { signImageList = SealImages(form, false) };
        }

        /// <summary>
        /// Records the use of a seal for a signature that a phone made (TId).
        /// </summary>
        [Endpoint("setSealImageListInfo")]
        private object SetSealImageListInfo(NameValueCollection form)
        {
            CheckToken(form);
            QRCodeRequest request;
            if (!_qrCodeRequests.TryGetValue(form["TId"] ?? "", out request) || !request.Fields.ContainsKey("signValue"))
                throw new InvalidOperationException("没有该扫码签章");
            SealUses.Add(new NameValueCollection(form));
            return new { };
        }

        /// <summary>
        /// signValue (Base64 PKCS#7) once the code of TId was scanned and signed, else "".
        /// </summary>
        [Endpoint("getSignValue")]
        private object GetSignValue(NameValueCollection form)
        {
            CheckToken(form);
            QRCodeRequest request = GetQRCodeRequest(form["TId"]);
            string signValue, caOrgType;
            request.Fields.TryGetValue("signValue", out signValue);
            request.Fields.TryGetValue("caOrgType", out caOrgType);
            return new { signValue = signValue ?? "", caOrgType = caOrgType ?? "" };
        }

        /// <summary>
        /// isRevoked "01" once the removal code of TId was scanned, else "00".
        /// </summary>
        [Endpoint("getRevokeSignResult")]
        private object GetRevokeSignResult(NameValueCollection form)
        {
            CheckToken(form);
            string revoked;
            GetQRCodeRequest(form["TId"]).Fields.TryGetValue("isRevoked", out revoked);
            return new { isRevoked = revoked ?? "00" };
        }

        private static void CheckToken(NameValueCollection form)
        {
            if (string.IsNullOrEmpty(form["accessToken"]))
                throw new UnauthorizedAccessException("未登录");
        }

        private static List<KeyCert> SealKeys()
        {
            return SoftKeyStore.Certificates();
        }

        private static string CertId(KeyCert key)
        {
            return key.Certificate.SerialNumber.ToString(16);
        }

        /// <summary>
        /// The seals of the soft key's certificates (as WELRITEC.SweepCodeSignService's SignImage): organisation (02, round, O=) and personal (01, square, CN=).
        /// </summary>
        private static List<SignImage> SealImages(NameValueCollection form, bool forUser)
        {
            CheckToken(form);
            List<SignImage> seals = new List<SignImage>();
            foreach (KeyCert key in SealKeys().Where(k => !forUser || string.IsNullOrEmpty(form["certId"]) || CertId(k) == form["certId"]))
            {
                // CN is "name@organisation@organisation id"
                string[] cn = key.Certificate.SubjectDN.GetValueList(X509Name.CN).Cast<string>().First().Split('@');
                string org = key.Certificate.SubjectDN.GetValueList(X509Name.O).Cast<string>().FirstOrDefault() ?? "";
                string name = cn[0];
                string orgId = cn.Last();
                foreach (var seal in new[] { new { Belong = "02", Text = org, Round = true }, new { Belong = "01", Text = name, Round = false } })
                {
                    string image = DrawSeal(seal.Text, seal.Round);
                    seals.Add(forUser
                        ? new SignImage { SealBelong = seal.Belong, SignImageBase64Str = image, CertId = CertId(key) }
                        : new SignImage { SealImage = image, SealBelong = seal.Belong, SealImageType = "01", SealToOrgId = orgId });
                }
            }
            return seals;
        }

        /// <summary>
        /// A red seal (PNG, Base64): a ring with a star for an organisation, a frame for a person.
        /// </summary>
        private static string DrawSeal(string text, bool round)
        {
            using (Bitmap bmp = new Bitmap(150, 150))
            using (Graphics g = Graphics.FromImage(bmp))
            using (Pen pen = new Pen(Color.Red, 6))
            using (Font font = new Font("WenQuanYi Micro Hei", round ? 14 : 20, FontStyle.Bold, GraphicsUnit.Pixel))
            using (MemoryStream png = new MemoryStream())
            {
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                StringFormat centre = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
                if (round)
                {
                    g.DrawEllipse(pen, 5, 5, 140, 140);
                    g.FillPolygon(Brushes.Red, Enumerable.Range(0, 10).Select(i => new PointF(
                        75 + (i % 2 == 0 ? 22 : 9) * (float)Math.Sin(i * Math.PI / 5), 70 - (i % 2 == 0 ? 22 : 9) * (float)Math.Cos(i * Math.PI / 5))).ToArray());
                    g.DrawString(text, font, Brushes.Red, new RectangleF(15, 100, 120, 24), centre);
                }
                else
                {
                    g.DrawRectangle(pen, 20, 40, 110, 70);
                    g.DrawString(text, font, Brushes.Red, new RectangleF(20, 40, 110, 70), centre);
                }
                bmp.Save(png, ImageFormat.Png);
                return Convert.ToBase64String(png.ToArray());
            }
        }
    }
}
