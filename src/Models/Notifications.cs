/*
 * Plain data for one notification; although it derives from BindableBase, its auto-properties
 * raise no change notifications.
 */
using Prism.Mvvm;

namespace Synolin.Models
{
    public class Notifications : BindableBase
    {
        public long NotificationId { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
        public string DateDiff { get; set; }
    }
}
