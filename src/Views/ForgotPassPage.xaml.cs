/*
 * Code-behind for a Xamarin.Forms page whose XAML is compiled at build time.
 */
using Xamarin.Forms.Xaml;

namespace Synolin.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ForgotPassPage : Xamarin.Forms.ContentPage
	{
		public ForgotPassPage()
		{
			// Builds the controls declared in the XAML; named elements stay null until this runs.
			InitializeComponent();
		}
	}
}
