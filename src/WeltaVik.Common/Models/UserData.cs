/*
 * The payload of login and account answers: the session token, the user's id and email, the
 * folders and the product.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WeltaVik.Common.Models
{
    public class UserData
    {
        [JsonProperty("token")]
        public string Token { get; set; }

        [JsonProperty("user_info")]
        public UserInfo UserInfo { get; set; }

        [JsonProperty("folders")]
        public List<Folders> Folders { get; set; }

        [JsonProperty("product")]
        public ProductInfo Product { get; set; }
    }

    public class UserInfo
    {
        /// <summary>
        /// Copied into UserInfoTable and later turned into text, from which Constants derives the
        /// salt and IV.
        /// </summary>
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("email")]
        public string email { get; set; }
    }
}
