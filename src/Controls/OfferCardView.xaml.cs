/*
 * Shows a store offer card that, when tapped, opens the store detail page for the Store in its
 * binding context, using a navigation service the hosting page binds into the card.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Prism.Mvvm;
using Prism.Navigation;
using FFImageLoading;
using Synolin.Models;

namespace Synolin.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OfferCardView : ContentView
    {
        public INavigationService NavigationService
        {
            get { return (INavigationService)GetValue(NavigationServiceProperty); }
            set { SetValue(NavigationServiceProperty, value); }
        }
        /// <summary>
        /// Defaults to null and flows one way from the source, so a page that shows active stores
        /// must bind a service here or taps will throw.
        /// </summary>
        public static readonly BindableProperty NavigationServiceProperty =
                  BindableProperty.CreateAttached("NavigationService", typeof(INavigationService), typeof(OfferCardView), null, BindingMode.OneWay);
        
        void OnCardTapped(object sender, EventArgs e)
        {
            var store = (BindingContext as Store);
            // A tap on an inactive store is ignored before the service is checked.
            if (!store.IsActive)
                return;
            
            if (NavigationService == null)
                throw new Exception("NavigationService not found. Did you forgot to bind navigation service?");
            
            var navParams = new NavigationParameters();
            // The detail page reads the selected Store under the key "store".
            navParams.Add("store", store);

            NavigationService.NavigateAsync(Constants.Pages.StoreDetail, navParams);
        }
        
        public OfferCardView()
        {
            InitializeComponent();
        }
    }
}
