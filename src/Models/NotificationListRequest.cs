/*
 * Requests one page of a user's notifications by page number.
 */
using Prism.Mvvm;
namespace Synolin.Models
{
    public class NotificationListRequest : BindableBase
    {
        public long UserId { get; set; }
        public int PageNo { get; set; }
    }
}
