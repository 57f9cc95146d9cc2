using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TorriTra.Views.Phone
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainViewDetail : ContentPage
    {
        public MainViewDetail()
        {
            // Builds the page from its compiled XAML; named elements exist only afterward.
            InitializeComponent();
        }
    }
}
