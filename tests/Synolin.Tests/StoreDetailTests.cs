/*
 * Drives a store's detail page and the pages it opens: the image gallery, rating, QR redeeming and
 * search, plus push-token registration. Each test opens Stores and taps a store card through
 * OpenStore, which waits until the detail view model has its images. Checks read label texts, the
 * URIs the phone was asked to open, alerts, and server state after each step. Settings such as
 * culture, platform and camera permission are changed in place on the shared phone and plugin
 * objects. The order of taps therefore matters to what each assert sees.
 */
using System.Globalization;
using System.Linq;
using System.Threading;
using FFImageLoading.Forms;
using FormsPlatform;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Synolin.Constants;
using Synolin.Controls;
using Synolin.Models;
using Synolin.ViewModels;
using Synolin.Views;
using Xamarin.Forms;
using Xunit;
using ZXing;
using ZXing.Net.Mobile.Forms;
using static Synolin.Tests.Driver;

namespace Synolin.Tests
{
    public class StoreDetailTests
    {
        /// <summary>
        /// Matches any label on the current page by its exact text.
        /// </summary>
        static bool Shows(string text) => On<Label>().Any(l => l.Text == text);

        [Fact]
        public void StoreDetail_ShowsTheServersDetail_AndOpensAddressPhoneAndLink()
        {
            using var server = new TestServer();
            OpenStores(server);
            OpenStore("Glow Salon");
            // The store time text keeps two spaces after the dash, as Store.StoreTime formats it.
            Assert.True(Shows("Glow Salon") && Shows("Open Today 09:00 -  21:00") && Shows("11 MG Road, Pune"));
            Assert.True(Shows("Salon") && Shows("Cash, Card") && Shows("Parking, Air conditioning"));

            // German culture writes decimals with a comma, yet the expected URIs use points, so
            // the URI builders must format numbers without culture. The culture is restored before
            // the asserts, so a failing assert cannot leave it changed.
            var culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            Tap(On<PhoneView>().Single());
            Tap(On<AddressView>().First());
            Tap(On<LinkView>().Single());
            // On iOS the same address tap opens an Apple Maps URI with start and destination,
            // where Android gave a geo URI. The four URIs are expected in tap order.
            Phone.RuntimePlatform = Device.iOS;
            Tap(On<AddressView>().First());
            // GeoFenceOffers only builds the request address, and its query must also keep decimal
            // points under German culture.
            var geoFence = Api.GeoFenceOffers(new StoreListRequest { Latitude = 18.5204, Longitude = 73.8567 }, 1);
            CultureInfo.CurrentCulture = culture;
            Assert.Equal(new[] { "tel:9820000001", "geo:18.5204,73.8567?q=18.524897,73.8567", "https://www.youtube.com/watch?v=store1",
                "http://maps.apple.com/?saddr=18.5204,73.8567&daddr=18.524897,73.8567" }, Phone.OpenedUris.Select(u => u.OriginalString));
            Assert.EndsWith("/Store/GetGeoFenceStores?UserId=1&Lat=18.5204&Long=73.8567", geoFence);

            // View Menu shows its single image in the first strip.
            Tap("View Menu");
            Assert.Single(On<CachedImage>(On<ImageStrip>().First()));
            var cards = On<ReviewCard>().ToList();
            Assert.Equal(new[] { "Asha Rao", "Ravi Kumar" }, cards.Select(c => ((Review)c.BindingContext).UserName));
            // Only the user's own review shows its edit button. Clearing IsMyReview hides it, so
            // the visibility follows that property and not only the first load.
            Assert.True(cards[0].FindByName<Button>("btnEdit").IsVisible);
            Assert.False(cards[1].FindByName<Button>("btnEdit").IsVisible);
            cards[0].IsMyReview = false;
            Assert.False(cards[0].FindByName<Button>("btnEdit").IsVisible);

            Close();
            Until(() => StoreList().Count == 5, "stores again");
            // The store is removed on the server after the list loaded, so tapping its card gets
            // Store not found. The detail page stays current after the alert and 100 ms of
            // pumping.
            server.State.Data.Stores.RemoveAll(s => s.StoreName == "Lotus Spa");
            Tap(On<Label>(Cells(On<ListView>().Single(), false).Single(c => ((Store)c.BindingContext).StoreName == "Lotus Spa")).First());
            WaitForAlert("Store not found.");
            Phone.Pump(100);
            Assert.IsType<StoreDetailPage>(Phone.CurrentPage);
        }

