/*
 * Code-behind for a Xamarin.Forms view whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TorriTra.CustomControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NavBarView : ContentView
    {
        public NavBarView()
        {
            // Without this call the XAML content is never built.
            InitializeComponent();
        }
    }
}
