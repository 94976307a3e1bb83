/*
 * Converts a JSON string into an object of a caller-chosen type with Json.NET.
 */
using Newtonsoft.Json;

namespace JalvoDex.ForeignClass
{
    public static class Utile
    {
        /// <summary>
        /// 解析外部传入的Json字符串
        /// </summary>
        public static T JsonToObject<T>(string json)
        {
            // By default, JSON members with no match in T are ignored.
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
