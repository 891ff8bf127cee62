/*
 * Checks where the app starts and that every registered page opens. Launch with no saved user must
 * show Login, while any saved user, even a guest with id 0, goes straight to Stores. The second
 * test navigates by name to each string property of Constants.Pages. It then checks the bound view
 * model against the naming rule.
 */
using FormsPlatform;
using Synolin.Models;
using Synolin.Views;
using System.Linq;
using Xunit;
using static Synolin.Tests.Driver;

namespace Synolin.Tests
{
    public class StartTests
    {
        [Fact]
        public void NoSavedUserOpensLogin_SavedUserOpensStores()
        {
            using var server = new TestServer();
            Launch(server);
            Assert.IsType<LoginPage>(Phone.CurrentPage);

            // Launch makes a new device database each time, so only this saved guest decides the
            // start page.
            Launch(server, saved: new User { UserId = 0, UserName = "Guest", IsGuest = true, FavBizTypes = new System.Collections.Generic.List<BusinessCategory>() });
            Assert.IsType<StoresPage>(Phone.CurrentPage);
        }

        [Fact]
        public void EveryRegisteredPage_OpensWithItsViewModel()
        {
            using var server = new TestServer();
            SignIn(server);
            var navigation = ((ViewModels.BaseViewModel)Phone.CurrentPage.BindingContext).NavigationService;
            foreach (var name in typeof(Constants.Pages).GetProperties().Select(p => (string)p.GetValue(null)))
            {
                navigation.NavigateAsync(name);
                Until(() => Phone.CurrentPage.GetType().Name == name, name);
                // SetupInterestsPage shares InterestsPageViewModel; every other page pairs with
                // its own name plus ViewModel.
                var expected = name == "SetupInterestsPage" ? "InterestsPageViewModel" : name + "ViewModel";
                Assert.Equal(expected, Phone.CurrentPage.BindingContext.GetType().Name);
            }
        }
    }
}
