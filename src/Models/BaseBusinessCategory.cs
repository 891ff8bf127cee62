/*
 * Holds only the business type id; BusinessCategory builds on it, and StoreListRequest sends lists
 * of it.
 */
using Prism.Mvvm;

namespace Synolin.Models
{
    public class BaseBusinessCategory : BindableBase
    {
        public long BusinessTypeId { get; set; }
        public BaseBusinessCategory()
        {

        }
    }
}
