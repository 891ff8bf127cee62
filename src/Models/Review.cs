/*
 * One user's review of a store, with author details, review text and a rating.
 */
using Prism.Mvvm;

namespace Synolin.Models
{
    public class Review : BindableBase
    {
        public long ReviewId { get; set; }
        public long UserId { get; set; }
        public long StoreId { get; set; }
        public string UserName { get; set; }
        public string UserReviewCount { get; set; }
        string profilePic;
        public string UserProfilePicture
        {
            // Falls back to an embedded profile icon when no picture was set or the picture is
            // empty, so an image bound here always gets a source. The fallback shows only on
            // reads; the stored field stays empty.
            get { return string.IsNullOrEmpty(profilePic)?"resource://Synolin.Resources.ic_profile.svg":profilePic; }
            set { SetProperty(ref profilePic, value); }
        }
        public string UserReviewDayDiff { get; set; }
        public string UserRatedStr { get; set; }
        string userReview;
        public string UserReview
        {
            get { return userReview; }
            set { SetProperty(ref userReview, value); }
        }
        double rating;
        public double Rating
        {
            get { return rating; }
            set
            {
                // Rating is a double and raises a change notice, so bound rating controls update
                // when it is replaced.
                SetProperty(ref rating, value);
            }
        }
    }



}
