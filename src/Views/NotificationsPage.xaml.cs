/*
 * Xamarin.Forms page code-behind; the constructor only builds the view from its XAML markup.
 */
using Xamarin.Forms;

namespace Synolin.Views
{
    public partial class NotificationsPage : ContentPage
    {
        public NotificationsPage()
        {
            InitializeComponent();
        }
    }
}
