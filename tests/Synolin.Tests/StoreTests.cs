/*
 * Drives the app through the Driver helpers against a TestServer to check interest setup and the
 * stores page. Each test signs in or opens stores, finds controls with On, acts with taps or
 * swipes, and waits with Until or WaitForPage before asserting. The second test relaunches twice:
 * a callback passed to Launch removes the position or connectivity, then the test restores it and
 * recovers through Try Again.
 */
using System.Linq;
using FormsPlatform;
using Plugin.Connectivity;
using Plugin.Geolocator;
using Synolin.Controls;
using Synolin.Models;
using Synolin.Views;
using Xamarin.Forms;
using Xunit;
using static Synolin.Tests.Driver;

namespace Synolin.Tests
{
    public class StoreTests
    {
        /// <summary>
        /// Finds the selection counter by its " selected" suffix. First throws if no such label is
        /// shown.
        /// </summary>
        static string Count() => On<Label>().First(l => l.Text != null && l.Text.EndsWith(" selected")).Text;

        [Fact]
        public void SetupInterests_TogglesAllNone_NextSavesAndOpensStores()
        {
            using var server = new TestServer();
            SignIn(server);
            var list = On<ListView>().Single();
            // The rows load asynchronously, so the test waits for both rows before reading the
            // counter.
            Until(() => list.ItemsSource.Cast<BusinessCategoryCombo>().Count() == 2, "two rows");
            Assert.Equal("4 selected", Count());

            // Gym is searched only inside the first row's cells. Each tap from a full selection
            // removes one, so the count goes from 4 to 3.
            var gym = On<Label>(Cells(list, false)[0]).Single(l => l.Text == "Gym");
            Tap(gym);
            Assert.Equal("3 selected", Count());
            Tap("None");
            Assert.Equal("0 selected", Count());
            Tap("All");
            Assert.Equal("4 selected", Count());
            Tap(gym);
            Tap("Next");
            WaitForPage<StoresPage>();
            // Next stores the three remaining selections on the signed-in account before the
            // stores page opens.
            Assert.Equal(new long[] { 1, 3, 4 }, server.Account("asha@example.com").FavTypeIds);
        }

        [Fact]
        public void StoresList_NearestFirst_TryAgainStates_Drawer()
        {
            using var server = new TestServer();
            OpenStores(server);
            Assert.Equal(new[] { "Glow Salon", "Fade Barbers", "Lotus Spa", "Serene Day Spa", "Style Studio" }, StoreList().Select(s => s.StoreName));

            var frames = On<GestureFrame>().ToList();
            var drawer = frames.Single(f => f.StyleId == "sideMenu");
            // The closed drawer sits one full screen width past the left edge.
            Assert.Equal(-Phone.Screen.Width, drawer.TranslationX);
            frames.First(f => f != drawer).OnSwipeRight();
            Until(() => drawer.TranslationX == 0, "drawer open");
            drawer.OnSwipeLeft();
            Until(() => drawer.TranslationX == -Phone.Screen.Width, "drawer closed");
            // Laying out with height and width swapped models a rotation, and the closed offset
            // follows the new width.
            Phone.CurrentPage.Layout(new Rectangle(0, 0, Phone.Screen.Height, Phone.Screen.Width));
            Assert.Equal(-Phone.Screen.Height, drawer.TranslationX);

            // The position is kept so it can be restored after launching without one.
            var position = CrossGeolocator.Current.DevicePosition;
            Launch(server, saved: new User { UserId = 1 }, device: () => CrossGeolocator.Current.DevicePosition = null);
            var page = WaitForPage<StoresPage>();
            var vm = (ViewModels.StoresPageViewModel)page.BindingContext;
            Until(() => !vm.IsLocationAvailable, "no position");
            CrossGeolocator.Current.DevicePosition = position;
            Tap(On<Label>().First(l => l.Text == "Try Again" && ((View)l.Parent).IsVisible));
            Until(() => StoreList().Count == 5, "stores after try again");

            Launch(server, saved: new User { UserId = 1 }, device: () => CrossConnectivity.Current.IsConnected = false);
            vm = (ViewModels.StoresPageViewModel)WaitForPage<StoresPage>().BindingContext;
            WaitForAlert("No internet connection.");
            Assert.False(vm.IsNetworkAvailable);
            CrossConnectivity.Current.IsConnected = true;
            // Only labels whose parent is visible count, and Last takes the later match.
            Tap(On<Label>().Last(l => l.Text == "Try Again" && ((View)l.Parent).IsVisible));
            Until(() => StoreList().Count == 5, "stores after network");
        }
    }
}
