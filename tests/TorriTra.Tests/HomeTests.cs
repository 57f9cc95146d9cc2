using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using TorriTra.CustomControls;
using TorriTra.Services.Dialog;
using TorriTra.Utils;
using TorriTra.Views.Phone;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace TorriTra.Tests
{
    public class HomeTests
    {
        static string EuroSales => Phone.Api.Data.Currencies["Eur"].Sales;

        [Fact]
        public async Task Home_RegistersTheDeviceAndShowsTheRates_OfflineWarnsThenRefreshesOnline()
        {
            var phone = await Phone.Launch();

            Assert.Equal(Settings.PureDeviceCode + "_" + Phone.Api.PublicKey, Settings.DeviceCode);
            Assert.True(phone.Device.Registered);
            Assert.Equal("ANDROID", phone.Device.Os);
            Assert.Equal(Settings.PushNotificationIdentifier, phone.Device.Token);
            await phone.WaitFor(() => Phone.Shows(phone.Home, EuroSales) && Phone.Shows(phone.Home, "XU100"));

            // Launch waits for rates only when online, so for this second, offline install the
            // connection-error dialog is awaited instead.
            var offline = await Phone.Launch(NetworkAccess.None);
            var dialog = await offline.WaitFor(() => offline.Popup as PhoneGenericPopup);
            Assert.True(Phone.Shows(dialog, "Bağlantı Hatası"));
            Assert.False(Phone.Shows(offline.Home, EuroSales));

            // SetNetworkAccess raises ConnectivityChanged, and the home is expected to load the
            // rates on it without a relaunch.
            await offline.OnMain(() => Connectivity.SetNetworkAccess(NetworkAccess.Internet));
            await offline.WaitFor(() => Phone.Shows(offline.Home, EuroSales));
        }

        [Fact]
        public async Task HomeExtras_MenuOpensAScreen_LogoOpensTheSite_BackAsksBeforeLeaving()
        {
            var phone = await Phone.Launch();
            var mainView = MainView.Instance;

            await phone.Tap(phone.Home.FindByName<Button>("menuButton"));
            Assert.True(mainView.IsPresented);
            await phone.Tap(Phone.ButtonWithText(mainView.Flyout, "Ayarlar"));
            await phone.WaitFor(() => phone.Top is SettingsView);
            // Choosing a flyout item is expected to close the flyout as well as push SettingsView.
            Assert.False(mainView.IsPresented);
            await phone.OnMain(() => mainView.Detail.Navigation.PopAsync());

            var logo = phone.Home.FindByName<Image>("logo");
            // The logo is an Image with a tap gesture and not a Button, so the tap is raised on
            // its first recognizer.
            await phone.OnMain(() => ((TapGestureRecognizer)logo.GestureRecognizers[0]).SendTapped(logo));
            var siteDialog = await phone.WaitFor(() => phone.Popup);
            Assert.True(Phone.Shows(siteDialog, "Kurum Internet sitesine yönlendirileceksiniz."));
            await phone.Tap(Phone.ButtonWithText(siteDialog, "Devam et"));
            await phone.WaitForScreen("[browser] http://kurum.example/");

            // Back on the home is expected to ask before leaving; answering no closes the dialog
            // and keeps MainView as the main page, and a second back asks again.
            await phone.OnMain(phone.Activity.OnBackPressed);
            var exitDialog = await phone.WaitFor(() => phone.Popup);
            Assert.True(Phone.Shows(exitDialog, "Uygulamadan çıkmak istediğinize emin misiniz?"));
            await phone.Tap(Phone.ButtonWithText(exitDialog, "Hayır"));
            Assert.Null(phone.Popup);
            Assert.Same(mainView, Application.Current.MainPage);
            await phone.OnMain(phone.Activity.OnBackPressed);
            Assert.NotNull(await phone.WaitFor(() => phone.Popup));
        }

        [Fact]
        public async Task GenericDialog_OkHandsDataToOkCommand_CancelRunsCancelCommand_CloseAndBackgroundOnlyClose()
        {
            var phone = await Phone.Launch();
            var dialogs = AppContainer.Resolve<IDialogService>();
            object handed = null;
            var cancelled = false;
            // ok keeps the parameter it is given and cancel only sets a flag; both commands stay
            // in use across the four dialogs below.
            ICommand ok = new Command(o => handed = o), cancel = new Command(() => cancelled = true);

            // The last argument is the data the OK button is expected to hand to okCommand.
            dialogs.ShowGenericPhoneDialog("Tamam", "Başlık", "Mesaj", "warning", "Vazgeç", true, ok, cancel, "veri");
            var dialog = await phone.WaitFor(() => phone.Popup);
            Assert.True(Phone.Shows(dialog, "Başlık") && Phone.Shows(dialog, "Mesaj"));
            await phone.Tap(Phone.ButtonWithText(dialog, "Tamam"));
            Assert.Equal("veri", handed);
            Assert.Null(phone.Popup);

            dialogs.ShowGenericPhoneDialog("Tamam", cancelText: "Vazgeç", okCommand: ok, cancelCommand: cancel);
            await phone.Tap(Phone.ButtonWithText(await phone.WaitFor(() => phone.Popup), "Vazgeç"));
            Assert.True(cancelled);
            Assert.Null(phone.Popup);

            // handed is reset so the next check proves the close button did not run okCommand.
            handed = null;
            dialogs.ShowGenericPhoneDialog("Tamam", isCloseButtonVisible: true, okCommand: ok);
            dialog = await phone.WaitFor(() => phone.Popup);
            // The close button is found as the visible button with no text.
            await phone.Tap(Phone.All<Button>(dialog).First(b => b.Text == null && b.IsVisible));
            Assert.Null(phone.Popup);
            Assert.Null(handed);

            dialogs.ShowGenericPhoneDialog("Tamam", okCommand: ok);
            dialog = await phone.WaitFor(() => phone.Popup);
            // PopupPage's default for CloseWhenBackgroundIsClicked is true, so the dialog staying
            // open means the service turned it off when closeOnBackgroundClick was not passed.
            await phone.OnMain(dialog.SendBackgroundClick);
            Assert.Same(dialog, phone.Popup);
            // The dialog left open is cleared so that the next Popup read gives the new one.
            await phone.OnMain(() => PopupNavigation.Instance.PopAllAsync());
            dialogs.ShowGenericPhoneDialog("Tamam", okCommand: ok, closeOnBackgroundClick: true);
            dialog = await phone.WaitFor(() => phone.Popup);
            await phone.OnMain(dialog.SendBackgroundClick);
            Assert.Null(phone.Popup);
            // A background close, like the close button, must not run okCommand.
            Assert.Null(handed);
        }
    }
}
