using Newtonsoft.Json;
using System.Collections.Generic;

namespace Synolin.Models
{
    public class StoreListRequest 
    {
        public StoreListRequest()
        {
            BusinessTypes = new List<BaseBusinessCategory>();
        }
        public int PageNo { get; set; }
        [JsonProperty("Lat")]
        public double Latitude { get; set; }
        [JsonProperty("Long")]
        public double Longitude { get; set; }
        public string SearchText { get; set; }
        [JsonProperty("List")]
        public List<BaseBusinessCategory> BusinessTypes { get; set; }
    }
}
