/*
 * A generic paging envelope holding a list of items under the key List, start and end indexes, a
 * page number, a location sent as Lat and Long, and optional search text.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Synolin.Models
{
    public class Paging<T> where T:class
    {
        [JsonProperty("List")]
        public List<T> list { get; set; }
        public int StartIndex { get; set; }
        public int EndIndex { get; set; }
        public int PageNo { get; set; }
        [JsonProperty("Lat")] 
        public double Latitude { get; set; }
        [JsonProperty("Long")]
        public double Longitude { get; set; }
        public string SearchText { get; set; }
    }
}
