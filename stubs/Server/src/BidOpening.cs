/*
 * Stand-in for the bid-opening server that WELRITEC.BidOpeningService calls. It holds one tender
 * (Server.config: BidOpeningTenderNo; the supplier's BidOpeningUser and BidOpeningToken; every bidder's
 * price, BidOpeningPrices; the supplier's bid files, BidOpeningFiles) and the state of its packs in memory:
 * sign-in, the application that opens a pack, the envelope the supplier signs with its key (soft key) to
 * decrypt its bid, the decrypted files and prices, the result confirmation, exit, and a notice of each step.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;
using SoftKey;

namespace ServerStandIn
{
    public partial class Server
    {
        /// <summary>
        /// The state of one pack (and stage) of the tender; the status codes as BidOpeningStatusInfo reads them.
        /// </summary>
        private class BidPack
        {
            public string PackCode, StageId, OpenMeetingStatus = "00", BidOpeningStatus = "", SignStatus = "00", RevokeStatus = "00",
                ConfirmResultType = "00", IsSubmiteConfirmResultFile = "00", DecryptionStatus = "00", SupplierbidOpeningStatus = "";
            public string DecryptTime = "", FileDecryptTime = "", Envelope;
            public Dictionary<string, string> SignInfo;
            public readonly List<Dictionary<string, string>> Notices = new List<Dictionary<string, string>>();

            public void Notify(string text)
            {
                Notices.Add(new Dictionary<string, string> { { "sender", "系统" }, { "sendTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") }, { "noticeContents", text } });
            }

            public object Status()
            {
                return new
                {
                    packCode = PackCode, stageId = StageId, openMeetingStatus = OpenMeetingStatus, bidOpeningStatus = BidOpeningStatus,
                    signStatus = SignStatus, revokeStatus = RevokeStatus, confirmResultType = ConfirmResultType,
                    isSubmiteConfirmResultFile = IsSubmiteConfirmResultFile, decryptionStatus = DecryptionStatus,
                    supplierbidOpeningStatus = SupplierbidOpeningStatus
                };
            }
        }

        private readonly Dictionary<string, BidPack> _bidPacks = new Dictionary<string, BidPack>();

        private static readonly string[] SignFields = { "organizationName", "legalAgent", "telephoneNumber", "post", "remark", "caType" };

        /// <summary>
        /// The pack of the request (or the given pack) once the user, token and tender are right.
        /// </summary>
        private BidPack GetBidPack(NameValueCollection form, string packCode = null, string stageId = null)
        {
            if (form["userName"] != GetSetting("BidOpeningUser") || form["accessToken"] != GetSetting("BidOpeningToken"))
                throw new UnauthorizedAccessException("登录令牌无效或已过期，请重新登录");
            if (form["tenderNo"] != GetSetting("BidOpeningTenderNo"))
                throw new ArgumentException("项目不存在：" + form["tenderNo"]);
            packCode = packCode ?? form["packCode"];
            stageId = stageId ?? form["stageId"] ?? "";
            if (string.IsNullOrEmpty(packCode))
                throw new ArgumentException("标包号为空");
            BidPack pack;
            if (!_bidPacks.TryGetValue(packCode + "|" + stageId, out pack))
            {
                pack = new BidPack { PackCode = packCode, StageId = stageId };
                _bidPacks.Add(packCode + "|" + stageId, pack);
            }
            return pack;
        }

        /// <summary>
        /// The packs of packCodes [{"PackCode":""}] and stageIds [{"StageId":""}] (one for one).
        /// </summary>
        private List<BidPack> GetBidPacks(NameValueCollection form)
        {
            JArray packCodes = JArray.Parse(form["packCodes"] ?? "[]"), stageIds = JArray.Parse(form["stageIds"] ?? "[]");
            return packCodes.Select((p, i) => GetBidPack(form, (string)p["PackCode"], i < stageIds.Count ? (string)stageIds[i]["StageId"] : "")).ToList();
        }

        private static void Require(bool condition, string message)
        {
            if (!condition)
                throw new InvalidOperationException(message);
        }

        /// <summary>
        /// name:value pairs of a Server.config value ("a:1;b:2").
        /// </summary>
        private static List<string[]> GetPairs(string key)
        {
            return GetSetting(key).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Split(':')).ToList();
        }

        private static object SignBidPack(BidPack pack, NameValueCollection form)
        {
            pack.SignStatus = "01";
            pack.SignInfo = SignFields.ToDictionary(f => f, f => form[f]);
            pack.Notify(form["organizationName"] + "已签到");
            return null;
        }

        [Endpoint("bidOpeningSign")]
        private object BidOpeningSign(NameValueCollection form)
        {
            return SignBidPack(GetBidPack(form), form);
        }

        [Endpoint("batchBidOpeningSign")]
        private object BatchBidOpeningSign(NameValueCollection form)
        {
            GetBidPacks(form).ForEach(p => SignBidPack(p, form));
            return null;
        }

        [Endpoint("getBidOpeningSignInfo")]
        private object GetBidOpeningSignInfo(NameValueCollection form)
        {
            BidPack pack = GetBidPack(form);
            Require(pack.SignInfo != null, "尚未签到");
            return pack.SignInfo;
        }

        [Endpoint("getBidOpeningStatus")]
        private object GetBidOpeningStatus(NameValueCollection form)
        {
            return GetBidPack(form).Status();
        }

        [Endpoint("getBidOpeningStatusInfoList")]
        private object GetBidOpeningStatusInfoList(NameValueCollection form)
        {
            return GetBidPacks(form).Select(p => p.Status()).ToList();
        }

        /// <summary>
        /// The keys of the bid-opening hall (its message hub) for a signed-in supplier.
        /// </summary>
        [Endpoint("enterBidOpening")]
        private object EnterBidOpening(NameValueCollection form)
        {
            Require(GetBidPack(form).SignStatus == "01", "尚未签到，不能进入开标大厅");
            return new { token = Guid.NewGuid().ToString("N"), connectionId = Guid.NewGuid().ToString(), hubConnectionUrl = Url + "signalr", hubListenUrl = Url + "signalr/hubs" };
        }

        /// <summary>
        /// The first application of a signed-in supplier opens the pack (allowBidOpening "01"); once open, "00".
        /// </summary>
        [Endpoint("bidOpeningApply")]
        private object BidOpeningApply(NameValueCollection form)
        {
            BidPack pack = GetBidPack(form);
            Require(pack.SignStatus == "01", "尚未签到，不能申请开标");
            bool allow = pack.OpenMeetingStatus != "01";
            if (allow)
            {
                pack.OpenMeetingStatus = "01";
                pack.BidOpeningStatus = "00";
                pack.DecryptTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                pack.Notify("已开标，请解密投标文件");
            }
            return new { allowBidOpening = allow ? "01" : "00" };
        }

        [Endpoint("getBidOpeningDecryptTime")]
        private object GetBidOpeningDecryptTime(NameValueCollection form)
        {
            return new { decryptTime = GetBidPack(form).DecryptTime };
        }

        /// <summary>
        /// The envelope text of the opened pack, which the supplier signs with its key.
        /// </summary>
        [Endpoint("getBidEnvelope")]
        private object GetBidEnvelope(NameValueCollection form)
        {
            BidPack pack = GetBidPack(form);
            Require(pack.OpenMeetingStatus == "01", "尚未开标");
            if (pack.Envelope == null)
            {
                pack.Envelope = string.Format("tenderNo={0};packCode={1};stageId={2};userName={3};openTime={4};nonce={5}",
                    form["tenderNo"], pack.PackCode, pack.StageId, form["userName"], pack.DecryptTime, Guid.NewGuid().ToString("N"));
                pack.SupplierbidOpeningStatus = "00";
            }
            return new { bidEnvelope = pack.Envelope };
        }

        /// <summary>
        /// The envelope's signature (Base64 PKCS#1, SHA-1) by a certificate of the supplier's key decrypts the bid.
        /// </summary>
        [Endpoint("submmitBidOpeningEnvelope")]
        private object SubmmitBidOpeningEnvelope(NameValueCollection form)
        {
            BidPack pack = GetBidPack(form);
            Require(pack.Envelope != null, "请先获取开标信封");
            byte[] signature = Convert.FromBase64String(form["bidOpeningEnvelope"] ?? "");
            Require(SoftKeyStore.Certificates().Any(k => SoftKeyStore.Verify(k.Certificate, Encoding.UTF8.GetBytes(pack.Envelope), signature)), "开标信封签名验证失败");
            pack.DecryptionStatus = pack.SupplierbidOpeningStatus = pack.BidOpeningStatus = "01";
            pack.FileDecryptTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            pack.Notify("投标文件解密成功");
            return null;
        }

        [Endpoint("decryptEnvelopeFailure")]
        private object DecryptEnvelopeFailure(NameValueCollection form)
        {
            BidPack pack = GetBidPack(form);
            Require(pack.OpenMeetingStatus == "01", "尚未开标");
            pack.DecryptionStatus = "02";
            pack.BidOpeningStatus = pack.ConfirmResultType = "03";
            pack.Notify("解密失败：" + form["failureCause"]);
            return null;
        }

        [Endpoint("getBidOpeningNoticeList")]
        private object GetBidOpeningNoticeList(NameValueCollection form)
        {
            string lastTime = form["lastTime"] ?? "";
            return GetBidPack(form).Notices.Where(n => string.CompareOrdinal(n["sendTime"], lastTime) > 0).ToList();
        }

        [Endpoint("getBidOpeningFileInfo")]
        private object GetBidOpeningFileInfo(NameValueCollection form)
        {
            BidPack pack = GetBidPack(form);
            Require(pack.DecryptionStatus == "01", "投标文件尚未解密");
            return new
            {
                openFileDecryptTime = pack.FileDecryptTime,
                openFileList = GetPairs("BidOpeningFiles").Select((f, i) => new { id = (i + 1).ToString(), type = "current", name = f[0], size = f[1] })
            };
        }

        [Endpoint("getSupplierBidPrice")]
        private object GetSupplierBidPrice(NameValueCollection form)
        {
            Require(GetBidPack(form).DecryptionStatus == "01", "投标文件尚未解密");
            return new { bidPrice = GetPairs("BidOpeningPrices").Where(p => p[0] == form["userName"]).Select(p => p[1]).FirstOrDefault() };
        }

        [Endpoint("getAllSupplierBidPriceList")]
        private object GetAllSupplierBidPriceList(NameValueCollection form)
        {
            Require(GetBidPack(form).DecryptionStatus == "01", "投标文件尚未解密");
            return new { priceList = GetPairs("BidOpeningPrices").Select(p => new { supplierName = p[0], bidPrice = p[1] }) };
        }

        [Endpoint("getSupplierBidOpeningFileUrl")]
        private object GetSupplierBidOpeningFileUrl(NameValueCollection form)
        {
            BidPack pack = GetBidPack(form);
            Require(pack.DecryptionStatus == "01", "投标文件尚未解密");
            string fileFrom = string.IsNullOrEmpty(form["fileFrom"]) ? "current" : form["fileFrom"];
            return new
            {
                fileUrl = string.Format("{0}bidOpeningFile?tenderNo={1}&packCode={2}&stageId={3}&fileFrom={4}", Url,
                    Uri.EscapeDataString(form["tenderNo"]), Uri.EscapeDataString(pack.PackCode), Uri.EscapeDataString(pack.StageId), fileFrom)
            };
        }

        [Endpoint("getBidOpeningConfirmPdfTemplate")]
        private object GetBidOpeningConfirmPdfTemplate(NameValueCollection form)
        {
            BidPack pack = GetBidPack(form);
            Require(pack.DecryptionStatus != "00", "投标文件尚未解密");
            return new { templateUrl = string.Format("{0}bidOpeningConfirmTemplate?tenderNo={1}&packCode={2}", Url, Uri.EscapeDataString(form["tenderNo"]), Uri.EscapeDataString(pack.PackCode)) };
        }

        /// <summary>
        /// resultType 01 confirm, 02 dispute, 03 decryption failed; after decryption (or its failure).
        /// </summary>
        [Endpoint("submitBidOpeningResult")]
        private object SubmitBidOpeningResult(NameValueCollection form)
        {
            BidPack pack = GetBidPack(form);
            Require(pack.DecryptionStatus != "00", "投标文件尚未解密，不能确认开标结果");
            pack.ConfirmResultType = form["resultType"];
            pack.IsSubmiteConfirmResultFile = "01";
            pack.Notify("已提交开标结果：" + pack.ConfirmResultType);
            return null;
        }

        [Endpoint("exitOpenRoom")]
        private object ExitOpenRoom(NameValueCollection form)
        {
            BidPack pack = GetBidPack(form);
            Require(pack.DecryptionStatus == "01", "解密成功后才能退场");
            pack.BidOpeningStatus = "05";
            pack.Notify("已退场");
            return null;
        }

        [Endpoint("applyBidOpenGuarantee")]
        private object ApplyBidOpenGuarantee(NameValueCollection form)
        {
            GetBidPack(form).Notify("已申请开标保证金");
            return null;
        }

        /// <summary>
        /// caStatus 01: the CA key went in/out, 02: not.
        /// </summary>
        [Endpoint("submitCAInOutStatus")]
        private object SubmitCAInOutStatus(NameValueCollection form)
        {
            GetBidPack(form).Notify(form["caStatus"] == "01" ? "CA已进出场" : "CA未进出场");
            return null;
        }
    }
}