        [Fact]
        public void ImageGallery_OpensAtTheImage_StripMoves_OverlayToggles_Closes()
        {
            using var server = new TestServer();
            OpenStores(server);
            OpenStore("Glow Salon");
            // View Images adds a second strip. Tapping its second image opens the gallery at index
            // 1, in both the view model and the carousel.
            Tap("View Images");
            Tap(On<CachedImage>(On<ImageStrip>().ElementAt(1)).ElementAt(1));
            var vm = (ImagePreviewGalleryViewModel)WaitForPage<ImagePreviewGallery>().BindingContext;
            Assert.Equal(1, vm.Position);
            Assert.Equal(1, On<CarouselView>().Single().Position);

            // A tap on the gallery's own strip moves to index 0, and each tap on the carousel
            // toggles the overlay: first hidden, then shown again.
            Tap(On<CachedImage>(On<ImageStrip>().Single()).First());
            Assert.Equal(0, vm.Position);
            Tap(On<CarouselView>().Single());
            Assert.False(vm.IsOverlayVisible);
            Tap(On<CarouselView>().Single());
            Assert.True(vm.IsOverlayVisible);
            Close();
            WaitForPage<StoreDetailPage>();
        }

        [Fact]
        public void RateAndReview_AddThenEditOwnReview()
        {
            using var server = new TestServer();
            OpenStores(server);
            OpenStore("Fade Barbers");
            Tap("Add Review");
            WaitForPage<AddRatingPage>();
            // The rating buttons are labelled by digits, and the post button's text carries
            // padding spaces, so it is matched exactly.
            Tap("4");
            On<CustomEditor>().Single().Text = "Sharp fade.";
            Tap("      Post Review      ");
            WaitForPage<StoreDetailPage>();
            // Store 4 has no earlier review in the seed, so Single finds exactly the one just
            // posted, by user 1 with rating 4.
            var review = server.State.Data.Reviews.Single(r => r.StoreId == 4);
            Assert.Equal((1L, "Asha Rao", 4.0, "Sharp fade."), (review.UserId, review.UserName, review.Rating, review.UserReview));

            Close();
            WaitForPage<StoresPage>();
            Until(() => StoreList().Count == 5, "stores again");
            OpenStore("Fade Barbers");
            Until(() => On<ReviewCard>().Any(), "reviews");
            var own = On<ReviewCard>().First();
            Assert.Equal("Sharp fade.", ((Review)own.BindingContext).UserReview);
            // Tap is limited to the card, so it finds that review's Edit button and no other.
            Tap("Edit", own);
            WaitForPage<AddRatingPage>();
            Tap("2");
            On<CustomEditor>().Single().Text = "Went downhill.";
            Tap("      Post Review      ");
            WaitForPage<StoreDetailPage>();
            // The same server review object holds the new values, and Single confirms that editing
            // did not add a second review.
            Assert.Equal((2.0, "Went downhill."), (review.Rating, review.UserReview));
            Assert.Single(server.State.Data.Reviews.Where(r => r.StoreId == 4));
        }

