/*
 * Drives each drawer destination end to end against a fresh TestServer. Each test opens the Stores
 * page through OpenStores, with a user saved on the device, and taps a drawer entry by its label.
 * It then works the opened page through its entries, buttons and list cells. Results are checked
 * both on the page's view model and in the server's in-memory state, so a change is proven to
 * reach the server and not only the screen. Until and WaitForPage pump the main thread until their
 * condition holds, so the asserts after them see settled state. The last test calls the user
 * service directly to check the server's rejection messages.
 */
using System.Linq;
using FormsPlatform;
using Synolin.Controls;
using Synolin.Models;
using Synolin.ViewModels;
using Synolin.Views;
using Xamarin.Forms;
using Xunit;
using static Synolin.Tests.Driver;

namespace Synolin.Tests
{
    public class DrawerTests
    {
        [Fact]
        public void Profile_SaveChangePasswordLogout()
        {
            // Disposing the server at the end of the test stops it, and each TestServer starts
            // from fresh seed data, so account edits made here stay in this test.
            using var server = new TestServer();
            // OpenStores saves only the user id on the device, so the Profile page must fetch the
            // details from the server; the Until on the email waits for that before the asserts.
            OpenStores(server);
            Tap("Profile");
            var vm = (ProfilePageViewModel)WaitForPage<ProfilePage>().BindingContext;
            Until(() => vm.User.UserEmail == "asha@example.com", "profile");
            Assert.Equal("resource://Synolin.Resources.ic_user.svg", vm.User.ProfilePic);
            Assert.True(vm.IsFemale && !vm.IsMale);

            Type("First name", "Ashwini");
            Tap("Male");
            Tap("Save");
            WaitForAlert("Profile Saved Successfully.");
            // Both fields are read back from server state, which proves that the single Save sent
            // the name and the gender together.
            Assert.Equal(("Ashwini", "Male"), (server.Account("asha@example.com").FirstName, server.Account("asha@example.com").Gender));
            // Closing and reopening the page builds a new view model, so the entry text reloads
            // from the server and shows that the save persisted.
            Close();
            WaitForPage<StoresPage>();
            Tap("Profile");
            vm = (ProfilePageViewModel)WaitForPage<ProfilePage>().BindingContext;
            Until(() => Entry("First name").Text == "Ashwini", "saved name");
            Assert.True(vm.IsMale);

            // A wrong old password is rejected and the typed text is kept for correction; only the
            // successful change clears both entries, as the check after it shows.
            Type("Old password", "wrong99");
            Type("New password", "fresh123");
            Tap("Change Password");
            WaitForAlert("Old password is incorrect.");
            Assert.Equal("wrong99", Entry("Old password").Text);
            Type("Old password", "secret1");
            Tap("Change Password");
            WaitForAlert("Password Changed Successfully.");
            Assert.Equal(("", ""), (Entry("Old password").Text, Entry("New password").Text));
            Assert.Equal("fresh123", server.Account("asha@example.com").Password);

            // Logout must also remove the stored user from the device database. Await pumps the
            // main thread for GetUser, and Until repeats the query because the removal may finish
            // after the Login page shows.
            Tap("Logout");
            WaitForPage<LoginPage>();
            Until(() => Await(App.DBHelper.GetUser()) == null, "stored user removed");
            // With no stored user, a restart lands on Login. Signing in there with the new
            // password reaches Setup interests, which confirms the change on the server side.
            Phone.Restart(() => new App());
            Assert.IsType<LoginPage>(Phone.CurrentPage);
            Type("Username", "asha@example.com");
            Type("Password", "fresh123");
            Tap("Login");
            WaitForPage<SetupInterestsPage>();
        }

        [Fact]
        public void MyInterests_PreselectedAndCounted_SaveGoesBack()
        {
            using var server = new TestServer();
            OpenStores(server);
            // The user saved on the device has an empty FavBizTypes, yet the Stores view model
            // shows 2, so the page loads the saved types from the server after launch.
            Assert.Equal("2", ((StoresPageViewModel)Phone.CurrentPage.BindingContext).User.FavBizTypes.Count.ToString());
            Tap("Interests");
            var vm = (InterestsPageViewModel)WaitForPage<InterestsPage>().BindingContext;
            // Rows pair two categories each, so the seeded types fill 2 rows. The selection count
            // is awaited separately because the saved types may arrive after the rows.
            Until(() => vm.BusinessCategories.Count == 2, "rows");
            Until(() => vm.SelectedCount == 2, "saved types");
            // Each row's two cells are flattened in order and only the selected ones are kept;
            // their names must match the user's two saved types.
            Assert.Equal(new[] { "Salon", "Spa" }, vm.BusinessCategories.SelectMany(r => new[] { r.BusinessCategory1, r.BusinessCategory2 }).Where(c => c.IsSelected).Select(c => c.BusinessTypeName));
            // With appearing false, Cells only reads the row views and raises no appearing events.
            // Tapping the label toggles that category, and the counter label updates at once from
            // 2 to 3.
            Tap(On<Label>(Cells(On<ListView>().Single(), false)[0]).Single(l => l.Text == "Gym"));
            Assert.Equal("3 selected", On<Label>().First(l => l.Text?.EndsWith(" selected") == true).Text);
            Tap("Save");
            // App.User already holds all three ids when Save returns, before the Stores page is
            // awaited. The server's copy is checked only after the page is back.
            Assert.Equal(new long[] { 1, 2, 3 }, App.User.FavBizTypes.Select(t => t.BusinessTypeId));
            var stores = WaitForPage<StoresPage>();
            Assert.Equal(new long[] { 1, 2, 3 }, server.Account("asha@example.com").FavTypeIds);
            Until(() => On<Label>().Any(l => l.Text == "3"), "drawer count");
        }

