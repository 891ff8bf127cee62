using FormsPlatform;
using Synolin.Models;
using Synolin.Views;
using Xunit;

namespace Synolin.Tests
{
    public class StartTests
    {
        [Fact]
        public void J1_NoSavedUserOpensLogin_SavedUserOpensStores()
        {
            Driver.Launch();
            Assert.IsType<LoginPage>(Phone.CurrentPage);

            Driver.Launch(saved: new User { UserId = 1, UserName = "Guest", IsGuest = true, FavBizTypes = new System.Collections.Generic.List<BusinessCategory>() });
            Assert.IsType<StoresPage>(Phone.CurrentPage);
        }
    }
}
