/*
 * Xamarin.Forms page whose content is defined in XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TorriTra.Views.Phone
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OnlineSupportView : ContentPage
    {
        public OnlineSupportView ()
		{
			// Builds the XAML-declared controls; they are unusable before this call.
			InitializeComponent ();
		}
    }
}
