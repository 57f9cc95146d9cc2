/*
 * Drives the app screen by screen through the Phone harness: it opens pages from the home menu by
 * button text, taps buttons, waits for the top page or a popup, and checks what the test API's
 * device record received. Each test starts with Phone.Launch and makes UI changes inside OnMain.
 * WaitFor is used wherever navigation or a service call finishes later; its lambda either tests a
 * condition or yields the page being waited for. WebAddress and Back are shared helpers for
 * reading a page's web address and for going back.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Com.OneSignal;
using TorriTra.Models;
using TorriTra.Services.Navigation;
using TorriTra.Utils;
using TorriTra.ViewModels;
using TorriTra.Views.Phone;
using Xamarin.Forms;
using Xunit;

namespace TorriTra.Tests
{
    public class ScreenTests
    {
        /// <summary>
        /// The page must hold exactly one WebView whose source is a URL: Single throws on none or
        /// several, and the cast fails for any other source type.
        /// </summary>
        static string WebAddress(Page page) => ((UrlWebViewSource)Phone.All<WebView>(page).Single().Source).Url;

        /// <summary>
        /// The back control is taken to be the first button without text on the current top page.
        /// </summary>
        static Task Back(Phone phone) => phone.Tap(Phone.All<Button>(phone.Top).First(b => b.Text == null));

        [Fact]
        public async Task OnlineOperations_ListTheMenuWithUserId_FaalItemNeedsAProfileEmail()
        {
            var phone = await Phone.Launch();
            var page = await phone.Open<OnlineOperationView>("Online İşlemler");
            var operations = ((OnlineOperationViewModel)page.BindingContext).OnlineOperations;
            // The menu loads asynchronously, so the test waits for all five items; they arrive
            // ordered by DisplayOrder, 1 to 5.
            await phone.WaitFor(() => operations.Count == 5);
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, operations.Select(o => o.DisplayOrder));
            // Item URLs end in ?userid= plus PureDeviceCode, not the full DeviceCode with its key
            // suffix.
            Assert.Equal("https://online.portal.example/faaliyet-belgesi?userid=" + Settings.PureDeviceCode, operations[2].Url);
            Assert.Equal("https://online.portal.example/ihracat_istatistikleri?userid=" + Settings.PureDeviceCode, operations[1].Url);

            var items = Phone.All<CollectionView>(page).Single();
            // To tap an item, a cell is built from the list's ItemTemplate, bound to the model,
            // and its only button is clicked.
            Task TapItem(OnlineOperationModel item) => phone.OnMain(() =>
            {
                var view = (View)items.ItemTemplate.CreateContent();
                view.BindingContext = item;
                Phone.All<Button>(view).Single().SendClicked();
            });

            // An item with no extra requirement opens OnlineOperationDetailView at its URL.
            await TapItem(operations[0]);
            var detail = await phone.WaitFor(() => phone.Top as OnlineOperationDetailView);
            Assert.Equal(operations[0].Url, WebAddress(detail));
            await Back(phone);
            await phone.WaitFor(() => phone.Top == page);

            // The third item needs an email in the profile: without one a popup appears and the
            // list stays on top. The email is then written while holding Phone.Api.Sync, and the
            // same tap opens the detail page.
            await TapItem(operations[2]);
            await phone.WaitFor(() => phone.Popup != null && Phone.Shows(phone.Popup, "Bu menüyü kullanabilmeniz için profil bilgilerinizin dolu olması gereklidir."));
            Assert.Same(page, phone.Top);
            lock (Phone.Api.Sync)
                phone.Device.Profile.Email = "ayse@firma.example";
            await TapItem(operations[2]);
            detail = await phone.WaitFor(() => phone.Top as OnlineOperationDetailView);
            Assert.Equal(operations[2].Url, WebAddress(detail));
        }

        [Fact]
        public async Task WebPages_OpenTheirAddresses_AndHandOtherLinksOn()
        {
            var phone = await Phone.Launch();
            // Each home button is paired with the address its page's WebView must show; the Portal
            // Kolay and Gruplarım pages carry the full Settings.DeviceCode.
            var pages = new Dictionary<string, string>
            {
                ["Canlı Destek"] = "https://support.example/backup/helpdesk.html",
                ["İletişim"] = "https://mobile.contact-portal.example/common/Contact",
                ["Portal Kolay"] = "https://members.portal.example/mobil?deviceId=" + Settings.DeviceCode,
                ["Portal Kampüs"] = "https://campus.portal.example/egitimlerimiz/?viewmode=mobile",
                ["Gruplarım"] = "https://mobile.portal.example/user/GetUserGroups?devicecode=" + Settings.DeviceCode,
            };
            // Each page must also show its button text, and Back must return to MainViewDetail
            // before the next button is opened.
            foreach (var (button, address) in pages)
            {
                var page = await phone.Open<Page>(button);
                Assert.Equal(address, WebAddress(page));
                Assert.True(Phone.Shows(page, button));
                await Back(phone);
                await phone.WaitFor(() => phone.Top is MainViewDetail);
            }

            var contact = await phone.Open<ContactView>("İletişim");
            var web = Phone.All<WebView>(contact).Single();
            // A whatsapp link is handed on without further checks here. A tel: link is cancelled
            // in the WebView and passed to the launcher, which the harness logs as "[launcher]
            // tel:4440000".
            await phone.OnMain(() => web.SendNavigating(new WebNavigatingEventArgs(WebNavigationEvent.NewPage, null, "whatsapp://send?phone=905321234567")));
            var call = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, null, "tel:4440000");
            await phone.OnMain(() => web.SendNavigating(call));
            Assert.True(call.Cancel);
            Assert.Equal("[launcher] tel:4440000", await phone.WaitForScreen("[launcher]"));
            await Back(phone);

            var portal = await phone.Open<SytefenMobilView>("Portal Kampüs");
            await phone.OnMain(() => Phone.All<WebView>(portal).Single().SendNavigating(new WebNavigatingEventArgs(WebNavigationEvent.NewPage, null, "zoomus://join?id=1")));
            await phone.WaitFor(() => phone.Popup != null && Phone.Shows(phone.Popup, "Bu uygulama telefonunuzda yüklü değil."));
        }

        [Fact]
        public async Task Settings_ShowFrequencyCategoriesAndGroups_AndStoreEachChange()
        {
            var phone = await Phone.Launch();
            var page = await phone.Open<SettingsView>("Ayarlar");
            var settings = (SettingsViewModel)page.BindingContext;
            // Six categories, five groups and the current frequency, Id 2, load asynchronously
            // before anything is checked; frequency 2 shows as the tick on the instant option.
            await phone.WaitFor(() => settings.Categories.Count == 6 && settings.Groups.Count == 5 && settings.NotificationId == 2);
            string Tick(string name) => ((FileImageSource)page.FindByName<Image>(name).Source).File;
            Assert.Equal("greentick", Tick("InstantImage"));

            // The once-a-day button sits in the same Grid as its image. Tapping it moves the green
            // tick there and stores frequency Id 1 on the device profile.
            await phone.Tap(Phone.All<Button>((Grid)page.FindByName<Image>("OnceADayImage").Parent).Single());
            await phone.WaitFor(() => Tick("OnceADayImage") == "greentick" && Tick("InstantImage") == "untick");
            Assert.Equal(1, phone.Device.Profile.PushNotificationFrequencyId);

            // The first ListView holds the categories; tapping the first cell's button unticks it
            // and removes its Id from the device's categories.
            var categories = Phone.All<ListView>(page).First();
            var first = settings.Categories[0];
            await phone.Tap(Phone.All<Button>(((ViewCell)Phone.CellAt(categories, 0)).View).Single());
            await phone.WaitFor(() => first.IsSelectedImage == "untick");
            Assert.DoesNotContain(first.Id, phone.Device.Categories);

            // The select-all button is the first button with WidthRequest 80 and works as a
            // toggle: one tap ticks and stores all six categories, a second unticks and clears
            // them.
            var selectAll = Phone.All<Button>(page).Where(b => b.WidthRequest == 80).First();
            await phone.Tap(selectAll);
            await phone.WaitFor(() => settings.Categories.All(c => c.IsSelectedImage == "greentick"));
            Assert.Equal(6, phone.Device.Categories.Count);
            await phone.Tap(selectAll);
            await phone.WaitFor(() => settings.Categories.All(c => c.IsSelectedImage == "untick"));
            Assert.Empty(phone.Device.Categories);
        }

        [Fact]
        public async Task Back_FromAScreenReturnsToTheHome_PastAPageRemovedFromTheStack()
        {
            var phone = await Phone.Launch();
            // Settings is opened from the home page, Contact is pushed through the navigation
            // service, and then the last page is removed from the back stack.
            await phone.Open<SettingsView>("Ayarlar");
            var navigation = AppContainer.Resolve<INavigationService>();
            await phone.OnMain(() => navigation.NavigateToAsync<ContactViewModel>());
            await phone.WaitFor(() => phone.Top is ContactView);
            await phone.OnMain(() => navigation.RemoveLastFromBackStackAsync());

            // Back from Contact must land on the home detail page, and the harness must log that
            // screen.
            await Back(phone);

            await phone.WaitFor(() => phone.Top is MainViewDetail);
            await phone.WaitForScreen("[screen] MainViewDetail");
        }

        [Fact]
        public async Task Push_StoresIds_OpenedNotificationShowsItsPage_AndReturnsHome()
        {
            var phone = await Phone.Launch();
            string userId = null;
            // The push user id reported by IdsAvailable must already be saved as
            // PushNotificationIdentifier and sent as the device token.
            OneSignal.Current.IdsAvailable((id, token) => userId = id);
            Assert.Equal(userId, Settings.PushNotificationIdentifier);
            Assert.Equal(userId, phone.Device.Token);
            // A NotificationRegistered message stores its registration id as PushToken.
            await phone.OnMain(() => MessagingCenter.Send("NotificationRegistered", "registrationId", "yeni-kayit"));
            Assert.Equal("yeni-kayit", Settings.PushToken);

            await phone.OnMain(() =>
            {
                // Opening a notification that has an Id, a Url and IsGroupMessage, then resuming
                // the activity, shows PushDetailView at that Url. Afterwards the pending flag is
                // false and MessageUrl is empty.
                OneSignal.Current.OpenNotification(new Dictionary<string, object> { ["Id"] = 7, ["Url"] = "https://mobile.exportunion.example/Message/Detail/7", ["IsGroupMessage"] = "True" });
                phone.Activity.PerformResume();
            });
            var push = await phone.WaitFor(() => phone.Top as PushDetailView);
            Assert.Equal("https://mobile.exportunion.example/Message/Detail/7", WebAddress(push));
            Assert.False(Settings.NotificationReceived);
            Assert.Equal("", Settings.MessageUrl);

            // The push page's only button returns home, and the test waits until the home view
            // model has its currency.
            await phone.Tap(Phone.All<Button>(push).Single());
            await phone.WaitFor(() => phone.Home?.BindingContext is MainViewModel home && home.Currency != null);

            await phone.OnMain(() =>
            {
                // A notification with an Id but no Url leaves MainView as the main page and sets
                // no pending flag.
                OneSignal.Current.OpenNotification(new Dictionary<string, object> { ["Id"] = 8 });
                phone.Activity.PerformResume();
            });
            Assert.IsType<MainView>(Application.Current.MainPage);
            Assert.False(Settings.NotificationReceived);

            await phone.OnMain(() =>
            {
                // A Url alone is enough to open the push page; AssertNoCrash then confirms that
                // nothing failed along the way.
                OneSignal.Current.OpenNotification(new Dictionary<string, object> { ["Url"] = "https://mobile.exportunion.example/Message/Detail/9" });
                phone.Activity.PerformResume();
            });
            Assert.Equal("https://mobile.exportunion.example/Message/Detail/9", WebAddress(await phone.WaitFor(() => phone.Top as PushDetailView)));
            phone.AssertNoCrash();
        }
    }
}
