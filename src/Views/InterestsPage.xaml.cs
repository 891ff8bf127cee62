/*
 * Xamarin.Forms page that marks each InterestsPageViewModel assigned as its binding context by
 * setting IsMyInterestPage to true.
 */
using Synolin.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Synolin.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InterestsPage : ContentPage
    {
        public InterestsPage()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // The cast yields null for a cleared context or another type, so those are left
            // untouched.
            var vm = BindingContext as InterestsPageViewModel;
            if (vm != null)
            {
                vm.IsMyInterestPage = true;
            }
        }
    }
}
