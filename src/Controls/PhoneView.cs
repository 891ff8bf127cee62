/*
 * A label that starts a phone call to its own text when tapped.
 */
using Xamarin.Forms;

namespace Synolin.Controls
{
    public class PhoneView : CustomLabel
    {
        public PhoneView() : base()
        {
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += TapGesture_Tapped;
            GestureRecognizers.Add(tapGestureRecognizer);
        }

        private void TapGesture_Tapped(object sender, System.EventArgs e)
        {
            // The text goes into the tel URI unchanged, with no formatting or checks.
            Device.OpenUri(new System.Uri(string.Format("tel:{0}", Text)));
        }
    }
}
