using Prism.Mvvm;
namespace Synolin.Models
{
    public class TransactionRattingRequest:BindableBase
    {
        public long TransactionId { get; set; }
        public int Rating { get; set; }
        public int TransactionAmount { get; set; }
    }
}
