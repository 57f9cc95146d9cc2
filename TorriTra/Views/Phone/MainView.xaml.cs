/*
 * Code-behind for the phone master-detail root page: its constructor stores the page in a static
 * field, loads the XAML and resolves a navigation service.
 */
using TorriTra.Services.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TorriTra.Views.Phone
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainView : MasterDetailPage
    {
        public static MainView Instance;

        private readonly INavigationService _navigationService;

        public MainView()
        {
            Instance = this;

            InitializeComponent();

            _navigationService = AppContainer.Resolve<INavigationService>();

            // Turns off the swipe gesture for opening the master pane.
            IsGestureEnabled = false;
        }
    }
}
