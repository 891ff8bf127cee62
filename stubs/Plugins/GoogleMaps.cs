// Stand-in for Xamarin.Forms.GoogleMaps: the map position and pin types the app's models use.
namespace Xamarin.Forms.GoogleMaps
{
    public struct Position
    {
        public Position(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }
        public double Longitude { get; }
    }

    public class Pin
    {
        public string Label { get; set; }
        public Position Position { get; set; }
    }
}
