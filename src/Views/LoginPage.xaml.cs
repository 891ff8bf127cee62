/*
 * Connects this page's two buttons to social sign-in: a Facebook result goes to a callback on App,
 * while a Google result is stored on App.SocialUser.
 */
using ZXing.Mobile;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Prism.Mvvm;
using Plugin.FacebookClient;
using Plugin.GoogleClient;
using Synolin.Models;

namespace Synolin.Views
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        public LoginPage ()
        {
			InitializeComponent ();            
            // Subscribing only works after InitializeComponent, because that is where the
            // XAML-declared buttons are created.
            btnFacebookLogin.Clicked += FacebookLoginClicked;
            btnGoogleLogin.Clicked += GoogleLoginClicked;
        }

        /// <summary>
        /// The Facebook profile JSON goes to App.PostSuccessFacebookAction; a cancelled sign-in gives none.
        /// </summary>
        async void FacebookLoginClicked(object sender, System.EventArgs e)
        {
            var profileJson = await CrossFacebookClient.Current.LoginAsync();
            // If no callback has been assigned to PostSuccessFacebookAction, the profile is
            // dropped.
            if (profileJson != null)
                App.PostSuccessFacebookAction?.Invoke(profileJson);
        }

        /// <summary>
        /// A null account leaves any earlier App.SocialUser value in place.
        /// </summary>
        async void GoogleLoginClicked(object sender, System.EventArgs e)
        {
            var account = await CrossGoogleClient.Current.LoginAsync();
            if (account != null)
                App.SocialUser = new SocialSignupRequest { Id = account.Id, UserName = account.Name, UserEmail = account.Email, ProfilePic = account.Picture, IsGoogle = true };
        }
    }
}
