/*
 * Queries an HTTP service at the base address in _serviceUrl, either to ask whether a QR code has
 * been scanned or to fetch an encryption public certificate. Each method builds its URL and query
 * string, logs the request, sends it through HttpWebRequestUtils.RequestString and unwraps the
 * reply through JsonResultPack, whose Data is a JSON object of string values. Failures come back
 * as false or an empty string, with any message returned through lInfo.
 */
namespace CATest
{
    using System;
    using System.Collections.Generic;
    using Comm.Library;
    using WELRITEC.JsonHelper;
    using WELRITEC.HttpWebRequestUtils;

    public class Services
    {
        /// <summary>
        /// 访问HTTPS服务接口的URL链接
        /// </summary>
        public string _serviceUrl { get; set; }

        /// <summary>
        /// Instance creates this lazily, checking for null both before and inside the lock so that
        /// concurrent first calls build only one object.
        /// </summary>
        private static Services _singleton = null;
        private static readonly object SingletonLock = new object();

        public Services()
        {
        }
        public static Services Instance()
        {
            if (_singleton == null)
            {
                lock (SingletonLock)
                {
                    if (_singleton == null)
                    {
                        _singleton = new Services();
                    }
                }
            }
            return _singleton;
        }

        /// <summary>
        /// 获取是否已扫
        /// </summary>
        /// <param name="TId"></param>
        /// <param name="lInfo"></param>
        /// <returns></returns>
        public bool GetQRCodeIsScanedBJCA(string TId, out string lInfo)
        {
            // The endpoint name is appended with no separator, so _serviceUrl must already end
            // with one.
            string url = _serviceUrl + "getQRCodeIsScaned?";
            string reqstr = string.Format("TId={0}", TId);
            lInfo = "";
            LogHelper.WriteLog("获取是否已扫码:" + url + reqstr);
            string retstr;
            if (HttpWebRequestUtils.RequestString(url, reqstr, out retstr, out lInfo))
            {
                if (JsonResultPack.GetInstance(retstr).RetIsOk())
                {
                    string data = JsonResultPack.GetInstance(retstr).Data;
                    Dictionary<string, string> dic = JsonResolveTool.Deserialize<Dictionary<string, string>>(data);
                    // Only the exact string "01" counts as scanned; a missing key or any other
                    // value gives false.
                    if (dic.ContainsKey("isScaned") && dic["isScaned"] == "01")
                    {
                        return true;
                    }
                    return false;
                }
                else
                {
                    LogHelper.WriteLog(retstr);
                    lInfo = JsonResultPack.GetInstance(retstr).Msg;
                }
            }
            // This false covers both a failed request and a rejected reply, and lInfo holds the
            // message from RequestString or from the server. A plain not-scanned false returns
            // earlier and leaves lInfo as RequestString set it.
            return false;
        }

        /// <summary>
        /// 获取加密公钥证书
        /// </summary>
        /// <returns>公钥证书</returns>
        public string GetEncSignInfo(string TId, string unifiedTransactionCode, out string lInfo)
        {
            string url = _serviceUrl + "getEncSignInfo?";
            string reqstr = string.Format("TId={0}&unifiedTransactionCode={1}", TId, unifiedTransactionCode);
            lInfo = "";
            LogHelper.WriteLog("获取公钥证书:" + url + reqstr);
            Console.WriteLine("获取公钥证书:" + url + reqstr);
            string retstr;
            if (HttpWebRequestUtils.RequestString(url, reqstr, out retstr, out lInfo))
            {
                LogHelper.WriteLog("公钥证书:" + retstr);
                Console.WriteLine("公钥证书:" + retstr);
                if (JsonResultPack.GetInstance(retstr).RetIsOk())
                {
                    string data = JsonResultPack.GetInstance(retstr).Data;
                    Dictionary<string, string> dic = JsonResolveTool.Deserialize<Dictionary<string, string>>(data);
                    if (dic.ContainsKey("encPubCert"))
                    {
                        // The value is read again through GetDataKeyValue, so dic only confirms
                        // that the key exists.
                        return JsonResultPack.GetInstance(retstr).GetDataKeyValue("encPubCert");
                    }
                    lInfo = JsonResultPack.GetInstance(retstr).Msg;
                }
                else
                {
                    LogHelper.WriteLog("获取公钥证书失败:" + retstr);
                    lInfo = JsonResultPack.GetInstance(retstr).Msg;
                }
            }

            // The empty string is the failure result, so callers should test for it rather than
            // for null.
            return "";
        }
    }

}
