// Stand-in for the app's REST server: its records, seeded from seed.json and kept in memory.
using System.Collections.Generic;

namespace ApiServer
{
    /// <summary>
    /// Plain record classes with settable properties and no checks or behaviour; Seed gathers a
    /// list of each kind plus one Channel, so one object carries them all. Account starts with
    /// empty FavTypeIds and Registrations lists, and Registrations has no setter, so its entries
    /// can only be changed through that same list.
    /// </summary>
    public class BusinessType
    {
        public long BusinessTypeId { get; set; }
        public string BusinessTypeName { get; set; }
        public string ImageURL { get; set; }
        public string Description { get; set; }
        public bool IsActive { get; set; }
    }

    public class Account
    {
        public long UserId { get; set; }
        public string UserName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string UserEmail { get; set; }
        public string Password { get; set; }
        public string Gender { get; set; }
        public string UserContactNumber { get; set; }
        public string UserAddress { get; set; }
        public string ProfilePic { get; set; }
        public string SocialId { get; set; }
        public bool IsFacebook { get; set; }
        public bool IsGmail { get; set; }
        public bool IsChangePassword { get; set; }
        public List<long> FavTypeIds { get; set; } = new List<long>();
        public string Otp { get; set; }
        public bool OtpVerified { get; set; }
        public List<Registration> Registrations { get; } = new List<Registration>();
    }

    public class Registration
    {
        public string RegId { get; set; }
        public string UDID { get; set; }
        public string OS { get; set; }
    }

    public class StoreRecord
    {
        public long StoreId { get; set; }
        public string StoreName { get; set; }
        public string StoreDesc { get; set; }
        public string StoreImgPath { get; set; }
        public string StoreAddress { get; set; }
        public double StoreLat { get; set; }
        public double StoreLong { get; set; }
        public List<long> BusinessTypeIds { get; set; }
        public string ContactDetails { get; set; }
        public string OpeningTime { get; set; }
        public string ClosingTime { get; set; }
        public List<string> Images { get; set; }
        public List<string> Menu { get; set; }
        public List<string> Payments { get; set; }
        public List<string> Features { get; set; }
        public string YoutubeLink { get; set; }
        public string VoucherCode { get; set; }
        public double Discount { get; set; }
        public bool IsPercentage { get; set; }
    }

    public class ReviewRecord
    {
        public long ReviewId { get; set; }
        public long StoreId { get; set; }
        public long UserId { get; set; }
        public string UserName { get; set; }
        public string UserReview { get; set; }
        public double Rating { get; set; }
    }

    public class Video
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string PublishedAt { get; set; }
        public long ViewCount { get; set; }
        public long LikeCount { get; set; }
    }

    public class Channel
    {
        public string ChannelId { get; set; }
        public List<Video> Videos { get; set; }
    }

    public class Seed
    {
        public List<BusinessType> BusinessTypes { get; set; }
        public List<Account> Users { get; set; }
        public List<StoreRecord> Stores { get; set; }
        public List<ReviewRecord> Reviews { get; set; }
        public Channel Youtube { get; set; }
    }
}
