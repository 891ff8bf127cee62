using System.Linq;
using FormsPlatform;
using Synolin.Views;
using Xunit;
using static Synolin.Tests.Driver;

namespace Synolin.Tests
{
    public class AccountTests
    {
        [Fact]
        public void SignIn()
        {
            using var server = new TestServer();
            Launch(server);
            Type("Username", "asha@example.com");
            Type("Password", "wrong1");
            Tap("Login");
            // A wrong password shows the server's message and leaves the app on LoginPage.
            WaitForAlert("Invalid email or password.");
            Assert.IsType<LoginPage>(Phone.CurrentPage);

            Type("Password", "secret1");
            Tap("Login");
            // The right password opens interest setup, and the account is then saved locally with
            // UserId 1 and a key.
            WaitForPage<SetupInterestsPage>();
            var saved = Await(App.DBHelper.GetUser());
            Assert.Equal(1, saved.UserId);
            Assert.NotNull(saved.AuthKey);
        }

        [Fact]
        public void SignUp_PasswordEmailedSignsIn()
        {
            using var server = new TestServer();
            Launch(server);
            Tap("Signup Now");
            WaitForPage<SignupPage>();
            Type("Full name", "Meera Shah");
            Type("Email", "meera@example.com");
            Tap("Signup");
            WaitForAlert("Your password has been sent to registered email.");
            WaitForPage<LoginPage>();
            // The new password is never shown on screen: it is mailed, and server.LastMail reads
            // it back for the login below.
            var password = server.LastMail("meera@example.com");

            Tap("Signup Now");
            WaitForPage<SignupPage>();
            Type("Full name", "Meera Again");
            // The same address with a capitalised name part is refused, so the duplicate check
            // ignores case.
            Type("Email", "MEERA@example.com");
            Tap("Signup");
            WaitForAlert("This email is already registered.");
            Tap("Back to Login?");
            WaitForPage<LoginPage>();

            Type("Username", "meera@example.com");
            Type("Password", password);
            Tap("Login");
            // A signed-up account must first replace its mailed password, so login opens
            // ChangeFTPassPage rather than interest setup.
            WaitForPage<ChangeFTPassPage>();
        }

        [Fact]
        public void ForgottenPassword()
        {
            using var server = new TestServer();
            Launch(server);
            Tap("Forgot Password ?");
            // With no username typed, the app asks for one and opens no page.
            WaitForAlert("Please enter your username");

            Type("Username", "asha@example.com");
            Tap("Forgot Password ?");
            WaitForPage<ForgotPassPage>();
            var otp = server.LastMail("asha@example.com");
            // Picks a code that surely differs from the mailed one: 222222 when the OTP is 111111,
            // else 111111.
            Type("OTP", otp == "111111" ? "222222" : "111111");
            Tap("Submit");
            WaitForAlert("Invalid OTP.");
            // A wrong OTP keeps the user on ForgotPassPage.
            Assert.IsType<ForgotPassPage>(Phone.CurrentPage);

            Type("OTP", otp);
            Tap("Submit");
            WaitForPage<ChangePassPage>();
            Type("New password", "newpass1");
            Type("Confirm password", "newpass1");
            Tap("Change Password");
            WaitForAlert("Password changed successfully.");
            // A successful change returns to LoginPage, where the new password then signs in.
            WaitForPage<LoginPage>();

            Type("Username", "asha@example.com");
            Type("Password", "newpass1");
            Tap("Login");
            WaitForPage<SetupInterestsPage>();
        }

        [Fact]
        public void FirstTimePassword_FlagCleared()
        {
            using var server = new TestServer();
            // Setting the flag on the server account before launch makes this login open
            // ChangeFTPassPage.
            server.Account("ravi@example.com").IsChangePassword = true;
            Launch(server);
            Type("Username", "ravi@example.com");
            Type("Password", "secret2");
            Tap("Login");
            WaitForPage<ChangeFTPassPage>();
            Type("New password", "better22");
            Type("Confirm password", "better22");
            Tap("Change Password");
            // The first-time change goes on to interest setup, not back to login as the
            // forgotten-password change does.
            WaitForPage<SetupInterestsPage>();
            // Contains, because the alert carries a title ahead of the message.
            Assert.Contains("Password changed successfully.", Phone.Alerts.Last());
            // The flag is cleared both on the saved local user and on the server, and the server
            // keeps the new password.
            Assert.False(Await(App.DBHelper.GetUser()).IsChangePassword);
            Assert.False(server.Account("ravi@example.com").IsChangePassword);
            Assert.Equal("better22", server.Account("ravi@example.com").Password);
        }

