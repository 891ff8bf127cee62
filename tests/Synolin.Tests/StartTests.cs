using FormsPlatform;
using Synolin.Models;
using Synolin.Views;
using Xunit;
using static Synolin.Tests.Driver;

namespace Synolin.Tests
{
    public class StartTests
    {
        [Fact]
        public void J1_NoSavedUserOpensLogin_SavedUserOpensStores()
        {
            using var server = new TestServer();
            Launch(server);
            Assert.IsType<LoginPage>(Phone.CurrentPage);

            Launch(server, saved: new User { UserId = 0, UserName = "Guest", IsGuest = true, FavBizTypes = new System.Collections.Generic.List<BusinessCategory>() });
            Assert.IsType<StoresPage>(Phone.CurrentPage);
        }
    }
}
