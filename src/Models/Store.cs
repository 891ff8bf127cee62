/*
 * A bindable model of a store and its offer: identity, description, images, location, contacts,
 * hours, categories, payment types, features, reviews and redemption settings. Most values raise
 * change notices through SetProperty. Several are plain auto-properties that change silently.
 * Read-only properties derive display text and a map Position from stored values. Reading either
 * contact number first splits ContactDetails once into two numbers. ToString yields the whole
 * object as JSON.
 */
using Newtonsoft.Json;
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using Xamarin.Forms.GoogleMaps;

namespace Synolin.Models
{
    public class Store : BindableBase
    {
        long storeId;
        public long StoreId
        {
            get { return storeId; }
            set { SetProperty(ref storeId, value); }
        }
        long userId;
        public long UserId
        {
            get { return userId; }
            set { SetProperty(ref userId, value); }
        }
        string storeName;
        public string StoreName
        {
            get { return storeName; }
            set { SetProperty(ref storeName, value); }
        }
        string storeDesc;
        public string StoreDesc
        {
            get { return storeDesc; }
            set { SetProperty(ref storeDesc, value); }
        }
        string storeImgPath;
        public string StoreImgPath
        {
            get { return storeImgPath; }
            set { SetProperty(ref storeImgPath, value); }
        }
        string storeAddress;
        public string StoreAddress
        {
            get { return storeAddress; }
            set { SetProperty(ref storeAddress, value); }
        }
        List<ImageResource> storeImageList;
        public List<ImageResource> StoreImageList
        {
            get { return storeImageList; }
            set { SetProperty(ref storeImageList, value); }
        }
        /// <summary>
        /// These coordinates are plain auto-properties. Changing them raises no notice, so a view
        /// bound to Position is not told to refresh.
        /// </summary>
        public double StoreLat { get; set; }
        public double StoreLong { get; set; }
        /// <summary>
        /// Builds a new Position on every read; for example, StoreLat 12.5 and StoreLong 77.6 give
        /// Position(12.5, 77.6).
        /// </summary>
        public Position Position
        {
            get { return new Position(StoreLat, StoreLong); }
        }

        public string StoreMenuImgPath { get; set; }

        List<ImageResource> storeMenuList;
        public List<ImageResource> StoreMenuList
        {
            get { return storeMenuList; }
            set { SetProperty(ref storeMenuList, value); }
        }
        /// <summary>
        /// Holds raw comma-separated contact numbers, which UpdateContactNumbers consumes and then
        /// clears.
        /// </summary>
        public string ContactDetails { get; set; }
        string contactNumber1;
        public string ContactNumber1
        {
            // Both contact getters call UpdateContactNumbers first, so reading a number can change
            // the object's state.
            get { UpdateContactNumbers();return contactNumber1;}
            set { SetProperty(ref contactNumber1, value); }
        }
        string contactNumber2;
        public string ContactNumber2
        {
            get { UpdateContactNumbers(); return contactNumber2; }
            set { SetProperty(ref contactNumber2, value); }
        }

        /// <summary>
        /// Splits ContactDetails on commas into the two backing fields. For example, "111,222,333"
        /// gives 111 and 222, and the third part is dropped. "111" sets only the first number and
        /// leaves the second unchanged. Spaces are kept, so "111, 222" yields " 222". The fields
        /// are written directly, so no change notice fires.
        /// </summary>
        private void UpdateContactNumbers()
        {
            if (!string.IsNullOrEmpty(ContactDetails))
            {
                var cts = ContactDetails.Split(',');
                if (cts.Length > 0)
                {
                    contactNumber1 = cts[0];
                }
                if (cts.Length > 1)
                {
                    contactNumber2 = cts[1];
                }
                // Clearing ContactDetails makes the split run only once per value; a new
                // ContactDetails set later is split again on the next read.
                ContactDetails = null;
            }
        }

