/*
 * Drives the login page. Login validates the email and password, calls the login service, stores
 * the returned user locally, and routes to either the password change or interest setup. Skip
 * creates a local guest user and goes to interest setup without any server call. ForgotPassword
 * sends a reset request for the entered email and, when the service returns a positive user ID,
 * opens the forgot-password page with that ID. Signup pushes the signup page.
 */
using Synolin.Constants;
using Synolin.Models;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Text;

namespace Synolin.ViewModels
{
    public class LoginPageViewModel : BaseViewModel, INavigationAware
    {
        private LoginRequest loginModel;
        private User user;
        private bool canLogin;

        /// <summary>
        /// Leaves the services, LoginModel and this page's commands null. Only the base
        /// CloseCommand is created.
        /// </summary>
        public LoginPageViewModel() { }

        public LoginPageViewModel(INavigationService navigationService, IPageDialogService dialogService)
        {
            NavigationService = navigationService;
            DialogService = dialogService;

            LoginCommand = new DelegateCommand(Login);
            SignupCommand = new DelegateCommand(Signup);
            CanLogin = true;
            ForgotPasswordCommand = new DelegateCommand(ForgotPassword);
            SkipCommand = new DelegateCommand(Skip);

            LoginModel = new LoginRequest();
        }

        public LoginRequest LoginModel
        {
            get { return loginModel; }
            set { SetProperty(ref loginModel, value); }
        }

        public User User
        {
            get { return user; }
            set { SetProperty(ref user, value); }
        }

        public bool CanLogin
        {
            get { return canLogin; }
            set { SetProperty(ref canLogin, value); }
        }

        public DelegateCommand SkipCommand { get; }
        public DelegateCommand LoginCommand { get; }
        public DelegateCommand SignupCommand { get; }
        public DelegateCommand ForgotPasswordCommand { get; }

        /// <summary>
        /// Adds one line per empty field, so both messages can show in a single alert, and returns
        /// false if any field is missing. The alert is started without await, so the result returns
        /// at once.
        /// </summary>
        bool ValidateForm()
        {
            var sb = new StringBuilder();

            if (string.IsNullOrEmpty(LoginModel.Email))
                sb.Append(Environment.NewLine).Append("Username is mandatory");

            if (string.IsNullOrEmpty(LoginModel.Password))
                sb.Append(Environment.NewLine).Append("Password is mandatory");

            if (sb.Length > 0)
            {
                DialogService.DisplayAlertAsync(AppConst.AppName, sb.ToString(), AppConst.Ok);
                return false;
            }
            return true;
        }

        private async void Login()
        {
            if (ValidateForm())
            {
                // CanLogin is cleared for the duration of the call and restored before the result
                // is checked, whatever the outcome.
                CanLogin = false;
                var response = await App.UserService.Login(LoginModel);

                CanLogin = true;

                if (response == null)
                {
                    await DialogService.DisplayAlertAsync(AppConst.AppName, "Something went wrong. Please try again later.", AppConst.Ok);
                    return;
                }

                // GetDataAsync receives both services, so it can report errors or navigate by
                // itself. A null user ends the method with nothing saved.
                App.User = await response.GetDataAsync(NavigationService, DialogService);

                if (App.User != null)
                {
                    await App.DBHelper.SaveUserAsync(App.User);

                    // Users flagged IsChangePassword must set a new password first. Both targets
                    // are absolute URIs, which replace the back stack.
                    if (App.User.IsChangePassword)
                        await NavigationService.NavigateAsync($"/{Pages.ChangeFTPass}");
                    else
                        await NavigationService.NavigateAsync($"/{Pages.SetupInterests}");
                }
            }
        }

        private async void Skip()
        {
            App.User = GetGuestUser();
            await App.DBHelper.SaveUserAsync(App.User);
            await NavigationService.NavigateAsync($"/{Pages.SetupInterests}");
        }

        private User GetGuestUser()
        {
            // The guest has no UserId or AuthKey. IsGuest makes the interests page skip its server
            // save, and the empty FavBizTypes list lets that page call Clear and Add on it.
            return new User()
            {
                IsGuest = true,
                IsActive = true,
                IsChangePassword = false,
                FirstName = "Guest",
                LastName = "",
                UserName = "Guest",
                FavBizTypes = new List<BusinessCategory>()
            };
        }

        private async void Signup()
        {
            // The relative URI pushes Signup onto the stack, so SignupPage can return with GoBack.
            // The two true arguments are Prism's modal and animated flags.
            await NavigationService.NavigateAsync(new Uri(Pages.Signup, UriKind.Relative), null, true, true);
        }

        private async void ForgotPassword()
        {
            // The field the user typed as username is sent as EmailId, and it must not be empty.
            if (!string.IsNullOrEmpty(LoginModel.Email))
            {
                var request = new ForgotPassRequest();
                request.EmailId = LoginModel.Email;

                IsLoading = true;
                var response = await App.UserService.ForgotPassword(request);
                IsLoading = false;

                if (response == null)
                {
                    await DialogService.DisplayAlertAsync(AppConst.AppName, "Something went wrong. Please try again later.", AppConst.Ok);
                    return;
                }

                var UserId = await response.GetDataAsync(NavigationService, DialogService);

                // Only a positive ID opens the reset page, which receives it as the "UserId"
                // parameter. Zero or less does nothing further.
                if (UserId > 0)
                {
                    var param = new NavigationParameters();
                    param.Add("UserId", UserId);

                    await NavigationService.NavigateAsync(new Uri(Pages.ForgotPass, UriKind.Relative), param, true, true);
                }
            }
            else
            {
                await DialogService.DisplayAlertAsync(AppConst.AppName, "Please enter your username", AppConst.Ok);
            }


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
