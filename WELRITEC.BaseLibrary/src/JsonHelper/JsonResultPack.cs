/*
 * Parses a service reply of the form {code, msg, data}. Callers check RetIsOk, then read either
 * Data as text or single keys of the data object with GetDataKeyValue.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace WELRITEC.JsonHelper
{
    /// <summary>
    /// 服务端应答包：{"code":"0","msg":"","data":{...}}，code为"0"表示成功
    /// </summary>
    public class JsonResultPack
    {
        /// <summary>
        /// 返回信息
        /// </summary>
        public string Msg { get; set; }

        /// <summary>
        /// 数据对象(JSON文本)
        /// </summary>
        public string Data { get; set; }

        private string _code;

        private JObject _data;

        public static JsonResultPack GetInstance(string json)
        {
            // Throws on malformed JSON or on a top-level value that is not an object; callers must
            // catch this.
            JObject pack = JObject.Parse(json);
            JsonResultPack resultPack = new JsonResultPack();
            // A numeric code 0 also converts to "0", so RetIsOk accepts both forms. A missing code
            // gives null, which is not OK.
            resultPack._code = (string)pack["code"];
            resultPack.Msg = (string)pack["msg"];
            JToken data = pack["data"];
            if (data != null && data.Type != JTokenType.Null)
            {
                // Only an object is kept for key lookups. If data is a string or an array,
                // GetDataKeyValue always returns null.
                resultPack._data = data as JObject;
                // For example, "abc" is stored as abc, and {"a": 1} is stored as the compact text
                // {"a":1}.
                resultPack.Data = data.Type == JTokenType.String ? (string)data : data.ToString(Formatting.None);
            }
            return resultPack;
        }

        /// <summary>
        /// 是否成功
        /// </summary>
        public bool RetIsOk()
        {
            return _code == "0";
        }

        /// <summary>
        /// 数据对象中某个键的值：字符串原样返回，对象和数组返回JSON文本，不存在返回null
        /// </summary>
        public string GetDataKeyValue(string key)
        {
            // Key lookup is case-sensitive.
            JToken value = _data == null ? null : _data[key];
            if (value == null || value.Type == JTokenType.Null)
                return null;
            return value.Type == JTokenType.String ? (string)value : value.ToString(Formatting.None);
        }
    }
}
