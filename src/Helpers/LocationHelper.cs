using System;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Plugin.Geolocator;
using Xamarin.Forms.GoogleMaps;

namespace Synolin.Helpers
{
    public class LocationHelper
    {
        /// <summary>
        /// The geocoding endpoint that GetPositionFromApi asks, with the address as "address".
        /// </summary>
        public static string GeocodeAddress { get; set; } = "https://maps.googleapis.com/maps/api/geocode/json";

        static readonly HttpClient client = new HttpClient();

        /// <summary>
        /// Throws GeolocationException when the device has no position.
        /// </summary>
        public Task<Position> GetCurrentPosition() => GetCurrentPosition(10);

        public async Task<Position> GetCurrentPosition(int timeoutSeconds)
        {
            var position = await CrossGeolocator.Current.GetPositionAsync(TimeSpan.FromSeconds(timeoutSeconds));
            return new Position(position.Latitude, position.Longitude);
        }

        /// <summary>
        /// The first match of the address, or the default position when there is none.
        /// </summary>
        public async Task<Position> GetPositionFromApi(string address)
        {
            try
            {
                var reply = JObject.Parse(await client.GetStringAsync($"{GeocodeAddress}?address={Uri.EscapeDataString(address)}"));
                var location = reply["results"]?.First?["geometry"]?["location"];
                return location == null ? default(Position) : new Position((double)location["lat"], (double)location["lng"]);
            }
            catch (Exception)
            {
                return default(Position);
            }
        }
    }
}
