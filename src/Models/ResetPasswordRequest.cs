/*
 * A bindable request for resetting a PIN, holding the user id, the old PIN and the new PIN. It has
 * no JsonProperty attributes, so Json.NET uses the property names as keys.
 */
using Prism.Mvvm;

namespace Synolin.Models
{
    public class ResetPasswordRequest : BindableBase
    {
        private long userId;
        private string oldPin;
        private string newPin;

        public  ResetPasswordRequest() { }    

        public long UserId
        {
            get { return userId; }
            set { SetProperty(ref userId, value); }
        }

        public string OldPin
        {
            get { return oldPin; }
            set { SetProperty(ref oldPin, value); }
        }

        public string NewPin
        {
            get { return newPin; }
            set { SetProperty(ref newPin, value); }
        }

    }

}
