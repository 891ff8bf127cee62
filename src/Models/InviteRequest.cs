/*
 * A bindable invite form whose Email property is sent to the server as UserEmail.
 */
using Newtonsoft.Json;
using Prism.Mvvm;

namespace Synolin.Models
{
    public class InviteRequest : BindableBase
    {
        string email ;
        [JsonProperty("UserEmail")]
        public string Email
        {
            get { return email; }
            set { SetProperty(ref email, value); }
        }
    }
}
