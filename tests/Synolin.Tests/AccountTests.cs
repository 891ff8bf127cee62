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
        public void J2_SignIn()
        {
            using var server = new TestServer();
            Launch(server);
            Type("Username", "asha@example.com");
            Type("Password", "wrong1");
            Tap("Login");
            WaitForAlert("Invalid email or password.");
            Assert.IsType<LoginPage>(Phone.CurrentPage);

            Type("Password", "secret1");
            Tap("Login");
            WaitForPage<SetupInterestsPage>();
            var saved = Await(App.DBHelper.GetUser());
            Assert.Equal(1, saved.UserId);
            Assert.NotNull(saved.AuthKey);
        }

        [Fact]
        public void J3_SignUp_PasswordEmailedSignsIn()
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
            var password = server.LastMail("meera@example.com");

            Tap("Signup Now");
            WaitForPage<SignupPage>();
            Type("Full name", "Meera Again");
            Type("Email", "MEERA@example.com");
            Tap("Signup");
            WaitForAlert("This email is already registered.");
            Tap("Back to Login?");
            WaitForPage<LoginPage>();

            Type("Username", "meera@example.com");
            Type("Password", password);
            Tap("Login");
            WaitForPage<ChangeFTPassPage>();
        }
    }
}
