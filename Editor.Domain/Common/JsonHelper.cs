using Pro.Common;

namespace Editor.Domain.Common
{
    /// <summary>JSON of the editor's text columns (negative words, local status, settings); bad or empty text reads as default.</summary>
    public static class JsonHelper
    {
        public static string SerializeObject(object value)
        {
            return MyJson.SerializeObject(value);
        }

        public static T Deserialize<T>(string json)
        {
            return MyJson.Deserialize<T>(json);
        }
    }
}
