/*
 * A request tying a voucher code to a store, an offer and a user.
 */
using Prism.Mvvm;

namespace Synolin.Models
{
    public class RedeemCodeRequest : BindableBase
    {
        public long StoreId { get; set; }
        public long OfferId { get; set; }
        public long UserId { get; set; }
        public string VoucherCode { get; set; }
    }
    
}
