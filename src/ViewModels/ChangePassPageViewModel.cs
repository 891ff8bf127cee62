/*
 * Resets a forgotten password after OTP verification, then returns to the login page.
 * OnNavigatingTo copies the UserId passed by the OTP page into ChangePassModel. AttemptChangePass
 * validates the entered pins with ValidateForm and sends the model through
 * App.UserService.ResetPassword. A true result shows a confirmation and navigates to Login.
 */
using Synolin.Constants;
using Synolin.Models;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;

namespace Synolin.ViewModels
{
    public class ChangePassPageViewModel : BaseViewModel, INavigationAware
    {
        #region Members

        /// <summary>
        /// Holds the user id taken from navigation and the pins bound from the form.
        /// </summary>
        private ResetPasswordRequest changePassModel;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Synolin.ViewModels.ChangePassPageViewModel"/> class.
        /// </summary>
        /// <param name="navigationService">Navigation service.</param>
        /// <param name="dialogService">Dialog service.</param>
        public ChangePassPageViewModel(INavigationService navigationService, IPageDialogService dialogService) : base(navigationService, dialogService)
        {
            ChangePassCommand = new DelegateCommand(AttemptChangePass);
            
            ChangePassModel = new ResetPasswordRequest();
        }
        #endregion

        #region Commands
        public DelegateCommand ChangePassCommand { get; }
        #endregion

        #region Data Members
        
        public ResetPasswordRequest ChangePassModel
        {
            get => changePassModel;
            set { SetProperty(ref changePassModel, value); }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// async void, so any exception is caught here, recorded with Crashlytics and shown as a
        /// generic alert; a null response shows the same alert.
        /// </summary>
        private async void AttemptChangePass()
        {
            try
            {
                if (ValidateForm(ChangePassModel.NewPin, ChangePassModel.OldPin))
                {
                    ApiResponse<bool> response = await App.UserService.ResetPassword(ChangePassModel);
                    if (response == null)
                    {
                        await DialogService.DisplayAlertAsync(AppConst.AppName, "Something went wrong. Please try again later.", AppConst.Ok);
                        return;
                    }

                    // Only a true result counts as success; a false one leaves the user on this
                    // page with the entered pins kept.
                    if (await response.GetDataAsync(NavigationService, DialogService))
                    {
                        await DialogService.DisplayAlertAsync(AppConst.AppName, "Password changed successfully.", AppConst.Ok);

                        await NavigationService.NavigateAsync(Pages.Login,null,true);
                    }
                }
            }
            catch(Exception ex)
            {
                CrashlyticsKit.Crashlytics.Instance.RecordException(ex);
                await DialogService.DisplayAlertAsync(AppConst.AppName, "Something went wrong. Please try again later.", AppConst.Ok);
            }
        }

        /// <summary>
        /// Uses the same rules and order as the first-time password page. The else-if chain reports
        /// only the first failure among: empty password, empty confirmation, fewer than 6
        /// characters, or mismatch. For example "12345" fails on length. The alert is not awaited,
        /// so false returns before it closes.
        /// </summary>
        private bool ValidateForm( string password, string confirmPassword)
        {
            string errorMessage = "";

            if (string.IsNullOrEmpty(password) || string.IsNullOrWhiteSpace(password))
            {
                errorMessage += "\nPassword is empty.";
            }
            else if (string.IsNullOrEmpty(confirmPassword) || string.IsNullOrWhiteSpace(confirmPassword))
            {
                errorMessage += "\nConfirm password is empty.";
            }
            else if (password.Length < 6)
            {
                errorMessage += "\nPassword length must be minimum 6 characters long.";
            }
            else if (!string.Equals(password, confirmPassword))
            {
                errorMessage += "\nPasswords do not match.";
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
                // An unboxing cast: it throws InvalidCastException unless the stored value is a
                // boxed long. Without the key, UserId keeps the request's default.
                ChangePassModel.UserId = (long)parameters["UserId"];
            }
        }
        #endregion
    }
}
