// Stand-in for Rg.Plugins.Popup's PopupNavigation: it keeps the stack of open popups. A pushed popup
// appears (its OnAppearing runs) and stays on top until it is popped.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;

namespace Rg.Plugins.Popup.Services
{
    public class PopupNavigation
    {
        public static PopupNavigation Instance { get; } = new PopupNavigation();

        readonly List<PopupPage> _popupStack = new List<PopupPage>();

        public IReadOnlyList<PopupPage> PopupStack => _popupStack.ToList();

        /// <summary>
        /// Raised when a popup is shown, for the platform that draws it.
        /// </summary>
        public event EventHandler<PopupPage> Pushed;

        public Task PushAsync(PopupPage page, bool animate = true)
        {
            _popupStack.Add(page);
            page.SendAppearing();
            Pushed?.Invoke(this, page);
            return Task.CompletedTask;
        }

        public Task PopAsync(bool animate = true)
        {
            if (_popupStack.Count > 0)
                RemovePage(_popupStack[_popupStack.Count - 1]);
            return Task.CompletedTask;
        }

        public Task PopAllAsync(bool animate = true)
        {
            while (_popupStack.Count > 0)
                RemovePage(_popupStack[_popupStack.Count - 1]);
            return Task.CompletedTask;
        }

        internal void RemovePage(PopupPage page)
        {
            _popupStack.Remove(page);
            page.SendDisappearing();
        }
    }
}
