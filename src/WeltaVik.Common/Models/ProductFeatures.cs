/*
 * The name property maps the JSON property "name" in Newtonsoft.Json.
 */
using Newtonsoft.Json;

namespace WeltaVik.Common.Models
{
    public class ProductFeatures
    {
        [JsonProperty("name")]
        public string name { get; set; }
    }
}
