/*
 * Horizontal row of a 24×24 image and a label that displays a radio-style choice. Text is copied
 * to the label, and IsChecked swaps the image between two image files. Nothing in this class
 * changes IsChecked, so callers must set it.
 */
using Xamarin.Forms;

namespace Synolin.Controls {
	public class RadioButton : StackLayout {

		public static readonly BindableProperty TextProperty = BindableProperty.CreateAttached("Text", typeof(string), typeof(RadioButton), null, BindingMode.OneWay, propertyChanged: OnTextChanged);
		public string Text {
			get {
				return (string)GetValue(TextProperty);
			}
			set {
				SetValue(TextProperty, value);
			}
		}

		private static void OnTextChanged(BindableObject bindable, object oldValue, object newValue) {
			var rb = bindable as RadioButton;
			// A null Text leaves the label's previous text in place.
			if (newValue != null) {
				
				rb.lbl.Text = newValue as string;
			}
		}

		public static readonly BindableProperty IsCheckedProperty = BindableProperty.CreateAttached("IsChecked", typeof(bool), typeof(RadioButton), false, BindingMode.OneWay, propertyChanged: OnIsCheckedChanged);
		public bool IsChecked {
			get {
				return (bool)GetValue(IsCheckedProperty);
			}
			set {
				SetValue(IsCheckedProperty, value);
			}
		}

		private static void OnIsCheckedChanged(BindableObject bindable, object oldValue, object newValue) {
			var rb = bindable as RadioButton;
			bool val = (bool)newValue;
			// The file names come from instance fields, which are initialized before the
			// constructor runs. This means they are set before any binding can trigger this
			// callback.
			if (val) {
				rb.img.Source = ImageSource.FromFile(rb.checkedImg);
			} else {
				rb.img.Source = ImageSource.FromFile(rb.uncheckedImg);
			}
		}

		Image img;
		CustomLabel lbl;

		string checkedImg = "checkbox_marked_circle_outline.png";
		string uncheckedImg = "checkbox_blank_circle_outline.png";
		public RadioButton() {
			Orientation = StackOrientation.Horizontal;


			img = new Image();
			img.WidthRequest = 24;
			img.HeightRequest = 24;
			// Starts unchecked to match IsChecked's default of false. Setting false later fires no
			// callback, because the value does not change.
			img.Source = ImageSource.FromFile(uncheckedImg);
			Children.Add(img);

			lbl = new CustomLabel();
			lbl.TextColor = Color.FromHex("#D2F0FF");
			Children.Add(lbl);
			// Centers the label against the 24-unit image.
			lbl.VerticalOptions = LayoutOptions.Center;
		}
	}
}
