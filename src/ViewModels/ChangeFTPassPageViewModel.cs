/*
 * Sets a new password for the signed-in user, then sends them to the interests setup page.
 * ChangePassCommand runs AttemptChangePass, which checks the form with ValidateForm and sends
 * ChangePassModel with device and auth headers through App.UserService. On success it clears the
 * user's IsChangePassword flag and saves the user locally. CanChangePassword is false while an
 * attempt runs, so the bound control can be disabled, and it is set back to true on every way out
 * of the method.
 */
using Plugin.DeviceInfo;
using System.Collections.Generic;
using Synolin.Constants;
using Synolin.Models;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;

namespace Synolin.ViewModels
{
    public class ChangeFTPassPageViewModel : BaseViewModel, INavigationAware
    {
        #region Members
        /// <summary>
        /// False only while AttemptChangePass is running.
        /// </summary>
        private bool canChangePassword;

        private ChangePassRequest changePassModel;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Synolin.ViewModels.ChangeFTPassPageViewModel"/> class.
        /// </summary>
        /// <param name="navigationService">Navigation service.</param>
        /// <param name="dialogService">Dialog service.</param>
        public ChangeFTPassPageViewModel(INavigationService navigationService, IPageDialogService dialogService) : base(navigationService, dialogService)
        {
            ChangePassCommand = new DelegateCommand(AttemptChangePass);
            
            ChangePassModel = new ChangePassRequest();
            CanChangePassword = true;
        }
        #endregion

        #region Commands
        public DelegateCommand ChangePassCommand { get; }
        #endregion

        #region Data Members
        public bool CanChangePassword
        {
            get => canChangePassword;
            set { SetProperty(ref canChangePassword, value); }
        }
        public ChangePassRequest ChangePassModel
        {
            get => changePassModel;
            set { SetProperty(ref changePassModel, value); }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// async void, so exceptions are caught here; the catch records them with Crashlytics,
        /// re-enables the button and shows a generic alert.
        /// </summary>
        private async void AttemptChangePass()
        {
            CanChangePassword = false;
            try
            {
                // NewPin is checked as the password and Password as its confirmation, so the two
                // must be equal before anything is sent.
                if (ValidateForm( ChangePassModel.NewPin, ChangePassModel.Password))
                {
                    // The request is tied to the signed-in user just before sending, replacing
                    // whatever UserId the model held.
                    ChangePassModel.UserId = App.User.UserId;

                    Dictionary <string,string> headers = new Dictionary<string, string>();
                    headers.Add("UDID", CrossDeviceInfo.Current.Id);
                    headers.Add("AuthKey", App.User.AuthKey);
                    ApiResponse<bool> response = await App.UserService.ChangeFTPassword(ChangePassModel, headers);
                    if (response == null)
                    {
                        await DialogService.DisplayAlertAsync(AppConst.AppName, "Something went wrong. Please try again later.", AppConst.Ok);
                        CanChangePassword = true;
                        return;
                    }

                    // Only a true result from GetDataAsync counts as success; otherwise the method
                    // falls through to the final re-enable and the user stays on this page.
                    if (await response.GetDataAsync(NavigationService, DialogService))
                    {
                        await DialogService.DisplayAlertAsync(AppConst.AppName, "Password changed successfully.", AppConst.Ok);

                        // Clearing the flag and saving the user locally keeps the stored copy in
                        // step with App.User.
                        App.User.IsChangePassword = false;
                        await App.DBHelper.SaveUserAsync(App.User);
                        CanChangePassword = true;
                        // The leading slash makes this an absolute navigation, so the setup page
                        // replaces the navigation stack instead of being pushed onto it.
                        await NavigationService.NavigateAsync(string.Format("/{0}", Pages.SetupInterests));
                    }
                }
                
                
            }
            catch (System.Exception ex)
            {
                CanChangePassword = true;
                CrashlyticsKit.Crashlytics.Instance.RecordException(ex);
                await DialogService.DisplayAlertAsync(AppConst.AppName, "Something went wrong. Please try again later.", AppConst.Ok);
            }

            CanChangePassword = true;
        }
        
        /// <summary>
        /// Reports only the first failing rule, because the checks form an else-if chain in this
        /// order: empty password, empty confirmation, length under 6, mismatch. For example "abc12"
        /// fails on length before any comparison, and "abcdef" against "abcdeg" fails as a
        /// mismatch. The alert is started without being awaited, so false returns at once.
        /// </summary>
        private bool ValidateForm(string password, string confirmPassword)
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

            if(errorMessage.Length > 0)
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
        { }
        #endregion
    }
}
