/*
 * Extends string to deserialize JSON text into T with Newtonsoft.Json.
 */
using Newtonsoft.Json;

namespace WeltaVik.Common.Helpers
{
    public static class JsonHelper
    {
        public static T FromJson<T>(this string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
