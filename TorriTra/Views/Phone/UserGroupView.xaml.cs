/*
 * Phone page built from compiled XAML; the constructor only loads that layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TorriTra.Views.Phone
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserGroupView : ContentPage
    {
        public UserGroupView()
        {
            InitializeComponent();
        }
    }
}
