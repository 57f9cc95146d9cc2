/*
 * Declares the popups the app can show: a result message, a generic dialog with optional image and
 * buttons, a string picker and a notification-group filter. Callers pass ICommand callbacks for
 * closing, confirming, cancelling or selecting an item, and each callback defaults to null.
 */
using System.Windows.Input;
using System.Collections.Generic;
using TorriTra.Models.NotificationSettings;

namespace TorriTra.Services.Dialog
{
    public interface IDialogService
    {
        void ShowResultPopup(string message, string title, string okText, bool isSucces = true, ICommand onClosedCommand = null);

        /// <summary>
        /// Only okText is required; the other texts, commands and the data object default to null,
        /// so callers pass just what the dialog needs.
        /// </summary>
        void ShowGenericPhoneDialog(
            string okText,
            string title = null,
            string message = null,
            string imageSource = null,
            string cancelText = null,
            bool isCloseButtonVisible = false,
            ICommand okCommand = null,
            ICommand cancelCommand = null,
            object data = null,
            bool animate = true,
            bool closeOnBackgroundClick = false);

        void ShowPickerPopup(
            List<string> pickerItemList, 
            bool animate, 
            ICommand onClosedCommand = null, 
            ICommand itemSelectedCommand = null);

        void ShowFilterPopup(
            List<NotificationGroupModel> itemList,
            bool animate, 
            ICommand onClosedCommand = null, 
            ICommand itemSelectedCommand = null);
    }
}
