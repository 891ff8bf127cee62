/*
 * Two Prism view models drive a store list and a store detail screen. On each arrival, the list
 * view model loads the user, reads the device position and builds request headers. It then fetches
 * stores in pages, appending each page to Stores as the last loaded item scrolls into view. The
 * list model shares offerListRequest, headers and lastDistance across its calls, so Initialize
 * must run before any paging. The detail view model takes a store passed in navigation parameters
 * and fetches its full record. It then derives image lists and visibility flags from that record,
 * and asks guests to log in before rating or scanning.
 */
using CrashlyticsKit;
using Synolin.Constants;
using Synolin.Controls;
using Synolin.Helpers;
using Synolin.Models;
using Synolin.Views;
using Newtonsoft.Json;
using Plugin.DeviceInfo;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using ZXing.Net.Mobile.Forms;

namespace Synolin.ViewModels
{
    /// <summary>
    /// Fetches the store list and also drives the slide-out drawer and its menu navigation. Flags
    /// such as IsNetworkAvailable, IsLocationAvailable and IsOfferAvailable start true and are
    /// cleared by failures, so the page can show a specific empty or error state.
    /// </summary>
    public class StoresPageViewModel : BaseViewModel, INavigationAware
    {
        /// <summary>
        /// Device position read during the last Initialize, whose latitude and longitude are copied
        /// into the list request.
        /// </summary>
        Position position;
        public DelegateCommand<Store> ItemAppearingCommand { get; }
        public DelegateCommand<Store> ItemDisappearingCommand { get; }
        public DelegateCommand TryAgainCommand { get; }
        public DelegateCommand<string> SwipeOverPageCommand { get; }
        public DelegateCommand<string> SwipeOverDrawerCommand { get; }
        public DelegateCommand OpenDrawerCommand { get; }
        public DelegateCommand CloseDrawerCommand { get; }
        public DelegateCommand OpenSearchCommand { get; }
        public DelegateCommand OpenMapCommand { get; }
        public DelegateCommand OpenFavouritesCommand { get; }
        public DelegateCommand OpenHistoryCommand { get; }
        public DelegateCommand OpenAccountCommand { get; }
        public DelegateCommand OpenNotificationsCommand { get; }
        public DelegateCommand OpenInterestsCommand { get; }
        public DelegateCommand OpenYoutubeChannelCommand { get; }
        public DelegateCommand OpenAboutCommand { get; }
        /// <summary>
        /// Rebuilt on every Initialize with UserId, UDID and AuthKey, then reused by every
        /// GetOffers call, including later paging calls.
        /// </summary>
        private Dictionary<string, string> headers;

        /// <summary>
        /// The single request reused for all pages. Its PageNo and BusinessTypes are reset by
        /// Initialize and PageNo is updated by each response.
        /// </summary>
        private StoreListRequest offerListRequest;
        /// <summary>
        /// Horizontal offset the drawer slides back to when closed; CloseDrawer reads it and
        /// nothing in this class sets it.
        /// </summary>
        public double initialTranslateX;
        /// <summary>
        /// Distance of the most recently added store, kept across pages for the separator rule in
        /// GetOffers; -1 means no store has been added since the last reset.
        /// </summary>
        private double lastDistance = -1;
        bool isNetworkAvailable;

        public bool IsNetworkAvailable
        {
            get { return isNetworkAvailable; }
            set { SetProperty(ref isNetworkAvailable, value); }
        }

        bool isLocationAvailable;

        public bool IsLocationAvailable
        {
            get { return isLocationAvailable; }
            set { SetProperty(ref isLocationAvailable, value); }
        }

        bool isOfferAvailable;

        public bool IsOfferAvailable
        {
            get { return isOfferAvailable; }
            set { SetProperty(ref isOfferAvailable, value); }
        }
        /// <summary>
        /// The drawer view animated by OpenDrawer and CloseDrawer; while it is null both do
        /// nothing.
        /// </summary>
        public GestureFrame drawer;
        User user;

        public User User
        {
            get { return user; }
            set { SetProperty(ref user, value); }
        }

        ObservableCollection<Store> stores;

        public ObservableCollection<Store> Stores
        {
            get { return stores; }
            set { SetProperty(ref stores, value); }
        }

