/*
 * Client for the supplier bid-opening service. Every public method calls one of two Request
 * overloads. The shorter one builds the form body from name/value pairs, posts it to the
 * configured base URL plus the method name, and gives back the reply pack only when its code is
 * "0". The longer one puts the login, tender, pack and stage fields in front of the extra pairs.
 * The public methods then return the pack converted as needed: bool for success, a single key, a
 * dictionary or a deserialized model, with null meaning failure. lInfo is written only on failure,
 * so after a success it keeps whatever the caller passed in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Comm.Library;
using WELRITEC.BaseLibrary;
using WELRITEC.BidOpeningService.Model;
using WELRITEC.JsonHelper;

namespace WELRITEC.BidOpeningService
{
    /// <summary>
    /// 供应商端开标接口的实现：以UTF-8表单POST到所选服务地址下的接口(接口名为方法名的首字母小写形式)，
    /// 应答为JSON结果包，失败时错误提示放入lInfo
    /// </summary>
    public class BidOpeningService : IBidOpeningService
    {
        /// <summary>
        /// 调用开标服务接口
        /// </summary>
        /// <param name="method">接口名</param>
        /// <param name="lInfo">错误提示</param>
        /// <param name="param">参数名与参数值依次排列</param>
        /// <returns>成功的结果包，失败返回null</returns>
        private static JsonResultPack Request(string method, ref string lInfo, params string[] param)
        {
            StringBuilder reqstr = new StringBuilder();
            // Reads the array as name, value, name, value. A trailing name without a value is
            // dropped.
            for (int i = 0; i + 1 < param.Length; i += 2)
            {
                // Values are URL-escaped and names are not; a null value is sent as empty.
                // Example: ("a", "1", "b", null) gives "a=1&b=".
                reqstr.AppendFormat("{0}{1}={2}", i == 0 ? "" : "&", param[i], Uri.EscapeDataString(param[i + 1] ?? ""));
            }
            // The method name goes straight after the configured base. The trailing "?" adds an
            // empty query, and all parameters travel in the body.
            string url = ServicesConfig.ServicesConfigManager().GetSelectedServiceUrl() + method + "?";
            string retstr, info;
            if (!WELRITEC.HttpWebRequestUtils.HttpWebRequestUtils.RequestString(url, reqstr.ToString(), out retstr, out info))
            {
                LogHelper.WriteLog("开标服务" + url + "访问失败:" + info);
                lInfo = info;
                return null;
            }
            try
            {
                JsonResultPack pack = JsonResultPack.GetInstance(retstr);
                // Only code "0" counts as success; any other code is a server-side refusal.
                if (pack.RetIsOk())
                {
                    return pack;
                }
                // The raw reply is logged, and the server's msg becomes the caller's error text.
                LogHelper.WriteLog(retstr);
                lInfo = pack.Msg;
            }
            catch (Exception ex)
            {
                // A reply that is not a JSON object ends here, with the parse error message in
                // lInfo.
                LogHelper.WriteLog("开标服务" + url + "应答无法解析", ex);
                lInfo = ex.Message;
            }
            return null;
        }

        /// <summary>
        /// 调用一个标包(投递阶段)的开标服务接口：登录信息、项目、标包、阶段，再加其他参数
        /// </summary>
        private static JsonResultPack Request(string method, string userName, string password, string accessToken, string tenderNo,
            string packCode, string stageType, string stageId, string tenderNoNumber, string openStageType, ref string lInfo, params string[] param)
        {
            // The common fields always come first and in this fixed order. Nulls are sent as empty
            // values, so the batch methods' null packCode and stageId still appear, as empty
            // fields.
            string[] common = { "userName", userName, "password", password, "accessToken", accessToken, "tenderNo", tenderNo, "packCode", packCode,
                "stageType", stageType, "stageId", stageId, "tenderNoNumber", tenderNoNumber, "openStageType", openStageType };
            return Request(method, ref lInfo, common.Concat(param).ToArray());
        }

        /// <summary>
        /// 结果包的数据对象转为键值(键不区分大小写)
        /// </summary>
        private static Dictionary<string, string> ToDictionary(JsonResultPack pack)
        {
            // Copies the parsed map into one with OrdinalIgnoreCase, so "Token" and "token" find
            // the same entry. It passes null through when the request failed.
            return pack == null ? null : new Dictionary<string, string>(JsonResolveTool.Deserialize<Dictionary<string, string>>(pack.Data), StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// 获取开标解密时间
        /// </summary>
        public string GetBidOpeningDecryptTime(string userName, string password, string accessToken, string tenderNo,
            string packCode, string stageType, string stageId, string tenderNoNumber, String openStageType, ref string lInfo)
        {
            JsonResultPack pack = Request("getBidOpeningDecryptTime", userName, password, accessToken, tenderNo, packCode, stageType, stageId, tenderNoNumber, openStageType, ref lInfo);
            // Null means the request failed. "" means it succeeded but the reply had no
            // decryptTime. This lets callers tell the two apart.
            return pack == null ? null : pack.GetDataKeyValue("decryptTime") ?? "";
        }

        /// <summary>
        /// 批量开标签到
        /// </summary>
        public bool BatchBidOpeningSign(string userName, string password, string accessToken, string tenderNo,
            string packCodes, string stageType, string stageIds, string tenderNoNumber, string organizationName,
            string legalAgent, string telephoneNumber, string post, string remark, string caType, String openStageType, ref string lInfo)
        {
            // The batch form sends the lists in packCodes and stageIds; the single packCode and
            // stageId fields are sent empty.
            return Request("batchBidOpeningSign", userName, password, accessToken, tenderNo, null, stageType, null, tenderNoNumber, openStageType, ref lInfo,
                "packCodes", packCodes, "stageIds", stageIds, "organizationName", organizationName, "legalAgent", legalAgent,
                "telephoneNumber", telephoneNumber, "post", post, "remark", remark, "caType", caType) != null;
        }

        /// <summary>
        /// 获取开标操作状态信息(批量获取)
        /// </summary>
        public List<BidOpeningStatusInfo> GetBidOpeningStatusInfoList(string userName, string password, string accessToken, string tenderNo,
            string packCodes, string stageType, string tenderNoNumber, string stageIds, String openStageType, ref string lInfo)
        {
            JsonResultPack pack = Request("getBidOpeningStatusInfoList", userName, password, accessToken, tenderNo, null, stageType, null, tenderNoNumber, openStageType, ref lInfo,
                "packCodes", packCodes, "stageIds", stageIds);
            // The data text is deserialized straight into the status list model.
            return pack == null ? null : JsonResolveTool.Deserialize<List<BidOpeningStatusInfo>>(pack.Data);
        }

        /// <summary>
        /// 进入开标大厅：token、connectionId、hubConnectionUrl、hubListenUrl
        /// </summary>
        public Dictionary<string, string> EnterBidOpening(string userName, string password, string accessToken, string tenderNo,
            string packCode, string stageType, string stageId, string tenderNoNumber, string openStageType, ref string lInfo)
        {
            // The dictionary holds the data object's entries; the summary names the connection
            // keys expected.
            return ToDictionary(Request("enterBidOpening", userName, password, accessToken, tenderNo, packCode, stageType, stageId, tenderNoNumber, openStageType, ref lInfo));
        }

        /// <summary>
        /// 申请开标
        /// </summary>
        public bool BidOpeningApply(string userName, string password, string accessToken, string tenderNo,
            string packCode, string stageType, string stageId, string tenderNoNumber, String openStageType, ref string lInfo,
            out bool allowBidOpening)
        {
            JsonResultPack pack = Request("bidOpeningApply", userName, password, accessToken, tenderNo, packCode, stageType, stageId, tenderNoNumber, openStageType, ref lInfo);
            // allowBidOpening is true only when the reply's value equals
            // BidOpeningStatusInfo.DS_Success. The method's own return value reports only that the
            // call succeeded, even when opening is not allowed.
            allowBidOpening = pack != null && pack.GetDataKeyValue("allowBidOpening") == BidOpeningStatusInfo.DS_Success;
            return pack != null;
        }

        /// <summary>
        /// 获取开标状态信息(openMeetingStatus、bidOpeningStatus等)
        /// </summary>
        public Dictionary<string, string> GetBidOpeningStatus(string userName, string password, string accessToken, string tenderNo,
            string packCode, string stageType, string stageId, string tenderNoNumber, String openStageType, ref string lInfo)
        {
            // Same conversion as EnterBidOpening: the data object becomes a case-insensitive map.
            return ToDictionary(Request("getBidOpeningStatus", userName, password, accessToken, tenderNo, packCode, stageType, stageId, tenderNoNumber, openStageType, ref lInfo));
        }

        /// <summary>
        /// 开标签到
        /// </summary>
        public bool BidOpeningSign(string userName, string password, string accessToken, string tenderNo,
            string packCode, string stageType, string stageId, string tenderNoNumber, string organizationName,
            string legalAgent, string telephoneNumber, string post, string remark, string caType, String openStageType, ref string lInfo)
        {
            // Single-pack form of the sign-in; the supplier fields follow the common ones in the
            // body.
            return Request("bidOpeningSign", userName, password, accessToken, tenderNo, packCode, stageType, stageId, tenderNoNumber, openStageType, ref lInfo,
                "organizationName", organizationName, "legalAgent", legalAgent, "telephoneNumber", telephoneNumber,
                "post", post, "remark", remark, "caType", caType) != null;
        }

        /// <summary>
        /// 获取供应商开标签到信息
        /// </summary>
        public BidOpeningSignInfo GetBidOpeningSignInfo(string userName, string password, string accessToken, string tenderNo,
            string packCode, string stageType, string stageId, string tenderNoNumber, String openStageType, ref string lInfo)
        {
            JsonResultPack pack = Request("getBidOpeningSignInfo", userName, password, accessToken, tenderNo, packCode, stageType, stageId, tenderNoNumber, openStageType, ref lInfo);
            // The whole data text is deserialized into the sign-in model.
            return pack == null ? null : JsonResolveTool.Deserialize<BidOpeningSignInfo>(pack.Data);
        }

        /// <summary>
        /// 获取开标信封文件
        /// </summary>
        public string GetBidEnvelope(string userName, string password, string accessToken, string tenderNo,
            string packCode, string stageType, string stageId, string tenderNoNumber, String openStageType, ref string lInfo)
        {
            JsonResultPack pack = Request("getBidEnvelope", userName, password, accessToken, tenderNo, packCode, stageType, stageId, tenderNoNumber, openStageType, ref lInfo);
            // Here null means either a failed call or a reply without bidEnvelope; lInfo is filled
            // only in the first case.
            return pack == null ? null : pack.GetDataKeyValue("bidEnvelope");
        }

        /// <summary>
        /// 提交开标信封文件Ca签章后的内容
        /// </summary>
        public bool SubmmitBidOpeningEnvelope(string userName, string password, string accessToken, string tenderNo, string packCode,
            string stageType, string stageId, string tenderNoNumber, string bidOpeningEnvelope, String openStageType, ref string lInfo)
        {
            // The signed envelope content is sent as one URL-escaped form value.
            return Request("submmitBidOpeningEnvelope", userName, password, accessToken, tenderNo, packCode, stageType, stageId, tenderNoNumber, openStageType, ref lInfo,
                "bidOpeningEnvelope", bidOpeningEnvelope) != null;
        }

        /// <summary>
        /// 获取开标消息(lastTime之后的)
        /// </summary>
        public List<BidOpeningNoticeInfo> GetBidOpeningNoticeList(string userName, string password, string accessToken,
            string tenderNo, string packCode, string stageType, string stageId, string tenderNoNumber, string lastTime, String openStageType, ref string lInfo)
        {
            JsonResultPack pack = Request("getBidOpeningNoticeList", userName, password, accessToken, tenderNo, packCode, stageType, stageId, tenderNoNumber, openStageType, ref lInfo,
                "lastTime", lastTime);
            // lastTime is passed through unchanged. The reply's data text is deserialized as a
            // list of notices.
            return pack == null ? null : JsonResolveTool.Deserialize<List<BidOpeningNoticeInfo>>(pack.Data);
        }

        /// <summary>
        /// 解密失败
        /// </summary>
        public bool DecryptEnvelopeFailure(string userName, string password, string accessToken, string tenderNo, string packCode,
            string stageType, string stageId, string tenderNoNumber, string failureCause, String openStageType, ref string lInfo)
        {
            // failureCause is added after the common fields and sent as one form value.
            return Request("decryptEnvelopeFailure", userName, password, accessToken, tenderNo, packCode, stageType, stageId, tenderNoNumber, openStageType, ref lInfo,
                "failureCause", failureCause) != null;
        }

        /// <summary>
        /// 解密成功后退场
        /// </summary>
        public bool ExitOpenRoom(string userName, string password, string accessToken, string tenderNo, string packCode, string stageType, string stageId, string tenderNoNumber, String openStageType, ref string lInfo)
        {
            // Sends only the common fields; success is a non-null pack.
            return Request("exitOpenRoom", userName, password, accessToken, tenderNo, packCode, stageType, stageId, tenderNoNumber, openStageType, ref lInfo) != null;
        }

        /// <summary>
        /// 获取解密文件的信息
        /// </summary>
        public BidOpeningFileBaseInfoList GetBidOpeningFileInfo(string userName, string password, string accessToken,
            string tenderNo, string packCode, string stageType, string stageId, string tenderNoNumber, String openStageType, ref string lInfo)
        {
            JsonResultPack pack = Request("getBidOpeningFileInfo", userName, password, accessToken, tenderNo, packCode, stageType, stageId, tenderNoNumber, openStageType, ref lInfo);
            // The data text is deserialized into the file-info list model.
            return pack == null ? null : JsonResolveTool.Deserialize<BidOpeningFileBaseInfoList>(pack.Data);
        }

        /// <summary>
        /// 获取供应商开标报价
        /// </summary>
        public string GetSupplierBidPrice(string userName, string password, string accessToken,
            string tenderNo, string packCode, string stageType, string stageId, string tenderNoNumber, String openStageType, ref string lInfo)
        {
            JsonResultPack pack = Request("getSupplierBidPrice", userName, password, accessToken, tenderNo, packCode, stageType, stageId, tenderNoNumber, openStageType, ref lInfo);
            // Null covers both a failed call and a reply without bidPrice.
            return pack == null ? null : pack.GetDataKeyValue("bidPrice");
        }

        /// <summary>
        /// 获取开标报价列表(JSON数组)
        /// </summary>
        public string GetAllSupplierBidPriceList(string userName, string password, string accessToken,
                   string tenderNo, string packCode, string stageType, string stageId, string tenderNoNumber, String openStageType, ref string lInfo)
        {
            JsonResultPack pack = Request("getAllSupplierBidPriceList", userName, password, accessToken, tenderNo, packCode, stageType, stageId, tenderNoNumber, openStageType, ref lInfo);
            // If priceList is an array, GetDataKeyValue gives it back as compact JSON text, which
            // is where the JSON array text in the summary comes from.
            return pack == null ? null : pack.GetDataKeyValue("priceList");
        }

        /// <summary>
        /// 提交开标结果确认
        /// </summary>
        public bool SubmitBidOpeningResult(string userName, string password, string accessToken, string tenderNo,
            string packCode, string stageType, string stageId, string tenderNoNumber, string resultType, String openStageType, ref string lInfo)
        {
            // resultType follows the common fields; the result is true only for a reply with code
            // "0".
            return Request("submitBidOpeningResult", userName, password, accessToken, tenderNo, packCode, stageType, stageId, tenderNoNumber, openStageType, ref lInfo,
                "resultType", resultType) != null;
        }

        /// <summary>
        /// 获取开标文件下载链接
        /// </summary>
        public string GetSupplierBidOpeningFileUrl(string userName, string password, string accessToken, string tenderNo, string packCode,
            string stageType, string stageId, string tenderNoNumber, String fileFrom, String openStageType, ref string lInfo)
        {
            JsonResultPack pack = Request("getSupplierBidOpeningFileUrl", userName, password, accessToken, tenderNo, packCode, stageType, stageId, tenderNoNumber, openStageType, ref lInfo,
                "fileFrom", fileFrom);
            // fileFrom is sent as an extra field; the link is read from the reply's fileUrl.
            return pack == null ? null : pack.GetDataKeyValue("fileUrl");
        }

        /// <summary>
        /// 获取确认或者异议PDF模板下载地址
        /// </summary>
        public string GetBidOpeningConfirmPdfTemplate(string userName, string password, string accessToken, string tenderNo,
            string packCode, string stageType, string stageId, string tenderNoNumber, String openStageType, ref string lInfo)
        {
            JsonResultPack pack = Request("getBidOpeningConfirmPdfTemplate", userName, password, accessToken, tenderNo, packCode, stageType, stageId, tenderNoNumber, openStageType, ref lInfo);
            // The address is read from the reply's templateUrl key; null when the call fails or
            // the key is absent.
            return pack == null ? null : pack.GetDataKeyValue("templateUrl");
        }

        /// <summary>
        /// 申请开标保证金参数
        /// </summary>
        public bool ApplyBidOpenGuarantee(string userName, string password, string accessToken,
            string tenderNo, string packCode, string stageType, string stageId, string tenderNoNumber, String openStageType, ref string lInfo)
        {
            // Sends only the common fields; no data is read from the reply.
            return Request("applyBidOpenGuarantee", userName, password, accessToken, tenderNo, packCode, stageType, stageId, tenderNoNumber, openStageType, ref lInfo) != null;
        }

        /// <summary>
        /// 提交CA进出场状态
        /// </summary>
        public bool SubmitCAInOutStatus(string userName, string password, string accessToken,
            string tenderNo, string packCode, string stageType, string stageId, string tenderNoNumber, String openStageType, string caStatus, ref string lInfo)
        {
            // Unlike the other methods, caStatus comes after openStageType in the parameter list.
            // It is still sent after the common fields.
            return Request("submitCAInOutStatus", userName, password, accessToken, tenderNo, packCode, stageType, stageId, tenderNoNumber, openStageType, ref lInfo,
                "caStatus", caStatus) != null;
        }
    }
}
