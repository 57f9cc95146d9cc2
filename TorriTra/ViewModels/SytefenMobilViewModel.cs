/*
 * Sets a page title and web address from navigation data, taking either a string key for a fixed
 * page or a tapped list item holding a WebViewModel, then passes the data to the base class.
 */
using TorriTra.Models;
using TorriTra.Services.Dialog;
using TorriTra.Services.Navigation;
using TorriTra.Utils;
using Xamarin.Forms;

namespace TorriTra.ViewModels
{
    public class SytefenMobilViewModel : BaseViewModel
    {
        public SytefenMobilViewModel(INavigationService navigationService,
            IDialogService dialogService) : base(navigationService, dialogService)
        {
        }

        public override void Initialize(object data)
        {
            var viewType = data as string;
            if (viewType != null)
            {
                switch (viewType)
                {
                    case "Kolay":
                        Title = "Portal Kolay";
                        // The stored device code goes into the query string, so this address
                        // differs per device.
                        Url = $"https://members.portal.example/mobil?deviceId={Settings.DeviceCode}";
                        break;
                    case "Kampus":
                        Title = "Portal Kampüs";
                        Url = "https://campus.portal.example/egitimlerimiz/?viewmode=mobile";
                        break;
                    // Any other key leaves Title and Url as they were.
                    default:
                        break;
                }
            }

            // An object cannot be both a string and ItemTappedEventArgs, so at most one branch
            // sets values.
            var param = data as ItemTappedEventArgs;
            if (param != null)
            {
                var viewModel = param.Item as WebViewModel;
                if (viewModel != null)
                {
                    Title = viewModel.Title;
                    Url = viewModel.Url;
                }
            }

            base.Initialize(data);
        }
    }
}
