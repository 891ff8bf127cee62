/*
 * One selectable notification radius option: an id, a numeric distance, display text, and selected
 * and active flags. All of them raise change notices through SetProperty, so a list of options
 * redraws when IsSelected flips.
 */
using Prism.Mvvm;

namespace Synolin.Models
{
    public class NotificationDistance: BindableBase
    {
        int notificationDistanceId;
        public int NotificationDistanceId
        {
            get { return notificationDistanceId; }
            set { SetProperty(ref notificationDistanceId, value); }
        }
        /// <summary>
        /// Distance is a double here while User.NotificationDistance is a float, so copying it
        /// there needs an explicit cast.
        /// </summary>
        double distance;
        public double Distance
        {
            get { return distance; }
            set { SetProperty(ref distance, value); }
        }
        string distanceText;
        public string DistanceText
        {
            get { return distanceText; }
            set { SetProperty(ref distanceText, value); }
        }
        bool isSelected;
        public bool IsSelected
        {
            get { return isSelected; }
            set { SetProperty(ref isSelected, value); }
        }
        bool isActive;
        public bool IsActive
        {
            get { return isActive; }
            set { SetProperty(ref isActive, value); }
        }
    }
}
