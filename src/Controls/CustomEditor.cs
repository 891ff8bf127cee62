/*
 * Gives an editor a placeholder by writing the placeholder string into Text itself and coloring it
 * with PlaceholderTextColor, then switching to ContentTextColor once real text is present. Focus
 * events and Text changes drive the swap. Gaining focus clears placeholder text, and losing focus
 * with empty text puts it back. Every Text change picks the color again by comparing Text with
 * Placeholder. Because the placeholder lives in Text, typed text equal to Placeholder is treated
 * as the placeholder.
 */
using System;
using Xamarin.Forms;

namespace Synolin.Controls {
	public class CustomEditor:Editor {

		public static readonly BindableProperty PlaceholderTextColorProperty = BindableProperty.CreateAttached("PlaceholderTextColor", typeof(Color), typeof(CustomEditor), Color.Gray, BindingMode.OneWay, propertyChanged:OnPlaceholderTextColorChanged);
		public Color PlaceholderTextColor {
			get {
				return (Color)GetValue(PlaceholderTextColorProperty);
			}
			set {
				SetValue(PlaceholderTextColorProperty, value);
			}
		}

		private static void OnPlaceholderTextColorChanged(BindableObject bindable, object oldValue, object newValue) {

		}

		public static readonly BindableProperty ContentTextColorProperty = BindableProperty.CreateAttached("ContentTextColor", typeof(Color), typeof(CustomEditor), Color.White, BindingMode.OneWay, propertyChanged: OnContentTextColorChanged);
		public Color ContentTextColor {
			get {
				return (Color)GetValue(ContentTextColorProperty);
			}
			set {
				SetValue(ContentTextColorProperty, value);
			}
		}

		private static void OnContentTextColorChanged(BindableObject bindable, object oldValue, object newValue) {

		}

		public static readonly BindableProperty PlaceHolderProperty = BindableProperty.CreateAttached("Placeholder", typeof(string), typeof(CustomEditor), null, BindingMode.OneWay, propertyChanged: OnPlaceholderChanged);
		public string Placeholder {
			get {
				return (string)GetValue(PlaceHolderProperty);
			}
			set {
				SetValue(PlaceHolderProperty, value);
			}
		}

		private static void OnPlaceholderChanged(BindableObject bindable, object oldValue, object newValue) {
			// A null new placeholder leaves Text as it is. Any other value replaces Text at once,
			// even if the user has typed content.
			if (newValue != null) {
				(bindable as CustomEditor).UpdatePlaceholder();
			}
		}

		private void UpdatePlaceholder() {
			// Writing Text raises OnPropertyChanged for TextProperty, so the color is picked again
			// by the logic below.
			this.Text = Placeholder;

		}

		protected override void OnPropertyChanged(string propertyName = null) {

			base.OnPropertyChanged(propertyName);

			if (TextProperty.PropertyName.Equals(propertyName)) {

				// Null text, or empty text while unfocused, becomes the placeholder. Empty text
				// while focused is kept, so the user can type into an editor that Handle_Focused
				// just cleared.
				if (Text == null || (!IsFocused && Text?.Length == 0)) {
					UpdatePlaceholder();
				} else if (Text.Equals(Placeholder)) {
					TextColor = PlaceholderTextColor;
				} else {
					TextColor = ContentTextColor;
				}
			}
		}

		public CustomEditor() {
			this.Unfocused += Handle_Unfocused;
			this.Focused += Handle_Focused;
			// Placeholder still has its default null at this point, so this sets Text to null
			// until a placeholder is bound.
			UpdatePlaceholder();
		}

		void Handle_Unfocused(object sender, FocusEventArgs e)
		{
			// Text?.Length == 0 is false for null, so only an empty string brings the placeholder
			// back here. For example, "" becomes Placeholder and then gets PlaceholderTextColor
			// below.
			if (Text?.Length == 0){
				Text = Placeholder;
			}
			if (string.Equals(Text, Placeholder)){
					TextColor = PlaceholderTextColor;
				} else {
					TextColor = ContentTextColor;
				}
		}

		void Handle_Focused(object sender, FocusEventArgs e)
		{
			// With either value null there is no placeholder to compare against, so nothing is
			// cleared.
			if (Text == null || Placeholder == null) {
				return;
			}
			if (Text.Equals(Placeholder)){
				// The color is set before Text is cleared. The clear then runs OnPropertyChanged
				// with empty text while focused, which falls to its last branch and keeps
				// ContentTextColor.
				TextColor = ContentTextColor;
				Text = "";
			}
		}
	}
}
