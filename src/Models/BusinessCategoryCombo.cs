/*
 * Holds two business categories as one bindable item. Either slot stays null until it is set, and
 * replacing one slot raises a change notice for that slot only.
 */
using Prism.Mvvm;

namespace Synolin.Models
{
    public class BusinessCategoryCombo : BindableBase
    {
        BusinessCategory businessCategory1;
        public BusinessCategory BusinessCategory1
        {
            get { return businessCategory1; }
            set { SetProperty(ref businessCategory1, value); }
        }
        BusinessCategory businessCategory2;
        public BusinessCategory BusinessCategory2
        {
            get { return businessCategory2; }
            set { SetProperty(ref businessCategory2, value); }
        }
    }
  
}
