using System.Linq;
using System.Threading.Tasks;
using TorriTra.CustomControls;
using TorriTra.Views.Phone;
using Xamarin.Forms;
using Xunit;

namespace TorriTra.Tests
{
    public class ProfileTests
    {
        /// <summary>
        /// Waits for the dialog showing the text and closes it with its button.
        /// </summary>
        static async Task Answer(Phone phone, string text, string button)
        {
            // The probe gives null until the top popup is a generic dialog showing the text, so a
            // different dialog still on top makes it wait rather than tap the wrong button.
            var dialog = await phone.WaitFor(() => phone.Popup is PhoneGenericPopup popup && Phone.Shows(popup, text) ? popup : null);
            await phone.Tap(Phone.ButtonWithText(dialog, button));
        }

        [Fact]
        public async Task Profile_ShowsFields_SavesAfterKvkkConsent_AddsAndRemovesSectors()
        {
            var phone = await Phone.Launch();
            // The profile is seeded before the page opens so that its first load already sees the
            // values; sector 1 is the one expected to show as Tekstil.
            lock (Phone.Api.Sync)
            {
                phone.Device.Profile.FirstName = "Ayşe";
                phone.Device.Profile.LastName = "Yılmaz";
                phone.Device.Profile.Phone = "05321234567";
                phone.Device.Sectors.Add(1);
            }
            var page = await phone.Open<MyProfileView>("Profil");
            await phone.WaitFor(() => page.FindByName<Entry>("nameEntry").Text == "Ayşe" && Phone.Shows(page, "Tekstil"));
            // The save button has no name and is told apart by its width of 70.
            var save = Phone.All<Button>(page).Single(b => b.WidthRequest == 70);
            var email = page.FindByName<Entry>("emailEntry");

            await phone.OnMain(() => email.Text = "ayse@");
            await phone.Tap(save);
            // An incomplete e-mail address is refused before any consent is asked.
            await Answer(phone, "Lütfen bilgileri eksiksiz girin.", "Tamam");

            await phone.OnMain(() => email.Text = "ayse@firma.example");
            await phone.Tap(save);
            await Answer(phone, "KVKK onay metni", "Red");
            await Answer(phone, "Üyelik işlemlerinizin onaylanması için KVKK metnini onaylamanız gerekiyor", "Tamam");
            // Refusing consent shows a second dialog and saves nothing, so the stored e-mail stays
            // null until consent is given.
            Assert.Null(phone.Device.Profile.Email);
            await phone.Tap(save);
            await Answer(phone, "KVKK onay metni", "Onay");
            await Answer(phone, "Kayıt işlemi tamamlandı.", "Tamam");
            Assert.Equal("ayse@firma.example", phone.Device.Profile.Email);
            // The unchanged last name shows the save also sends the other fields as they were
            // loaded.
            Assert.Equal("Yılmaz", phone.Device.Profile.LastName);

            await phone.Tap(page.FindByName<Button>("myButton"));
            var picker = await phone.WaitFor(() => phone.Popup as PickerPopup);
            var sectors = picker.FindByName<ListView>("pickerListView");
            // The picker leaves out the sector already chosen.
            Assert.DoesNotContain("Tekstil", sectors.ItemsSource.Cast<string>());
            await phone.OnMain(() => sectors.SelectedItem = "Gıda");
            await phone.WaitFor(() => Phone.Shows(page, "Gıda"));
            Assert.Contains(3, phone.Device.Sectors);

            // The Gıda row is taken as the Frame two levels above its label; the row is tapped
            // first, then the first Image in the grid around it.
            var row = (Frame)Phone.All<Label>(page).Single(l => l.Text == "Gıda").Parent.Parent;
            await phone.OnMain(() => ((TapGestureRecognizer)row.GestureRecognizers[0]).SendTapped(row));
            var delete = ((Grid)row.Parent).Children.OfType<Image>().First();
            await phone.OnMain(() => ((TapGestureRecognizer)delete.GestureRecognizers[0]).SendTapped(delete));
            await phone.WaitFor(() => !Phone.Shows(page, "Gıda"));
            Assert.DoesNotContain(3, phone.Device.Sectors);
            // Only the chosen sector goes away; the seeded one stays.
            Assert.True(Phone.Shows(page, "Tekstil"));
            phone.AssertNoCrash();
        }
    }
}
