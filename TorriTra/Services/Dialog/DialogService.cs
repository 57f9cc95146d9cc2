/*
 * Shows popup dialogs through Rg.Plugins.Popup. Each method builds a popup control from the
 * caller's texts, items and commands, then pushes it onto PopupNavigation inside
 * Device.BeginInvokeOnMainThread. The push is scheduled rather than awaited, so the methods return
 * before the popup is on screen and can be called from a background thread. ShowResultPopup is a
 * preset over ShowGenericPhoneDialog.
 */
using System.Windows.Input;
using TorriTra.CustomControls;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace TorriTra.Services.Dialog
{
    using TorriTra.Models.NotificationSettings;
    using System.Collections.Generic;

    public class DialogService : IDialogService
    {
        public void ShowResultPopup(string message, string title, string okText, bool isSucces , ICommand onClosedCommand = null)
        {
                // A result popup shows the title and message with one button, animated, and does
                // not close on a background tap. onClosedCommand runs as its OK command.
                ShowGenericPhoneDialog(okText, title, message, null, null, false, onClosedCommand, null, null, true, false);
        }

        public void ShowGenericPhoneDialog(string okText, string title = null, string message = null, string imageSource = null, string cancelText = null, bool isCloseButtonVisible = false, ICommand okCommand = null, ICommand cancelCommand = null, object data = null, bool animate = true, bool closeOnBackgroundClick=false)
        {
                // PhoneGenericPopup takes message before title, the reverse of this method's
                // parameter order, so keep the arguments in this order when editing.
                var popup = new PhoneGenericPopup(okText, message, title, imageSource, cancelText, isCloseButtonVisible, okCommand, cancelCommand, data, closeOnBackgroundClick);
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await PopupNavigation.Instance.PushAsync(popup, animate);
                });
        }
        public void ShowPickerPopup(List<string> pickerItemList, bool animate, ICommand onClosedCommand = null , ICommand itemSelectedCommand=null)
        {
            var popup = new PickerPopup(pickerItemList, itemSelectedCommand);
            Device.BeginInvokeOnMainThread(async () =>
            {
               await PopupNavigation.Instance.PushAsync(popup, animate);
            });
    }

        public  void ShowFilterPopup(List<NotificationGroupModel> itemList, bool animate, ICommand onClosedCommand = null, ICommand itemSelectedCommand = null)
        {

            // The filter popup receives onClosedCommand as its only command.
            var popup = new FilterPopUp(itemList, onClosedCommand);
         
            Device.BeginInvokeOnMainThread(async () =>
            {
                await PopupNavigation.Instance.PushAsync(popup, animate);
            });
       }
    }
}
