/*
 * Label that treats its own Text as a URI and opens it when tapped.
 */
using System;
using Xamarin.Forms;

namespace Synolin.Controls {
	public class LinkView : CustomLabel {
		public LinkView() {

			var tapGesture = new TapGestureRecognizer();
			tapGesture.Tapped += TapGesture_Tapped;
			GestureRecognizers.Add(tapGesture);
		}

		void TapGesture_Tapped(object sender, EventArgs e) {
			// Text must parse as an absolute URI, because new Uri throws for null or relative
			// strings.
			Device.OpenUri(new Uri(Text));
		}
	}
}