        /// <summary>
        /// Creates every command, starts with an empty Stores collection and a fresh request, and
        /// sets the availability flags true so no error state shows before the first load.
        /// </summary>
        public StoresPageViewModel(INavigationService navigationService, IPageDialogService dialogService) :
            base(navigationService, dialogService)
        {
            ItemAppearingCommand = new DelegateCommand<Store>(OnItemAppearing);
            ItemDisappearingCommand = new DelegateCommand<Store>(ItemDisappearing);
            TryAgainCommand = new DelegateCommand(TryAgain);
            SwipeOverPageCommand = new DelegateCommand<string>(SwipeOverPage);
            SwipeOverDrawerCommand = new DelegateCommand<string>(SwipeOverDrawer);
            OpenDrawerCommand = new DelegateCommand(OpenDrawer);
            CloseDrawerCommand = new DelegateCommand(CloseDrawer);
            OpenSearchCommand = new DelegateCommand(OpenSearch);
            OpenMapCommand = new DelegateCommand(OpenMap);
            OpenFavouritesCommand = new DelegateCommand(OpenFavourites);
            OpenHistoryCommand = new DelegateCommand(OpenHistory);
            OpenAccountCommand = new DelegateCommand(OpenAccount);
            OpenNotificationsCommand = new DelegateCommand(OpenNotifications);
            OpenInterestsCommand = new DelegateCommand(OpenInterests);
            OpenYoutubeChannelCommand = new DelegateCommand(OpenYoutubeChannel);
            OpenAboutCommand = new DelegateCommand(OpenAbout);

            Stores = new ObservableCollection<Store>();
            offerListRequest = new StoreListRequest();

            IsOfferAvailable = true;
            IsLocationAvailable = true;
            IsNetworkAvailable = true;
        }

        /// <summary>
        /// Sets the location and network flags true again, which hides the error state, then reruns
        /// the whole load.
        /// </summary>
        private void TryAgain()
        {
            IsLocationAvailable = true;
            IsNetworkAvailable = true;
            Initialize();
        }

        /// <summary>
        /// An async void entry point, so callers cannot await it and any exception must be caught
        /// here. The outer try guards the steps outside the inner try.
        /// </summary>
        public override async void Initialize()
        {
            try
            {
                // With nothing loaded yet, IsOfferAvailable is reset to true so the "no offers"
                // state does not show while the reload runs.
                if (stores.Count <= 0)
                {
                    IsOfferAvailable = true;
                }
                try
                {
                    // If App.User is null, userId is null and the else branch shows the "Unable to
                    // get user" alert.
                    var userId = App.User?.UserId.ToString();

                    if (!string.IsNullOrEmpty(userId))
                    {
                        // Guests use the in-memory user as is. Other users are fetched from the
                        // API, which can return null after it has already alerted.
                        if (App.User.IsGuest)
                        {
                            User = App.User;
                        }
                        else
                        {
                            User = await GetUserProfileFromApi();
                        }

                        if (User == null)
                        {
                            IsLoading = false;
                            return;
                        }

                        // Replaces the headers that GetUserProfileFromApi built, adding UserId,
                        // which the store list call needs.
                        headers = new Dictionary<string, string>();
                        headers.Add("UserId", userId);
                        headers.Add("UDID", CrossDeviceInfo.Current.Id);
                        headers.Add("AuthKey", App.User.AuthKey);

                        // Each Initialize restarts from page 1 at the current position, with the
                        // list and the favourite types filled anew, so coming back lists each
                        // store once.
                        offerListRequest.PageNo = 1;
                        Stores.Clear();
                        lastDistance = -1;
                        offerListRequest.BusinessTypes.Clear();
                        // A location failure here throws GeolocationException, which the catch
                        // below turns into IsLocationAvailable = false.
                        position = await App.LocationHelper.GetCurrentPosition();
                        offerListRequest.Latitude = position.Latitude;
                        offerListRequest.Longitude = position.Longitude;
                        // Each favourite business type of the user becomes a filter in the
                        // request, replacing the ones cleared above.
                        foreach (var businessCategory in User.FavBizTypes)
                            offerListRequest.BusinessTypes.Add(new BaseBusinessCategory
                            {
                                BusinessTypeId = businessCategory.BusinessTypeId
                            });

                        // Not awaited, and GetOffers catches its own exceptions, so errors from
                        // the fetch never reach the catches below.
                        GetOffers(offerListRequest);
                    }
                    else
                    {
                        await DialogService.DisplayAlertAsync("Error", "Unable to get user", "Ok");
                        IsLoading = false;
                    }
                }
                catch (Plugin.Geolocator.Abstractions.GeolocationException)
                {
                    IsLoading = false;
                    IsLocationAvailable = false;
                }
                catch (Exception ex)
                {
                    IsLoading = false;
                    Crashlytics.Instance.RecordException(ex);
                }
            }
            catch (Exception ex)
            {
                Crashlytics.Instance.RecordException(ex);
            }

        }

