/*
 * Holds the navigation service, dialog service and loading flag that the page view models share,
 * and a CloseCommand that pops the current page. Every constructor calls RegisterCommands, so
 * CloseCommand exists even when a subclass constructor calls none of them explicitly and sets the
 * services itself.
 */
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;

namespace Synolin.ViewModels
{
    public class BaseViewModel : BindableBase
    {
        private INavigationService _navigationService;
        private IPageDialogService _dialogService;
        private bool isLoading;

        public INavigationService NavigationService
        {
            get { return _navigationService; }
            set { SetProperty(ref _navigationService, value); }
        }

        public IPageDialogService DialogService
        {
            get { return _dialogService; }
            set { SetProperty(ref _dialogService, value); }
        }

        public bool IsLoading
        {
            get { return isLoading; }
            set { SetProperty(ref isLoading, value); }
        }

        public DelegateCommand CloseCommand { get; private set; }

        private void RegisterCommands()
        {
            CloseCommand = new DelegateCommand(Close);
        }

        public BaseViewModel()
        {
            RegisterCommands();
        }

        public BaseViewModel(INavigationService navigationService)
        {
            NavigationService = navigationService;
            RegisterCommands();
        }

        public BaseViewModel(INavigationService navigationService, IPageDialogService dialogService)
        {
            NavigationService = navigationService;
            DialogService = dialogService;
            RegisterCommands();
        }

        public virtual void Initialize()
        {
        }

        public virtual void Close()
        {
            // The task is not awaited, so Close returns before the page is gone. NavigationService
            // must already be set, which the parameterless constructor leaves to the subclass.
            NavigationService.GoBackAsync();
        }
    }
}
