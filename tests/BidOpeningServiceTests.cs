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
    /// B1: the factory's BidOpeningService against the server stand-in (the supplier and tender of Server.config).
    /// </summary>
    public class BidOpeningServiceTests
    {
        private readonly IBidOpeningService _service = BidOpeningServiceFactory.GetBidOpeningService();
        private readonly string _user = Server.GetSetting("BidOpeningUser"), _token = Server.GetSetting("BidOpeningToken"), _tenderNo = Server.GetSetting("BidOpeningTenderNo");
        private string _lInfo = "";

        private bool Sign(string pack)
        {
            return _service.BidOpeningSign(_user, "", _token, _tenderNo, pack, "", "1", "000001", "甲公司", "张三", "010-1", "经理", "", "BJCA", "", ref _lInfo);
        }

        private bool Apply(string pack)
        {
            bool allow;
            return _service.BidOpeningApply(_user, "", _token, _tenderNo, pack, "", "1", "000001", "", ref _lInfo, out allow) && allow;
        }

        private bool Decrypt(string pack)
        {
            string envelope = _service.GetBidEnvelope(_user, "", _token, _tenderNo, pack, "", "1", "000001", "", ref _lInfo);
            byte[] signature = SoftKeyStore.Sign(SoftKeyStore.Certificates()[0], Encoding.UTF8.GetBytes(envelope));
            return _service.SubmmitBidOpeningEnvelope(_user, "", _token, _tenderNo, pack, "", "1", "000001", System.Convert.ToBase64String(signature), "", ref _lInfo);
        }

        private List<BidOpeningStatusInfo> Statuses(params string[] packs)
        {
            return _service.GetBidOpeningStatusInfoList(_user, "", _token, _tenderNo, "[" + string.Join(",", packs.Select(p => "{\"PackCode\":\"" + p + "\"}")) + "]",
                "", "000001", "[" + string.Join(",", packs.Select(p => "{\"StageId\":\"1\"}")) + "]", "", ref _lInfo);
        }

        private List<BidOpeningNoticeInfo> Notices(string pack, string lastTime)
        {
            return _service.GetBidOpeningNoticeList(_user, "", _token, _tenderNo, pack, "", "1", "000001", lastTime, "", ref _lInfo);
        }

        [Fact]
        public void SignInKeepsItsInfoAndBatchSignInSignsEveryPack()
        {
            using (new ServerFixture())
            {
                Assert.Null(_service.GetBidOpeningSignInfo(_user, "", _token, _tenderNo, "01", "", "1", "000001", "", ref _lInfo));
                Assert.True(Sign("01"));
                BidOpeningSignInfo info = _service.GetBidOpeningSignInfo(_user, "", _token, _tenderNo, "01", "", "1", "000001", "", ref _lInfo);
                Assert.Equal("甲公司", info.OrganizationName);
                Assert.Equal("BJCA", info.CaType);

                Assert.True(_service.BatchBidOpeningSign(_user, "", _token, _tenderNo, "[{\"PackCode\":\"02\"},{\"PackCode\":\"03\"}]", "",
                    "[{\"StageId\":\"1\"},{\"StageId\":\"1\"}]", "000001", "甲公司", "张三", "010-1", "经理", "", "BJCA", "", ref _lInfo));
                List<BidOpeningStatusInfo> statuses = Statuses("02", "03", "04");
                Assert.Equal(new[] { "02", "03", "04" }, statuses.Select(s => s.PackCode));
                Assert.Equal(new[] { true, true, false }, statuses.Select(s => s.BidOpeningSignComplete()));
            }
        }

        [Fact]
        public void ApplyAfterSignInOpensThePackOnceAndSetsTheDecryptTime()
        {
            using (new ServerFixture())
            {
                Assert.False(Apply("01"));
                Assert.Contains("签到", _lInfo);
                Sign("01");
                Assert.Equal("", _service.GetBidOpeningDecryptTime(_user, "", _token, _tenderNo, "01", "", "1", "000001", "", ref _lInfo));
                Assert.True(Apply("01"));
                Assert.False(Apply("01"));
                Assert.NotEqual("", _service.GetBidOpeningDecryptTime(_user, "", _token, _tenderNo, "01", "", "1", "000001", "", ref _lInfo));
                Dictionary<string, string> status = _service.GetBidOpeningStatus(_user, "", _token, _tenderNo, "01", "", "1", "000001", "", ref _lInfo);
                Assert.Equal("01", status["OpenMeetingStatus"]);
                Assert.True(Statuses("01")[0].BidOpeningUnstartDecrypt());
            }
        }

        [Fact]
        public void EnterHallGivesItsKeysAfterSignIn()
        {
            using (new ServerFixture())
            {
                Assert.Null(_service.EnterBidOpening(_user, "", _token, _tenderNo, "01", "", "1", "000001", "", ref _lInfo));
                Sign("01");
                Dictionary<string, string> keys = _service.EnterBidOpening(_user, "", _token, _tenderNo, "01", "", "1", "000001", "", ref _lInfo);
                Assert.All(new[] { "token", "connectionId", "hubConnectionUrl", "hubListenUrl" }, k => Assert.False(string.IsNullOrEmpty(keys[k])));
            }
        }

        [Fact]
        public void OnlyTheKeysSignatureDecryptsTheEnvelopeAndAFailureIsKept()
        {
            using (new ServerFixture())
            {
                Sign("01");
                Apply("01");
                Assert.NotNull(_service.GetBidEnvelope(_user, "", _token, _tenderNo, "01", "", "1", "000001", "", ref _lInfo));
                Assert.True(Statuses("01")[0].BidOpeningDecrypting());
                Assert.False(_service.SubmmitBidOpeningEnvelope(_user, "", _token, _tenderNo, "01", "", "1", "000001", "AAAA", "", ref _lInfo));
                Assert.Contains("签名", _lInfo);
                Assert.True(Decrypt("01"));

                Sign("02");
                Apply("02");
                Assert.True(_service.DecryptEnvelopeFailure(_user, "", _token, _tenderNo, "02", "", "1", "000001", "证书不符", "", ref _lInfo));
                List<BidOpeningStatusInfo> statuses = Statuses("01", "02");
                Assert.True(statuses[0].BidOpeningDecryptComplete());
                Assert.False(statuses[0].BidOpeningIsDecryptFail());
                Assert.True(statuses[1].BidOpeningIsDecryptFail());
                Assert.True(statuses[1].BidOpeningConfirmComplete());
            }
        }

        [Fact]
        public void NoticesComeAfterTheLastTime()
        {
            using (new ServerFixture())
            {
                Sign("01");
                Apply("01");
                List<BidOpeningNoticeInfo> notices = Notices("01", "");
                Assert.Equal(2, notices.Count);
                Assert.Contains("甲公司", notices[0].NoticeContents);
                Assert.Empty(Notices("01", notices[1].SendTime));
            }
        }

        [Fact]
        public void FilesAndPricesOnlyAfterDecryption()
        {
            using (new ServerFixture())
            {
                Sign("01");
                Apply("01");
                Assert.Null(_service.GetSupplierBidPrice(_user, "", _token, _tenderNo, "01", "", "1", "000001", "", ref _lInfo));
                Assert.Contains("解密", _lInfo);
                Decrypt("01");
                BidOpeningFileBaseInfoList files = _service.GetBidOpeningFileInfo(_user, "", _token, _tenderNo, "01", "", "1", "000001", "", ref _lInfo);
                Assert.Equal(Server.GetSetting("BidOpeningFiles").Split(';').Length, files.OpenFileList.Count);
                Assert.NotEmpty(files.OpenFileDecryptTime);
                string prices = Server.GetSetting("BidOpeningPrices");
                string price = _service.GetSupplierBidPrice(_user, "", _token, _tenderNo, "01", "", "1", "000001", "", ref _lInfo);
                Assert.Contains(_user + ":" + price, prices);
                string list = _service.GetAllSupplierBidPriceList(_user, "", _token, _tenderNo, "01", "", "1", "000001", "", ref _lInfo);
                Assert.Equal(prices.Split(';').Length, Newtonsoft.Json.Linq.JArray.Parse(list).Count);
                Assert.Contains("fileFrom=result", _service.GetSupplierBidOpeningFileUrl(_user, "", _token, _tenderNo, "01", "", "1", "000001", "result", "", ref _lInfo));
            }
        }

        [Fact]
        public void ResultIsConfirmedAfterDecryptionThenTheSupplierExits()
        {
            using (new ServerFixture())
            {
                Sign("01");
                Apply("01");
                Assert.False(_service.SubmitBidOpeningResult(_user, "", _token, _tenderNo, "01", "", "1", "000001", "01", "", ref _lInfo));
                Assert.False(_service.ExitOpenRoom(_user, "", _token, _tenderNo, "01", "", "1", "000001", "", ref _lInfo));
                Decrypt("01");
                Assert.NotNull(_service.GetBidOpeningConfirmPdfTemplate(_user, "", _token, _tenderNo, "01", "", "1", "000001", "", ref _lInfo));
                Assert.True(_service.SubmitBidOpeningResult(_user, "", _token, _tenderNo, "01", "", "1", "000001", "02", "", ref _lInfo));
                BidOpeningStatusInfo status = Statuses("01")[0];
                Assert.Equal("02", status.ConfirmResultType);
                Assert.True(status.BidOpeningConfirmComplete());
                Assert.True(_service.ExitOpenRoom(_user, "", _token, _tenderNo, "01", "", "1", "000001", "", ref _lInfo));
                Assert.True(Statuses("01")[0].BidOpeningIsOver());
            }
        }

        [Fact]
        public void GuaranteeAndCAStatusReachTheServer()
        {
            using (new ServerFixture())
            {
                Assert.True(_service.ApplyBidOpenGuarantee(_user, "", _token, _tenderNo, "01", "", "1", "000001", "", ref _lInfo));
                Assert.True(_service.SubmitCAInOutStatus(_user, "", _token, _tenderNo, "01", "", "1", "000001", "", "01", ref _lInfo));
                Assert.Equal(new[] { "已申请开标保证金", "CA已进出场" }, Notices("01", "").Select(n => n.NoticeContents));
            }
        }

        [Fact]
        public void ErrorsComeBackInLInfo()
        {
            using (ServerFixture server = new ServerFixture())
            {
                Assert.False(_service.BidOpeningSign(_user, "", "wrong", _tenderNo, "01", "", "1", "000001", "甲公司", "张三", "010-1", "经理", "", "BJCA", "", ref _lInfo));
                Assert.Equal("登录令牌无效或已过期，请重新登录", _lInfo);
                server.Server.Stop();
                _lInfo = "";
                Assert.False(Sign("01"));
                Assert.NotEqual("", _lInfo);
            }
        }
    }
}
