/*
 * Hides the side menu just past the page's left edge whenever the page is sized, then gives the
 * menu and its hidden offset to the bound view model, which can slide the drawer from there.
 */
using Synolin.Controls;
using Synolin.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Synolin.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class StoresPage : ContentPage
    {
        /// <summary>
        /// Negative page width: a page 400 wide parks the menu at -400, fully off-screen.
        /// </summary>
        private double initialTranslateX = 0;
        private StoresPageViewModel vm;

        public StoresPage()
		{
			InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Stays null for any other context type, so sizing then skips the handoff.
            vm = BindingContext as StoresPageViewModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            this.initialTranslateX = -width;
            sideMenu.TranslationX = initialTranslateX;
            sideMenu.IsVisible = true;
            // If the binding context arrives after sizing, the view model gets the drawer only on
            // the next size allocation.
            if (vm != null)
            {
                vm.drawer = sideMenu;
                vm.initialTranslateX = initialTranslateX;
            }
        }
    }
}
