/*
 * A bindable form for changing a PIN that holds the old PIN, the new PIN, a confirmation, a
 * password and the user id. Only ConfirmPin has no JsonProperty attribute. Because it is public,
 * Json.NET still serializes it, under its own name.
 */
using Newtonsoft.Json;
using Prism.Mvvm;

namespace Synolin.Models
{
    public class ChangePassRequest: BindableBase
    {
        string oldPin;
        [JsonProperty("OldPin")]
        public string OldPin
        {
            get { return oldPin; }
            set { SetProperty(ref oldPin, value); }
        }
        string newPin;
        [JsonProperty("NewPin")]
        public string NewPin
        {
            get { return newPin; }
            set { SetProperty(ref newPin, value); }
        }
        string confirmPin;
        public string ConfirmPin
        {
            get { return confirmPin; }
            set { SetProperty(ref confirmPin, value); }
        }
        string password;
        [JsonProperty("Password")]
        public string Password
        {
            get { return password; }
            set { SetProperty(ref password, value); }
        }
        long userId;
        [JsonProperty("UserId")]
        public long UserId
        {
            get { return userId; }
            set { SetProperty(ref userId, value); }
        }
    }

}
