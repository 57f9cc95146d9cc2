/*
 * Shows the given list as the ListView's ItemsSource; the list is assigned directly, not copied.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TorriTra.CustomControls
{
    /// <summary>
    /// Lists the strings; choosing one closes the popup and runs itemSelectedCommand with it.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PickerPopup : PopupPage
    {
        private readonly ICommand _itemSelectedCommand;

        public PickerPopup(List<string> items, ICommand itemSelectedCommand)
        {
            InitializeComponent();

            _itemSelectedCommand = itemSelectedCommand;
            pickerListView.ItemsSource = items;
        }

        private async void PickerListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // ListView also raises ItemSelected with a null item when the selection is cleared;
            // skipping it keeps null from reaching the command.
            if (e.SelectedItem == null)
                return;

            // The popup is popped before the command runs, in the same order as PhoneGenericPopup.
            await PopupNavigation.Instance.PopAsync();
            _itemSelectedCommand?.Execute(e.SelectedItem);
        }
    }
}
