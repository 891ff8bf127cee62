/*
 * A bindable sign-up form with name, email and password. They are sent under the keys UserName,
 * UserEmail and Password, so the view can bind to the shorter property names.
 */
using Newtonsoft.Json;
using Prism.Mvvm;

namespace Synolin.Models
{
    public class SignupRequest : BindableBase
    {
        string name;
        [JsonProperty("UserName")]
        public string Name
        {
            get { return name; }
            set { SetProperty(ref name, value); }
        }
        string email;
        [JsonProperty("UserEmail")]
        public string Email
        {
            get { return email; }
            set{ SetProperty(ref email, value); }
        }
        string password;
        [JsonProperty("Password")]
        public string Password
        {
            get { return password; }
            set { SetProperty(ref password, value); }
        }
    }
}
