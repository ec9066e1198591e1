/*
 * Sends every public call through Request. Request gets a method name and alternating name and
 * value strings, turns them into a URL-encoded form body, posts it to _serviceUrl plus the method
 * name, and parses the reply into a JsonResultPack. It returns null when the transport fails, when
 * the reply's RetIsOk is false, or when anything throws, and it always sets msg. Each public
 * method then reads its keys from the reply's data and turns null into "", null or false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Comm.Library;
using WELRITEC.JsonHelper;
using WELRITEC.SweepCodeSignService.Model;

namespace WELRITEC.SweepCodeSignService.Package
{
    /// <summary>
    /// 扫码签名服务的HTTP客户端：以表单POST调用“服务地址+方法名”，应答为JsonResultPack
    /// </summary>
    internal class SweepCodeSignServiceClient : ISweepCodeSignService
    {
        private string _serviceUrl = "";

        public void SetServiceUrl(string serviceUrl)
        {
            // The base is joined to the method name with no separator, so it needs its own
            // trailing "/". Left at the default "", the request goes to the bare method name.
            _serviceUrl = serviceUrl ?? "";
        }

        public string GetSignaturePicInfo(string userName, string accessToken, string certId, out string msg)
        {
            JsonResultPack pack = Request("getSignaturePicInfo", out msg, "userName", userName, "accessToken", accessToken, "certId", certId);
            // A missing signImageBase64Str key also gives "", so only msg tells a failed call from
            // an empty answer.
            return pack == null ? "" : pack.GetDataKeyValue("signImageBase64Str") ?? "";
        }

        public List<SignImage> GetSignaturePicListInfo(string userName, string accessToken, string certId, out string msg)
        {
            return ImageList(Request("getSignaturePicListInfo", out msg, "userName", userName, "accessToken", accessToken, "certId", certId));
        }

        public List<SignImage> GetSignaturePicListInfo1(string accessToken, string unifiedTransactionCode, out string msg)
        {
            return ImageList(Request("getSignaturePicListInfo1", out msg, "accessToken", accessToken, "unifiedTransactionCode", unifiedTransactionCode));
        }

        public bool SetSealImageListInfo(string accessToken, string unifiedTransactionCode, string sealBelong, string sealToOrgId, string platformCode, string caOrgType, string tid, out string msg)
        {
            // Success here only means the reply passed RetIsOk. No data field is read.
            return Request("setSealImageListInfo", out msg, "accessToken", accessToken, "unifiedTransactionCode", unifiedTransactionCode, "sealBelong", sealBelong,
                "sealToOrgId", sealToOrgId, "platformCode", platformCode, "caOrgType", caOrgType, "TId", tid) != null;
        }

        public bool GetQRCodeIsScaned(string tid, out string msg)
        {
            JsonResultPack pack = Request("getQRCodeIsScaned", out msg, "TId", tid);
            // The result is true only for the exact string "01". Any other value, a missing key or
            // a failed call gives false.
            return pack != null && pack.GetDataKeyValue("isScaned") == "01";
        }

        public string GetSignValue(string tid, string accessToken, out string caOrgType, out string msg)
        {
            JsonResultPack pack = Request("getSignValue", out msg, "TId", tid, "accessToken", accessToken);
            // caOrgType is assigned on every path, "" on failure, because an out parameter must be
            // set before returning.
            caOrgType = pack == null ? "" : pack.GetDataKeyValue("caOrgType") ?? "";
            return pack == null ? "" : pack.GetDataKeyValue("signValue") ?? "";
        }

        public bool GetRevokeSignResult(string tid, string accessToken, out string msg)
        {
            JsonResultPack pack = Request("getRevokeSignResult", out msg, "TId", tid, "accessToken", accessToken);
            return pack != null && pack.GetDataKeyValue("isRevoked") == "01";
        }

        private static List<SignImage> ImageList(JsonResultPack pack)
        {
            string list = pack == null ? null : pack.GetDataKeyValue("signImageList");
            // The signImageList value is itself a JSON string, which is deserialized a second time
            // into SignImage objects. A missing key gives null, just as a failed call does.
            return list == null ? null : JsonResolveTool.Deserialize<List<SignImage>>(list);
        }

        /// <summary>
        /// 调用服务方法(参数为名、值交替)，成功返回应答包，失败返回null并给出msg
        /// </summary>
        private JsonResultPack Request(string method, out string msg, params string[] nameValues)
        {
            // Names sit at index 2i and values at 2i+1. Only values are escaped, and a null value
            // is sent as empty, so ("TId", "a b") gives "TId=a%20b". An odd trailing element is
            // dropped because Length / 2 rounds down.
            string param = string.Join("&", Enumerable.Range(0, nameValues.Length / 2)
                .Select(i => nameValues[2 * i] + "=" + Uri.EscapeDataString(nameValues[2 * i + 1] ?? "")));
            try
            {
                if (!WELRITEC.HttpWebRequestUtils.HttpWebRequestUtils.RequestString(_serviceUrl + method, param, out string retStr, out msg))
                {
                    LogHelper.WriteLog(method + "请求失败：" + msg);
                    return null;
                }
                JsonResultPack pack = JsonResultPack.GetInstance(retStr);
                // msg takes the reply's Msg even when the call succeeds, so callers cannot treat a
                // non-empty msg as an error.
                msg = pack.Msg;
                if (pack.RetIsOk())
                    return pack;
                LogHelper.WriteLog(method + "失败：" + retStr);
            }
            catch (Exception ex)
            {
                // This also catches a reply that JsonResultPack.GetInstance cannot parse. The
                // method then falls through to return null.
                msg = ex.Message;
                LogHelper.WriteLog(method + "应答无法解析", ex);
            }
            return null;
        }
    }
}
