/*
 * Sends a UTF-8 form POST and reads the whole reply as UTF-8. It reports success as a boolean
 * instead of throwing.
 */
using System;
using System.IO;
using System.Net;
using System.Text;

namespace WELRITEC.HttpWebRequestUtils
{
    /// <summary>
    /// HTTP请求
    /// </summary>
    public class HttpWebRequestUtils
    {
        /// <summary>
        /// 以POST方式提交参数(UTF-8表单)
        /// </summary>
        /// <param name="url">服务地址</param>
        /// <param name="param">参数，如 a=1&amp;b=2</param>
        /// <param name="retStr">应答内容</param>
        /// <param name="lInfo">错误信息</param>
        /// <returns>成功与否</returns>
        public static bool RequestString(string url, string param, out string retStr, out string lInfo)
        {
            // On failure, retStr stays null and lInfo holds the exception message.
            retStr = null;
            lInfo = "";
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded; charset=utf-8";
                // 60 seconds, for both getting the request stream and waiting for the response.
                request.Timeout = 60000;
                // A null param sends an empty body.
                byte[] body = Encoding.UTF8.GetBytes(param ?? "");
                // ContentLength must be set before the request stream is opened, and must equal
                // the number of bytes written.
                request.ContentLength = body.Length;
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(body, 0, body.Length);
                }
                // GetResponse throws WebException for non-success HTTP statuses. Those come back
                // as false with the message, and the error body is not read.
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                {
                    retStr = reader.ReadToEnd();
                }
                return true;
            }
            catch (Exception ex)
            {
                lInfo = ex.Message;
                return false;
            }
        }
    }
}
