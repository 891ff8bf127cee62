/*
 * A request that registers a push registration id for a user.
 */
using Newtonsoft.Json;
using Plugin.DeviceInfo;
using Prism.Mvvm;
using Xamarin.Forms;

namespace Synolin.Models
{
    public class NotificationSaveRegIdRequest : BindableBase
    {
        public string RegId { get; set; }
        public long UserId { get; set; }
        public string UDID { get; set; }
        [JsonProperty("OS")]
        public string Platform { get; set; }

        /// <summary>
        /// Fills the device id and the runtime platform name at construction, so every instance
        /// carries them without input from the caller. Platform is sent under the key OS.
        /// </summary>
        public NotificationSaveRegIdRequest()
        {
            UDID = CrossDeviceInfo.Current.Id;
            Platform = Device.RuntimePlatform;
        }

    }
}