        /// <summary>
        /// Tells whether Value is a percentage; the JSON key is ISPercentage.
        /// </summary>
        [JsonProperty("ISPercentage")]
        public bool IsPercentage { get; set; }
        public double Value { get; set; }
        public int OfferId { get; set; }
        public int BusinessTypeId { get; set; }
        public string BusinessTypeName { get; set; }
        public double Distance { get; set; }
        /// <summary>
        /// Shows Distance unrounded; for example, 2.5 gives "2.5 km".
        /// </summary>
        public string DistanceInKm { get { return $"{Distance} km"; } }
        bool isSeparatorVisible;
        public bool IsSeparatorVisible
        {
            get { return isSeparatorVisible; }
            set { SetProperty(ref isSeparatorVisible, value); }
        }
        public string openingTime;
        public string OpeningTime
        {
            get { return openingTime; }
            set { SetProperty(ref openingTime, value); }
        }
        public string closingTime;
        public string ClosingTime
        {
            get { return closingTime; }
            set { SetProperty(ref closingTime, value);  }
        }
        /// <summary>
        /// A null or empty OpeningTime gives "Closed Today" whatever ClosingTime holds. Otherwise
        /// 9:00 and 18:00 give "Open Today 9:00 -  18:00", with two spaces after the dash. This
        /// value raises no notice of its own when either time changes.
        /// </summary>
        public string StoreTime
        {
            get
            {
                if (string.IsNullOrEmpty(OpeningTime))
                    return "Closed Today";

                return $"Open Today {OpeningTime} -  {ClosingTime}";
            }
        }

        public string Speciality { get; set; }
        public string ClosedDays { get; set; }
        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string Area { get; set; }
        public string Zipcode { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        bool isLiked;
        public bool IsLiked
        {
            get { return isLiked; }
            set { SetProperty(ref isLiked, value); }
        }
        public string WebSiteAddress { get; set; }
        public string OfferDescription { get; set; }
        /// <summary>
        /// The backing fields for this list and the two lists below are declared further down in
        /// the class.
        /// </summary>
        public List<BusinessCategory> BusinessTypeList
        {
            get { return businessTypeList; }
            set { SetProperty(ref businessTypeList, value); }
        }
        public List<PaymentType> PaymentTypeList
        {
            get => paymentTypeList;
            set => SetProperty(ref paymentTypeList, value);
        }
        
        public List<Feature> FeaturesList
        {
            get => featuresList;
            set => SetProperty(ref featuresList, value);
        }



        List<BusinessCategory> businessTypeList;
        public int GroupCount { get; set; }
        /// <summary>
        /// Prefixes the count with a plus sign; for example, GroupCount 3 gives "+3 locations", and
        /// 0 still gives "+0 locations".
        /// </summary>
        public string GroupCountText { get { return $"+{GroupCount} locations"; } }
        public bool IsActive { get; set; }
        string dateDiff;
        public string DateDiff
        {
            get { return dateDiff; }
            set { SetProperty(ref dateDiff, value); }
        }
        public int OfferHistoryId { get; set; }
        public int HistoryCount { get; set; }
        int avgRating;
        public int AvgRating
        {
            get { return avgRating; }
            set { SetProperty(ref avgRating, value); }
        }

        string tnc;
        public string TnC
        {
            get { return tnc; }
            set { SetProperty(ref tnc, value); }
        }
        public bool IsPhoneScan { get; set; }
        public bool IsQRScan { get; set; }
        public int UserViewedCount { get; set; }
        string saticCode;
        public string StaticCode
        {
            get { return saticCode; }
            set { SetProperty(ref saticCode, value); }
        }
        string howToRedeem;
        public string HowToRedeem
        {
            get { return howToRedeem; }
            set { SetProperty(ref howToRedeem, value); }
        }
        Review selfReview;
        public Review SelfReview
        {
            get { return selfReview; }
            set { SetProperty(ref selfReview, value); }
        }
        List<Review> reviewList;
        public List<Review> ReviewList
        {
            get { return reviewList; }
            set { SetProperty(ref reviewList, value); }
        }
        string youtubeLink;
        public string YoutubeLink
        {
            get { return youtubeLink; }
            set { SetProperty(ref youtubeLink, value); }
        }

        public double discount;
        public double Discount
        {
            get { return discount; }
            set { SetProperty(ref discount, value); }
        }
        private List<PaymentType> paymentTypeList;
        private List<Feature> featuresList;

        /// <summary>
        /// Starts with the separator visible and all three lists empty, so loops over categories,
        /// payment types and features meet no null unless the lists are later replaced with null.
        /// </summary>
        public Store()
        {
            IsSeparatorVisible = true;
            BusinessTypeList = new List<BusinessCategory>();
            FeaturesList = new List<Feature>();
            PaymentTypeList = new List<PaymentType>();
        }
        /// <summary>
        /// Serializing reads ContactNumber1 and ContactNumber2, so this also runs the contact split
        /// and clears ContactDetails on this instance.
        /// </summary>
        public override string ToString()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }
    }
}
