/*
 * View model for the about page with no state of its own: it passes both services to the base view
 * model, and the three Prism navigation handlers it must implement are left empty.
 */
using Prism.Navigation;
using Prism.Services;

namespace Synolin.ViewModels
{
    public class AboutPageViewModel : BaseViewModel, INavigationAware, INavigatedAware, INavigatingAware
    {
        public AboutPageViewModel(INavigationService navigationService, IPageDialogService dialogService) : base(navigationService, dialogService)
        {
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
            
        }

        public void OnNavigatedTo(NavigationParameters parameters)
        {
            
        }

        public void OnNavigatingTo(NavigationParameters parameters)
        {
            
        }
    }
}
