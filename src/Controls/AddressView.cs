/*
 * A tappable label that opens directions in a map app, from the device's position to a
 * destination. The destination comes either from Address, which an asynchronous lookup turns into
 * coordinates, or directly from Position. Both change callbacks write the same two destination
 * fields, so the last write wins. The start position is read once by a task started in the
 * constructor, and each tap awaits that task before building the platform-specific URI.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using Synolin.Dependencies;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;

namespace Synolin.Controls
{
    public class AddressView : CustomLabel
    {
        public static readonly BindableProperty AddressProperty = BindableProperty.CreateAttached(
          "Address", typeof(string), typeof(AddressView),
          default(string), BindingMode.OneWay, null,
          OnAddressChanged);

        public string Address
        {
            get
            {
                return (string) GetValue(AddressProperty);
            }
            set
            {
                SetValue(AddressProperty, value);
            }
        }

        /// <summary>
        /// Only a non-null address starts a lookup, so setting null keeps the previous destination.
        /// The fields are written after the await, so a Position set while the lookup runs is
        /// overwritten when the lookup finishes.
        /// </summary>
        private static async void OnAddressChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue != null)
            {
                var addressView = bindable as AddressView;
                var position = await App.LocationHelper.GetPositionFromApi((string) newValue);
                addressView.destinationPosLatitude = position.Latitude;
                addressView.destinationPosLongitude = position.Longitude;
            }
        }


        /// <summary>
        /// Unlike Address, a Position takes effect at once, with no lookup.
        /// </summary>
        public static readonly BindableProperty PositionProperty = BindableProperty.CreateAttached(
          "Position", typeof(Position), typeof(AddressView),
          default(Position), BindingMode.OneWay, null,
          OnPositionChanged);

        public Position Position
        {
            get
            {
                return (Position) GetValue(PositionProperty);
            }
            set
            {
                SetValue(PositionProperty, value);
            }
        }

        private static void OnPositionChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue != null)
            {
                var addressView = bindable as AddressView;
                // Position is a value type, so its default value passes the null check and sets a
                // 0,0 destination.
                var position = (Position) newValue;
                addressView.destinationPosLatitude = position.Latitude;
                addressView.destinationPosLongitude = position.Longitude;
            }
        }


        IAppManager appMngr;
        /// <summary>
        /// Holds the one start-position read; every tap awaits this same task, so a tap never
        /// starts a second read.
        /// </summary>
        Task init;

        double currentPosLatitude;
        double currentPosLongitude;
        /// <summary>
        /// The destination fields start at 0 and stay so until Address or Position is set, so an
        /// early tap points to 0,0.
        /// </summary>
        double destinationPosLatitude;
        double destinationPosLongitude;

        /// <summary>
        /// The start point is read only once, at construction. Later movement of the device is not
        /// reflected. A tap waits for that read; a failed read is recorded and leaves the start at 0,0.
        /// </summary>
        public AddressView () : base()
        {
            // Init runs until its first await and then the constructor continues; Init does not
            // use appMngr, so assigning it afterwards does not affect the read.
            init = Init();
            appMngr = DependencyService.Get<IAppManager>();
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += TapGesture_Tapped;
            GestureRecognizers.Add(tapGestureRecognizer);
        }

        async Task Init()
        {
            try
            {
                var currentPos = await App.LocationHelper.GetCurrentPosition(1);
                currentPosLatitude = currentPos.Latitude;
                currentPosLongitude = currentPos.Longitude;
            }
            catch (Exception ex)
            {
                // The exception is recorded and not rethrown, so awaiting init in a tap completes
                // normally.
                CrashlyticsKit.Crashlytics.Instance.RecordException(ex);
            }
        }

        /// <summary>
        /// Builds a map URI for the running platform from the start and destination coordinates.
        /// For example, start 10,20 and destination 30,40 on Android give geo:10,20?q=30,40. The
        /// coordinates are written with a decimal point, whatever the device's number format.
        /// </summary>
        private async void TapGesture_Tapped(object sender, System.EventArgs e)
        {
            await init;
            string addressStr = "";
            if (Device.RuntimePlatform.Equals("Android"))
            {
                addressStr = string.Format(CultureInfo.InvariantCulture, "geo:{0},{1}?q={2},{3}", 
                                          currentPosLatitude, currentPosLongitude,
                                          destinationPosLatitude, destinationPosLongitude);	
            } else if (Device.RuntimePlatform.Equals("iOS"))
            {
                // This is checked on each tap, so Google Maps is used whenever it is available at
                // tap time; otherwise the maps.apple.com web URL is opened.
                if (appMngr.IsGoogleMapAvailable()) 
                {
                    addressStr = string.Format(CultureInfo.InvariantCulture, "comgooglemaps://?saddr={0},{1}&daddr={2},{3}", 
                                              currentPosLatitude, currentPosLongitude,
                                              destinationPosLatitude, destinationPosLongitude);	
                } else 
                {
                    addressStr = string.Format(CultureInfo.InvariantCulture, "http://maps.apple.com/?saddr={0},{1}&daddr={2},{3}", 
                                               currentPosLatitude, currentPosLongitude,
                                              destinationPosLatitude, destinationPosLongitude);	
                }
            }
            Device.OpenUri(new System.Uri(addressStr));
        }
    }
}
