/*
 * Shows the outcome of redeeming an offer. The scanner view model navigates here with the API
 * response under the "response" key. On arrival that response is unwrapped into a Store, and the
 * title, discount text and description are set from it.
 */
using System;
using Synolin.Models;
using Prism.Navigation;
using Prism.Services;

namespace Synolin.ViewModels
{
    public class OfferRedeemedPageViewModel : BaseViewModel, INavigationAware, INavigatedAware, INavigatingAware
    {
        public OfferRedeemedPageViewModel(INavigationService navigationService, IPageDialogService dialogService) : base(navigationService, dialogService)
        {
        }

        private string title;
        public string Title
        {
            get { return title; }
            set { SetProperty(ref title, value); }
        }

        private string discount;
        public string Discount
        {
            get { return discount; }
            set { SetProperty(ref discount, value); }
        }

        private string description;
        public string Description
        {
            get { return description; }
            set { SetProperty(ref description, value); }
        }

        private Store store;
        public Store Store
        {
            get { return store; }
            set { SetProperty(ref store, value); }
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
            
        }

        /// <summary>
        /// async void, so the bound properties are filled in only after GetDataAsync completes, and
        /// each change reaches the view through SetProperty.
        /// </summary>
        public async void OnNavigatedTo(NavigationParameters parameters)
        {
            // Without the key nothing is set, and all the bound texts stay null.
            if (parameters.ContainsKey("response"))
            {
                // The navigation and dialog services from the base class are handed to
                // GetDataAsync; a null result is taken as a failed redemption.
                Store = await (parameters["response"] as ApiResponse<Store>).GetDataAsync(NavigationService, DialogService);
                if (Store == null)
                {
                    Title = "Failed";
                    Description = "Failed to redeem offer.";
                }
                else
                {
                    Title = "Success";
                    // A zero or negative discount leaves Discount unset. For example, 15 with
                    // IsPercentage gives "15 % off", and without it gives "15 Rs. off".
                    if(Store.Discount > 0)
                    {
                        if (Store.IsPercentage)
                            Discount = $"{Store.Discount} % off";
                        else
                            Discount = $"{Store.Discount} Rs. off";
                    }
                    Description = "Congratulations! Offer redeemd successfully.";
                }
            }
        }

        public void OnNavigatingTo(NavigationParameters parameters)
        {
            
        }
    }
}
