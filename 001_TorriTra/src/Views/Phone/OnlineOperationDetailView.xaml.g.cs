using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TorriTra.Views.Phone
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class OnlineOperationDetailView : global::Xamarin.Forms.ContentPage
	{
		public OnlineOperationDetailView ()
		{
			InitializeComponent ();
		}
	}
}
