/*
 * Checks the one-time password sent for a forgotten password and, when it is accepted, opens the
 * reset page for the same user. The user id arrives as a "UserId" navigation parameter and is kept
 * in VerifyOtpModel. It is sent with the OTP to App.UserService.VerifyForgotOtp and passed on
 * under the same key to the ChangePass page. CanVerifyOtp is false while a verification runs, and
 * LoginCommand simply goes back one page.
 */
using System;

using Synolin.Constants;
using Synolin.Models;
using Synolin.Views;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;

namespace Synolin.ViewModels
{
	public class ForgotPassPageViewModel : BaseViewModel, INavigationAware
    {
        #region Members
        /// <summary>
        /// False while AttemptOtpVerification is running, so the bound button can be disabled.
        /// </summary>
        private bool canVerifyOtp;

        private VerifyOtpRequest verifyOtpModel;
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Synolin.ViewModels.ForgotPassPageViewModel"/> class.
        /// </summary>
        /// <param name="navigationService">Navigation service.</param>
        /// <param name="dialogService">Dialog service.</param>
        public ForgotPassPageViewModel(INavigationService navigationService, IPageDialogService dialogService)
        {
            NavigationService = navigationService;
            DialogService = dialogService;

            AttemptOtpVerificationCommand = new DelegateCommand(AttemptOtpVerification);
            LoginCommand = new DelegateCommand(Login);

            VerifyOtpModel = new VerifyOtpRequest();
            CanVerifyOtp = true;
        }
        #endregion

        #region Commands
        public DelegateCommand AttemptOtpVerificationCommand { get; }
        public DelegateCommand LoginCommand { get; }
        #endregion

        #region Data Members
        public bool CanVerifyOtp
        {
            get => canVerifyOtp;
            set { SetProperty(ref canVerifyOtp, value); }
        }
        public VerifyOtpRequest VerifyOtpModel
        {
            get => verifyOtpModel;
            set { SetProperty(ref verifyOtpModel, value); }
        }
        #endregion

        #region Event Handlers
        private async void Login()
        {
            await NavigationService.GoBackAsync();
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// async void, so exceptions are caught here, recorded with Crashlytics and reported with a
        /// generic alert. A failed validation or a false result from GetDataAsync leaves the user
        /// on this page.
        /// </summary>
        private async void AttemptOtpVerification()
        {
            CanVerifyOtp = false;
            try
            {
                var otpValue = VerifyOtpModel.OtpValue;

                if (ValidateForms(otpValue))
                {
                    ApiResponse<bool> response = await App.UserService.VerifyForgotOtp(VerifyOtpModel);
                    if(response == null)
                    {
                        await DialogService.DisplayAlertAsync(AppConst.AppName, "Something went wrong. Please try again later.", AppConst.Ok);
                        CanVerifyOtp = true;
                        return;
                    }

                    if (await response.GetDataAsync(NavigationService, DialogService))
                    {
                        NavigationParameters parameters = new NavigationParameters();
                        parameters.Add("UserId", VerifyOtpModel.UserId);
                        // Pages.ChangePass is pushed on top of this page, and its view model reads
                        // the UserId from these parameters in OnNavigatingTo.
                        await NavigationService.NavigateAsync(Pages.ChangePass, parameters);
                    }
                }
            }
            catch(Exception ex)
            {
                CrashlyticsKit.Crashlytics.Instance.RecordException(ex);
                await DialogService.DisplayAlertAsync(AppConst.AppName, "Something went wrong. Please try again later.", AppConst.Ok);
            }

            // Re-enabled once the attempt has ended, so the button works if the user comes back
            // to this page.
            CanVerifyOtp = true;
        }

        /// <summary>
        /// Whitespace-only input counts as empty; any other text passes whatever its length or
        /// characters. The alert is not awaited, so false returns at once.
        /// </summary>
        private bool ValidateForms(string otp)
        {
            string errorMessage = "";

            if (string.IsNullOrEmpty(otp) || string.IsNullOrWhiteSpace(otp))
            {
                errorMessage += "\nEnter OTP number sent to you.";
            }

            if (errorMessage.Length > 0)
            {
                DialogService.DisplayAlertAsync(AppConst.AppName, errorMessage, AppConst.Ok);
                return false;
            }
            return true;
        }
        #endregion

        #region Overrides

        public void OnNavigatedFrom(NavigationParameters parameters)
        { }

        public void OnNavigatedTo(NavigationParameters parameters)
        { }

        public void OnNavigatingTo(NavigationParameters parameters)
        {
            if (parameters.ContainsKey("UserId"))
            {
                // An unboxing cast, so it throws unless the stored value is a boxed long; without
                // the key the model's UserId stays at its default.
                VerifyOtpModel.UserId = (long)parameters["UserId"];
            }
        }
        #endregion
    }
}
