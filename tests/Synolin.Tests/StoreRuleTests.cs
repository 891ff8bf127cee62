/*
 * Checks rules kept by the view models, the server and the custom controls: interest row layout,
 * store list paging and separators, server sorting and filtering, and Store's computed members.
 * Further tests cover the redeemed discount texts, the rating bar, the editor placeholder, map
 * pins and swipe commands. The control tests call Launch without a server only so that
 * Application.Current and its style resources exist. Paging checks raise appearing events through
 * Cells and SendCellAppearing, then pump the main thread. Only then do they count the list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using FormsPlatform;
using Synolin.Controls;
using Synolin.Models;
using Synolin.ViewModels;
using Synolin.Views;
using Xamarin.Forms;
using Xunit;
using static Synolin.Tests.Driver;

namespace Synolin.Tests
{
    public class StoreRuleTests
    {
        [Fact]
        public void Interests_OddActiveTypes_LastRowHoldsOne()
        {
            using var server = new TestServer();
            // One type is deactivated, leaving three, which fill two rows. The second row holds
            // one category and a null second slot, and a fresh sign-in preselects all three.
            server.State.Data.BusinessTypes.Single(t => t.BusinessTypeId == 4).IsActive = false;
            var vm = (InterestsPageViewModel)SignIn(server).BindingContext;
            Until(() => vm.BusinessCategories.Count == 2, "rows");
            Assert.Equal(new[] { "Salon", "Gym", "Spa" }, vm.BusinessCategories.SelectMany(r => new[] { r.BusinessCategory1, r.BusinessCategory2 }).Where(c => c != null).Select(c => c.BusinessTypeName));
            Assert.Null(vm.BusinessCategories[1].BusinessCategory2);
            Assert.Equal(3, vm.SelectedCount);
        }

        [Fact]
        public void StoresList_PagesOnTheLastCard_OneSeparatorPerDistance_ListedOnceAfterComingBack()
        {
            using var server = new TestServer();
            OpenStores(server);
            // Expected separator flags for the seeded distances of the first page: only the third
            // card has none.
            Assert.Equal(new[] { true, true, false, true, true }, StoreList().Select(s => s.IsSeparatorVisible));
            var list = On<ListView>().Single();
            // Appearing on the first cell must not load more; the count stays 5.
            list.SendCellAppearing(((ITemplatedItemsView<Cell>)list).TemplatedItems[0]);
            Phone.Pump(100);
            Assert.Equal(5, StoreList().Count);
            Cells(list);
            Cells(list);
            Until(() => StoreList().Count == 8, "second page");
            // The second page is appended in distance order, 4.1, 6.3 then 8.8 km, and each card
            // shows a separator. A further pass after it adds nothing.
            Assert.Equal(new[] { 4.1, 6.3, 8.8 }, StoreList().Skip(5).Select(s => s.Distance));
            Assert.All(StoreList().Skip(5), s => Assert.True(s.IsSeparatorVisible));
            Cells(list);
            Phone.Pump(200);
            Assert.Equal(8, StoreList().Count);

            OpenStore("Glow Salon");
            Close();
            WaitForPage<StoresPage>();
            // After coming back from a detail page the list reloads to 5 distinct stores, so the
            // reload replaces the items instead of appending to them.
            Until(() => StoreList().Count == 5, "first page again");
            Phone.Pump(100);
            Assert.Equal(5, StoreList().Select(s => s.StoreId).Distinct().Count());
        }

        [Fact]
        public void Server_SortsByDistance_FiltersByTypeAndText()
        {
            using var server = new TestServer();
            Launch(server);
            var request = new StoreListRequest { PageNo = 1, Latitude = 18.5204, Longitude = 73.8567 };
            request.BusinessTypes.Add(new BaseBusinessCategory { BusinessTypeId = 2 });
            // The outer Await gets the response and the inner one its data. Filtering on type 2
            // yields three stores nearest first, and the response's PageNo is 2 after asking for
            // page 1.
            var gyms = Await(Await(App.StoreService.GetOffers(request, new Dictionary<string, string>())).GetDataAsync());
            Assert.Equal(new[] { "Iron Temple Gym", "Pulse Fitness", "Muscle Factory" }, gyms.list.Select(s => s.StoreName));
            Assert.Equal(2, gyms.PageNo);

            // The search text is upper case, yet it finds two stores, so matching ignores case.
            var search = new StoreListRequest { PageNo = 1, Latitude = 18.5204, Longitude = 73.8567, SearchText = "YOGA" };
            var yoga = Await(Await(App.StoreService.GetSearchOffers(search, new Dictionary<string, string>())).GetDataAsync());
            Assert.Equal(new[] { "Core Yoga", "Aura Wellness" }, yoga.list.Select(s => s.StoreName));
        }

        [Fact]
        public void Store_ComputedMembers()
        {
            // Setting ContactDetails fills the two contact numbers from its first two comma parts,
            // and the getter gives null afterwards. A store with no opening time reads Closed
            // Today.
            var store = new Store { OpeningTime = "09:00", ClosingTime = "18:00", ContactDetails = "111,222,333", Distance = 2.5 };
            Assert.Equal("Open Today 09:00 -  18:00", store.StoreTime);
            Assert.Equal("Closed Today", new Store { ClosingTime = "18:00" }.StoreTime);
            Assert.Equal(("111", "222"), (store.ContactNumber2 == "222" ? store.ContactNumber1 : null, store.ContactNumber2));
            Assert.Null(store.ContactDetails);
            Assert.Equal("2.5 km", store.DistanceInKm);
        }

        [Fact]
        public void RedeemedPage_DiscountTexts()
        {
            using var server = new TestServer();
            Launch(server);
            var login = (BaseViewModel)Phone.CurrentPage.BindingContext;
            // Each case builds a fresh view model and passes a Code 100 response as the navigation
            // parameter. It waits for the Success title and returns the discount text: 15 with
            // percentage gives 15 % off, 200 gives 200 Rs. off, and 0 gives null.
            string Discount(double value, bool percentage)
            {
                var vm = new OfferRedeemedPageViewModel(login.NavigationService, login.DialogService);
                var response = new ApiResponse<Store> { Code = 100 };
                response.SetData(new Store { Discount = value, IsPercentage = percentage });
                vm.OnNavigatedTo(new Prism.Navigation.NavigationParameters { { "response", response } });
                Until(() => vm.Title == "Success", "success");
                return vm.Discount;
            }
            Assert.Equal("15 % off", Discount(15, true));
            Assert.Equal("200 Rs. off", Discount(200, false));
            Assert.Null(Discount(0, true));
        }

        [Fact]
        public void RatingBar_RatingSetsButtonStyles_TapSetsRating()
        {
            Launch();
            var bar = new RatingBarView();
            var buttons = new[] { "btnRating1", "btnRating2", "btnRating3", "btnRating4", "btnRating5" }.Select(n => bar.FindByName<Button>(n)).ToList();
            // Each button becomes a dash when it has the plain RatingButton style and a star
            // otherwise. A rating of 3 reads three stars, then two dashes.
            string Styles() => string.Join(",", buttons.Select(b => b.Style == Application.Current.Resources["RatingButton"] ? "-" : "*"));
            bar.Rating = 3;
            Assert.Equal("*,*,*,-,-", Styles());
            // A filled button uses its own numbered style, here RatingButton3.
            Assert.Same(Application.Current.Resources["RatingButton3"], buttons[2].Style);
            bar.Rating = 5;
            Assert.Equal("*,*,*,*,*", Styles());
            ((IButtonController)buttons[1]).SendClicked();
            // Clicking the second button sets the rating to 2 and restyles so that two stars
            // remain.
            Assert.Equal((2, "*,*,-,-,-"), (bar.Rating, Styles()));
        }

        [Fact]
        public void CustomEditor_ShowsPlaceholderUntilTyped_AndWhenLeftEmpty()
        {
            Launch();
            // While the editor is empty, it shows the placeholder as its text, in the placeholder
            // colour.
            var editor = new CustomEditor { Placeholder = "Tip", PlaceholderTextColor = Color.Gray, ContentTextColor = Color.White };
            Assert.Equal(("Tip", Color.Gray), (editor.Text, editor.TextColor));
            // IsFocused is read-only, so focus is set through its key; gaining focus clears the
            // placeholder to an empty text.
            var focus = VisualElement.IsFocusedPropertyKey;
            ((IElementController)editor).SetValueFromRenderer(focus, true);
            Assert.Equal("", editor.Text);
            editor.Text = "Great";
            Assert.Equal(Color.White, editor.TextColor);
            // When the text is cleared and focus is lost, the placeholder and its colour come
            // back.
            editor.Text = "";
            ((IElementController)editor).SetValueFromRenderer(focus, false);
            Assert.Equal(("Tip", Color.Gray), (editor.Text, editor.TextColor));
        }

        [Fact]
        public void Map_PinsNeedALabel_AReplacedCollectionIsLetGo()
        {
            Launch();
            var first = new System.Collections.ObjectModel.ObservableCollection<Xamarin.Forms.GoogleMaps.Pin>();
            var map = new Synolin.Controls.Maps.Map { Pins = first };
            // While the collection belongs to the map, adding a pin without a label throws. After
            // Pins is replaced, the same add succeeds, so the map no longer watches the old
            // collection.
            Assert.Throws<System.ArgumentException>(() => first.Add(new Xamarin.Forms.GoogleMaps.Pin()));
            map.Pins = new System.Collections.ObjectModel.ObservableCollection<Xamarin.Forms.GoogleMaps.Pin>();
            first.Add(new Xamarin.Forms.GoogleMaps.Pin());
        }

        [Fact]
        public void GestureFrame_SwipeRunsCommandWithDirection_OnlyWhenItCanExecute()
        {
            Launch();
            var seen = new List<object>();
            var canRun = true;
            // The command gets the swipe direction as a string, and its canExecute check is read
            // on every swipe.
            var frame = new GestureFrame { Command = new Command<string>(d => seen.Add(d), d => canRun) };
            var swipes = 0;
            frame.SwipeLeft += (s, e) => swipes++;
            // Each of the four swipes runs the command with its direction name. SwipeLeft is
            // raised at both left swipes, the second one included, where the command is blocked: 2
            // events but still 4 command runs.
            frame.OnSwipeRight();
            frame.OnSwipeLeft();
            frame.OnSwipeTop();
            frame.OnSwipeDown();
            Assert.Equal(new object[] { "Right", "Left", "Top", "Down" }, seen);
            canRun = false;
            frame.CommandParameter = "x";
            frame.OnSwipeLeft();
            Assert.Equal(4, seen.Count);
            Assert.Equal(2, swipes);
        }
    }
}
