/*
 * Navigates between pages by view model type. The view model type is looked up in _mappings to
 * find its page type. The page is created, bound to a view model resolved from AppContainer and
 * initialized, then shown: a MainView replaces the application's MainPage, and any other page is
 * pushed onto the NavigationPage held in MainView's Detail. After that, the view model's
 * InitializeAsync runs with the same parameter. _currentPage tracks the top detail page for
 * DisableBackButton and is updated on push and on back navigation.
 */
using Xamarin.Forms;
using System;

namespace TorriTra.Services.Navigation
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using ViewModels;
    using Views.Phone;

    public class NavigationService : INavigationService
    {
        /// <summary>
        /// Maps each view model type to the page type created for it; it is filled once in the
        /// constructor.
        /// </summary>
        private readonly Dictionary<Type, Type> _mappings;
        private readonly Dictionary<Type, string> _popupMappings;

        protected Application CurrentApplication => Application.Current;

        /// <summary>
        /// Cleared when a MainView is shown and on Reset.
        /// </summary>
        private readonly Dictionary<int, NavigationPage> MenuPages = new Dictionary<int, NavigationPage>();
        private Page _currentPage;

        private ICommand OnNavBarUpdateCommand;
        public NavigationService()
        {
            _mappings = new Dictionary<Type, Type>();
            _popupMappings = new Dictionary<Type, string>();
            CreatePageViewModelMappings();
        }

        public void DisableBackButton()
        {
            // Does nothing before the first push or after Reset, when _currentPage is null.
            if (_currentPage != null)
                NavigationPage.SetHasBackButton(_currentPage, false);
        }
        public async Task InitializeAsync()
        {
            await NavigateToAsync<MainViewModel>(false, true, false);
        }

        public async Task Reset()
        {
            // Clears the cached state before InitializeAsync navigates to MainViewModel, which
            // replaces the application's MainPage with a new MainView.
            MenuPages.Clear();
            _currentPage = null;
            await InitializeAsync();
        }

        public void RegisterNavBarUpdateCommand(ICommand command)
        {
            OnNavBarUpdateCommand = command;
        }

        private void NavigationPage_Popped(object sender, NavigationEventArgs e)
        {
            // The sender must be a NavigationPage, or the cast throws.
            _currentPage = ((NavigationPage)sender).CurrentPage;
        }

        private Task InitPagePopupsAsync(Page page, BaseViewModel viewModel)
        {
            if (viewModel != null && viewModel.PopupTypes != null)
            {
                var popupCount = viewModel.PopupTypes.Count;
            }

            return Task.CompletedTask;
        }

        public Task NavigateToProfileMenu(Type profileMenuViewType)
        {
            return Task.FromResult("");
        }

        public Type GetPreviousPageType()
        {
            return null;
        }

        public Task NavigateToAsync<TViewModel>(bool isFullPage = false, bool animate = true, bool closePopups = false)
            where TViewModel : BaseViewModel
        {
            return InternalNavigateToAsync(typeof(TViewModel), null, isFullPage, animate, closePopups);
        }

        public Task NavigateToAsync<TViewModel>(object parameter, bool isFullPage = false, bool animate = true, bool closePopups = false)
            where TViewModel : BaseViewModel
        {
            return InternalNavigateToAsync(typeof(TViewModel), parameter, isFullPage, animate, closePopups);
        }

        public Task NavigateToAsync(Type viewModelType, bool isFullPage = false, bool animate = true, bool closePopups = false)
        {
            return InternalNavigateToAsync(viewModelType, null, isFullPage, animate, closePopups);
        }

        public async Task ClearBackStack()
        {
            await CurrentApplication.MainPage.Navigation.PopToRootAsync();
        }

        public Task NavigateToAsync(Type viewModelType, object parameter, bool isFullPage = false, bool animate = true, bool closePopups = false)
        {
            return InternalNavigateToAsync(viewModelType, parameter, isFullPage, animate, closePopups);
        }

        public async Task NavigateBackAsync(bool animate = true, object parameter = null)
        {
            if (CurrentApplication.MainPage is MainView mainPage && mainPage.Detail is NavigationPage navPage)
            {
                // The pop is scheduled on the main thread and not awaited, so this method returns
                // before the page is removed and before _currentPage changes.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await navPage.PopAsync(animate);

                     _currentPage = navPage.CurrentPage;

                });
            }
            else if (CurrentApplication.MainPage != null)
            {
                await CurrentApplication.MainPage.Navigation.PopAsync();
                // Outside a MainView, the root page itself becomes _currentPage, not the page now
                // on top of its stack.
                _currentPage = CurrentApplication.MainPage;
            }
        }

        protected virtual async Task InternalNavigateToAsync(Type viewModelType, object parameter, bool isFullPage, bool animate, bool closePopups)
        {
            Page page = CreateAndBindPage(viewModelType, parameter);

            // A MainView becomes the app root, and the cached menu pages are dropped.
            if (page is MainView)
            {
                CurrentApplication.MainPage = page;
                MenuPages.Clear();
            }
            else if (CurrentApplication.MainPage is MainView)
            {
                var navigationPage = (CurrentApplication.MainPage as MainView).Detail as NavigationPage;

                // With no usable detail stack, the page becomes the root of a new NavigationPage
                // styled from the White and DarkTextColor resources, which must exist as Color
                // values or the cast throws.
                if (navigationPage == null || navigationPage.CurrentPage == null)
                {
                    navigationPage = new NavigationPage(page)
                    {
                        BarBackgroundColor = (Color)Application.Current.Resources["White"],
                        BarTextColor = (Color)Application.Current.Resources["DarkTextColor"]
                    };
                    (CurrentApplication.MainPage as MainView).Detail = navigationPage;
                }
                else
                {
                    // _currentPage is set before the push completes.
                    _currentPage = page;

                        await navigationPage.PushAsync(page);
                }
            }

            // Runs in every branch, including when MainPage is not a MainView and the new page is
            // not one either; in that case the page is built and initialized but never shown.
            await (page.BindingContext as BaseViewModel).InitializeAsync(parameter);
        }

        public virtual Task RemoveLastFromBackStackAsync()
        {
            var mainPage = CurrentApplication.MainPage as MainView;

            if (mainPage != null)
            {
                // Removes the page just below the top of the detail stack. The stack must hold at
                // least two pages, or the index is out of range.
                mainPage.Detail.Navigation.RemovePage(mainPage.Detail.Navigation.NavigationStack[mainPage.Detail.Navigation.NavigationStack.Count - 2]);
            }

            // Completes immediately, since the removal itself is synchronous.
            return Task.FromResult(true);
        }

        protected Type GetPageTypeForViewModel(Type viewModelType)
        {
            // An unmapped view model type throws here, so every navigable view model needs an
            // entry in CreatePageViewModelMappings.
            if (!_mappings.ContainsKey(viewModelType))
                throw new KeyNotFoundException($"No map for ${viewModelType} was found on navigation mappings");

            return _mappings[viewModelType];
        }

        protected Page CreateAndBindPage(Type viewModelType, object parameter)
        {
            Type pageType = GetPageTypeForViewModel(viewModelType);
            if (pageType == null)
                throw new Exception($"Mapping type for {viewModelType} is not a page");

            // The page type needs a public parameterless constructor for Activator.CreateInstance.
            var page = Activator.CreateInstance(pageType) as Page;
            var viewModel = AppContainer.Resolve(viewModelType) as BaseViewModel;
            // Initialize runs synchronously before binding, and InitializeAsync runs later in
            // InternalNavigateToAsync with the same parameter, so a view model receives the
            // parameter twice.
            viewModel.Initialize(parameter);
            page.BindingContext = viewModel;
            InitPagePopupsAsync(page, viewModel);

            return page;
        }

        private void CreatePageViewModelMappings()
        {
            // Each view model type may appear only once; Dictionary.Add throws on a duplicate key,
            // which would make the constructor fail.
            _mappings.Add(typeof(MainViewModel), typeof(MainView));
            _mappings.Add(typeof(AnnouncementViewModel), typeof(AnnouncementView));
            _mappings.Add(typeof(OnlineSupportViewModel), typeof(OnlineSupportView));
            _mappings.Add(typeof(ContactViewModel), typeof(ContactView));
            _mappings.Add(typeof(OnlineOperationViewModel), typeof(OnlineOperationView));
            _mappings.Add(typeof(AnnouncementDetailViewModel), typeof(AnnouncementDetailView));

            _mappings.Add(typeof(OnlineOperationDetailViewModel), typeof(OnlineOperationDetailView));
            _mappings.Add(typeof(UserGroupViewModel), typeof(UserGroupView));
            _mappings.Add(typeof(MyProfileViewModel), typeof(MyProfileView));
            _mappings.Add(typeof(SettingsViewModel), typeof(SettingsView));
            _mappings.Add(typeof(SytefenMobilViewModel), typeof(SytefenMobilView));
        }
    }
}
