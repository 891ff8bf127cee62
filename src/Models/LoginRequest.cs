/*
 * A bindable login form sent with the keys UserEmail and Password.
 */
using Newtonsoft.Json;
using Prism.Mvvm;

namespace Synolin.Models
{
    public class LoginRequest : BindableBase
    {      
        string email;
        [JsonProperty("UserEmail")]
        public string Email
        {
            get { return email; }
            set { SetProperty(ref email, value); }
        }
        string password;
        [JsonProperty("Password")]
        public string Password
        {
            get { return password; }
            set { SetProperty(ref password, value); }
        }
        /// <summary>
        /// Starts both fields as empty strings rather than null, so bindings and serialization see
        /// empty text from the start.
        /// </summary>
        public LoginRequest()
        {
            Email = string.Empty;
            Password = string.Empty;
        }
    }
}