        [Fact]
        public void Guest_SkipsToStores_AndLoginDropsGuest()
        {
            using var server = new TestServer();
            // Counts server accounts first, so the check after Skip proves that a guest creates
            // none.
            var accounts = server.State.Data.Users.Count;
            Launch(server, platform: "iOS");
            Tap("Skip");
            WaitForPage<SetupInterestsPage>();
            // Waits until the interest list has items before tapping Next.
            Until(() => On<Xamarin.Forms.ListView>().Single().ItemsSource.Cast<object>().Any(), "interests");
            Tap("Next");
            WaitForPage<StoresPage>();
            // The guest lives only as the locally saved user with IsGuest set.
            Assert.True(Await(App.DBHelper.GetUser()).IsGuest);
            Assert.Equal(accounts, server.State.Data.Users.Count);

            // Cancelling the login prompt keeps the guest on StoresPage; Pump lets the app act on
            // the answer before the check.
            Phone.CancelNextAlert();
            Tap("Profile");
            WaitForAlert("Please login first to view profile");
            Phone.Pump(100);
            Assert.IsType<StoresPage>(Phone.CurrentPage);

            // Accepting the prompt this time opens LoginPage and deletes the saved guest.
            Tap("Profile");
            WaitForPage<LoginPage>();
            Assert.Null(Await(App.DBHelper.GetUser()));
        }

        [Fact]
        public void GuestPrompts_LoginDropsGuestAndOpensLogin()
        {
            using var server = new TestServer();
            // A saved guest with an empty interest list makes each launch open straight on
            // StoresPage.
            var guest = new Models.User { IsGuest = true, UserName = "Guest", FavBizTypes = new System.Collections.Generic.List<Models.BusinessCategory>() };
            // Each row gives a store to open first (null for none), the control to tap and the
            // prompt it must raise; both store actions raise the same prompt text.
            foreach (var (store, tap, message) in new[] {
                (null, "Notifications", "Please login first to see notifications"), (null, "Interests", "Please login first to change interests"),
                ("Glow Salon", "Redeem using QR", "Please login first to reedem offers."), ("Glow Salon", "Add Review", "Please login first to reedem offers.") })
            {
                // Relaunching each round restores the saved guest, which the previous round's
                // accepted prompt removed.
                Launch(server, saved: guest);
                WaitForPage<StoresPage>();
                // Waits for all 5 stores to be listed before opening one.
                Until(() => StoreList().Count == 5, "stores");
                if (store != null)
                    OpenStore(store);
                Tap(tap);
                WaitForAlert(message);
                WaitForPage<LoginPage>();
                Until(() => Await(App.DBHelper.GetUser()) == null, "guest dropped");
            }
        }

        [Fact]
        public void SocialSignIn()
        {
            using var server = new TestServer();
            var facebook = Plugin.FacebookClient.CrossFacebookClient.Current;
            var google = Plugin.GoogleClient.CrossGoogleClient.Current;
            facebook.Id = null;
            Launch(server);
            Tap("Login with Facebook");
            Phone.Pump(200);
            Assert.IsType<LoginPage>(Phone.CurrentPage);
            Assert.Empty(Phone.Alerts);

            // A Facebook account without an email can't sign in: the app reports it and opens
            // SignupPage.
            facebook.Id = "fb-1";
            facebook.Name = "Nina Fox";
            facebook.Email = null;
            Tap("Login with Facebook");
            WaitForAlert("Unable to login.");
            WaitForPage<SignupPage>();

            facebook.Email = "nina@example.com";
            Launch(server);
            Tap("Login with Facebook");
            WaitForPage<SetupInterestsPage>();
            // The first Facebook sign-in with an email creates a server account flagged
            // IsFacebook, and the Facebook name is the one saved locally.
            Assert.True(server.Account("nina@example.com").IsFacebook);
            Assert.Equal("Nina Fox", Await(App.DBHelper.GetUser()).UserName);

            // Google sign-in for an address that already has an account still signs in, and the
            // saved user is marked IsGmail.
            google.Account = new Plugin.GoogleClient.GoogleUser { Id = "g-1", Name = "Asha R", Email = "asha@example.com" };
            Launch(server);
            Tap("Login with Google");
            WaitForPage<SetupInterestsPage>();
            Assert.True(Await(App.DBHelper.GetUser()).IsGmail);
            // The plugin singletons are static and shared with every other test, so both accounts
            // are cleared here.
            google.Account = null;
            facebook.Id = null;
        }

        [Fact]
        public void ExpiredSession_ShowsMessageThenLogin()
        {
            using var server = new TestServer();
            // A saved user whose key the test server does not accept: at launch the app shows the
            // session-expired message under the 'Synolin:' title and ends on LoginPage.
            Launch(server, saved: new Models.User { UserId = 1, AuthKey = "expired", FavBizTypes = new System.Collections.Generic.List<Models.BusinessCategory>() });
            WaitForPage<LoginPage>();
            Assert.Contains("Synolin: Your session has expired. Please login again.", Phone.Alerts);
        }
    }
}
