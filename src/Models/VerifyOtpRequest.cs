/*
 * A bindable form for checking a one-time code, sent with the keys OtpValue and UserId.
 */
using Newtonsoft.Json;
using Prism.Mvvm;

namespace Synolin.Models
{
    public class VerifyOtpRequest: BindableBase
    {
        /// <summary>
        /// The code is kept as a string, so leading zeros such as in 0042 survive.
        /// </summary>
        string otpValue;
        [JsonProperty("OtpValue")]
        public string OtpValue
        {
            get { return otpValue; }
            set { SetProperty(ref otpValue, value); }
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
