/*
 * A bindable request that carries the email address for a forgotten password, sent under the key
 * EmailId.
 */
using Newtonsoft.Json;
using Prism.Mvvm;

namespace Synolin.Models
{
    public class ForgotPassRequest:BindableBase
    {
        string emailId;
        [JsonProperty("EmailId")]
        public string EmailId
        {
            get { return emailId; }
            set { SetProperty(ref emailId, value); }
        }
    }

}
