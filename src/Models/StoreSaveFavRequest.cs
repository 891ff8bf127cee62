using Prism.Mvvm;
namespace Synolin.Models
{
    public class StoreSaveFavRequest : BindableBase
    {
        public bool IsFav { get; set; }
        public long OfferId { get; set; }
        public long UserId { get; set; }
    }
}
