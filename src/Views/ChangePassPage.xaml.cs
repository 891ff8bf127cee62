/*
 * Only builds the page from its XAML, which XamlCompilation compiles ahead of time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Synolin.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangePassPage : ContentPage
    {
        public ChangePassPage()
        {
            InitializeComponent();
        }
    }
}
