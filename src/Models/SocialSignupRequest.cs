/*
 * Sign-up data from a social login. IsFacebook and IsGoogle mark the provider, and IsGoogle is
 * sent under the key IsGmail.
 */
using Newtonsoft.Json;


namespace Synolin.Models
{
    public class SocialSignupRequest
    {
        public string Id { get; set; }        
        public string UserEmail { get; set; }
        public string UserName { get; set; }
        public string ProfilePic { get; set; }
        public bool IsFacebook { get; set; }
        [JsonProperty("IsGmail")]
        public bool IsGoogle { get; set; }
    }
}
