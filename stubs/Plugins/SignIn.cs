// Stand-ins for the Facebook and Google sign-in SDKs: each returns the account that was set on it; with none
// set, the person cancelled. Facebook's account comes as the Graph "me" JSON.
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Plugin.FacebookClient
{
    public class FacebookClient
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public string PictureUrl { get; set; }

        /// <summary>The "me" JSON (id, name, email, picture.data.url), or null when cancelled.</summary>
        public Task<string> LoginAsync()
        {
            if (Id == null) return Task.FromResult<string>(null);
            var me = new JObject { ["id"] = Id, ["name"] = Name, ["picture"] = new JObject { ["data"] = new JObject { ["url"] = PictureUrl } } };
            if (Email != null) me["email"] = Email;
            return Task.FromResult(me.ToString());
        }
    }

    public static class CrossFacebookClient
    {
        public static FacebookClient Current { get; } = new FacebookClient();
    }
}

namespace Plugin.GoogleClient
{
    public class GoogleUser
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public string Picture { get; set; }
    }

    public class GoogleClient
    {
        public GoogleUser Account { get; set; }

        /// <summary>The signed-in account, or null when cancelled.</summary>
        public Task<GoogleUser> LoginAsync() => Task.FromResult(Account);
    }

    public static class CrossGoogleClient
    {
        public static GoogleClient Current { get; } = new GoogleClient();
    }
}
