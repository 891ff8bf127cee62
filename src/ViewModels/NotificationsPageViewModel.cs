/*
 * Backs the notifications page with a bindable collection and a bindable flag saying whether
 * notifications are available. The collection starts empty and nothing in this class adds to it.
 * The flag starts true and is cleared every time the page is navigated to.
 */
using System.Collections.ObjectModel;
using Synolin.Models;
using Prism.Navigation;
using Prism.Services;

namespace Synolin.ViewModels
{
    public class NotificationsPageViewModel : BaseViewModel, INavigationAware, INavigatedAware, INavigatingAware
    {
        public NotificationsPageViewModel(INavigationService navigationService, IPageDialogService dialogService) : base(navigationService, dialogService)
        {
            // The collection is created up front so bindings never see null; assigning a new one
            // through the setter raises a change notification via SetProperty.
            Notifications = new ObservableCollection<Notifications>();
            IsNotificationsAvailable = true;
        }

        private bool isNotificationsAvailable;
        public bool IsNotificationsAvailable
        {
            get { return isNotificationsAvailable; }
            set { SetProperty(ref isNotificationsAvailable, value); }
        }

        private ObservableCollection<Notifications> notifications;
        public ObservableCollection<Notifications> Notifications
        {
            get { return notifications; }
            set { SetProperty(ref notifications, value); }
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
            
        }

        public void OnNavigatedTo(NavigationParameters parameters)
        {
            // Arriving always clears the flag, whatever the collection holds.
            IsNotificationsAvailable = false;
        }

        public void OnNavigatingTo(NavigationParameters parameters)
        {
            
        }
    }
}
