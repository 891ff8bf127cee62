/*
 * Builds server endpoint URLs as strings from one settable base address, and also holds page-name
 * strings, a return-key enum and shared UI labels. Each endpoint is an expression-bodied property
 * or a method, so its URL is rebuilt from BaseAddress on every read rather than stored. Methods
 * that take request models copy chosen fields into a query string in a fixed order and append it
 * to the path. No request is sent here; callers only receive the address text.
 */
using System.Globalization;
using Xamarin.Forms;

namespace Synolin.Constants
{
    public static class Api
    {
        public static string BaseAddress { get; set; } = "https://salonhub.example/api/api";
        public static string Invite => string.Format("{0}/Common/SendWelcomeEmail", BaseAddress);
        public static string BusinessTypeList => string.Format("{0}/Common/GetBusinessTypeList", BaseAddress);
        public static string BusinessTypeListByUser => string.Format("{0}/User/GetUserBussinessTypeList", BaseAddress);
        public static string GetRoute => string.Format("{0}/Common/GetRoute", BaseAddress);
        public static string CreateReferral => string.Format("{0}/Common/CreateReferral", BaseAddress);
        public static string InsertNotificationRegId => string.Format("{0}/Common/InsertNotificationRegId", BaseAddress);
        #region User APIs
        public static string Login => string.Format("{0}/User/Login", BaseAddress);
        public static string Signup => string.Format("{0}/User/SignUp", BaseAddress);
        public static string ForgotPassword => string.Format("{0}/User/ForgotPassword", BaseAddress);
        public static string ChangePassword => string.Format("{0}/User/ChangePassword", BaseAddress);
        public static string ResetPassword => string.Format("{0}/User/ResetPassword", BaseAddress);
        public static string VerifyForgotOTP => string.Format("{0}/User/VerifyForgotOTP", BaseAddress);
        public static string UpdateUserPrimaryDetails => string.Format("{0}/User/UpdateUserPrimaryDetails", BaseAddress);
        public static string UpdateUserDetails => string.Format("{0}/User/UpdateUserDetails", BaseAddress);
        public static string ChangeFTPasswordRequest => string.Format("{0}/User/ChangeFTPasswordRequest", BaseAddress);
        public static string ChangeFirstTimePassword => string.Format("{0}/User/ChangeFirstTimePassword", BaseAddress);
        public static string SaveInterests => string.Format("{0}/User/SaveInterests", BaseAddress);
        public static string AddReview => string.Format("{0}/Store/InsertStoreReview", BaseAddress);
        public static string UpdateReview => string.Format("{0}/Store/UpdateStoreReview", BaseAddress);
        /// <summary>
        /// The id is formatted with the current culture, so GetUserDetail(42) gives
        /// "{BaseAddress}/User/GetUserDetail?UserId=42".
        /// </summary>
        public static string GetUserDetail(long uid) => string.Format("{0}/User/GetUserDetail?UserId={1}", BaseAddress, uid);
        public static string SaveFavStore => string.Format("{0}/User/SaveFavStore", BaseAddress);
        public static string GetUserLikedStore(long uid) => string.Format("{0}/User/GetUserLikedStore?UserId={1}", BaseAddress, uid);
        public static string GetUserHistory(long uid) => string.Format("{0}/User/GetUserHistory?UserId={1}", BaseAddress, uid);
        public static string GetUserNotificationList => string.Format("{0}/User/GetUserNotificationList", BaseAddress);
        public static string SaveUserNotificationDistance => string.Format("{0}/User/SaveUserNotificationDistance", BaseAddress);
        public static string GetNotificationDistance(long uid) => string.Format("{0}/User/GetNotificationDistance?UserId={1}", BaseAddress, uid);
        #endregion

        #region Common APIs
        /// <summary>
        /// This yields the same address as SearchStoreList further down, since both format the
        /// Store/GetSearchStoreList path.
        /// </summary>
        public static string SearchOffers => string.Format("{0}/Store/GetSearchStoreList", BaseAddress);
        public static string StoreList => string.Format("{0}/Store/GetStoreList", BaseAddress);
        public static string NearestStore => string.Format("{0}/Store/GetNearestStoreNotification", BaseAddress);
        /// <summary>
        /// The query is built as UserId, then Lat, then Long. The coordinates are written with a
        /// decimal point, whatever the device's number format.
        /// </summary>
        public static string GeoFenceOffers(Models.StoreListRequest request, long uid)
        {
            // UserId comes first and uses the current culture, which adds no separators to a long.
            // Lat and Long follow with the invariant culture, so uid 7 with a latitude of 51.5 and
            // a longitude of -0.12 gives "?UserId=7&Lat=51.5&Long=-0.12".
            string params1 = string.Format("?UserId={0}", uid);
            params1 += string.Format(CultureInfo.InvariantCulture, "&Lat={0}", request.Latitude);
            params1 += string.Format(CultureInfo.InvariantCulture, "&Long={0}", request.Longitude);
            return string.Format("{0}/Store/GetGeoFenceStores{1}", BaseAddress, params1);
        }
        #endregion

