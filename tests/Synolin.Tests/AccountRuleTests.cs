/*
 * xUnit tests of the rules behind the account screens, driven through the static Driver helpers:
 * each test starts a TestServer and launches the app with it, or only initialises Phone, then
 * types, taps and waits for pages and alerts. They check the exact validation messages and the
 * order the checks run in, and how ApiResponse.GetDataAsync treats success, refusal and code 403.
 * They also check that the services give null rather than throwing when the address or reply is
 * wrong, and that LiteDbHelper returns the user saved last and holds none after one removal.
 */
using System.IO;
using System.Linq;
using FormsPlatform;
using Synolin.Constants;
using Synolin.Helpers;
using Synolin.Models;
using Synolin.Services;
using Synolin.ViewModels;
using Synolin.Views;
using Xunit;
using static Synolin.Tests.Driver;

namespace Synolin.Tests
{
    public class AccountRuleTests
    {
        [Fact]
        public void FormValidation_Messages()
        {
            using var server = new TestServer();
            Launch(server);
            Tap("Login");
            // The empty login form lists every missing field in one alert; \r is stripped so the
            // comparison holds whether the alert's lines end in \n or \r\n.
            Assert.Equal("SynoLin: \nUsername is mandatory\nPassword is mandatory", LastAlert.Replace("\r", ""));
            Type("Username", "asha@example.com");
            // With the username filled in only the password line is left, so this form reports
            // each failed check rather than stopping at the first.
            Tap("Login");
            Assert.Equal("SynoLin: \nPassword is mandatory", LastAlert.Replace("\r", ""));

            Tap("Signup Now");
            WaitForPage<SignupPage>();
            // A name of only spaces counts as missing, so it gives 'Name is mandatory' alongside
            // the empty email.
            Type("Full name", "  ");
            Tap("Signup");
            // The expected lines are joined with Environment.NewLine so they match the alert on
            // any OS.
            WaitForAlert("Name is mandatory\nEmail is mandatory".Replace("\n", System.Environment.NewLine));

            // The current view model's navigation service opens ForgotPass directly, with UserId 1
            // as a long, so the empty-OTP check runs without going through the mailed-code flow.
            var navigation = ((BaseViewModel)Phone.CurrentPage.BindingContext).NavigationService;
            navigation.NavigateAsync(Pages.ForgotPass, new Prism.Navigation.NavigationParameters { { "UserId", 1L } });
            WaitForPage<ForgotPassPage>();
            Tap("Submit");
            // A single-line message, so it is compared without stripping \r.
            Assert.Equal("SynoLin: \nEnter OTP number sent to you.", LastAlert);

            // The Pages values equal the page classes' type names, which the GetType().Name check
            // below relies on.
            foreach (var page in new[] { Pages.ChangePass, Pages.ChangeFTPass })
            {
                navigation.NavigateAsync(page);
                Until(() => Phone.CurrentPage.GetType().Name == page, page);
                // Rows follow the order of the checks: empty password, empty confirmation, length
                // under 6 ('abc' is 3), then mismatch ('abcdef' and 'abcdeg' are both 6 long, so
                // only the mismatch can fail).
                foreach (var (password, confirm, message) in new[] {
                    ("", "", "Password is empty."), ("abc", "", "Confirm password is empty."),
                    ("abc", "abc", "Password length must be minimum 6 characters long."), ("abcdef", "abcdeg", "Passwords do not match.") })
                {
                    Type("New password", password);
                    Type("Confirm password", confirm);
                    Tap("Change Password");
                    WaitForAlert(message);
                    // An exact match: unlike the login and signup forms, these pages show only the
                    // first rule that fails, so ('abc', '') reports the empty confirmation and not
                    // the short password.
                    Assert.Equal("SynoLin: \n" + message, LastAlert);
                }
            }
        }

        [Fact]
        public void GetDataAsync_KeepsDataOnSuccess_DropsItWithTheMessage_403OpensLogin()
        {
            using var server = new TestServer();
            Launch(server);
            var vm = (BaseViewModel)Phone.CurrentPage.BindingContext;
            // Code 100 is taken as success: the data set with SetData comes back unchanged.
            var ok = new ApiResponse<string> { Code = 100 };
            ok.SetData("kept");
            Assert.Equal("kept", Await(ok.GetDataAsync(vm.NavigationService, vm.DialogService)));

            // Code 101 gives null although data was set, shows the message under the 'Synolin:'
            // title and navigates nowhere, as the empty modal stack shows.
            var refused = new ApiResponse<string> { Code = 101, Message = "Refused." };
            refused.SetData("dropped");
            Assert.Null(Await(refused.GetDataAsync(vm.NavigationService, vm.DialogService)));
            Assert.Equal("Synolin: Refused.", LastAlert);
            Assert.Empty(Phone.CurrentPage.Navigation.ModalStack);

            // Code 403 shows its message too, then pushes LoginPage modally on top.
            var expired = new ApiResponse<string> { Code = 403, Message = "Expired." };
            Assert.Null(Await(expired.GetDataAsync(vm.NavigationService, vm.DialogService)));
            Assert.Equal("Synolin: Expired.", LastAlert);
            Assert.IsType<LoginPage>(Phone.CurrentPage.Navigation.ModalStack.Last());
        }

        [Fact]
        public void Services_GiveNull_WhenServerUnreachableOrReplyBad()
        {
            using var server = new TestServer();
            Launch(server);
            var login = new LoginRequest { Email = "asha@example.com", Password = "secret1" };
            // A valid login first proves the server answers, so each null below comes from the
            // broken address alone.
            Assert.NotNull(Await(App.UserService.Login(login)));

            // A path the server does not serve, then an address where the test server is not, must
            // each make Login give null rather than throw.
            Api.BaseAddress = server.Url + "/missing";
            Assert.Null(Await(App.UserService.Login(login)));
            Api.BaseAddress = "http://127.0.0.1:9/api";
            Assert.Null(Await(App.UserService.Login(login)));
            // With '?id=' at the end, the path the service adds falls into that endpoint's query
            // string, and GetBusinessTypes must give null for its reply.
            Api.BaseAddress = server.Url + "/youtube/v3/videos?id=";
            Assert.Null(Await(App.CommonService.GetBusinessTypes()));
        }

        [Fact]
        public void LiteDbHelper_SavesGetsAndRemovesTheOneUser()
        {
            Phone.Init();
            // A new Guid names the file, so each run starts on an empty database in the temp
            // folder.
            var db = new LiteDbHelper { DatabaseName = Path.Combine(Path.GetTempPath(), $"synolin-db-{System.Guid.NewGuid():N}.db3") };
            Assert.Null(Await(db.GetUser()));
            Assert.True(Await(db.SaveUserAsync(new User { UserId = 7, UserName = "First" })));
            // Saving a second user replaces the first: GetUser then gives UserId 8, not 7, with
            // the second user's AuthKey.
            Assert.True(Await(db.SaveUserAsync(new User { UserId = 8, UserName = "Second", AuthKey = "k" })));
            var user = Await(db.GetUser());
            Assert.Equal(8, user.UserId);
            Assert.Equal("k", user.AuthKey);
            // RemoveUser gives true when it removed the user and false when none was left.
            Assert.True(Await(db.RemoveUser()));
            Assert.Null(Await(db.GetUser()));
            Assert.False(Await(db.RemoveUser()));
        }
    }
}
