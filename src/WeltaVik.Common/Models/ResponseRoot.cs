/*
 * Every service answer: a status flag and a message, with Data holding a payload of type T.
 */
using Newtonsoft.Json;

namespace WeltaVik.Common.Models
{
    public class ResponseRoot<T>
    {
        [JsonProperty("status")]
        public bool Status { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }

        [JsonProperty("data")]
        public T Data { get; set; }
    }
}