        /// <summary>
        /// Fetches one page for the given request and appends its stores to Stores. It is called by
        /// Initialize for page 1 and by OnItemAppearing for later pages.
        /// </summary>
        async void GetOffers(StoreListRequest request)
        {
            try
            {
                // The helper returns null when connected and a message to show otherwise.
                string connectivityStatus = await NetworkHelper.TestConnectivityAsync();
                if (connectivityStatus != null)
                {
                    IsNetworkAvailable = false;
                    await DialogService.DisplayAlertAsync(AppConst.AppName, connectivityStatus, AppConst.Ok);
                    return;
                }
                // IsLoading stays true during the call, which stops OnItemAppearing from asking
                // for the same page twice.
                IsLoading = true;
                var response = await App.StoreService.GetOffers(request, headers);
                IsLoading = false;
                if (response == null)
                {
                    await DialogService.DisplayAlertAsync(AppConst.AppName, "Something went wrong. Please try again later.", AppConst.Ok);
                    // Chained assignment that clears both flags; the page then shows the no-offers
                    // state.
                    IsOfferAvailable = IsLoading = false;
                    return;
                }
                // GetDataAsync gets the navigation and dialog services, so any handling it does
                // for a failed response happens there; here a null result simply adds nothing.
                var paging = await response.GetDataAsync(NavigationService, DialogService);
                if (paging != null)
                {
                    // Stores the page number the response reports, which the next paging call
                    // sends back.
                    request.PageNo = paging.PageNo;
                    foreach (var offer in paging.list)
                    {
                        offer.IsActive = true;
                        // Hides the separator of a store whose distance equals the previous one's.
                        // For distances 1.2, 1.2, 3.0: the first sets lastDistance to 1.2, the
                        // second matches and loses its separator, the third updates lastDistance
                        // to 3.0. Because lastDistance survives between pages, the first store of
                        // a page can match the last store of the previous page.
                        if (offer.Distance.CompareTo(lastDistance) == 0)
                        {
                            offer.IsSeparatorVisible = false;
                        }
                        else
                        {
                            lastDistance = offer.Distance;
                        }
                        Stores.Add(offer);
                    }
                    // Empty pages leave earlier results in place; the flag only turns false if
                    // nothing has loaded at all.
                    IsOfferAvailable = Stores.Count > 0;
                }
            }
            catch (Exception ex)
            {
                IsLoading = false;
                Crashlytics.Instance.RecordException(ex);
            }
        }

        /// <summary>
        /// Loads the signed-in user's full profile, or returns null after a connectivity or
        /// response failure. Also overwrites the shared headers, without UserId.
        /// </summary>
        async Task<User> GetUserProfileFromApi()
        {
            User user = null;
            string connectivityStatus = await NetworkHelper.TestConnectivityAsync();
            if (connectivityStatus != null)
            {
                IsNetworkAvailable = false;
                await DialogService.DisplayAlertAsync(AppConst.AppName, connectivityStatus, AppConst.Ok);
                return user;
            }
            headers = new Dictionary<string, string>();
            headers.Add("UDID", CrossDeviceInfo.Current.Id);
            headers.Add("AuthKey", App.User.AuthKey);
            var response = await App.UserService.GeUserDetails(App.User.UserId, headers);
            if (response == null)
            {
                await DialogService.DisplayAlertAsync(AppConst.AppName, "Something went wrong. Please try again later.", AppConst.Ok);
                return user;
            }
            user = await response.GetDataAsync(NavigationService, DialogService);
            if (user == null)
            {
                return user;
            }
            // The fetched user is given the current AuthKey, so the stored and in-memory user keep
            // the key used for later headers.
            user.AuthKey = App.User.AuthKey;
            // App.User is replaced only if the local save succeeds. The fetched user is returned
            // either way, so the page can use data that was not persisted.
            if (await App.DBHelper.SaveUserAsync(user))
            {
                App.User = user;
            }
            return user;
        }

