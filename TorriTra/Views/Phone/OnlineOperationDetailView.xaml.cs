using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TorriTra.Views.Phone
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class OnlineOperationDetailView : ContentPage
	{
		public OnlineOperationDetailView ()
		{
			// Loads the compiled XAML; the page has no other code.
			InitializeComponent ();
		}
	}
}
