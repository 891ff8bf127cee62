/*
 * A bindable profile of the app user. It holds account identity, contact details, payment and
 * guest state, favourite stores and business types with counts, device id and auth key,
 * notification distance settings, and social login data. Most values raise change notices. UserId,
 * IsActive, IsGuest, SocialId, IsFacebook, IsGmail and IsChangePassword are plain auto-properties
 * that change silently.
 */
using Synolin.Constants;
using Synolin.Helpers;
using Newtonsoft.Json;
using Prism.Mvvm;
using System.Collections.Generic;

namespace Synolin.Models
{
    public class User : BindableBase
    {
        /// <summary>
        /// UserId is a plain auto-property, so changing it raises no notice to bound views.
        /// </summary>
        public long UserId { get; set; }
        int userTypeId;
        public int UserTypeId
        {
            get { return userTypeId; }
            set { SetProperty(ref userTypeId, value); }
        }
        string userEmail;
        public string UserEmail
        {
            get { return userEmail; }
            set { SetProperty(ref userEmail, value); }
        }
        string password;
        public string Password
        {
            get { return password; }
            set { SetProperty(ref password, value); }
        }
        string userName;
        public string UserName
        {
            get { return userName; }
            set { SetProperty(ref userName, value); }
        }
        string firstName;
        public string FirstName
        {
            get { return firstName; }
            set { SetProperty(ref firstName, value); }
        }
        string lastName;
        public string LastName
        {
            get { return lastName; }
            set { SetProperty(ref lastName, value); }
        }
        string gender;
        public string Gender
        {
            get { return gender; }
            set { SetProperty(ref gender, value); }
        }
        string userContactNumber;
        public string UserContactNumber
        {
            get { return userContactNumber; }
            set { SetProperty(ref userContactNumber, value); }
        }
        bool isPaymentDone;
        public bool IsPaymentDone
        {
            get { return isPaymentDone; }
            set { SetProperty(ref isPaymentDone, value); }
        }
        public bool IsActive { get; set; }
        public bool IsGuest { get; set; }
        string userAddress;
        public string UserAddress
        {
            get { return userAddress; }
            set { SetProperty(ref userAddress, value); }
        }
        /// <summary>
        /// No constructor creates this list or FavBizTypes, so both start as null and readers must
        /// handle that.
        /// </summary>
        List<Store> favStores;
        public List<Store> FavStores
        {
            get { return favStores; }
            set { SetProperty(ref favStores, value); }
        }
        List<BusinessCategory> favBizTypes;
        public List<BusinessCategory> FavBizTypes
        {
            get { return favBizTypes; }
            set { SetProperty(ref favBizTypes, value); }
        }
        /// <summary>
        /// FavCount and HistoryCount are stored values rather than being computed from the lists,
        /// so they can differ from FavStores.Count.
        /// </summary>
        int favCount;
        public int FavCount
        {
            get { return favCount; }
            set { SetProperty(ref favCount, value); }
        }
        int historyCount;
        public int HistoryCount
        {
            get { return historyCount; }
            set { SetProperty(ref historyCount, value); }
        }
        string udid;
        public string UDID
        {
            get { return udid; }
            set { SetProperty(ref udid, value); }
        }
        string authKey;
        public string AuthKey
        {
            get { return authKey; }
            set { SetProperty(ref authKey, value); }
        }
        /// <summary>
        /// NotificationDistanceId and NotificationDistance are separate values that nothing here
        /// keeps in step. The float distance takes a NotificationDistance.Distance double only
        /// through an explicit cast.
        /// </summary>
        int  notificationDistanceId;
        public int NotificationDistanceId
        {
            get { return notificationDistanceId; }
            set { SetProperty(ref notificationDistanceId, value); }
        }
        float notificationDistance;
        public float NotificationDistance
        {
            get { return notificationDistance; }
            set { SetProperty(ref notificationDistance, value); }
        }


        /// <summary>
        /// The JSON key Id maps to SocialId, the same key SocialSignupRequest sends its Id under.
        /// </summary>
        [JsonProperty("Id")]
        public string SocialId { get; set; }
        public bool IsFacebook { get; set; }
        /// <summary>
        /// IsGmail uses the same JSON key that SocialSignupRequest.IsGoogle is sent as.
        /// </summary>
        public bool IsGmail { get; set; }
        public bool IsChangePassword { get; set; }
        string profilePic;
        public string ProfilePic
        {
            get { return profilePic; }
            set { SetProperty(ref profilePic, value); }
        }




    }
}
