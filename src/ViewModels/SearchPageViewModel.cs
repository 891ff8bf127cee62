/*
 * Searches stores near the device's position by text and lists them page by page as the list
 * scrolls. Initialize runs on each OnNavigatedTo, gets the current position and then enables
 * searching. SearchCommand cancels any earlier search, and on the main thread InitSearch resets
 * the shared offerListRequest to page 1 and empties Stores before GetOffers loads the first page.
 * OnItemAppearing loads further pages through the same request when the last store shows. The one
 * headers dictionary, built in the constructor from the signed-in user and device id, is sent with
 * every request.
 */
using Plugin.DeviceInfo;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using Synolin.Constants;
using Synolin.Models;
using Synolin.Views;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;

namespace Synolin.ViewModels
{
    public class SearchPageViewModel : BaseViewModel, INavigationAware
    {
        #region Members

        /// <summary>
        /// Device position set by Initialize and copied into the request each time a search starts,
        /// so a search started before Initialize finishes uses whatever value it holds then.
        /// </summary>
        private Position position;
        private double lastDistance;

        private Dictionary<string, string> headers;
        /// <summary>
        /// One request object shared by InitSearch, GetOffers and OnItemAppearing. Its PageNo is 0
        /// before any search, set to 1 by InitSearch, and then set to the page number each reply
        /// carries.
        /// </summary>
        private StoreListRequest offerListRequest;

        private string searchText;
        private ObservableCollection<Store> stores;

        private bool canSearch;
        /// <summary>
        /// Starts true, so no empty state is shown before a search. It is then set from whether
        /// Stores has items after each load, and set to false after a null response.
        /// </summary>
        private bool isOfferAvailable;
        
        public double initialTranslateX;
        public SearchPageViewModel(INavigationService navigationService, IPageDialogService dialogService)
        {
            NavigationService = navigationService;
            DialogService = dialogService;
            SearchCommand = new DelegateCommand(Search);
            ItemAppearingCommand = new DelegateCommand<Store>(OnItemAppearing);
            Stores = new ObservableCollection<Store>();
            offerListRequest = new StoreListRequest();
            IsOfferAvailable = true;
            headers = new Dictionary<string, string>();
            headers.Add("UserId", App.User?.UserId + "");
            headers.Add("UDID", CrossDeviceInfo.Current.Id);
            headers.Add("AuthKey", App.User.AuthKey);
            SearchText = "";
        }
        #endregion

        #region Commands
        public DelegateCommand<Store> ItemAppearingCommand { get; }
        public DelegateCommand SearchCommand { get; }
        #endregion

        #region Data Members
        public string SearchText
        {
            get => searchText;
            set
            {
                SetProperty(ref searchText, value);
                SearchTextChanged();
            }
        }

        public ObservableCollection<Store> Stores
        {
            get => stores;
            set { SetProperty(ref stores, value); }
        }

        public bool CanSearch
        {
            get => canSearch;
            set { SetProperty(ref canSearch, value); }
        }

        public bool IsOfferAvailable
        {
            get => isOfferAvailable;
            set { SetProperty(ref isOfferAvailable, value); }
        }
        #endregion

        #region Event Handlers
        private void OnItemAppearing(Store visibleItem)
        {
            // PageNo is 0 until the first search has run, so scrolling before any search loads
            // nothing; nor does scrolling while a page is still loading.
            if (offerListRequest.PageNo == 0 || Stores.Count == 0 || IsLoading) return;

            Store lastItem = Stores.Last();

            // Only the last item triggers a load, so scrolling through earlier items requests
            // nothing; Equals is reference equality unless Store overrides it.
            if (visibleItem.Equals(lastItem))
            {
                GetOffers(offerListRequest);
            }
        }

        #endregion

        #region Private Methods

        private void SearchTextChanged()
        {
        }

        /// <summary>
        /// Belongs to the latest search. GetOffers reads its token, so Search must have run before
        /// any GetOffers call; OnItemAppearing's PageNo check ensures this for paging.
        /// </summary>
        CancellationTokenSource _searchCancelTokenSource;

        void Search()
        {
            // Cancelling the token drops the reply of an earlier search that is still loading, so
            // it adds no stores to the new list.
            if (_searchCancelTokenSource != null)
                _searchCancelTokenSource.Cancel();

            _searchCancelTokenSource = new CancellationTokenSource();

            // The search runs on the UI thread, so the Stores reset in InitSearch and the bound
            // state it sets are changed there.
            Device.BeginInvokeOnMainThread(InitSearch);
        }

        private void InitSearch()
        {
            // Setting PageNo to 1 also marks that a search has started, which OnItemAppearing
            // checks before paging.
            offerListRequest.PageNo = 1;
            offerListRequest.Latitude = position.Latitude;
            offerListRequest.Longitude = position.Longitude;
            offerListRequest.SearchText = SearchText;

            // A new collection rather than Clear, so the list binding sees one property change for
            // the reset.
            Stores = new ObservableCollection<Store>();
            GetOffers(offerListRequest);
        }

        private async void GetOffers(StoreListRequest request)
        {
            try
            {
                // The token is read before awaiting, so a Search started during the request
                // cancels exactly this call's token.
                var token = _searchCancelTokenSource.Token;
                IsLoading = true;
                ApiResponse<Paging<Store>> response = await App.StoreService.GetSearchOffers(request, headers);
                // A cancelled call returns here without touching IsLoading or Stores, leaving both
                // to the newer search.
                if (token.IsCancellationRequested) return;
                IsLoading = false;

                if (response == null)
                {
                    await DialogService.DisplayAlertAsync(AppConst.AppName, "Something went wrong. Please try again later.", AppConst.Ok);
                    IsOfferAvailable = IsLoading = false;
                    return;
                }

                var stores = await response.GetDataAsync(NavigationService, DialogService);

                if (stores != null)
                {
                    // The next page request sends the page number this reply carries, taken from
                    // the server rather than counted here.
                    request.PageNo = stores.PageNo;
                    // Items are added on the main thread because the collection is bound to the
                    // UI.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        foreach (Store r in stores.list)
                        {
                            r.IsActive = true;
                            Stores.Add(r);
                        }
                        // Set after the adds, so the empty state shows only when the list is still
                        // empty after this page; once stores exist it stays true for later pages.
                        IsOfferAvailable = Stores.Count > 0;
                    });
                }
            }
            catch (Exception ex)
            {
                // IsLoading is cleared so paging can resume after an error, since OnItemAppearing
                // skips while it is true.
                IsLoading = false;
                CrashlyticsKit.Crashlytics.Instance.RecordException(ex);
                await DialogService.DisplayAlertAsync(AppConst.AppName, "Something went wrong. Please try again later.", AppConst.Ok);
            }
        }
        #endregion

        #region Overrides

        public override async void Initialize()
        {
            base.Initialize();
            try
            {
                // If getting the position throws, the error is recorded and position keeps its
                // earlier value.
                position = await App.LocationHelper.GetCurrentPosition(1);
            }
            catch (Exception ex)
            {
                CrashlyticsKit.Crashlytics.Instance.RecordException(ex);
            }

            // Searching is enabled whether or not the position was found.
            CanSearch = true;
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(NavigationParameters parameters)
        {
            // Runs on every arrival at the page, so the position is fetched again each time.
            Initialize();
        }

        public void OnNavigatingTo(NavigationParameters parameters)
        { }
        #endregion
    }
}
