/*
 * Shows a web page from the given URL and, when the button is clicked, registers dependencies and
 * then starts app navigation.
 */
using System;
using TorriTra.Services.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TorriTra.Views.Phone
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PushDetailView : ContentPage
    {
        public PushDetailView(string webUrl)
        {
            InitializeComponent();

            // The string converts implicitly to a URL web view source.
            PushWebView.Source = webUrl;
        }

        void Button_Clicked(object sender, EventArgs e)
        {
            // Registration runs first so the Resolve call in InitializeNavigation can find the
            // navigation service.
            AppContainer.RegisterDependencies();

            InitializeNavigation();
        }

        async void InitializeNavigation()
        {
            await AppContainer.Resolve<INavigationService>().InitializeAsync();
        }
    }
}
