/*
 * An offer redemption request by user, in which VoucherCode is a number rather than text.
 */
using Newtonsoft.Json;
using Prism.Mvvm;

namespace Synolin.Models
{
    public class RedeemOfferRequest:BindableBase
    {
        public long UserId { get; set; }
        public long OfferId { get; set; }
        public long VoucherCode { get; set; }
    }
    
}
