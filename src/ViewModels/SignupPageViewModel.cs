/*
 * Registers a new account. Signup checks that name and email are filled, sends the SignupRequest,
 * and on a non-null result tells the user a password was emailed, then returns to the previous
 * page. Login only goes back, because the login page pushes this page relatively.
 */
using Synolin.Constants;
using Synolin.Models;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Text;
using System.Threading.Tasks;

namespace Synolin.ViewModels
{
    public class SignupPageViewModel : BaseViewModel, INavigationAware
    {
        private SignupRequest user;
        private bool canSignup;

        /// <summary>
        /// Leaves User, the services and this page's commands null. Only the base CloseCommand
        /// exists.
        /// </summary>
        public SignupPageViewModel() { }

        public SignupPageViewModel(INavigationService navigationService, IPageDialogService dialogService)
        {
            NavigationService = navigationService;
            DialogService = dialogService;
            LoginCommand = new DelegateCommand(Login);
            SignupCommand = new DelegateCommand(Signup);
            ForgotPasswordCommand = new DelegateCommand(ForgotPassword);
            User = new SignupRequest();
            CanSignup = true;           
        }

        public DelegateCommand LoginCommand { get; }
        public DelegateCommand SignupCommand { get; }
        public DelegateCommand ForgotPasswordCommand { get; }

        public SignupRequest User
        {
            get { return user; }
            set { SetProperty(ref user, value); }
        }

        public bool CanSignup
        {
            get { return canSignup; }
            set { SetProperty(ref canSignup, value); }
        }

        private async void Login()
        {
            await NavigationService.GoBackAsync();
        }

        async Task<bool> ValidateForm()
        {
            var sb = new StringBuilder();
            // IsNullOrWhiteSpace also treats null and empty as missing, so whitespace-only values
            // fail as well.
            if (string.IsNullOrEmpty(User.Name) || string.IsNullOrWhiteSpace(User.Name))
                sb.Append(Environment.NewLine).Append("Name is mandatory");

            if (string.IsNullOrEmpty(User.Email) || string.IsNullOrWhiteSpace(User.Email))
                sb.Append(Environment.NewLine).Append("Email is mandatory");

            // This alert is awaited before returning false, which is why the method is async and
            // returns Task<bool>.
            if (sb.Length > 0)
            {
                await DialogService.DisplayAlertAsync(AppConst.AppName, sb.ToString(), AppConst.Ok);
                return false;
            }
            return true;
        }

        private async void Signup()
        {
            if (await ValidateForm())
            {
                // CanSignup is off only while the service call runs, and is restored before the
                // result is checked.
                CanSignup = false;
                var response = await App.UserService.Signup(User);
                CanSignup = true;

                if (response == null)
                {
                    await DialogService.DisplayAlertAsync(AppConst.AppName,
                        "Something went wrong. Please try again later.", AppConst.Ok);
                    return;
                }

                // GetDataAsync may show errors itself. Only a non-null result leads to the success
                // alert.
                var res = await response.GetDataAsync(NavigationService, DialogService);

                if (res != null)
                {
                    await DialogService.DisplayAlertAsync("Synolin", "Your password has been sent to registered email. Please check Inbox/Spam folder.",
                        "OK");
                    // Login is not awaited, so Signup finishes while the page is being popped.
                    Login();
                }
            }
        }

        private async void ForgotPassword()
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
