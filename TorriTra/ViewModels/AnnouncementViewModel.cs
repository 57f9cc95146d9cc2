using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using TorriTra.Models;
using TorriTra.Services.Announcement;
using TorriTra.Services.Dialog;
using TorriTra.Services.MyShare;
using TorriTra.Services.Navigation;
using TorriTra.Services.NotificationSetting;
using TorriTra.Utils;
using Xamarin.Forms;

namespace TorriTra.ViewModels
{
    /// <summary>
    /// One list for three screens: all announcements, the favourites and the educations. Pages of
    /// 25 come from the service's shared page counter, which a reset flag starts again at page 0.
    /// </summary>
    public class AnnouncementViewModel : BaseViewModel
    {
        private const int PageSize = 25;

        private readonly IAnnouncementService _announcementService;
        private readonly IShareService _shareService;
        private readonly INotificationSettingsService _notificationSettingsService;

        private MainPageNavEnums _navEnum = MainPageNavEnums.Announcement;
        private string _searchName;
        private int _lastPageCount;

        private ObservableCollection<AnnouncementModel> _announcements = new ObservableCollection<AnnouncementModel>();
        private bool _isFavoritesOnly;
        private bool _isVisible;
        private bool _isLoading;

        public AnnouncementViewModel(INavigationService navigationService, IDialogService dialogService, IAnnouncementService announcementService,
            IShareService shareService, INotificationSettingsService notificationSettingsService) : base(navigationService, dialogService)
        {
            _announcementService = announcementService;
            _shareService = shareService;
            _notificationSettingsService = notificationSettingsService;
            Title = "Duyurular";
        }

        public ObservableCollection<AnnouncementModel> Announcements
        {
            get { return _announcements; }
            set { SetProperty(ref _announcements, value); }
        }

        public bool IsFavoritesOnly
        {
            get { return _isFavoritesOnly; }
            set { SetProperty(ref _isFavoritesOnly, value); }
        }

        /// <summary>
        /// Shows the empty label when the list has no rows.
        /// </summary>
        public bool IsVisible
        {
            get { return _isVisible; }
            set { SetProperty(ref _isVisible, value); }
        }

        public bool IsLoading
        {
            get { return _isLoading; }
            set { SetProperty(ref _isLoading, value); }
        }

        public override void Initialize(object data)
        {
            if (data is MainPageNavEnums navEnum)
            {
                _navEnum = navEnum;
                IsFavoritesOnly = navEnum == MainPageNavEnums.Favorites;
                if (navEnum == MainPageNavEnums.Favorites)
                    Title = "Favorilerim";
                else if (navEnum == MainPageNavEnums.Educations)
                    Title = "Eğitimler";
            }

            base.Initialize(data);
        }

        public override async Task InitializeAsync(object data)
        {
            IsLoading = true;
            await LoadAnnouncements(true);
            IsLoading = false;
        }

        /// <summary>
        /// Loads the first page again when reset, else the next one, of the same list: educations,
        /// the search, or the list under the saved category filter.
        /// </summary>
        private async Task LoadAnnouncements(bool reset)
        {
            List<AnnouncementModel> page;
            if (_navEnum == MainPageNavEnums.Educations)
                page = await _announcementService.GetEducationAnnouncements(_searchName, reset);
            else if (!string.IsNullOrEmpty(_searchName))
                page = await _announcementService.GetAnnouncements(IsFavoritesOnly, _searchName, reset);
            else
                page = await _announcementService.GetAnnouncements(IsFavoritesOnly, reset, Settings.UserCategoryFilterList);

            if (reset)
                Announcements.Clear();

            _lastPageCount = page?.Count ?? 0;
            foreach (var announcement in page ?? new List<AnnouncementModel>())
                Announcements.Add(announcement);

            IsVisible = Announcements.Count == 0;
        }

        /// <summary>
        /// The last row appearing loads the next page, unless the last page was not full or a page
        /// is already loading.
        /// </summary>
        public ICommand ItemAppearCommand => new Command(async (o) =>
        {
            var item = (o as ItemVisibilityEventArgs)?.Item;
            if (IsBusy || item == null || item != Announcements.LastOrDefault() || _lastPageCount < PageSize)
                return;

            IsBusy = true;
            await LoadAnnouncements(false);
            IsBusy = false;
        });

        public ICommand SearchCommand => new Command(async (o) =>
        {
            _searchName = o as string;
            await LoadAnnouncements(true);
        });

        /// <summary>
        /// Emptying the search text brings the unsearched list back.
        /// </summary>
        public ICommand SearchClearCommand => new Command(async (o) =>
        {
            if (o is TextChangedEventArgs e && string.IsNullOrEmpty(e.NewTextValue) && !string.IsNullOrEmpty(_searchName))
            {
                _searchName = null;
                await LoadAnnouncements(true);
            }
        });

        /// <summary>
        /// The filter popup saves the chosen categories; closing it reloads the list with them.
        /// </summary>
        public ICommand FilterCommand => new Command(async () =>
        {
            var categories = await _notificationSettingsService.GetNotificationCategories();
            if (categories == null)
            {
                _dialogService.ShowResultPopup("Kategoriler yüklenemedi, lütfen daha sonra tekrar deneyin.", "", "Tamam", true);
                return;
            }

            _dialogService.ShowFilterPopup(categories, true, new Command(async () => await LoadAnnouncements(true)));
        });

        /// <summary>
        /// Sends the other state to the server; on success the model takes it too.
        /// </summary>
        public async Task<bool> SetFavorite(AnnouncementModel announcement)
        {
            var result = await _announcementService.SetFavorite(announcement.Id, announcement.IsFavorite);
            if (result)
                announcement.IsFavorite = !announcement.IsFavorite;

            return result;
        }

        public ICommand ShareCommand => new Command(async (o) =>
        {
            if (o is AnnouncementModel announcement)
                await _shareService.ShareUri(announcement.Url, announcement.Title);
        });

        /// <summary>
        /// Takes the row's StackLayout: marks its announcement read, dims the row and opens the
        /// detail page.
        /// </summary>
        public ICommand NavigationCommand => new Command(async (o) =>
        {
            var stackLayout = o as StackLayout;
            if (!(stackLayout?.BindingContext is AnnouncementModel announcement))
                return;

            if (!announcement.IsRead)
                announcement.IsRead = await _announcementService.SetAnnouncementRead(announcement.Id);

            stackLayout.Opacity = 0.6;
            await _navigationService.NavigateToAsync<AnnouncementDetailViewModel>(announcement);
        });
    }
}
