/*
 * A popup page whose constructor fills its XAML controls from the arguments and keeps the commands
 * and the data. Each button handler first awaits PopAsync on the top popup and only then runs its
 * command, so the command runs after this popup is gone.
 */
using System;
using System.Windows.Input;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms.Xaml;

namespace TorriTra.CustomControls
{
    /// <summary>
    /// The app's dialog: image, title and message when given, an OK button, a cancel button only
    /// with a cancelText and a close button when asked. OK hands data to okCommand.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PhoneGenericPopup : PopupPage
    {
        private readonly ICommand _okCommand;
        private readonly ICommand _cancelCommand;
        private readonly object _data;

        public PhoneGenericPopup(string okText, string message, string title, string imageSource, string cancelText, bool isCloseButtonVisible,
            ICommand okCommand, ICommand cancelCommand, object data, bool closeOnBackgroundClick)
        {
            // This must come first because it creates image, titleLabel, messageLabel and the
            // buttons that the lines below set.
            InitializeComponent();

            _okCommand = okCommand;
            _cancelCommand = cancelCommand;
            _data = data;
            // When true, tapping outside closes the popup without running either command.
            CloseWhenBackgroundIsClicked = closeOnBackgroundClick;

            image.Source = imageSource;
            image.IsVisible = !string.IsNullOrEmpty(imageSource);
            titleLabel.Text = title;
            titleLabel.IsVisible = !string.IsNullOrEmpty(title);
            messageLabel.Text = message;
            messageLabel.IsVisible = !string.IsNullOrEmpty(message);
            okButton.Text = okText;
            cancelButton.Text = cancelText;
            cancelButton.IsVisible = !string.IsNullOrEmpty(cancelText);
            closeButton.IsVisible = isCloseButtonVisible;
        }

        private async void Ok_Clicked(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PopAsync();
            // With no okCommand, OK only closes the popup.
            _okCommand?.Execute(_data);
        }

        private async void Cancel_Clicked(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PopAsync();
            // Cancel passes null to its command, not the data that OK passes.
            _cancelCommand?.Execute(null);
        }

        private async void Close_Clicked(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PopAsync();
        }
    }
}
