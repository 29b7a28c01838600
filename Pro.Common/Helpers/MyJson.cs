/*
 * Serializes with Newtonsoft.Json defaults and deserializes leniently. Only JsonException is
 * caught, so other exceptions still reach the caller. Input that is the JSON literal null also
 * yields default(T), so that result cannot be told apart from blank or broken input.
 */
using Newtonsoft.Json;

namespace Pro.Common
{
    /// <summary>JSON 读写（Newtonsoft.Json）。空串或坏 JSON 反序列化得到 default(T)。</summary>
    public static class MyJson
    {
        public static string SerializeObject(object value)
        {
            return JsonConvert.SerializeObject(value);
        }

        public static T Deserialize<T>(string json)
        {
            if (string.IsNullOrWhiteSpace(json)) return default(T);
            try
            {
                return JsonConvert.DeserializeObject<T>(json);
            }
            catch (JsonException)
            {
                return default(T);
            }
        }
    }
}