        [Fact]
        public void RedeemWithQr_PermissionPaths_ValidAndUnknownCode()
        {
            using var server = new TestServer();
            OpenStores(server);
            OpenStore("Glow Salon");
            var camera = CrossPermissions.Current;
            // With both status and request denied, the app explains in two alerts and opens the
            // app settings once, staying on the detail page.
            camera.CameraStatus = PermissionStatus.Denied;
            camera.RequestAnswer = PermissionStatus.Denied;
            Tap("Redeem using QR");
            WaitForAlert("Camera access is needed to scan QR code.");
            Assert.Contains("SynoLin: Please allow permission to access camera for QR code scan.", Phone.Alerts);
            Assert.Equal(1, camera.AppSettingsOpened);
            Assert.IsType<StoreDetailPage>(Phone.CurrentPage);

            // The status stays denied but the request is now granted, so the scanner opens.
            camera.RequestAnswer = PermissionStatus.Granted;
            Tap("Redeem using QR");
            WaitForPage<QRScannerPage>();
            Assert.True(Shows("Scan QR code at Glow Salon."));
            // The scanner view takes the code, and the server's discount for this valid code shows
            // as a percentage text.
            Assert.True(On<ZXingScannerView>().Single().Scan(new Result("SYN001", null, null, BarcodeFormat.QR_CODE)));
            var redeemed = (OfferRedeemedPageViewModel)WaitForPage<OfferRedeemedPage>().BindingContext;
            Until(() => redeemed.Title != null, "result");
            Assert.Equal(("Success", "15 % off"), (redeemed.Title, redeemed.Discount));

            Close();
            WaitForPage<StoreDetailPage>();
            Tap("Redeem using QR");
            WaitForPage<QRScannerPage>();
            // An unknown code leads to the Failed title, and the last alert carries the server's
            // message with the app-name prefix.
            On<ZXingScannerView>().Single().Scan(new Result("BOGUS", null, null, BarcodeFormat.QR_CODE));
            redeemed = (OfferRedeemedPageViewModel)WaitForPage<OfferRedeemedPage>().BindingContext;
            Until(() => redeemed.Title != null, "result");
            Assert.Equal("Failed", redeemed.Title);
            Assert.Equal("Synolin: Invalid voucher code.", LastAlert);
        }

        [Fact]
        public void Search_NearTheDevice_MoreOnTheLast_NoneFound()
        {
            // Any PropertyChanged raised off the main thread sets the flag, which must still be
            // false after searching and paging.
            var mainThread = Thread.CurrentThread;
            using var server = new TestServer();
            OpenStores(server);
            Tap(On<Image>().First(i => (i.Source as UriImageSource)?.Uri.ToString().Contains("ic_search.svg") == true));
            var vm = (SearchPageViewModel)WaitForPage<SearchPage>().BindingContext;
            Until(() => vm.CanSearch, "search enabled");
            var offMainThread = false;
            vm.PropertyChanged += (s, e) => offMainThread |= Thread.CurrentThread != mainThread;
            // The second search is sent once the first is under way. The final list must hold only
            // the four results of the later search.
            Type("Search", "yoga");
            Entry("Search").SendCompleted();
            Until(() => vm.IsLoading || vm.Stores.Count > 0, "yoga sent");
            Type("Search", "spa");
            Entry("Search").SendCompleted();
            Until(() => vm.Stores.Count == 4, "spa stores");
            Phone.Pump(200);
            Assert.Equal(new[] { "Lotus Spa", "Serene Day Spa", "Zen Massage", "Aura Wellness" }, vm.Stores.Select(s => s.StoreName));

            // Empty text goes back to the paged listing: 5 stores, then a second page after two
            // appearing passes. Distinct ids prove that no store was appended twice.
            Type("Search", "");
            Entry("Search").SendCompleted();
            Until(() => vm.Stores.Count == 5, "first page");
            Cells(On<ListView>().Single());
            Cells(On<ListView>().Single());
            Until(() => vm.Stores.Count >= 10, "second page");
            Phone.Pump(200);
            Assert.Equal(vm.Stores.Count, vm.Stores.Select(s => s.StoreId).Distinct().Count());
            Assert.False(offMainThread);

            // With no matches, IsOfferAvailable turns false and the empty-state label shows.
            Type("Search", "zzz");
            Entry("Search").SendCompleted();
            Until(() => !vm.IsOfferAvailable, "nothing found");
            Assert.True(On<Label>().Single(l => l.Text == "No stores found").IsVisible);
        }

        [Fact]
        public void PushToken_SentOnArrivalAtStores()
        {
            using var server = new TestServer();
            SignIn(server);
            // The token arrives during Setup interests and is registered only after Stores opens.
            // The flag is then saved to the persisted application properties.
            Phone.Push("token-42");
            Until(() => On<ListView>().Single().ItemsSource.Cast<object>().Any(), "interests");
            Tap("Next");
            WaitForPage<StoresPage>();
            Until(() => Application.Current.Properties["isTokenRegistered"] is true, "registered");
            var registration = server.Account("asha@example.com").Registrations.Single();
            Assert.Equal(("token-42", Plugin.DeviceInfo.CrossDeviceInfo.Current.Id, "Android"), (registration.RegId, registration.UDID, registration.OS));
            Assert.Equal(true, Phone.SavedProperties["isTokenRegistered"]);
        }
    }
}
