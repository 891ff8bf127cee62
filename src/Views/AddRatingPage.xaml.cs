/*
 * Builds a compiled XAML page, logging any layout-loading exception to Crashlytics instead of
 * letting the constructor throw.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Synolin.Views {
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class AddRatingPage : ContentPage {
		public AddRatingPage ()
		{
			try
			{
				InitializeComponent ();
			}
			catch (Exception ex)
			{
				// The exception is swallowed, so the page is still created even if its layout
				// failed.
				CrashlyticsKit.Crashlytics.Instance.RecordException(ex);
			}
		}
	}
}
