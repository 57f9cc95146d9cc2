/*
 * Shows a popup listing notification groups, marking each with "greentick" or "untick" depending
 * on whether its Id is in Settings.UserCategoryFilterList. Tapping a row toggles its Id in that
 * stored list. Select-all first asks the notification settings service to update every category,
 * then selects or clears all shown rows. Each handler reads the stored list, changes it, and
 * assigns it back. Closing runs an optional callback and then pops all popup pages.
 */
using TorriTra.Models.NotificationSettings;
using TorriTra.Services.Dialog;
using TorriTra.Services.NotificationSetting;
using TorriTra.Utils;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TorriTra.CustomControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FilterPopUp : PopupPage
    {
        protected readonly INotificationSettingsService _notificationSettingsService;
        protected readonly IDialogService _dialogService;

        /// <summary>
        /// Stays null when the constructor gets no command, so the close handler skips it through
        /// the null-conditional call.
        /// </summary>
        ICommand _GoBackCommand;

        public FilterPopUp(List<NotificationGroupModel> itemList, ICommand GoBackCommand = null)
        {
            InitializeComponent();
            _notificationSettingsService = AppContainer.Resolve<INotificationSettingsService>();
            _dialogService = AppContainer.Resolve<IDialogService>();

            if (GoBackCommand != null)
            {
                _GoBackCommand = GoBackCommand;
            }

            // A null itemList leaves the list view without items. A null stored filter list marks
            // every item "untick".
            if (itemList != null)
            {
                List<int> CategoryFilterList = Settings.UserCategoryFilterList;
                foreach (NotificationGroupModel item in itemList)
                {
                    if (CategoryFilterList != null && CategoryFilterList.Contains(item.Id))
                    {
                        item.IsSelectedImage = "greentick";
                    }
                    else
                    {
                        item.IsSelectedImage = "untick";
                    }
                }
                MyListView.ItemsSource = itemList;
            }
        }

        public void ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
        }
        /// <summary>
        /// The callback runs before the popups are popped, so it executes while this page is still
        /// on the popup stack.
        /// </summary>
        void Button_Clicked(System.Object sender, System.EventArgs e)
        {
            _GoBackCommand?.Execute(null);
            PopupNavigation.Instance.PopAllAsync();
        }

        private async void SelectAll_Tapped(System.Object sender, System.EventArgs e)
        {
            // Nothing happens unless ItemsSource is the List<NotificationGroupModel> assigned in
            // the constructor.
            IEnumerable itemSource = MyListView.ItemsSource;
            if (itemSource is List<NotificationGroupModel> Categories)
            {
                // True when at least one shown item has IsSelectedByUser false, and then every row
                // gets selected; otherwise every row gets cleared. For example, three rows with
                // one false give true and all three are ticked, while three true rows give false
                // and all are unticked.
                bool hasSelectedNotification = Categories.Where(x => x.IsSelectedByUser == false).Any();

                // The service call comes first; if it returns false a dialog is shown and neither
                // the stored list nor the rows change.
                var isUpdatable = await _notificationSettingsService
                   .UpdateAllNotificationCategories(hasSelectedNotification);
                List<int> CategoryFilterList = Settings.UserCategoryFilterList;
                if (!isUpdatable)
                {
                    _dialogService.ShowResultPopup("Güncelleme şuan yapılamıyor. Lütfen daha sonra tekrar deneyin.", "", "Tamam", true, null);
                    return;
                }
                // Clearing removes only the Ids of shown rows, so other Ids in the stored list
                // remain.
                if (!hasSelectedNotification)
                {
                    foreach (var item in Categories)
                    {
                        if (CategoryFilterList.Contains(item.Id))
                        {
                            CategoryFilterList.Remove(item.Id);
                        }
                        item.IsSelectedByUser = false;
                        item.IsSelectedImage = "untick";
                    }
                }
                else
                {
                    foreach (var item in Categories)
                    {
                        // The Contains check keeps each Id in the list at most once.
                        if (!CategoryFilterList.Contains(item.Id))
                        {
                            CategoryFilterList.Add(item.Id);
                        }
                        item.IsSelectedByUser = true;
                        item.IsSelectedImage = "greentick";
                    }
                }

                // The changed list is assigned back through the Settings property so later reads
                // see it.
                Settings.UserCategoryFilterList = CategoryFilterList;
            }
        }

        private async void Category_Tapped(System.Object sender, System.EventArgs e)
        {

            if (sender is Button button)
            {
                // The tapped Button's BindingContext is its row model; any other context is
                // ignored.
                var item = button.BindingContext as NotificationGroupModel;

                if (item != null)
                {
                    List<int> CategoryFilterList = Settings.UserCategoryFilterList;

                    // Membership in the stored list, not IsSelectedByUser, decides the toggle. For
                    // example, if Id 5 is present it is removed and the row becomes "untick".
                    if (CategoryFilterList.Contains(item.Id))
                    {
                        item.IsSelectedImage = "untick";
                        CategoryFilterList.Remove(item.Id);
                    }
                    else
                    {
                        item.IsSelectedImage = "greentick";
                        CategoryFilterList.Add(item.Id);
                    }
                    // Assigned back so the toggle is kept in Settings.
                    Settings.UserCategoryFilterList = CategoryFilterList;

                }
            }
        }
    }
}