        [Fact]
        public void Notifications_EmptyState()
        {
            using var server = new TestServer();
            OpenStores(server);
            // The seed holds no notifications for this user, so the empty-state label must be the
            // visible one.
            Tap("Notifications");
            WaitForPage<NotificationsPage>();
            Assert.True(On<Label>().Single(l => l.Text == "No notifications yet").IsVisible);
        }

        [Fact]
        public void YoutubeChannel_PagesUntilNoToken_TapOpensVideo()
        {
            using var server = new TestServer();
            OpenStores(server);
            Tap("Youtube Channel");
            var vm = (YoutubeChannelPageViewModel)WaitForPage<YoutubeChannelPage>().BindingContext;
            // The first response from the video endpoint carries 10 items and a token for the next
            // page.
            Until(() => vm.Videos.Count == 10, "first page");
            Assert.Equal("Synolin tip #1", vm.Videos[0].Snippet.Title);
            var list = On<ListView>().Single();
            // Each Cells pass raises appearing for every cell, the last one included, which lets
            // the view model request the next page. The final page brings the total to 12.
            Cells(list);
            Cells(list);
            Until(() => vm.Videos.Count == 12, "last page");
            // Once the last response has no next token, a further appearing pass must not request
            // more, so the count is still 12 after 200 ms of pumping.
            Cells(list);
            Phone.Pump(200);
            Assert.Equal(12, vm.Videos.Count);

            // Tapping the second video's label opens the watch address built from that video's id.
            Tap(On<Label>(Cells(list, false)[1]).First());
            Assert.Equal("https://www.youtube.com/watch?v=vid2", Phone.OpenedUris.Single().OriginalString);
        }

        [Fact]
        public void About_ShowsTheText_CloseGoesBack()
        {
            using var server = new TestServer();
            OpenStores(server);
            Tap("About");
            WaitForPage<AboutPage>();
            Assert.Contains(On<Label>(), l => l.Text?.StartsWith("SynoLin is the best Gyms, Salons and Spas finder app") == true);
            Close();
            WaitForPage<StoresPage>();
        }

        [Fact]
        public void Profile_GenderMapsBothWays()
        {
            using var server = new TestServer();
            // Both accounts lose their gender first, so the only value present is the one the loop
            // writes for the current user.
            server.Account("asha@example.com").Gender = null;
            server.Account("ravi@example.com").Gender = null;
            // The stored values are in lower and upper case. Each must still select the matching
            // option, and after the other option is tapped and saved, the server holds the
            // capitalised name.
            foreach (var (id, stored, male) in new[] { (1L, "male", true), (2L, "FEMALE", false) })
            {
                server.State.Data.Users.Single(u => u.UserId == id).Gender = stored;
                // Every pass relaunches the app with a fresh device database for that user id, so
                // the first pass leaves no state behind.
                OpenStores(server, id);
                Tap("Profile");
                var vm = (ProfilePageViewModel)WaitForPage<ProfilePage>().BindingContext;
                Until(() => vm.IsMale || vm.IsFemale, "gender");
                Assert.Equal((male, !male), (vm.IsMale, vm.IsFemale));
                Tap(male ? "Female" : "Male");
                Tap("Save");
                WaitForAlert("Profile Saved Successfully.");
                Assert.Equal(male ? "Female" : "Male", server.State.Data.Users.Single(u => u.UserId == id).Gender);
            }
        }

        [Fact]
        public void Server_ChangePasswordAndUpdateRules()
        {
            using var server = new TestServer();
            Launch(server);
            // This helper awaits a service call on the main thread and keeps only the server's
            // message.
            string Message<T>(System.Threading.Tasks.Task<ApiResponse<T>> call) => Await(call).Message;
            // Each rejected request, whether for a short new password or an unknown id, must leave
            // the stored password as it was.
            Assert.Equal("Password must be at least 6 characters.", Message(App.UserService.ChangePassword(new ChangePassRequest { UserId = 1, OldPin = "secret1", NewPin = "abc" })));
            Assert.Equal("User not found.", Message(App.UserService.ChangePassword(new ChangePassRequest { UserId = 99, OldPin = "secret1", NewPin = "abcdef" })));
            Assert.Equal("secret1", server.Account("asha@example.com").Password);
            var headers = new System.Collections.Generic.Dictionary<string, string>();
            // Only Male or Female is accepted for gender, and an unknown id is reported. The
            // seeded gender is unchanged afterwards.
            Assert.Equal("Gender must be Male or Female.", Message(App.UserService.UpdateUserDetails(new User { UserId = 1, Gender = "Other" }, headers)));
            Assert.Equal("User not found.", Message(App.UserService.UpdateUserDetails(new User { UserId = 99 }, headers)));
            Assert.Equal("Female", server.Account("asha@example.com").Gender);
        }
    }
}
