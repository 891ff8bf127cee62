/*
 * Code-behind that only builds the card's content from its XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Synolin.Controls {
	public partial class NotificationCardView : ContentView {
		public NotificationCardView() {
			InitializeComponent();
		}
	}
}
