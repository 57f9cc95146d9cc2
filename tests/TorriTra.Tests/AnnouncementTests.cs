using System.Linq;
using System.Threading.Tasks;
using TorriTra.CustomControls;
using TorriTra.Models;
using TorriTra.ViewModels;
using TorriTra.Views.Phone;
using Xamarin.Forms;
using Xunit;

namespace TorriTra.Tests
{
    public class AnnouncementTests
    {
        /// <summary>
        /// Taps a home button and waits for the list's first page.
        /// </summary>
        static async Task<(AnnouncementView Page, AnnouncementViewModel List)> Open(Phone phone, string button)
        {
            // Open only returns once the top page differs from Home and is an AnnouncementView, so
            // this is the pushed screen and not the home.
            var page = await phone.Open<AnnouncementView>(button);
            var list = (AnnouncementViewModel)page.BindingContext;
            // Waiting for IsLoading to drop keeps the first assertions from racing the first page
            // load.
            await phone.WaitFor(() => !list.IsLoading);
            return (page, list);
        }

        /// <summary>
        /// The row's buttons, as its cell shows them, told apart by their heights: the star (30),
        /// share (20) and the row itself (80).
        /// </summary>
        static Button RowButton(AnnouncementView page, int index, int height) =>
            Phone.All<Button>(((ViewCell)Phone.CellAt(page.FindByName<ListView>("announcementsListView"), index)).View).Single(b => b.HeightRequest == height);

        /// <summary>
        /// One list is walked end to end, and each step starts from the state the one before left,
        /// so the order of the steps matters.
        /// </summary>
        [Fact]
        public async Task Announcements_PageSearchFilterStarShareAndOpen()
        {
            var phone = await Phone.Launch();
            var (page, list) = await Open(phone, "Duyurular");
            Assert.Equal("Duyurular", list.Title);
            Assert.Equal(25, list.Announcements.Count);
            Assert.Equal(60, list.Announcements[0].Id);

            var listView = page.FindByName<ListView>("announcementsListView");
            // Making cell 24 appear, the last of the 25 loaded rows, is expected to fetch the next
            // page and bring the count to 50.
            await phone.OnMain(() => listView.SendCellAppearing(Phone.CellAt(listView, 24)));
            await phone.WaitFor(() => list.Announcements.Count == 50);
            // Fifty distinct ids shows that the second page repeated no row of the first.
            Assert.Equal(50, list.Announcements.Select(a => a.Id).Distinct().Count());

            var search = page.FindByName<SearchBar>("search");
            await phone.OnMain(() => { search.Text = "fuar"; search.OnSearchButtonPressed(); });
            await phone.WaitFor(() => list.Announcements.Count == 4);
            // The match is checked case-insensitively over the title plus the plain-text
            // description, so a hit in either one passes.
            Assert.All(list.Announcements, a => Assert.Contains("fuar", (a.Title + a.DescriptionToPlainText).ToLowerInvariant()));
            // Clearing the text without pressing search is expected to bring back the first 25-row
            // page, not the 50 rows loaded before.
            await phone.OnMain(() => search.Text = "");
            await phone.WaitFor(() => list.Announcements.Count == 25);

            // The filter button has no name, so it is found as the column-2 button of the header
            // grid that holds backButton.
            var header = (Grid)page.FindByName<Button>("backButton").Parent;
            await phone.Tap(header.Children.OfType<Button>().Single(b => Grid.GetColumn(b) == 2));
            var filter = await phone.WaitFor(() => phone.Popup as FilterPopUp);
            var categories = filter.FindByName<ListView>("MyListView");
            // Category 9 is found by its index among the popup's items, so CellAt can build its
            // cell and the cell's only button can be tapped.
            var education = categories.ItemsSource.Cast<object>().ToList().FindIndex(c => ((Models.NotificationSettings.NotificationGroupModel)c).Id == 9);
            await phone.Tap(Phone.All<Button>(((ViewCell)Phone.CellAt(categories, education)).View).Single());
            await phone.Tap(Phone.All<Button>(filter).First());
            // The 13 rows match the Educations test, which opens category nine directly.
            await phone.WaitFor(() => list.Announcements.Count == 13);
            Assert.All(list.Announcements, a => Assert.Contains("Eğitim/Seminer", a.MessageCategories));

            // The first row is kept because the later star, share and read checks compare against
            // its Id, Title and Url.
            var first = list.Announcements[0];
            var star = RowButton(page, 0, 30);
            await phone.Tap(star);
            // The star shows its state through the image at child 0 of its grid; waiting for the
            // favorite file makes the tap finish before the API state is read.
            await phone.WaitFor(() => ((FileImageSource)((Image)((Grid)star.Parent).Children[0]).Source).File == "favorite");
            Assert.Contains(first.Id, phone.Device.Favorites);

            await phone.Tap(RowButton(page, 0, 20));
            // The expected line holds the title twice because the share request is expected to
            // carry Title as both its title and its text.
            await phone.WaitForScreen($"[share] {first.Title} | {first.Title} | {first.Url}");

            await phone.Tap(RowButton(page, 0, 80));
            var detail = await phone.WaitFor(() => phone.Top as AnnouncementDetailView);
            Assert.Contains(first.Id, phone.Device.ReadMessages);
            Assert.True(first.IsRead);
            // An opacity of 0.6 is what the test takes as the look of a read row.
            Assert.Equal(0.6, ((ViewCell)Phone.CellAt(listView, 0)).View.Opacity);
            var webView = Phone.All<WebView>(detail).Single();
            Assert.Equal(first.Url, ((UrlWebViewSource)webView.Source).Url);

            // WaitForScreen only searches lines after its last match, so the same share line must
            // be written again by the detail's last visible button.
            await phone.Tap(Phone.All<Button>(detail).Last(b => b.IsVisible));
            await phone.WaitForScreen($"[share] {first.Title} | {first.Title} | {first.Url}");
            // A navigation to a document link is raised by hand; the detail is expected to cancel
            // it and hand the link to the browser instead.
            var document = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, null, "https://www.exportunion.example/files/7.pdf");
            await phone.OnMain(() => webView.SendNavigating(document));
            Assert.True(document.Cancel);
            await phone.WaitForScreen("[browser] https://www.exportunion.example/files/7.pdf");
            phone.AssertNoCrash();
        }

