/*
 * Boots a Prism/Xamarin.Forms app and keeps app-wide state in static members. The first read of
 * each service, database or location helper property creates it, and later reads reuse it. At
 * startup the user saved in the local database decides whether the app opens on the login page or
 * the stores page. Assigning SocialUser, as the Facebook callback does, signs the user up, saves
 * them and moves on to interest setup. RegisterTokenAsync sends the stored push token with the
 * current user's credentials and records whether that worked. UserModified navigates with a copy
 * of the navigation service that OnInitialized stores, so it relies on startup having run.
 */
using System;
using Synolin.Constants;
using Synolin.Helpers;
using Synolin.Models;
using Synolin.Services;
using Synolin.ViewModels;
using Synolin.Views;
using Plugin.DeviceInfo;
using Prism;
using Prism.Ioc;
using Prism.Navigation;
using Prism.Unity;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Synolin
{
    public partial class App : PrismApplication
    {
        private static CommonService commonService;
        private static UserService userService;
        private static StoreService storeService;
        private static GoogleApiService googleApiService;

        /// <summary>
        /// The signed-in user, which is null until it is loaded from the database or returned by
        /// signup. RegisterTokenAsync reads UserId and AuthKey from it, so it must be set before
        /// that call.
        /// </summary>
        private static User _user;
        private static SocialSignupRequest _socialUser;
        /// <summary>
        /// Static copy of Prism's per-instance NavigationService, so that static methods such as
        /// UserModified can navigate. It is assigned in OnInitialized.
        /// </summary>
        private static INavigationService navigationService;

        private static IDatabaseHelper dbHelper;
        private static LocationHelper locationHelper;

        public static CommonService CommonService
        {
            get
            {
                if (commonService == null)
                {
                    commonService = new CommonService();
                }
                return commonService;
            }
        }

        public static UserService UserService
        {
            get
            {
                if (userService == null)
                {
                    userService = new UserService();
                }
                return userService;
            }
        }

        public static StoreService StoreService
        {
            get
            {
                if (storeService == null)
                {
                    storeService = new StoreService();
                }
                return storeService;
            }
        }

        public static GoogleApiService GoogleApiService
        {
            get
            {
                if (googleApiService == null)
                {
                    googleApiService = new GoogleApiService();
                }
                return googleApiService;
            }
        }

        public static User User
        {
            get
            {
                return _user;
            }
            set
            {
                _user = value;
            }
        }

        public static SocialSignupRequest SocialUser
        {
            get
            {
                return _socialUser;
            }
            set
            {
                _socialUser = value;
                // The setter also starts UserModified without awaiting it. Assigning null still
                // calls it, but nothing happens because UserModified checks for null.
                UserModified();
            }
        }

        /// <summary>
        /// Runs only when LoginPage is the main page. A social user without an email gets an alert
        /// and is sent to signup. A null signup response gets an alert and stops there. Otherwise
        /// the user is saved and the app opens interest setup.
        /// </summary>
        private async static void UserModified()
        {
            if(Xamarin.Forms.Application.Current.MainPage.GetType() == typeof(LoginPage))
            {
                if(_socialUser != null)
                {
                    if (string.IsNullOrEmpty(_socialUser.UserEmail))
                    {
                        await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(AppConst.AppName, "Unable to login.", AppConst.Ok);
                        await navigationService.NavigateAsync(Pages.Signup);
                        return;
                    }
                    var apiUser = await UserService.Signup(_socialUser);
                    if (apiUser == null)
                    {
                        await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(AppConst.AppName, "Something went wrong. Please try again later.", AppConst.Ok);
                        return;
                    }
                    // If the response holds no user, nothing is saved, the app does not navigate
                    // and no message is shown.
                    User = await apiUser.GetDataAsync();
                    if (User != null)
                    {
                        await DBHelper.SaveUserAsync(User);
                        // The leading "/" makes this an absolute Prism navigation, which replaces
                        // the navigation stack so the login page cannot be reached with back.
                        await navigationService.NavigateAsync($"/{Pages.SetupInterests}");
                    }
                }
            }
        }

        public static Dependencies.ILocationService LocationService { get; set; }
        /// <summary>
        /// The LiteDbHelper implementation is created on first access and reused for the rest of
        /// the process.
        /// </summary>
        public static IDatabaseHelper DBHelper
        {
            get
            {
                if(dbHelper == null)
                {
                    dbHelper = new LiteDbHelper();
                }
                return dbHelper;
            }
        }
        public static LocationHelper LocationHelper { 
            get
            {
                if(locationHelper == null)
                {
                    locationHelper = new LocationHelper();   
                }
                return locationHelper;
            }
        }

        /// <summary>
        /// Takes a Facebook profile as a JSON string. OnInitialized assigns it to a handler that
        /// turns the profile into SocialUser.
        /// </summary>
        public static Action<string> PostSuccessFacebookAction { get; set; }

        public App() : base(null)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Prism's base constructor is given the platform initializer, which can register
        /// platform-specific types alongside RegisterTypes.
        /// </summary>
        public App(IPlatformInitializer initializer = null) : base(initializer) { }

        protected async override void OnInitialized()
        {
            InitializeComponent();
            navigationService = NavigationService;
            PostSuccessFacebookAction = profileJson =>
            {
                var facebookUser = Newtonsoft.Json.JsonConvert.DeserializeObject<FacebookUser>(profileJson);
                // A missing picture chain gives a null ProfilePic. A missing Email leads to the
                // "Unable to login" path in UserModified.
                SocialUser = new SocialSignupRequest { Id = facebookUser.Id, UserName = facebookUser.Name, UserEmail = facebookUser.Email, ProfilePic = facebookUser.Picture?.Data?.Url, IsFacebook = true };
            };
            // The stored user picks the first page: with no saved user the app opens login,
            // otherwise it opens the store list.
            User = await DBHelper.GetUser();
            if (User == null)
            {
                await NavigationService.NavigateAsync(Pages.Login);
            }
            else
            {
                await NavigationService.NavigateAsync(Pages.Stores);
            }
        }

        /// <summary>
        /// Each page is registered under its type name as its navigation key. InterestsPage and
        /// SetupInterestsPage share InterestsPageViewModel, and the other pages get their view
        /// models by Prism's naming convention.
        /// </summary>
        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterForNavigation<LoginPage>();
            containerRegistry.RegisterForNavigation<SignupPage>();
            containerRegistry.RegisterForNavigation<ChangeFTPassPage>();
            containerRegistry.RegisterForNavigation<ChangePassPage>();
            containerRegistry.RegisterForNavigation<StoresPage>();
            containerRegistry.RegisterForNavigation<StoreDetailPage>();
            containerRegistry.RegisterForNavigation<InterestsPage, InterestsPageViewModel>();
            containerRegistry.RegisterForNavigation<SetupInterestsPage, InterestsPageViewModel>();
            containerRegistry.RegisterForNavigation<AddRatingPage>();
            containerRegistry.RegisterForNavigation<SearchPage>();
            containerRegistry.RegisterForNavigation<ProfilePage>();
            containerRegistry.RegisterForNavigation<ForgotPassPage>();
            containerRegistry.RegisterForNavigation<ImagePreviewGallery>();
            containerRegistry.RegisterForNavigation<YoutubeChannelPage>();
            containerRegistry.RegisterForNavigation<QRScannerPage>();
            containerRegistry.RegisterForNavigation<OfferRedeemedPage>();
            containerRegistry.RegisterForNavigation<NotificationsPage>();
            containerRegistry.RegisterForNavigation<AboutPage>();
        }

        /// <summary>
        /// Does nothing when no "deviceToken" property has been stored.
        /// </summary>
        public async static void RegisterTokenAsync()
        {
            if (App.Current.Properties.ContainsKey("deviceToken"))
            {
                string token = (string)App.Current.Properties["deviceToken"];
                NotificationSaveRegIdRequest db = new NotificationSaveRegIdRequest();
                var headers = new System.Collections.Generic.Dictionary<string, string>();
                // The server receives the device id and the user's auth key as headers, while the
                // body carries the token and user id.
                headers.Add("UDID", CrossDeviceInfo.Current.Id);
                headers.Add("AuthKey", User.AuthKey);
                db.RegId = token;
                db.UserId = User.UserId;
                var response = await UserService.InsertNotificationRegId(db, headers);
                // A null response counts as not registered, so the flag is written as false.
                var isRegistered = response == null ? false : await response.GetDataAsync();
                App.Current.Properties["isTokenRegistered"] = isRegistered;
                // Saving the properties keeps the registration flag across app restarts.
                await Current.SavePropertiesAsync();
            }
        }
    }
}
