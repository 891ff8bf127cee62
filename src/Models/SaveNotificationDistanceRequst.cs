/*
 * Saves a user's chosen notification distance option by its id.
 */
using Prism.Mvvm;

namespace Synolin.Models
{
    public class SaveNotificationDistanceRequst : BindableBase
    {
        public long UserId { get; set; }
        public int NotificationDistanceId { get; set; }
    }

}
