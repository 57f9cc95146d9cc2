/*
 * Checks the app's rules one at a time: value converters, the profile page's entry behaviors,
 * settings lists kept as JSON, mail validation, font sizes by device width, the announcement
 * template selector, announcement paging, how the device code is built, navigation mapping, and
 * how services answer when offline or when a reply is empty. Most tests first await Phone.Launch,
 * which starts the app under the test harness so settings and services have a running app behind
 * them. Tests that touch controls do so inside phone.OnMain.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Plugin.Settings;
using TorriTra.Converters;
using TorriTra.CustomControls;
using TorriTra.Models;
using TorriTra.Models.MyProfile;
using TorriTra.Models.NotificationSettings;
using TorriTra.Services.Announcement;
using TorriTra.Services.Currency;
using TorriTra.Services.MyDevice;
using TorriTra.Services.MyProfile;
using TorriTra.Services.Navigation;
using TorriTra.Services.NotificationSetting;
using TorriTra.Services.OnlineOperation;
using TorriTra.Utils;
using TorriTra.ViewModels;
using TorriTra.Views.Phone;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace TorriTra.Tests
{
    public class RulesTests
    {
        /// <summary>
        /// Only the forward Convert direction is tested here; the invariant culture keeps number
        /// and text results independent of the machine's locale.
        /// </summary>
        static object Convert(IValueConverter converter, object value, object parameter = null) =>
            converter.Convert(value, typeof(object), parameter, CultureInfo.InvariantCulture);

        [Fact]
        public void Converters_MapTheirValues()
        {
            Assert.Equal(false, Convert(new BooleanNotConverter(), true));
            Assert.Equal(true, Convert(new BooleanNotConverter(), false));
            // OpacityConverter dims a true value to 0.6 and leaves false at full opacity, 1.0.
            Assert.Equal(0.6, Convert(new OpacityConverter(), true));
            Assert.Equal(1.0, Convert(new OpacityConverter(), false));
            // The parameter picks ImageConverter's rule. With "isFavorite", a bool chooses
            // favorite or unfavorite. With a numeric parameter, an int? value is compared to it: 2
            // against "2" gives greentick, 1 against "2" gives untick, and a null value gives
            // untick.
            Assert.Equal("favorite", Convert(new ImageConverter(), true, "isFavorite"));
            Assert.Equal("unfavorite", Convert(new ImageConverter(), false, "isFavorite"));
            Assert.Equal("greentick", Convert(new ImageConverter(), (int?)2, "2"));
            Assert.Equal("untick", Convert(new ImageConverter(), (int?)1, "2"));
            Assert.Equal("untick", Convert(new ImageConverter(), null, "3"));
            Assert.Equal("arrowUp", Convert(new CurrencyImageConverter(), true));
            Assert.Equal("arrowDown", Convert(new CurrencyImageConverter(), false));
            // NullNumberConverter shows a dash for null and passes a non-null string through
            // unchanged.
            Assert.Equal("-", Convert(new NullNumberConverter(), null));
            Assert.Equal("44.29", Convert(new NullNumberConverter(), "44.29"));
            // An empty string converts to hidden and non-empty text such as a currency code to
            // visible.
            Assert.Equal(false, Convert(new IsVisibleConverter(), ""));
            Assert.Equal(true, Convert(new IsVisibleConverter(), "EUR"));
        }

        [Fact]
        public async Task EntryBehaviors_CutLongTextAndColourShortOrMalformedText()
        {
            var phone = await Phone.Launch();
            await phone.OnMain(() =>
            {
                // Each TextColor or Text is read right after the Text it follows is set, so the
                // attached behaviors must react synchronously to each change.
                var page = new MyProfileView();
                var name = page.FindByName<Entry>("nameEntry");
                var phoneNumber = page.FindByName<Entry>("phoneEntry");
                var email = page.FindByName<Entry>("emailEntry");

                // One letter is too short and turns the name red; two letters bring back
                // Color.Default, so two is the shortest accepted name.
                name.Text = "A";
                Assert.Equal(Color.Red, name.TextColor);
                name.Text = "Ab";
                Assert.Equal(Color.Default, name.TextColor);
                // A 20-character name is cut to its first 15 characters rather than being marked
                // red.
                name.Text = "Abcdefghijklmnopqrst";
                Assert.Equal("Abcdefghijklmno", name.Text);
                // A 10-digit number is marked red and an 11-digit one is accepted.
                phoneNumber.Text = "0532123456";
                Assert.Equal(Color.Red, phoneNumber.TextColor);
                phoneNumber.Text = "05321234567";
                Assert.Equal(Color.Default, phoneNumber.TextColor);
                // An address with no dot after the @ is marked red, as MailValidation also rejects
                // "ayse@firma" below.
                email.Text = "ayse@firma";
                Assert.Equal(Color.Red, email.TextColor);
                email.Text = "ayse@firma.example";
                Assert.Equal(Color.Default, email.TextColor);
            });
        }

        [Fact]
        public async Task Settings_KeepTheListsAsJson()
        {
            await Phone.Launch();

            // The list is stored under user_sector_list_key in the order given, so the raw JSON
            // begins with Id 4. Reading it back gives the items ordered by SectorCode, so "Gıda"
            // comes before "Otomotiv".
            Settings.UserSectorList = new List<SectorMinimizedModel> { new SectorMinimizedModel { Id = 4, SectorCode = "Otomotiv" }, new SectorMinimizedModel { Id = 3, SectorCode = "Gıda" } };
            Assert.Equal(new[] { "Gıda", "Otomotiv" }, Settings.UserSectorList.Select(s => s.SectorCode));
            Assert.StartsWith("[{\"Id\":4", CrossSettings.Current.GetValueOrDefault("user_sector_list_key", ""));
            // Clearing the list that was read leaves the stored value alone, so the next read
            // still finds 2 items.
            Settings.UserSectorList.Clear();
            Assert.Equal(2, Settings.UserSectorList.Count);

            // With nothing stored the filter list reads as empty, but after it is set to null it
            // reads back as null.
            Assert.Empty(Settings.UserCategoryFilterList);
            // Unlike the sector list, the integer filters keep the order they were given, 9 then
            // 2.
            Settings.UserCategoryFilterList = new List<int> { 9, 2 };
            Assert.Equal(new[] { 9, 2 }, Settings.UserCategoryFilterList);
            Settings.UserCategoryFilterList = null;
            Assert.Null(Settings.UserCategoryFilterList);
        }

        [Fact]
        public void MailValidation_AcceptsOnlyWellFormedAddresses()
        {
            // A name, an @ and a dotted domain pass. Consecutive dots, an inner space, whitespace
            // alone and a null string all return false without throwing.
            Assert.True("ayse.yilmaz@firma.example".MailValidation());
            Assert.False("ayse@firma".MailValidation());
            Assert.False("ayse..yilmaz@firma.example".MailValidation());
            Assert.False("ayse yilmaz@firma.example".MailValidation());
            Assert.False(" ".MailValidation());
            Assert.False(((string)null).MailValidation());
        }

        [Fact]
        public void BaseModel_ShrinksFontsBelowWidth350_AndReadsRatioLive()
        {
            // App.DeviceWidth is static and shared by every test, so it is saved here and restored
            // in finally.
            var width = App.DeviceWidth;
            try
            {
                // Each BaseModel fixes its font sizes from the width at the moment it is built. At
                // 320, below 350, the 16/24/30 sizes drop to 14/21/27; at 375 they stay as named.
                App.DeviceWidth = 320;
                var small = new BaseModel();
                App.DeviceWidth = 375;
                var wide = new BaseModel();

                Assert.Equal((14, 21, 27), (small.FontSize16, small.FontSize24, small.FontSize30));
                Assert.Equal((16, 24, 30), (wide.FontSize16, wide.FontSize24, wide.FontSize30));
                // small was built at 320, but Ratio is read now, while the width is 375.
                Assert.Equal(1.0, small.Ratio);
            }
            finally
            {
                App.DeviceWidth = width;
            }
        }

        [Fact]
        public async Task AnnouncementTemplateSelector_PicksTheEducationTemplateOnlyForEducations()
        {
            await Phone.Launch();
            // Each template is a separate DataTemplate instance, so Assert.Same can tell which one
            // was returned.
            var selector = new AnnouncementDataTemplateSelector { EducationDataTemplate = new DataTemplate(), AnnoncementDataTemplate = new DataTemplate() };

            // "Eğitim/Seminer" on its own picks the education template. A category list that only
            // contains it gets the announcement template, and an item that is not an
            // AnnouncementModel throws NotImplementedException.
            Assert.Same(selector.EducationDataTemplate, selector.SelectTemplate(new AnnouncementModel { MessageCategories = "Eğitim/Seminer" }, null));
            Assert.Same(selector.AnnoncementDataTemplate, selector.SelectTemplate(new AnnouncementModel { MessageCategories = "Mevzuat, Eğitim/Seminer" }, null));
            Assert.Throws<NotImplementedException>(() => selector.SelectTemplate("Eğitim/Seminer", null));
        }

        [Fact]
        public async Task AnnouncementService_SharesOnePageCounter_ThatEachResetStartsAgain()
        {
            await Phone.Launch();
            var service = new AnnouncementService();

            // Calls without a reset walk through pages using a counter kept in the service: the
            // first page starts with Id 60, the second with Id 35.
            Assert.Equal(60, (await service.GetAnnouncements(false))[0].Id);
            Assert.Equal(35, (await service.GetAnnouncements(false))[0].Id);
            // The education list reads the same counter, so after two pages it comes back empty;
            // passing true resets the counter, and that first page holds 13 items.
            Assert.Empty(await service.GetEducationAnnouncements(null));
            Assert.Equal(13, (await service.GetEducationAnnouncements(null, true)).Count);
            // Searching "fuar" with a reset gives 4 results. Repeating it without a reset asks for
            // the next page, which is empty. The last call resets again and starts back at Id 60.
            Assert.Equal(4, (await service.GetAnnouncements(false, "fuar", true)).Count);
            Assert.Empty(await service.GetAnnouncements(false, "fuar"));
            Assert.Equal(60, (await service.GetAnnouncements(false, true))[0].Id);
        }

        [Fact]
        public async Task DeviceService_JoinsTheStoredCodeAndThePublicKey_OnEveryCheck()
        {
            await Phone.Launch();
            var service = new DeviceService();
            var stored = Settings.PureDeviceCode;

            // CheckDevice sets DeviceCode to the stored PureDeviceCode, an underscore and the
            // API's public key, and leaves PureDeviceCode unchanged.
            await service.CheckDevice();

            Assert.Equal(stored + "_" + Phone.Api.PublicKey, Settings.DeviceCode);
            Assert.Equal(stored, Settings.PureDeviceCode);
            // With no stored code, two calls to GetDeviceCode return different values.
            Settings.PureDeviceCode = "";
            Assert.NotEqual(service.GetDeviceCode(), service.GetDeviceCode());
        }

        [Fact]
        public async Task NavigationService_RefusesAnUnmappedViewModel()
        {
            await Phone.Launch();

            // BaseViewModel has no view mapped to it, so NavigateToAsync fails with
            // KeyNotFoundException.
            await Assert.ThrowsAsync<KeyNotFoundException>(() => AppContainer.Resolve<INavigationService>().NavigateToAsync(typeof(BaseViewModel)));
        }

        [Fact]
        public async Task Services_AnswerNullOrFalse_WithoutARequestOffline_AndForAnEmptyReply()
        {
            var phone = await Phone.Launch();
            var profile = new ProfileService();
            var notifications = new NotificationSettingsService();
            var category = new UpdateCategoryModel { NotificationCategoryId = 9, Status = true };

            // The API points at loopback port 9 and network access is switched off. Every profile
            // and notification call below must then give null or false, without an answer from a
            // server.
            Settings.ApiAddress = "http://127.0.0.1:9";
            await phone.OnMain(() => Connectivity.SetNetworkAccess(NetworkAccess.None));
            Assert.Null(await profile.GetSectors());
            Assert.Null(await profile.GetUserSectors());
            Assert.False(await profile.SetUserSector(1));
            Assert.False(await profile.RemoveUserSector(1));
            Assert.Null(await profile.UpdateProfileInfo(new CustomerInfoModel()));
            Assert.Null(await profile.GetProfileInfo());
            Assert.Null(await profile.UpdateNotificationFrequency(1));
            Assert.Null(await notifications.GetNotificationGroups());
            Assert.Null(await notifications.GetNotificationCategories());
            Assert.False(await notifications.UpdateNotificationCategory(category));
            Assert.False(await notifications.UpdateNotificationGroup(category));
            Assert.False(await notifications.UpdateAllNotificationCategories(true));
            Assert.False(await notifications.UpdateAllNotificationGroups(true));

            // The network is back and the address points at /nowhere under the test API, so
            // requests are sent but get an empty reply. Each service must still give null or
            // false.
            await phone.OnMain(() => Connectivity.SetNetworkAccess(NetworkAccess.Internet));
            Settings.ApiAddress = Phone.ApiUrl + "/nowhere";
            Assert.Null(await new CurrencyService().GetCurrencies());
            Assert.Null(await new OnlineOperationService().GetOnlineOperationMenuItems());
            Assert.Null(await new DeviceService().GetPublicKey());
            Assert.False(await new DeviceService().RegisterDevice(Settings.DeviceCode));
            Assert.Null(await new AnnouncementService().GetAnnouncements(false));
            Assert.False(await new AnnouncementService().SetFavorite(1, false));
            Assert.False(await new AnnouncementService().SetAnnouncementRead(1));
            Assert.Null(await profile.GetProfileInfo());
            Assert.Null(await notifications.GetNotificationGroups());
            Assert.False(await notifications.UpdateNotificationCategory(category));
        }
    }
}
