/*
 * Lists a channel's videos from App.GoogleApiService, one page at a time. Initialize, called from
 * OnNavigatingTo, loads a page with the current pageToken, and OnItemAppearing loads the next one
 * when the last video appears. Each page's items are appended to Videos, and its NextPageToken is
 * kept in pageToken. IsLoading guards against overlapping loads, and IsVideosAvailable turns false
 * only when no videos are loaded.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Synolin.Constants;
using Synolin.Models;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;

namespace Synolin.ViewModels
{
	public class YoutubeChannelPageViewModel : BaseViewModel, INavigationAware
	{
        #region Members
        /// <summary>
        /// Token sent with the next request; null before the first reply.
        /// </summary>
        private string pageToken;
        private bool isVideosAvailable;
        private ObservableCollection<YoutubeVideo> videos;
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Synolin.ViewModels.YoutubeChannelPageViewModel"/> class.
        /// </summary>
        /// <param name="navigationService">Navigation service.</param>
        /// <param name="dialogService">Dialog service.</param>
        public YoutubeChannelPageViewModel(INavigationService navigationService, IPageDialogService dialogService) : base(navigationService, dialogService)
        {
            ItemAppearingCommand = new DelegateCommand<YoutubeVideo>(OnItemAppearing);

            Videos = new ObservableCollection<YoutubeVideo>();

            IsVideosAvailable = true;
        }
        #endregion

        #region Commands
        public DelegateCommand<YoutubeVideo> ItemAppearingCommand { get; }
        #endregion

        #region Data Members
        public bool IsVideosAvailable
        {
            get => isVideosAvailable;
            set { SetProperty(ref isVideosAvailable,value); }
        }

        public ObservableCollection<YoutubeVideo> Videos
        {
            get => videos;
            set { SetProperty(ref videos, value); }
        }
        #endregion

        #region Event Handlers
        private void OnItemAppearing(YoutubeVideo visibleItem)
        {
            // Scrolling before the first page arrives requests nothing, because pageToken is still
            // null; nor does scrolling while a page is still loading.
            if (pageToken == null || visibleItem == null || IsLoading) return;

            YoutubeVideo lastItem = Videos.Last();

            if (visibleItem.Equals(lastItem))
            {
                // The returned task is not awaited; IsLoading keeps a second load with the same
                // token from starting.
                GetVideos();
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// IsLoading is cleared as soon as the reply arrives, before the items are added.
        /// </summary>
        private async Task GetVideos()
        {
            IsLoading = true;
            ApiResponse<YoutubeDetailResponse> response = await App.GoogleApiService.GetYoutubeVideosByChannel(pageToken);
            IsLoading = false;

            if (response == null)
            {
                await DialogService.DisplayAlertAsync(AppConst.AppName, "Something went wrong. Please try again later.", AppConst.Ok);
                // A failed later page keeps the videos already shown; only an empty list switches
                // to the no-videos state.
                if (Videos.Count == 0) IsVideosAvailable = false;
            }
            else
            {
                YoutubeDetailResponse videosPage = await response.GetDataAsync(NavigationService, DialogService);

                foreach (YoutubeVideo video in videosPage.Items)
                {
                    Videos.Add(video);
                }

                // Replacing the token moves paging forward; a reply with no next token sets it to
                // null, and OnItemAppearing then requests nothing more.
                pageToken = videosPage.NextPageToken;

                IsVideosAvailable = Videos.Count > 0;
            }
        }
        #endregion

        #region Overrides
        public override void Initialize()
        {
            // Not awaited; on the first load pageToken is still null when it is passed to the
            // service.
            GetVideos();
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        { }

        public void OnNavigatedTo(NavigationParameters parameters)
        { }

        public void OnNavigatingTo(NavigationParameters parameters)
        {
            // Runs on every navigation to the page, each time calling GetVideos with the current
            // pageToken.
            Initialize();
        }
        #endregion
    }
}
