/*
 * Deserializes JSON text to T with Json.NET's default settings. Parse errors reach the caller.
 */
using Newtonsoft.Json;

namespace WELRITEC.JsonHelper
{
    /// <summary>
    /// JSON解析
    /// </summary>
    public class JsonResolveTool
    {
        public static T Deserialize<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
