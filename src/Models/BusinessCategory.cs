/*
 * A bindable business category for display, adding name, image URL, description, an active flag
 * and a selection flag to the inherited id. Every setter goes through SetProperty, so bound views
 * refresh only when a value actually changes.
 */
using Prism.Mvvm;

namespace Synolin.Models
{
    public class BusinessCategory : BaseBusinessCategory
    {
        string businessTypeName;
        public string BusinessTypeName
        {
            get { return businessTypeName; }
            set { SetProperty(ref businessTypeName, value); }
        }
        string imageURL;
        public string ImageURL
        {
            get { return imageURL; }
            set { SetProperty(ref imageURL, value); }
        }
        string description;
        public string Description
        {
            get { return description; }
            set { SetProperty(ref description, value); }
        }
        bool isActive;
        public bool IsActive
        {
            get { return isActive; }
            set { SetProperty(ref isActive, value); }
        }

        /// <summary>
        /// IsSelected has no JSON key of its own and raises a change notice, so toggling it redraws
        /// any item bound to it.
        /// </summary>
        bool isSelected;
        public bool IsSelected
        {
            get { return isSelected; }
            set { SetProperty(ref isSelected, value); }
        }


    }

}
