/*
 * Lets the user pick business types of interest, shown two per row, and saves the choice locally
 * and, for non-guest users, on the server. OnNavigatingTo loads all business types, and also the
 * user's saved types when IsMyInterestPage is set. It then pairs the active types into
 * BusinessCategoryCombo rows and counts them in _allSelectedCount. All, None and CategorySelected
 * keep SelectedCount in step with the IsSelected flags. Next replaces App.User.FavBizTypes with
 * the selection, saves it, and navigates back or to the stores page. CanGoNext is cleared while
 * network calls run.
 */
using Synolin.Constants;
using Synolin.Models;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Synolin.ViewModels
{
    public class InterestsPageViewModel : BaseViewModel, INavigationAware
    {
        /// <summary>
        /// _selectedCount is the number of categories selected now. _allSelectedCount is the number
        /// of active categories counted while building the rows, and All uses it.
        /// </summary>
        int _selectedCount;
        int _allSelectedCount;

        bool canGoNext;
        ObservableCollection<BusinessCategoryCombo> businessCategories;

        public InterestsPageViewModel(INavigationService navigationService, IPageDialogService dialogService)
        {
            NavigationService = navigationService;
            DialogService = dialogService;
            CanGoNext = true;           
            AllCommand = new DelegateCommand(All);
            NoneCommand = new DelegateCommand(None);
            NextCommand = new DelegateCommand(Next);
            SkipCommand = new DelegateCommand(Skip);

            CategorySelectionChangedCommand = new DelegateCommand<BusinessCategory>(CategorySelected);
            BusinessCategories = new ObservableCollection<BusinessCategoryCombo>();

            SelectedCount = 0;
        }

        public DelegateCommand AllCommand { get; }
        public DelegateCommand NoneCommand { get; }
        public DelegateCommand NextCommand { get; }
        public DelegateCommand SkipCommand { get; }
        public DelegateCommand<BusinessCategory> CategorySelectionChangedCommand { get; }
        public int SelectedCount
        {
            get { return _selectedCount; }
            set { SetProperty(ref _selectedCount, value); }
        }

        /// <summary>
        /// Not set in this class. When true, the page edits existing interests: it preselects the
        /// saved types and returns with GoBack instead of opening the stores page.
        /// </summary>
        public bool IsMyInterestPage { get; set; }    

        public bool CanGoNext
        {
            get { return canGoNext; }
            set { SetProperty(ref canGoNext, value); }
        }

        public ObservableCollection<BusinessCategoryCombo> BusinessCategories
        {
            get { return businessCategories; }
            set { SetProperty(ref businessCategories, value); }
        }

        void All()
        {
            foreach (BusinessCategoryCombo item in BusinessCategories)
            {
                item.BusinessCategory1.IsSelected = true;

                if (item.BusinessCategory2 != null)
                {
                    item.BusinessCategory2.IsSelected = true;
                }
            }

            // The total comes from _allSelectedCount rather than a loop. For example, 5 active
            // types give 3 rows and SelectedCount 5.
            SelectedCount = _allSelectedCount;
        }

        void None()
        {
            foreach (BusinessCategoryCombo item in BusinessCategories)
            {
                item.BusinessCategory1.IsSelected = false;

                if (item.BusinessCategory2 != null)
                {
                    item.BusinessCategory2.IsSelected = false;
                }
            }

            SelectedCount = 0;
        }

        void Skip()
        {
            NavigationService.NavigateAsync($"/{Pages.Stores}");
        }

        async void Next()
        {
            CanGoNext = false;

            var request = new InterestsRequest();
            request.Ids = new List<long>();
            // The saved types are replaced by this selection.
            App.User.FavBizTypes.Clear();

            // Both slots are checked with ?. and == true, so a half-filled last row, which has a
            // null BusinessCategory2, is skipped safely.
            foreach (BusinessCategoryCombo item in BusinessCategories)
            {
                if (item.BusinessCategory1?.IsSelected == true)
                {
                    request.Ids.Add(item.BusinessCategory1.BusinessTypeId);
                    App.User.FavBizTypes.Add(item.BusinessCategory1);
                }

                if (item.BusinessCategory2?.IsSelected == true)
                {
                    request.Ids.Add(item.BusinessCategory2.BusinessTypeId);
                    App.User.FavBizTypes.Add(item.BusinessCategory2);
                }
            }

            // The user is stored locally before any server call, so the local favourites change
            // even if the server later rejects them.
            await App.DBHelper.SaveUserAsync(App.User);
            request.Flag = true;

            bool isSuccess = true;

            // Guests skip the server entirely and go straight to navigation, with isSuccess still
            // true.
            if (!App.User.IsGuest)
            {
                request.Id = App.User.UserId;
                // An empty header dictionary is passed here, while loading saved types sends UDID,
                // UserId and AuthKey headers.
                var headers = new Dictionary<string, string>();
                var response = await App.UserService.SaveInterests(request, headers);
                CanGoNext = true;

                // A null response shows a generic alert and stops without navigating.
                if (response == null)
                {
                    await DialogService.DisplayAlertAsync(AppConst.AppName, "Something went wrong. Please try again later.", AppConst.Ok);
                    return;
                }

                // Any code other than 100 counts as failure and shows the server's message. A 403
                // also resets navigation to the login page.
                if (response.Code != 100)
                {
                    isSuccess = false;
                    await DialogService.DisplayAlertAsync(AppConst.AppName, response.Message, AppConst.Ok);

                    if(response.Code == 403)
                    {
                        await NavigationService.NavigateAsync($"/{Pages.Login}");
                    }
                }
            }

            if (isSuccess)
            {
                // When editing, the page returns to where it came from. Otherwise the leading
                // slash makes the stores page an absolute navigation that replaces the stack.
                if (IsMyInterestPage)
                {
                    await NavigationService.GoBackAsync();
                }
                else
                {
                    await NavigationService.NavigateAsync($"/{Pages.Stores}");
                }
            }
        }

        /// <summary>
        /// Toggles the tapped category and moves the count by one. For example, tapping a selected
        /// item while the count is 4 deselects it and leaves 3.
        /// </summary>
        void CategorySelected(BusinessCategory category)
        {
            category.IsSelected = !category.IsSelected;

            if (category.IsSelected)
            {
                SelectedCount++;
            }
            else
            {
                SelectedCount--;
            }
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
            // Re-enables Next when leaving, in case a call left it disabled.
            CanGoNext = true;
        }

        public void OnNavigatedTo(NavigationParameters parameters)
        {

        }

        /// <summary>
        /// async void, so the page can appear before the categories arrive. IsLoading covers the
        /// first request.
        /// </summary>
        public async void OnNavigatingTo(NavigationParameters parameters)
        {
            CanGoNext = false;

            IsLoading = true;
            var response = await App.CommonService.GetBusinessTypes();
            IsLoading = false;
            CanGoNext = true;

            if (response == null)
            {
                await DialogService.DisplayAlertAsync(AppConst.AppName, "Something went wrong. Please try again later.", AppConst.Ok);
                return;
            }

            var categories = await response.GetDataAsync(NavigationService, DialogService);
            var userFavCategories = new List<BusinessCategory>();

            var responseUser = new ApiResponse<List<BusinessCategory>>();

            if (IsMyInterestPage)
            {
                // The per-user request carries the device ID and the stored UserId and AuthKey as
                // headers.
                var headers = new Dictionary<string, string>();
                headers.Add("UDID", Plugin.DeviceInfo.CrossDeviceInfo.Current.Id);
                headers.Add("UserId", App.User.UserId.ToString());
                headers.Add("AuthKey", App.User.AuthKey);

                responseUser = await App.CommonService.GetBusinessTypesByUser(headers);

                if (responseUser != null)
                {
                    userFavCategories = await responseUser.GetDataAsync(NavigationService, DialogService);
                }
            }


            if (categories != null)
            {
                var colCount = 0;
                // The backing field is reset directly, so no change notice is raised. The
                // SelectedCount++ calls below do raise notices.
                _selectedCount = 0;
                BusinessCategoryCombo combo = null;

                for (int i = 0; i < categories.Count; i++)
                {
                    if (categories[i].IsActive)
                    {
                        _allSelectedCount++;
                        // A type is preselected when its BusinessTypeId appears in the user's
                        // saved list.
                        if (IsMyInterestPage && userFavCategories != null && userFavCategories.Where(x => x.BusinessTypeId == categories[i].BusinessTypeId).Any())
                        {
                            categories[i].IsSelected = true;
                            SelectedCount++;
                        }

                        // colCount counts active types only, so inactive ones leave no gaps. An
                        // odd count starts a new row; an even count fills the second slot and adds
                        // the row. With 5 active types the rows hold 1–2, 3–4, and 5 alone.
                        colCount++;

                        if (colCount % 2 != 0)
                        {
                            combo = new BusinessCategoryCombo();
                            combo.BusinessCategory1 = categories[i];
                        }
                        else
                        {
                            combo.BusinessCategory2 = categories[i];
                            BusinessCategories.Add(combo);
                            combo = null;
                        }
                    }
                }
                // An odd number of active types leaves a half-filled row whose BusinessCategory2
                // is null. All, None and Next allow for that.
                if (combo != null)
                {
                    BusinessCategories.Add(combo);
                }

                if (!IsMyInterestPage)
                {
                    // On first-time setup, every active type starts selected.
                    All();
                }
            }

        }
    }
}
