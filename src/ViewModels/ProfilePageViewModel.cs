/*
 * Shows and edits the signed-in user's profile: gender, a password change and logout.
 * OnNavigatingTo first shows App.User, then Initialize fetches the profile from App.UserService
 * and replaces User when that succeeds. After each of these steps, UpdateProfilePic fills in a
 * default picture and UpdateGender maps the Gender text onto the IsMale and IsFemale flags. The
 * two tap handlers keep those flags exclusive, and Ok writes the chosen one back into Gender
 * before saving.
 */
using Plugin.DeviceInfo;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Synolin.Constants;
using Synolin.Models;
using Synolin.Views;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;

namespace Synolin.ViewModels
{
    public class ProfilePageViewModel : BaseViewModel, INavigationAware
	{

        #region Members

        /// <summary>
        /// Recreated empty at the start of each server call.
        /// </summary>
        private Dictionary<string, string> headers;

        private User user;
        /// <summary>
        /// Request behind the password change form; its UserId is set from User in OnNavigatingTo
        /// and its pins are cleared after a successful change.
        /// </summary>
        private ChangePassRequest changePass;
        private bool isMale;
        private bool isFemale;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Synolin.ViewModels.ProfilePageViewModel"/> class.
        /// </summary>
        /// <param name="navigationService">Navigation service.</param>
        /// <param name="dialogService">Dialog service.</param>
        public ProfilePageViewModel(INavigationService navigationService, IPageDialogService dialogService)
        {
            NavigationService = navigationService;
            DialogService = dialogService;

            MaleTappedCommand = new DelegateCommand(MaleTapped);
            FemaleTappedCommand = new DelegateCommand(FemaleTapped);

            SaveUserCommand = new DelegateCommand(Ok);
            ChangePasswordCommand = new DelegateCommand(ChangePassword);
            LogoutCommand = new DelegateCommand(Logout);

            ChangePass = new ChangePassRequest();
        }
        #endregion

        #region Commands
        public DelegateCommand MaleTappedCommand { get; }
        public DelegateCommand FemaleTappedCommand { get; }
        public DelegateCommand SaveUserCommand { get; }
        public DelegateCommand ChangePasswordCommand { get; }
        public DelegateCommand LogoutCommand { get; }
        #endregion

        #region Data Members
        public User User
        {
            get => user;
            set { SetProperty(ref user, value); }
        }
        public ChangePassRequest ChangePass
        {
            get => changePass;
            set { SetProperty(ref changePass, value); }
        }

        public bool IsMale
        {
            get => isMale;
            set { SetProperty(ref isMale, value); }
        }

        public bool IsFemale
        {
            get => isFemale;
            set { SetProperty(ref isFemale, value); }
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Clears the other flag before setting this one, so the two gender flags are not both true
        /// after a tap.
        /// </summary>
        private void MaleTapped()
        {
            IsFemale = false;
            IsMale = true;
        }

        private void FemaleTapped()
        {
            IsMale = false;
            IsFemale = true;
        }

        /// <summary>
        /// Gender is overwritten only when one flag is set; with neither set, the user's existing
        /// Gender is sent unchanged. A null response shows a generic alert, and a true result shows
        /// a saved message.
        /// </summary>
        private async void Ok()
        {
            headers = new Dictionary<string, string>();
            if (IsMale)
            {
                user.Gender = "Male";
            }
            else if (IsFemale)
            {
                user.Gender = "Female";
            }
            
            ApiResponse<bool> response = await App.UserService.UpdateUserDetails(user, headers);
            if (response == null)
            {
                await DialogService.DisplayAlertAsync(AppConst.AppName, "Something went wrong. Please try again later.", AppConst.Ok);
                return;
            }

            if (await response.GetDataAsync(NavigationService, DialogService))
            {
                await DialogService.DisplayAlertAsync(AppConst.AppName, "Profile Saved Successfully.", AppConst.Ok);
            }
        }

        private async void ChangePassword()
        {
            headers = new Dictionary<string, string>();

            // ChangePass carries the UserId set in OnNavigatingTo and the pins bound from the
            // form.
            ApiResponse<bool> response = await App.UserService.ChangePassword(ChangePass);
            if (response == null)
            {
                await DialogService.DisplayAlertAsync(AppConst.AppName, "Something went wrong. Please try again later.", AppConst.Ok);
                return;
            }

            if (await response.GetDataAsync(NavigationService, DialogService))
            {
                await DialogService.DisplayAlertAsync(AppConst.AppName, "Password Changed Successfully.", AppConst.Ok);
                // The pins are cleared only after a successful change, so a failed attempt keeps
                // what was typed.
                ChangePass.OldPin = "";
                ChangePass.NewPin = "";
            }
        }

        /// <summary>
        /// The stored user is removed first; the absolute URI then makes Login the root of a new
        /// navigation stack.
        /// </summary>
        private void Logout()
        {
            App.DBHelper.RemoveUser();
            NavigationService.NavigateAsync(new Uri(string.Format("/{0}", Pages.Login)));
        }
        #endregion

        #region Overrides

        public void OnNavigatedFrom(NavigationParameters parameters)
        { }

        public void OnNavigatedTo(NavigationParameters parameters)
        { }

        /// <summary>
        /// Returns null after alerting when the service gives no response; otherwise it returns
        /// whatever GetDataAsync yields.
        /// </summary>
        private async Task<User> GetUserProfile()
        {
            headers = new Dictionary<string, string>();

            ApiResponse<User> response = await App.UserService.GeUserDetails(App.User.UserId, headers);
            if (response == null)
            {
                await DialogService.DisplayAlertAsync(AppConst.AppName, "Something went wrong. Please try again later.", AppConst.Ok);
                return null;
            }
            return await response.GetDataAsync(NavigationService, DialogService);
        }
        /// <summary>
        /// async void and started from OnNavigatingTo without awaiting, so the page shows App.User
        /// first and updates when the fetch ends. A null profile keeps the current User. The
        /// picture and gender steps then run again for whichever object is now in User.
        /// </summary>
        public async override void Initialize()
        {
            User user = await GetUserProfile();

            if (user != null)
            {
                User = user;
            }
            UpdateProfilePic();
            UpdateGender();
        }

        public void OnNavigatingTo(NavigationParameters parameters)
        {
            // Showing the stored user at once gives the bindings data before the fetch in
            // Initialize finishes; ChangePass.UserId is also taken from this object.
            User = App.User;
            UpdateProfilePic();
            UpdateGender();
            ChangePass.UserId = User.UserId;
            Initialize();
        }

        private void UpdateProfilePic()
        {
            // A null or empty picture path is replaced with the bundled default user icon
            // resource, so the image binding has a source.
            if (string.IsNullOrEmpty(User.ProfilePic))
            {
                User.ProfilePic = "resource://Synolin.Resources.ic_user.svg";
            }
        }

        private void UpdateGender()
        {
            if (User == null) return;

            // The comparison ignores case, so "MALE" and "male" both select male; any other value,
            // or null, leaves both flags as they were.
            if (User.Gender != null)
            {
                if (User.Gender.Equals("male", StringComparison.OrdinalIgnoreCase))
                {
                    MaleTapped();
                }
                else if (User.Gender.Equals("female", StringComparison.OrdinalIgnoreCase))
                {
                    FemaleTapped();
                }
            }
        }
        #endregion
    }
}
