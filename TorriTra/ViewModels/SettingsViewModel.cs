/*
 * Backs the notification settings screen. On initialize it loads the notification groups and
 * categories, marks each one's tick image from its selection flag, and sizes the two lists. It
 * also reads the push-notification frequency from the profile. Commands toggle one item or all
 * items through the settings service. Local state changes only after the service reports success.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using TorriTra.Models.MyProfile;
using TorriTra.Models.NotificationSettings;
using TorriTra.Services.Dialog;
using TorriTra.Services.MyProfile;
using TorriTra.Services.Navigation;
using TorriTra.Services.NotificationSetting;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using System.Linq;
using TorriTra.Models;


namespace TorriTra.ViewModels
{
    public class SettingsViewModel : BaseViewModel
    {
        private readonly INotificationSettingsService _notificationSettingsService;
        private readonly IProfileService _profileService; 

        private ObservableCollection<NotificationGroupModel> _groups;
        public ObservableCollection<NotificationGroupModel> Groups
        {
            get { return _groups; }
            set { SetProperty(ref _groups, value); }
        }

        private ObservableCollection<NotificationGroupModel> _categories;
        public ObservableCollection<NotificationGroupModel> Categories
        {
            get { return _categories; }
            set { SetProperty(ref _categories, value); }
        }

        private bool _isAllGroupsSelected;
        public bool IsAllGroupsSelected
        {
            get { return _isAllGroupsSelected; }
            set { SetProperty(ref _isAllGroupsSelected, value); }
        }

        /// <summary>
        /// Nullable so that it stays null until the profile has loaded or when the profile fetch
        /// fails.
        /// </summary>
        private int? _notificationId;
        public int? NotificationId
        {
            get { return _notificationId; }
            set { SetProperty(ref _notificationId, value); }
        }

        /// <summary>
        /// Set to 52 per loaded row, giving each list a fixed pixel height.
        /// </summary>
        private int _categoryHeight;
        public int CategoryHeight
        {
            get { return _categoryHeight; }
            set { SetProperty(ref _categoryHeight, value); }
        }

        private int _groupHeight;
        public int GroupHeight
        {
            get { return _groupHeight; }
            set { SetProperty(ref _groupHeight, value); }
        }


        public SettingsViewModel(IProfileService profileService,
        INotificationSettingsService notificationSettingsService, INavigationService navigationService, IDialogService dialogService)
        : base(navigationService, dialogService)
        {
            _profileService = profileService;
            _notificationSettingsService = notificationSettingsService;
            Title = "Ayarlar";

            Categories = new ObservableCollection<NotificationGroupModel>();
            Groups = new ObservableCollection<NotificationGroupModel>();
        }

        /// <summary>
        /// Marked async but awaits nothing. Both loads start without being awaited, so the returned
        /// task completes immediately.
        /// </summary>
        public override async Task InitializeAsync(object data)
        {
            GetNotificationOptions();
            GetNotificationFrequency();
        }

        public async Task<bool> UpdateNotificationFrequency(int frequencyId)
        {
            var result = await _profileService.UpdateNotificationFrequency(frequencyId);
            // A null service result shows a popup and reports failure.
            if(result == null)
            {
                _dialogService.ShowResultPopup("Bildirim sıklığı güncelleştirilemedi.", "", "Tamam", true);
                return false;
            }
                       
            // A non-null result counts as success only when its Errors collection is empty.
            return result.Errors.Count > 0 ? false : true;
        }

        public async void GetNotificationFrequency()
        {
            var result = await _profileService.GetProfileInfo();
            if(result != null)
            {
                this.NotificationId = result.PushNotificationFrequencyId;
            }
            else
            {
                _dialogService.ShowResultPopup("Bildirim bilgisine erişilemedi", "", "Tamam", true);
            }
        }

        public async void GetNotificationOptions()
        {
            // The two requests run one after the other, and both finish before either list is
            // filled.
            var groupListResult = await _notificationSettingsService.GetNotificationGroups();
            var categoryListResult = await _notificationSettingsService.GetNotificationCategories();

            if (groupListResult != null)
            {
                foreach (var group in groupListResult)
                {
                    // The image name follows the server's flag, so rows first show the saved
                    // state.
                    group.IsSelectedImage = group.IsSelectedByUser ? "greentick" : "untick";
                    Groups.Add(group);
                }
               
                // The height comes from the result count. For example, 4 groups gives 208. Earlier
                // rows stay in the collection because it is not cleared.
                GroupHeight = 52 * groupListResult.Count;
            }

            if (categoryListResult != null)
            {
                foreach (var category in categoryListResult)
                {
                    category.IsSelectedImage = category.IsSelectedByUser ? "greentick" : "untick";
                    Categories.Add(category);
                }               
                CategoryHeight = 52 * categoryListResult.Count;
            }
        }

        public ICommand SelectCategoryCommand => new Command(async (o) =>
        {

            var item = o as NotificationGroupModel;
            if (item != null)
            {
                // Status carries the item's selection before the toggle, and the local flag flips
                // only after the service agrees.
                var changeCategory = new UpdateCategoryModel() { NotificationCategoryId = item.Id, Status = item.IsSelectedByUser };
                var isUpdatable = await _notificationSettingsService.UpdateNotificationCategory(changeCategory);
                if (!isUpdatable)
                {
                    _dialogService.ShowResultPopup("Kategori kaydedilemedi.", "", "Tamam", true);
                    return;
                }
                else if (isUpdatable)
                {
                    // The image is set first because both lines read the old flag. If item is the
                    // same object as the collection entry, flipping the flag first would pick the
                    // wrong image. For example, a selected item gets "untick" and then becomes
                    // unselected.
                    Categories.FirstOrDefault(x => x.Id == item.Id).IsSelectedImage = item.IsSelectedByUser ? "untick" : "greentick";
                    Categories.FirstOrDefault(x => x.Id == item.Id).IsSelectedByUser = !item.IsSelectedByUser;
                }
            }

        });

        public ICommand SelectGroupCommand => new Command(async (o) =>
        {

            var item = o as NotificationGroupModel;
            if (item != null)
            {
                // Works like the category toggle but calls the group update. The failure text is
                // the same as for categories.
                var changeCategory = new UpdateCategoryModel() { NotificationCategoryId = item.Id, Status = item.IsSelectedByUser };
                var isUpdatable = await _notificationSettingsService.UpdateNotificationGroup(changeCategory);
                if (!isUpdatable)
                {
                    _dialogService.ShowResultPopup("Kategori kaydedilemedi.", "", "Tamam", true);
                    return;
                }
                else if (isUpdatable)
                {
                    // The image is set before the flag for the same reason as in the category
                    // toggle.
                    Groups.FirstOrDefault(x => x.Id == item.Id).IsSelectedImage = item.IsSelectedByUser ? "untick" : "greentick";
                    Groups.FirstOrDefault(x => x.Id == item.Id).IsSelectedByUser = !item.IsSelectedByUser;
                }
            }

        });

        public ICommand SelectAllCategoriesCommand => new Command(async () => {
            // True when any category is unselected. Then the command selects all; otherwise every
            // category is already selected and it clears all. For example, three categories with
            // one unticked send true and end all ticked. An empty list sends false.
            var hasSelectedNotification = Categories.Where(x => x.IsSelectedByUser == false).Any();
            var isUpdatable = await _notificationSettingsService.UpdateAllNotificationCategories(hasSelectedNotification);
            if (!isUpdatable)
            {
                _dialogService.ShowResultPopup("Güncelleme şuan yapılamıyor. Lütfen daha sonra tekrar deneyin.", "", "Tamam", true);
                return;
            }

            // Local state changes only after the service succeeds, so a failure leaves every tick
            // as it was.
            if (!hasSelectedNotification)
            {
                foreach (var category in Categories)
                {
                    category.IsSelectedByUser = false;
                    category.IsSelectedImage = "untick";
                }
            }
            else
            {
                foreach (var category in Categories)
                {
                    category.IsSelectedByUser = true;
                    category.IsSelectedImage = "greentick";
                }
            }
        });

        public ICommand SelectAllGroupsCommand => new Command(async () => {
            // Uses the same rule as the category version: any unselected group means select all,
            // and otherwise clear all.
            var hasSelectedNotification = Groups.Where(x => x.IsSelectedByUser == false).Any();    
            var isUpdatable = await _notificationSettingsService.UpdateAllNotificationGroups(hasSelectedNotification);
            if (!isUpdatable)
            {
                _dialogService.ShowResultPopup("Güncelleme şuan yapılamıyor. Lütfen daha sonra tekrar deneyin.", "", "Tamam", true);
                return;
            }

            if (!hasSelectedNotification)
            {
                foreach (var group in Groups)
                {
                    group.IsSelectedImage = "untick";
                    group.IsSelectedByUser = false;
                }
            }
            else
            {
                foreach (var group in Groups)
                {
                    group.IsSelectedImage = "greentick";
                    group.IsSelectedByUser = true;
                }
            }
        });
    }
}
