/*
 * Drives each call of the bid-opening service from the factory against a ServerFixture that starts
 * for each test and is disposed at its end. The user, token and tender number come from the server
 * settings. The private helpers fill the long positional argument lists the calls share and take
 * the server's message into _lInfo by ref, which all calls in a test share. Calls follow the
 * opening's order: sign a pack, apply to open it, then fetch and sign its envelope before results,
 * exits and notices are checked.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ServerStandIn;
using SoftKey;
using WELRITEC.BidOpeningService;
using WELRITEC.BidOpeningService.Model;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// The factory's BidOpeningService against the server stand-in (the supplier and tender of Server.config).
    /// </summary>
    public class BidOpeningServiceTests
    {
        private readonly IBidOpeningService _service = BidOpeningServiceFactory.GetBidOpeningService();
        /// <summary>
        /// The token here is the one the server accepts, as ErrorsComeBackInLInfo shows by passing
        /// a wrong one instead.
        /// </summary>
        private readonly string _user = Server.GetSetting("BidOpeningUser"), _token = Server.GetSetting("BidOpeningToken"), _tenderNo = Server.GetSetting("BidOpeningTenderNo");
        /// <summary>
        /// Receives each call's message by ref and is not cleared between calls, so a test resets
        /// it before relying on it being filled anew.
        /// </summary>
        private string _lInfo = "";

        private bool Sign(string pack)
        {
            return _service.BidOpeningSign(_user, "", _token, _tenderNo, pack, "", "1", "000001", "甲公司", "张三", "010-1", "经理", "", "BJCA", "", ref _lInfo);
        }

        private bool Apply(string pack)
        {
            bool allow;
            // True only when the call succeeds and the server also allows the opening.
            return _service.BidOpeningApply(_user, "", _token, _tenderNo, pack, "", "1", "000001", "", ref _lInfo, out allow) && allow;
        }

        /// <summary>
        /// Signs the pack's envelope (or the given text instead) with the key and submits the signature.
        /// </summary>
        private bool Decrypt(string pack, string signed = null)
        {
            string envelope = _service.GetBidEnvelope(_user, "", _token, _tenderNo, pack, "", "1", "000001", "", ref _lInfo);
            // Signs the UTF-8 bytes of the envelope, or of signed when it is given, with the key's
            // first certificate; the signature is sent Base64-encoded.
            byte[] signature = SoftKeyStore.Sign(SoftKeyStore.Certificates()[0], Encoding.UTF8.GetBytes(signed ?? envelope));
            return _service.SubmmitBidOpeningEnvelope(_user, "", _token, _tenderNo, pack, "", "1", "000001", System.Convert.ToBase64String(signature), "", ref _lInfo);
        }

        private List<BidOpeningNoticeInfo> Notices(string pack, string lastTime)
        {
            // lastTime filters the list: empty returns every notice, while a SendTime returns only
            // later ones.
            return _service.GetBidOpeningNoticeList(_user, "", _token, _tenderNo, pack, "", "1", "000001", lastTime, "", ref _lInfo);
        }

        [Fact]
        public void EveryCallReachesTheServerWithItsParametersAndReturnsItsReply()
        {
            // The fixture's server runs only inside this using block.
            using (new ServerFixture())
            {
                Assert.True(Sign("01"));
                Assert.Equal("甲公司", _service.GetBidOpeningSignInfo(_user, "", _token, _tenderNo, "01", "", "1", "000001", "", ref _lInfo).OrganizationName);
                // Batch calls pass packs and stages as JSON arrays paired by position, here pack
                // 02 with stage 1.
                Assert.True(_service.BatchBidOpeningSign(_user, "", _token, _tenderNo, "[{\"PackCode\":\"02\"}]", "", "[{\"StageId\":\"1\"}]",
                    "000001", "甲公司", "张三", "010-1", "经理", "", "BJCA", "", ref _lInfo));
                List<BidOpeningStatusInfo> statuses = _service.GetBidOpeningStatusInfoList(_user, "", _token, _tenderNo,
                    "[{\"PackCode\":\"02\"},{\"PackCode\":\"03\"}]", "", "000001", "[{\"StageId\":\"1\"},{\"StageId\":\"1\"}]", "", ref _lInfo);
                // Pack 02 was signed by the batch call and pack 03 never was, so only the first
                // status reports signing complete.
                Assert.Equal(new[] { true, false }, statuses.Select(s => s.BidOpeningSignComplete()));
                Assert.NotEmpty(_service.EnterBidOpening(_user, "", _token, _tenderNo, "01", "", "1", "000001", "", ref _lInfo)["hubConnectionUrl"]);
                Assert.True(Apply("01"));
                Assert.NotEmpty(_service.GetBidOpeningDecryptTime(_user, "", _token, _tenderNo, "01", "", "1", "000001", "", ref _lInfo));
                // "01" is the code BidOpeningIsStart accepts, so the opening counts as started
                // after Apply.
                Assert.Equal("01", _service.GetBidOpeningStatus(_user, "", _token, _tenderNo, "01", "", "1", "000001", "", ref _lInfo)["OpenMeetingStatus"]);
                // Decryption needs the earlier Apply, and the signature must cover the exact
                // envelope text.
                Assert.True(Decrypt("01"));
                string prices = Server.GetSetting("BidOpeningPrices");
                // The number of open files must equal the number of ";"-separated entries in the
                // BidOpeningFiles setting.
                Assert.Equal(Server.GetSetting("BidOpeningFiles").Split(';').Length,
                    _service.GetBidOpeningFileInfo(_user, "", _token, _tenderNo, "01", "", "1", "000001", "", ref _lInfo).OpenFileList.Count);
                // Prices are "user:price" entries joined by ";". Adding ";" to both sides forces a
                // whole-entry match: a reply of 10 matches "u:10;" but not inside "u:100;".
                Assert.Contains(_user + ":" + _service.GetSupplierBidPrice(_user, "", _token, _tenderNo, "01", "", "1", "000001", "", ref _lInfo) + ";", prices + ";");
                Assert.Equal(prices.Split(';').Length, Newtonsoft.Json.Linq.JArray.Parse(
                    _service.GetAllSupplierBidPriceList(_user, "", _token, _tenderNo, "01", "", "1", "000001", "", ref _lInfo)).Count);
                Assert.Contains("fileFrom=result", _service.GetSupplierBidOpeningFileUrl(_user, "", _token, _tenderNo, "01", "", "1", "000001", "result", "", ref _lInfo));
                Assert.Contains("packCode=01", _service.GetBidOpeningConfirmPdfTemplate(_user, "", _token, _tenderNo, "01", "", "1", "000001", "", ref _lInfo));
                // "02" is the result code sent, and it reappears at the end of the matching
                // notice.
                Assert.True(_service.SubmitBidOpeningResult(_user, "", _token, _tenderNo, "01", "", "1", "000001", "02", "", ref _lInfo));
                Assert.True(_service.ApplyBidOpenGuarantee(_user, "", _token, _tenderNo, "01", "", "1", "000001", "", ref _lInfo));
                Assert.True(_service.SubmitCAInOutStatus(_user, "", _token, _tenderNo, "01", "", "1", "000001", "", "01", ref _lInfo));
                Assert.True(_service.ExitOpenRoom(_user, "", _token, _tenderNo, "01", "", "1", "000001", "", ref _lInfo));
                // Each state-changing call adds one notice, in call order; the queries and
                // EnterBidOpening add none.
                List<BidOpeningNoticeInfo> notices = Notices("01", "");
                Assert.Equal(new[] { "甲公司已签到", "已开标，请解密投标文件", "投标文件解密成功", "已提交开标结果：02", "已申请开标保证金", "CA已进出场", "已退场" },
                    notices.Select(n => n.NoticeContents));
                // Passing the last SendTime returns nothing, so the filter excludes notices sent
                // at exactly that time.
                Assert.Empty(Notices("01", notices.Last().SendTime));
            }
        }

        [Fact]
        public void OnlyTheKeysSignatureDecryptsTheEnvelopeAndAFailureIsKept()
        {
            using (new ServerFixture())
            {
                // Sign and Apply only prepare pack 01; their results are not asserted here.
                Sign("01");
                Apply("01");
                // Signing text other than the envelope makes the server refuse the decryption,
                // with 签名 in its message.
                Assert.False(Decrypt("01", "其他内容"));
                Assert.Contains("签名", _lInfo);
                // A refused attempt does not block a correct one afterwards.
                Assert.True(Decrypt("01"));

                Sign("02");
                Apply("02");
                // Records a failed decryption with its reason; the last notice of pack 02 is
                // expected to carry that reason after a fixed prefix.
                Assert.True(_service.DecryptEnvelopeFailure(_user, "", _token, _tenderNo, "02", "", "1", "000001", "证书不符", "", ref _lInfo));
                Assert.Equal("解密失败：证书不符", Notices("02", "").Last().NoticeContents);
            }
        }

        [Fact]
        public void ErrorsComeBackInLInfo()
        {
            using (ServerFixture server = new ServerFixture())
            {
                // A wrong token is refused, and the server's message comes back in _lInfo.
                Assert.False(_service.BidOpeningSign(_user, "", "wrong", _tenderNo, "01", "", "1", "000001", "甲公司", "张三", "010-1", "经理", "", "BJCA", "", ref _lInfo));
                Assert.Equal("登录令牌无效或已过期，请重新登录", _lInfo);
                // Stopping the server inside the fixture makes the next call fail at the
                // transport; _lInfo is reset first so a non-empty value proves the failure was
                // reported.
                server.Server.Stop();
                _lInfo = "";
                Assert.False(Sign("01"));
                Assert.NotEqual("", _lInfo);
            }
        }
    }
}
