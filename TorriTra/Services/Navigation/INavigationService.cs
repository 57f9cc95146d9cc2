/*
 * Declares navigation driven by view models. A target is named by a BaseViewModel type, either as
 * a generic argument or as a Type, and can take an optional parameter object. Flags choose
 * full-page display, animation and closing open popups. Other calls reset, initialize, navigate
 * back with a parameter, trim the back stack or disable the back button.
 */
using System;
using TorriTra.ViewModels;
using System.Threading.Tasks;

namespace TorriTra.Services.Navigation
{
	public interface INavigationService
	{
        Task InitializeAsync();
        Task Reset();
        Task NavigateToProfileMenu(Type profileMenuViewType);
        Task NavigateToAsync<TViewModel>(bool isFullPage = false, bool animate = true, bool closePopups = false) where TViewModel : BaseViewModel;
        Task NavigateToAsync<TViewModel>(object parameter, bool isFullPage = false, bool animate = true, bool closePopups = false) where TViewModel : BaseViewModel;
        Task NavigateToAsync(Type viewModelType, bool isFullPage = false, bool animate = true, bool closePopups = false);
        Task ClearBackStack();
        Type GetPreviousPageType();

        Task NavigateToAsync(Type viewModelType, object parameter, bool isFullPage = false, bool animate = true, bool closePopups = false);


        Task NavigateBackAsync(bool animate = true, object parameter = null);

        Task RemoveLastFromBackStackAsync();

        void DisableBackButton();
    }
}