        void OnItemAppearing(Store visibleItem)
        {
            // PageNo 0 means no request has set up paging yet, so scrolling must not fetch; nor
            // must it while a page is still loading.
            if (offerListRequest.PageNo == 0 || IsLoading)
            {
                return;
            }
            // Scrolling is the only trigger for loading more; no page is requested ahead of time.
            var lastItem = Stores.Last();
            // Reaching the last loaded store triggers the next page.
            if (visibleItem.Equals(lastItem))
            {
                GetOffers(offerListRequest);
            }
        }

        void ItemDisappearing(Store obj)
        {
        }

        /// <summary>
        /// A right swipe on the page opens the drawer; any other direction is ignored.
        /// </summary>
        void SwipeOverPage(string direction)
        {
            if (AppConst.Right.Equals(direction))
            {
                OpenDrawer();
            }
        }
        /// <summary>
        /// A left swipe on the drawer closes it; other directions are ignored.
        /// </summary>
        void SwipeOverDrawer(string direction)
        {
            if (AppConst.Left.Equals(direction))
            {
                CloseDrawer();
            }
        }

        /// <summary>
        /// Slides the drawer to X = 0, its open position, over 370 ms.
        /// </summary>
        async void OpenDrawer()
        {
            if (drawer != null)
            {
                await drawer.TranslateTo(0, 0, 370, Easing.SinInOut);
            }
        }

        /// <summary>
        /// Slides the drawer back to initialTranslateX over the same 370 ms used for opening.
        /// </summary>
        async void CloseDrawer()
        {
            if (drawer != null)
            {
                await drawer.TranslateTo(initialTranslateX, 0, 370, Easing.SinInOut);
            }
        }

        /// <summary>
        /// Navigates without closing the drawer first, unlike the other menu entries, and without
        /// awaiting the navigation.
        /// </summary>
        void OpenSearch()
        {
            NavigationService.NavigateAsync(Pages.Search);
        }

        void OpenMap()
        {
        }

        void OpenFavourites()
        {
        }

        void OpenHistory()
        {
        }

        /// <summary>
        /// CloseDrawer is async void and not awaited, so navigation starts while the drawer is
        /// still animating.
        /// </summary>
        async void OpenAccount()
        {
            CloseDrawer();
            // Guests get a login prompt. Accepting deletes the stored user and navigates to an
            // absolute URI, which Prism treats as resetting the navigation stack to the login
            // page; cancelling stays here.
            if (App.User.IsGuest)
            {
                var decision = await DialogService.DisplayAlertAsync(AppConst.AppName, "Please login first to view profile", "Login", "Cancel");
                if (decision)
                {
                    await App.DBHelper.RemoveUser();
                    await NavigationService.NavigateAsync(new Uri($"/{Pages.Login}"));
                }
                return;
            }
            // Passes the profile loaded by Initialize under the key "user", opening the page
            // modally and animated.
            var parameters = new NavigationParameters();
            parameters.Add("user", User);
            await NavigationService.NavigateAsync(Pages.Account, parameters, true, true);
        }

        /// <summary>
        /// Same guest gate as OpenAccount, then plain navigation to the notifications page.
        /// </summary>
        async void OpenNotifications()
        {
            CloseDrawer();
            if (App.User.IsGuest)
            {
                var decision = await DialogService.DisplayAlertAsync(AppConst.AppName, "Please login first to see notifications", "Login", "Cancel");
                if (decision)
                {
                    await App.DBHelper.RemoveUser();
                    await NavigationService.NavigateAsync(new Uri($"/{Pages.Login}"));
                }
                return;
            }
            await NavigationService.NavigateAsync(Pages.Notifications);
        }

        /// <summary>
        /// Same guest gate as OpenAccount, then navigation to the interests page. Interests feed
        /// BusinessTypes when this page reloads on return.
        /// </summary>
        async void OpenInterests()
        {
            CloseDrawer();
            if (App.User.IsGuest)
            {
                var decision = await DialogService.DisplayAlertAsync(AppConst.AppName, "Please login first to change interests", "Login", "Cancel");
                if (decision)
                {
                    await App.DBHelper.RemoveUser();
                    await NavigationService.NavigateAsync(new Uri($"/{Pages.Login}"));
                }
                return;
            }
            await NavigationService.NavigateAsync(Pages.Interests);
        }

