/*
 * Maps a Facebook user JSON reply: id, name, email and a picture object. The picture's nested data
 * gives the image URL and its size. Snake_case keys such as is_silhouette are bound through
 * JsonProperty attributes.
 */
using Newtonsoft.Json;

namespace Synolin.Models
{
    public class Data
    {
        [JsonProperty("height")]
        public int Height { get; set; }

        [JsonProperty("is_silhouette")]
        public bool IsSilhouette { get; set; }

        [JsonProperty("url")]
        public string Url { get; set; }

        [JsonProperty("width")]
        public int Width { get; set; }
    }

    public class Picture
    {
        [JsonProperty("data")]
        public Data Data { get; set; }
    }

    public class FacebookUser
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("email")]
        public string Email { get; set; }


        [JsonProperty("picture")]
        public Picture Picture { get; set; }
    }
}
