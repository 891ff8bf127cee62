/*
 * A Xamarin.Forms page whose whole layout comes from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Synolin.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OfferRedeemedPage : ContentPage
    {
        public OfferRedeemedPage()
        {
            // Builds the controls declared in the XAML.
            InitializeComponent();
        }
    }
}