        /// <summary>
        /// Open to guests too; navigation is started but not awaited.
        /// </summary>
        void OpenYoutubeChannel()
        {
            CloseDrawer();
            NavigationService.NavigateAsync(Pages.YoutubeChannel);
        }

        void OpenAbout()
        {
            CloseDrawer();
            NavigationService.NavigateAsync(Pages.About);
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        /// <summary>
        /// Registers the push token only when the stored flag exists and is false; a missing key
        /// skips registration.
        /// </summary>
        public void OnNavigatedTo(NavigationParameters parameters)
        {
            if (Xamarin.Forms.Application.Current.Properties.ContainsKey("isTokenRegistered") && (bool)Xamarin.Forms.Application.Current.Properties["isTokenRegistered"] == false)
                App.RegisterTokenAsync();
            // Runs on every arrival at this page, including returning from other pages, and loads
            // the list anew.
            Initialize();
        }

        public void OnNavigatingTo(NavigationParameters parameters)
        {
        }
    }

    /// <summary>
    /// Detail page for one store. Its public actions, rating and QR redemption, ask guests to log
    /// in first, and the displayed data is refreshed from the API on each arrival.
    /// </summary>
    public class StoreDetailPageViewModel : BaseViewModel, INavigationAware
    {

        public DelegateCommand ToggleMenuCommand { get; }
        public DelegateCommand ToggleImagesCommand { get; }
        public DelegateCommand OpenAddRatingCommand { get; }
        public DelegateCommand OpenQrScreenCommand { get; }
        private Dictionary<string, string> headers;

        Store store;

        public Store Store
        {
            get { return store; }
            set { SetProperty(ref store, value); }
        }

        bool isYoutubeVisible;

        public bool IsYoutubeVisible
        {
            get { return isYoutubeVisible; }
            set { SetProperty(ref isYoutubeVisible, value); }
        }

        bool isMenuVisible;

        public bool IsMenuVisible
        {
            get { return isMenuVisible; }
            set { SetProperty(ref isMenuVisible, value); }
        }

        bool isStoreImageVisible;

        public bool IsStoreImageVisible
        {
            get { return isStoreImageVisible; }
            set { SetProperty(ref isStoreImageVisible, value); }
        }

        bool isMenuAvailable;

        public bool IsMenuAvailable
        {
            get { return isMenuAvailable; }
            set { SetProperty(ref isMenuAvailable, value); }
        }

        bool isStoreImageAvailable;

        public bool IsStoreImageAvailable
        {
            get { return isStoreImageAvailable; }
            set { SetProperty(ref isStoreImageAvailable, value); }
        }

        IEnumerable<string> menuImages;

        public IEnumerable<string> MenuImages
        {
            get { return menuImages; }
            set { SetProperty(ref menuImages, value); }
        }

        IEnumerable<string> storeImages;

        public IEnumerable<string> StoreImages
        {
            get { return storeImages; }
            set { SetProperty(ref storeImages, value); }
        }

        /// <summary>
        /// Assigns the services directly instead of passing them to a base constructor, then wires
        /// the four commands.
        /// </summary>
        public StoreDetailPageViewModel(INavigationService navigationService, IPageDialogService dialogService)
        {
            NavigationService = navigationService;
            DialogService = dialogService;
            ToggleMenuCommand = new DelegateCommand(ToggleMenu);
            ToggleImagesCommand = new DelegateCommand(ToggleImages);
            OpenAddRatingCommand = new DelegateCommand(OpenAddRating);
            OpenQrScreenCommand = new DelegateCommand(OpenQrScreen);

        }