        [Fact]
        public async Task Favorites_ShowsOnlyFavorites_UnstarringRemovesTheRow()
        {
            var phone = await Phone.Launch();
            lock (Phone.Api.Sync)
                phone.Device.Favorites.UnionWith(new[] { 5, 30 });
            var (page, list) = await Open(phone, "Favorilerim");

            Assert.True(list.IsFavoritesOnly);
            // The list shows 30 before 5, the reverse of the order they were added in.
            Assert.Equal(new[] { 30, 5 }, list.Announcements.Select(a => a.Id));
            Assert.False(page.FindByName<Label>("lblEmptyView").IsVisible);

            // In the favourites list, unstarring removes the row itself, so index 0 is the
            // remaining favourite when it is tapped again.
            await phone.Tap(RowButton(page, 0, 30));
            await phone.WaitFor(() => list.Announcements.Count == 1);
            Assert.DoesNotContain(30, phone.Device.Favorites);
            await phone.Tap(RowButton(page, 0, 30));
            await phone.WaitFor(() => page.FindByName<Label>("lblEmptyView").IsVisible);
            Assert.Empty(phone.Device.Favorites);
        }

        [Fact]
        public async Task Educations_ListOnlyCategoryNine_AndSearchWithinIt()
        {
            var phone = await Phone.Launch();
            var (page, list) = await Open(phone, "Eğitimler");

            // This is the same 13 rows the category-9 filter gave in the first test, reached here
            // without the filter popup.
            Assert.Equal(13, list.Announcements.Count);
            Assert.All(list.Announcements, a => Assert.Contains("Eğitim/Seminer", a.MessageCategories));

            var search = page.FindByName<SearchBar>("search");
            await phone.OnMain(() => { search.Text = "Akreditif"; search.OnSearchButtonPressed(); });
            // Searching inside the category narrows it to id 15, so the category limit still holds
            // during a search.
            await phone.WaitFor(() => list.Announcements.Count == 1);
            Assert.Equal(15, list.Announcements[0].Id);
        }
    }
}