        #region Store APIs
        public static string AddTransactionRating => string.Format("{0}/Store/AddTransactionRating", BaseAddress);
        /// <summary>
        /// The StoreIds text is placed into the query exactly as passed, so any separators or
        /// characters it holds reach the URL unchanged.
        /// </summary>
        public static string OfferCount(string StoreIds) => string.Format("{0}/Store/GetOfferCount?StoreIds={1}", BaseAddress, StoreIds);
        public static string OfferDetail(Models.StoreDetailRequest request)
        {
            // StoreId comes before UserId, giving for example
            // "{BaseAddress}/Store/GetStoreDetail?StoreId=3&UserId=9".
            string params1 = string.Format("?StoreId={0}&UserId={1}", request.StoreId, request.UserId);
            return string.Format("{0}/Store/GetStoreDetail{1}", BaseAddress, params1);
        }
        /// <summary>
        /// This posts to the same ScanVoucherCode path as GetScanVoucherCode, but it also sends
        /// OfferId between UserId and VoucherCode.
        /// </summary>
        public static string RedeemOffer(Models.RedeemOfferRequest request)
        {
            string params1 = string.Format("?UserId={0}", request.UserId);
            params1 += string.Format("&OfferId={0}", request.OfferId);
            params1 += string.Format("&VoucherCode={0}", request.VoucherCode);
            return string.Format("{0}/Store/ScanVoucherCode{1}", BaseAddress, params1);
        }
        /// <summary>
        /// The query order is UserId, OfferId, then StoreId. Values are inserted as given, with no
        /// escaping.
        /// </summary>
        public static string GetRedeemCode(Models.RedeemCodeRequest request)
        {
            string params1 = string.Format("?UserId={0}", request.UserId);
            params1 += string.Format("&OfferId={0}", request.OfferId);
            params1 += string.Format("&StoreId={0}", request.StoreId);
            return string.Format("{0}/Store/GetRedemptionCode{1}", BaseAddress, params1);
        }
        /// <summary>
        /// Only UserId and VoucherCode are read from the request. Its OfferId and StoreId do not
        /// appear in this URL.
        /// </summary>
        public static string GetScanVoucherCode(Models.RedeemCodeRequest request)
        {
            string params1 = string.Format("?UserId={0}", request.UserId);
            params1 += string.Format("&VoucherCode={0}", request.VoucherCode);
            return string.Format("{0}/Store/ScanVoucherCode{1}", BaseAddress, params1);
        }
        public static string SearchStoreList => string.Format("{0}/Store/GetSearchStoreList", BaseAddress);
        #endregion
    }

    /// <summary>
    /// Page names are plain strings, and they do not always match the property name. Account
    /// returns "ProfilePage" and ImageGallery returns "ImagePreviewGallery".
    /// </summary>
    public static class Pages
    {
        public static string Login => "LoginPage";
        public static string Signup => "SignupPage";
        public static string ForgotPass => "ForgotPassPage";
        public static string ChangePass => "ChangePassPage";
        public static string ChangeFTPass => "ChangeFTPassPage";
        public static string Interests => "InterestsPage";
        public static string SetupInterests => "SetupInterestsPage";
        public static string Notifications => "NotificationsPage";
        public static string About => "AboutPage";
        public static string Stores => "StoresPage";
        public static string AddRating => "AddRatingPage";
        public static string StoreDetail => "StoreDetailPage";
        public static string Account => "ProfilePage";
        public static string QRScanner => "QRScannerPage";
        public static string OfferRedeemed => "OfferRedeemedPage";
        public static string Search => "SearchPage";
        public static string YoutubeChannel => "YoutubeChannelPage";
        public static string ImageGallery => "ImagePreviewGallery";
    }

    /// <summary>
    /// The enum takes default numbering, so Go is 0 and Search is 4.
    /// </summary>
    public enum ReturnKeyType
    {
        Go,
        Next,
        Done,
        Send,
        Search
    }

    /// <summary>
    /// These are fixed UI text values: the app title, dialog button captions and two side labels.
    /// </summary>
    public static class AppConst
    {
        public static string AppName => "SynoLin";
        public static string Ok => "OK";
        public static string Cancel => "Cancel";
        public static string Left => "Left";
        public static string Right => "Right";
    }
}