        /// <summary>
        /// Only for signed-in users. It checks camera permission and asks for it when missing, then
        /// opens the scanner with this store only if permission ends up granted.
        /// </summary>
        async void OpenQrScreen()
        {
            if (App.User.IsGuest)
            {
                var decision = await DialogService.DisplayAlertAsync(AppConst.AppName, "Please login first to reedem offers.", "Login", "Cancel");
                if (decision)
                {
                    await App.DBHelper.RemoveUser();
                    await NavigationService.NavigateAsync(new Uri($"/{Pages.Login}"));
                }
            }
            else 
            {
                PermissionStatus permStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);

                if (permStatus != PermissionStatus.Granted)
                {
                    // The rationale alert shows only when the platform says one should be shown,
                    // before the system request.
                    if (await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Camera))
                    {
                        await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(AppConst.AppName, "Please allow permission to access camera for QR code scan.", AppConst.Ok);
                    }

                    var permResults = await CrossPermissions.Current.RequestPermissionsAsync(new[] { Permission.Camera });

                    permStatus = permResults[Permission.Camera];
                    // Still denied after asking: the user is told, then sent to the app's settings
                    // page, and the scanner is not opened.
                    if (permStatus != PermissionStatus.Granted)
                    {
                        await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(AppConst.AppName, "Camera access is needed to scan QR code. Please enable it from settings menu.", "Open Settings");
                        CrossPermissions.Current.OpenAppSettings();
                    }
                }

                if (permStatus == PermissionStatus.Granted)
                {
                    var parameters = new NavigationParameters();
                    parameters.Add("offer", Store);
                    // The store is passed under the key "offer", not "store".
                    await NavigationService.NavigateAsync(Pages.QRScanner, parameters);
                }
            }
        }

        /// <summary>
        /// Flips menu image visibility; the flag does not depend on IsMenuAvailable.
        /// </summary>
        void ToggleMenu()
        {
            IsMenuVisible = !IsMenuVisible;
        }

        void ToggleImages()
        {
            IsStoreImageVisible = !IsStoreImageVisible;
        }
        /// <summary>
        /// Guests get the same login prompt as the QR action. Signed-in users open the rating page
        /// modally with a new Review tied to this store.
        /// </summary>
        async void OpenAddRating()
        {
            if (App.User.IsGuest)
            {
                var decision = await DialogService.DisplayAlertAsync(AppConst.AppName, "Please login first to reedem offers.", "Login", "Cancel");
                if (decision)
                {
                    await App.DBHelper.RemoveUser();
                    await NavigationService.NavigateAsync(new Uri($"/{Pages.Login}"));
                }
                return;
            }
            var parameters = new NavigationParameters();
            var review = new Review();
            parameters.Add("review", review);
            review.StoreId = Store.StoreId;
            await NavigationService.NavigateAsync(Pages.AddRating, parameters, useModalNavigation: true, animated: true);
        }

        /// <summary>
        /// Fetches the full store record with UDID and AuthKey headers. It returns null after
        /// showing an alert when there is no response, and otherwise returns whatever GetDataAsync
        /// yields.
        /// </summary>
        async Task<Store> GetStoreDetail(StoreDetailRequest request)
        {
            headers = new Dictionary<string, string>();
            headers.Add("UDID", CrossDeviceInfo.Current.Id);
            headers.Add("AuthKey", App.User.AuthKey);
            var response = await App.StoreService.GetOfferDetail(request, headers);
            if (response == null)
            {
                await DialogService.DisplayAlertAsync(AppConst.AppName, "Something went wrong. Please try again later.", AppConst.Ok);
                return null;
            }
            return await response.GetDataAsync(NavigationService, DialogService);
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {

        }

        /// <summary>
        /// The store from the parameters is used only for its StoreId, then replaced by the fetched
        /// detail. Without a "store" parameter nothing loads.
        /// </summary>
        public async void OnNavigatedTo(NavigationParameters parameters)
        {
            if (parameters.ContainsKey("store"))
            {
                Store = parameters["store"] as Store;
                Store = await GetStoreDetail(new StoreDetailRequest { StoreId = Store.StoreId, UserId = App.User.UserId });
                // A failed request has already shown its alert and leaves no detail to show.
                if (Store == null) return;
                // The link is assumed non-null here; an empty string hides the video section.
                IsYoutubeVisible = Store.YoutubeLink.Length > 0;

                // A lazy projection over the menu list. Count() enumerates it, and each later
                // enumeration by the view projects the paths again.
                MenuImages = Store.StoreMenuList.Select(x => x.Path);
                IsMenuAvailable = MenuImages.Count() > 0;

                // Same pattern as the menu images: the paths come from StoreImageList, and the
                // flag is true when at least one exists.
                StoreImages = Store.StoreImageList.Select(x => x.Path);
                IsStoreImageAvailable = StoreImages.Count() > 0;
            }
        }

        public void OnNavigatingTo(NavigationParameters parameters)
        {

        }
    }
}
