/*
 * Lets a user write a new review or edit an existing one, then returns the saved review to the
 * page it came from. OnNavigatingTo takes a review passed under "review" for editing; otherwise
 * the empty Review made in the constructor is used. PostReviewCommand runs PostReview, which adds
 * or updates the review through App.StoreService depending on ReviewId. It then goes back with the
 * result under the same "review" key.
 */
using Synolin.Constants;
using Synolin.Models;
using Plugin.DeviceInfo;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System.Collections.Generic;

namespace Synolin.ViewModels
{
    public class AddRatingPageViewModel : BaseViewModel, INavigationAware
    {
        #region Members
        /// <summary>
        /// Rebuilt on every post with the device id and the signed-in user's auth key.
        /// </summary>
        private Dictionary<string, string> headers;
        private Review review;
        #endregion

        /// <summary>
        /// Leaves the services, the command and Review unset.
        /// </summary>
        public AddRatingPageViewModel() { }
        public AddRatingPageViewModel(INavigationService navigationService, IPageDialogService dialogService)
        {
            NavigationService = navigationService;
            DialogService = dialogService;
            PostReviewCommand = new DelegateCommand(PostReview);
            Review = new Review();
        }

        #region Commands
        public DelegateCommand PostReviewCommand { get; }

        #endregion

        #region Data Members
        public Review Review
        {
            get => review;
            set { SetProperty(ref review, value); }
        }
        #endregion

        #region Private Methods
        private async void PostReview()
        {
            headers = new Dictionary<string, string>();
            headers.Add("UDID", CrossDeviceInfo.Current.Id);
            headers.Add("AuthKey", App.User.AuthKey);
            // A ReviewId of 0 marks a review not yet stored, so it is added and stamped with the
            // current user's id and name; any other id updates the stored review instead.
            if(Review.ReviewId == 0)
            {
                Review.UserId = App.User.UserId;
                Review.UserName = App.User.UserName;
                ApiResponse<Review> response = await App.StoreService.AddReview(Review, headers);
                if (response == null)
                {
                    // A null response ends the post here, so the page stays open and nothing is
                    // handed back.
                    await DialogService.DisplayAlertAsync(AppConst.AppName, "Something went wrong. Please try again later.", AppConst.Ok);
                    return;
                }
                else
                    Review = await response.GetDataAsync(NavigationService, DialogService);
            }
            else
            {
                ApiResponse<Review> response = await App.StoreService.UpdateReview(Review, headers);
                if (response == null)
                {
                    await DialogService.DisplayAlertAsync(AppConst.AppName, "Something went wrong. Please try again later.", AppConst.Ok);
                    return;
                }
                else
                    Review = await response.GetDataAsync(NavigationService, DialogService);
            }

            // Review now holds what GetDataAsync returned, and that object is handed back to the
            // previous page under "review".
            NavigationParameters parameters = new NavigationParameters();
            parameters.Add("review", Review);
            await NavigationService.GoBackAsync(parameters);
        }
        #endregion

        #region Overrides
        public void OnNavigatedFrom(NavigationParameters parameters)
        {
            
        }
        public void OnNavigatedTo(NavigationParameters parameters)
        {
            
        }
        public void OnNavigatingTo(NavigationParameters parameters)
        {
            if (parameters.ContainsKey("review"))
            {
                // The as cast leaves Review null if the parameter is not a Review.
                Review = parameters["review"] as Review;
            }
        }
        #endregion
    }
}
