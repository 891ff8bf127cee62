using ZXing.Mobile;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Prism.Mvvm;

namespace Synolin.Views
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        public LoginPage ()
        {
			// Builds the XAML tree; AutowireViewModel there sets the binding context.
			InitializeComponent ();            
        }
    }
}
