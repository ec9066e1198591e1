using System;
using System.Collections.Generic;
using System.Text;
using SoftKey;
using WELRITEC.BidOpeningService;

namespace BidOpeningExample
{
    /// <summary>
    /// One supplier's bid opening through the factory's service, against the server of the settings
    /// (Res/Config/ServicesConfig.config): signs in, applies, signs the envelope with the key (soft key)
    /// to decrypt, reads the status and its price, submits the result (confirm) and reads the status again:
    ///   BidOpeningExample.exe [userName accessToken [tenderNo [packCode]]]
    /// The defaults are the supplier and tender of the server stand-in's Server.config.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            string user = args.Length > 1 ? args[0] : "supplier01", token = args.Length > 1 ? args[1] : "3f8c1a9e5b7d4c20";
            string tenderNo = args.Length > 2 ? args[2] : "ZB2024-0001", pack = args.Length > 3 ? args[3] : "01";
            IBidOpeningService service = BidOpeningServiceFactory.GetBidOpeningService();
            string lInfo = "";
            if (!service.BidOpeningSign(user, "", token, tenderNo, pack, "", "", "000001", "示例供应商", "张三", "010-12345678", "经理", "", "BJCA", "", ref lInfo))
                return Fail("签到", lInfo);
            bool allow;
            if (!service.BidOpeningApply(user, "", token, tenderNo, pack, "", "", "000001", "", ref lInfo, out allow))
                return Fail("申请开标", lInfo);
            Console.WriteLine("签到、申请开标成功，allowBidOpening=" + allow);
            string envelope = service.GetBidEnvelope(user, "", token, tenderNo, pack, "", "", "000001", "", ref lInfo);
            if (envelope == null)
                return Fail("获取开标信封", lInfo);
            string signature = Convert.ToBase64String(SoftKeyStore.Sign(SoftKeyStore.Certificates()[0], Encoding.UTF8.GetBytes(envelope)));
            if (!service.SubmmitBidOpeningEnvelope(user, "", token, tenderNo, pack, "", "", "000001", signature, "", ref lInfo))
                return Fail("提交开标信封", lInfo);
            Console.WriteLine("开标信封已签名提交：" + envelope);
            ShowStatus(service.GetBidOpeningStatus(user, "", token, tenderNo, pack, "", "", "000001", "", ref lInfo));
            Console.WriteLine("报价：" + service.GetSupplierBidPrice(user, "", token, tenderNo, pack, "", "", "000001", "", ref lInfo));
            if (!service.SubmitBidOpeningResult(user, "", token, tenderNo, pack, "", "", "000001", "01", "", ref lInfo))
                return Fail("提交开标结果", lInfo);
            Console.WriteLine("已提交开标结果：01(确认)");
            ShowStatus(service.GetBidOpeningStatus(user, "", token, tenderNo, pack, "", "", "000001", "", ref lInfo));
            return 0;
        }

        private static int Fail(string step, string lInfo)
        {
            Console.WriteLine(step + "失败：" + lInfo);
            return 1;
        }

        private static void ShowStatus(Dictionary<string, string> status)
        {
            Console.WriteLine("开标状态：" + (status == null ? "无" : string.Join(", ", status)));
        }
    }
}
