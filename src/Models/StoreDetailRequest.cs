using Newtonsoft.Json;
using Prism.Mvvm;

namespace Synolin.Models
{
    public class StoreDetailRequest : BindableBase
    {
        [JsonProperty("StoreId")]
        public long StoreId { get; set; }
        [JsonProperty("OfferId")]
        public long OfferId { get; set; }
        [JsonProperty("UserId")]
        public long UserId { get; set; }
        [JsonProperty("Lat")]
        public double Latitude { get; set; }
        [JsonProperty("Longitude")]
        public double Longitude { get; set; }
    }
}
