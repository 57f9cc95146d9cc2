/*
 * Drives the main screen: it loads currency data for display, checks the device, routes menu taps
 * to other view models and keeps the currency data current as connectivity changes. The
 * constructor subscribes to connectivity changes and tries to show a stored notification text.
 * InitializeAsync then calls OnPageLoading, with an extra delay on the first run. When online,
 * OnPageLoading checks the device, listens for a push registration id and fetches currencies. When
 * offline, it shows a connection dialog and sets an empty model. NavigationCommand uses IsBusy so
 * overlapping taps start no second navigation.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using TorriTra.Services.Currency;
using TorriTra.Services.MyDevice;
using TorriTra.Services.MyProfile;
using TorriTra.Models;
using TorriTra.Utils;
using Xamarin.Forms;
using Xamarin.Essentials;
using TorriTra.Services.Navigation;
using TorriTra.Services.Dialog;

namespace TorriTra.ViewModels
{
    public class MainViewModel : BaseViewModel
    {
        readonly ICurrencyService _currencyService;
        protected readonly IDeviceService _deviceService;

        public MainViewModel(INavigationService navigationService, IDialogService dialogService, ICurrencyService currencyService, IDeviceService deviceService) : base(navigationService,dialogService)
        {
            _deviceService = deviceService;
            _currencyService = currencyService;
            // The handler stays subscribed for the life of this view model, so currencies are
            // fetched again each time Internet access returns.
            Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;

            try
            {
                // Properties is a dictionary, so a missing "notifications" key throws, as does a
                // null value on ToString; the empty catch swallows both and no popup is shown.
                _dialogService.ShowResultPopup(Application.Current.Properties["notifications"].ToString(), "", "Tamam", true);
            }
            catch (System.Exception)
            {
            }

        }

        public override async Task InitializeAsync(object data)
        {

            // While the flag is false, this waits 4000 ms and then sets it to true. Later runs
            // take the else branch and load at once.
            if (!Settings.IsAppFirstRun)
            {
                await Task.Delay(4000);
                Settings.IsAppFirstRun = true;
                await OnPageLoading();
            }
            else
            {
                await OnPageLoading();
            }
            
        }

        private CurrencyModel _currencyModel;

        public async Task OnPageLoading()
        {
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                await _deviceService.CheckDevice();

                // The message is sent with a string sender; its argument is the push registration
                // id, which is stored in Settings.PushToken.
                MessagingCenter.Subscribe<string, string>("NotificationRegistered", "registrationId", async (sender, arg) =>
                {
                    Settings.PushToken = arg;
                });

                var currModel = await _currencyService.GetCurrencies();


                // A null result becomes an empty model, so bindings on Currency always get an
                // object after loading.
                Currency = currModel != null ? currModel : new CurrencyModel();
            }
            else
            {
                _dialogService.ShowGenericPhoneDialog("Tamam", "Bağlantı Hatası", "Lütfen cihazınızın internete bağlı olduğuna emin olun.", "warning");

                // Offline loading still assigns an empty model, so the screen binds to a non-null
                // Currency.
                Currency = new CurrencyModel();
            }

        }

        public CurrencyModel Currency
        {
            get { return _currencyModel; }
            set
            {
                SetProperty(ref _currencyModel, value);
            }
        }

        public ICommand PopupCommand
        {
            get
            {
                return new Command(() =>
                {
                    _dialogService.ShowGenericPhoneDialog("Ok", "Title Place", "Lorem ipsum dolor sit amet, consectetur adipiscing elit, sed do eiusmod tempor", "infoLogo",cancelText: "Cancel");
                });
            }
        }

        public ICommand MenuCommand
        {
            get
            {
                // Opens the side menu. The main page must be a MasterDetailPage; otherwise the
                // as-cast yields null and the assignment throws.
                return new Command(() =>
                {
                    (Application.Current.MainPage as MasterDetailPage).IsPresented = true;
                });
            }
        }

        public ICommand NavigationCommand
        {
            get
            {
                return new Command(async (o) =>
                {
                    // Taps that arrive while an earlier navigation is still awaited are ignored.
                    if (IsBusy) return;

                    if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                    {
                        _dialogService.ShowGenericPhoneDialog("Tamam", "Bağlantı Hatası", "Lütfen cihazınızın internete bağlı olduğuna emin olun.", "warning");
                        return;
                    }
                    // IsBusy is set before the awaited navigation and cleared afterwards, so it
                    // spans the whole transition.
                    IsBusy = true;
                    // The command parameter is the screen name. A non-string or an unknown name
                    // matches no case, so nothing happens apart from IsBusy turning on and off.
                    var screenName = o as string;
                    if (screenName != null)
                        switch (screenName)
                        {
                            case "Announcement":
                                // Announcement, Favorites and Educations all open
                                // AnnouncementViewModel; the MainPageNavEnums value passed as data
                                // selects which list it shows.
                                await _navigationService.NavigateToAsync<AnnouncementViewModel>(MainPageNavEnums.Announcement);
                                break;
                            case "Support":
                                await _navigationService.NavigateToAsync(typeof(OnlineSupportViewModel));
                                break;
                            case "Contact":
                                await _navigationService.NavigateToAsync(typeof(ContactViewModel));
                                break;
                            case "Operation":
                                await _navigationService.NavigateToAsync(typeof(OnlineOperationViewModel));
                                break;
                            case "Favorites":
                                await _navigationService.NavigateToAsync<AnnouncementViewModel>(MainPageNavEnums.Favorites);
                                break;
                            case "MyProfile":
                                await _navigationService.NavigateToAsync(typeof(MyProfileViewModel));
                                break;
                            case "Settings":
                                await _navigationService.NavigateToAsync(typeof(SettingsViewModel));
                                break;
                            case "Kampus":
                                // Kampus and Kolay share SytefenMobilViewModel and differ only in
                                // the string passed as data.
                                await _navigationService.NavigateToAsync<SytefenMobilViewModel>("Kampus");
                                break;
                            case "Kolay":
                                await _navigationService.NavigateToAsync<SytefenMobilViewModel>("Kolay");
                                break;
                            case "UserGroups":
                                await _navigationService.NavigateToAsync(typeof(UserGroupViewModel));
                                break;
                            case "Educations":
                                await _navigationService.NavigateToAsync<AnnouncementViewModel>(MainPageNavEnums.Educations);
                                break;
                        }
                    IsBusy = false;
                });
            }
        }

        public ICommand ClickCommand
        {
            get
            {
                return new Command(() =>
                {
                    _dialogService.ShowResultPopup("k", "k", "k", true);
                });
            }
        }

        private async void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            // Only a change to full Internet access triggers a refresh; losing the connection
            // leaves the current data on screen.
            if (e.NetworkAccess == NetworkAccess.Internet)
            {
                var currModel = await _currencyService.GetCurrencies();

                // Unlike OnPageLoading, a null result here keeps the existing Currency instead of
                // replacing it with an empty model.
                if (currModel != null)
                {
                    Currency = currModel;
                }
            }
        }
    }
}
