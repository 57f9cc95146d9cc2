/*
 * Drives the online-operations list screen. On initialize it loads the menu items and rewrites
 * each item URL to carry the device code as a userid query. It then adds the items to the bound
 * collection. Tapping an item opens the detail view. Items whose URL contains "faal" open only
 * when the profile has an email; otherwise a warning is shown.
 */
using TorriTra.Models;
using TorriTra.Services.Dialog;
using TorriTra.Services.Navigation;
using TorriTra.Services.OnlineOperation;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using TorriTra.Services.MyProfile;
using TorriTra.Utils;
using TorriTra.ViewModels;

namespace TorriTra.ViewModels
{
    public class OnlineOperationViewModel : BaseViewModel
    {
        private readonly IOnlineOperationService _onlineOperationService;
        protected readonly IProfileService _profileService;
        ObservableCollection<OnlineOperationModel> _onlineOperations;

        public OnlineOperationViewModel(IOnlineOperationService onlineOperationService, INavigationService navigationService, IDialogService dialogService) 
            : base(navigationService, dialogService)
        {
            // The profile service comes from the container rather than from a constructor
            // argument.
            _profileService = AppContainer.Resolve<IProfileService>();
            _onlineOperationService = onlineOperationService;
            OnlineOperations = new ObservableCollection<OnlineOperationModel>();
            Title = "Online İşlemler";
        }

        /// <summary>
        /// Loading is started but not awaited, so the base initialization completes before the
        /// items arrive and they appear as they are added.
        /// </summary>
        public override Task InitializeAsync(object data)
        {
            GetOnlineOperationMenuItems();
            return base.InitializeAsync(data);
        }

        /// <summary>
        /// Because this is async void, callers cannot await it or observe its exceptions.
        /// </summary>
        public async void GetOnlineOperationMenuItems()
        {
            var result = await _onlineOperationService.GetOnlineOperationMenuItems();
            // A null result leaves the collection unchanged and shows nothing to the user.
            if (result == null)
                return;

            foreach (var onlineOperationItem in result)
            {
                // Only one trailing slash is removed before the query is appended. For example,
                // "a/b/" becomes "a/b".
                if(onlineOperationItem.Url.EndsWith("/"))
                {
                    onlineOperationItem.Url = onlineOperationItem.Url.Remove(onlineOperationItem.Url.Length - 1);
                }
                // With DeviceCode "5_k", the URL "a/b" becomes "a/b?userid=5_k".
                onlineOperationItem.Url = onlineOperationItem.Url + "?userid=" + Settings.DeviceCode;

                // The cut at the first underscore after the userid query leaves the bare device id,
                // so "x_y?userid=5_k" becomes "x_y?userid=5".
                int index = onlineOperationItem.Url.IndexOf("_", onlineOperationItem.Url.LastIndexOf("?userid="));
                // IndexOf returns -1 when no underscore follows the query, and then the URL is
                // kept whole.
                if(index > 0)
                    onlineOperationItem.Url = onlineOperationItem.Url.Substring(0, index); 

                // The collection is never cleared, so a second initialize appends the items again.
                OnlineOperations.Add(onlineOperationItem);
            }
        }

        public ObservableCollection<OnlineOperationModel> OnlineOperations
        {
            get { return _onlineOperations; }
            set { SetProperty(ref _onlineOperations, value); }
        }

        /// <summary>
        /// The getter builds a new Command each time it is read.
        /// </summary>
        public ICommand NavigationCommand => new Command(async (o) =>
        {
            var item = o as OnlineOperationModel;
            if(item != null)
            {
                // The "faal" check is a case-sensitive substring match on the rewritten URL. The
                // profile is fetched again on every such tap.
                if (item.Url.Contains("faal"))
                {
                     var profile = await _profileService.GetProfileInfo();
                     // A missing profile, a null email and an empty email all block navigation the
                     // same way.
                     if (profile == null || profile.Email == null || profile.Email.Length < 1)
                     {
                        _dialogService.ShowResultPopup("Bu menüyü kullanabilmeniz için profil bilgilerinizin dolu olması gereklidir.", "Uyarı", "Tamam", false);
                     }
                     else
                        await _navigationService.NavigateToAsync<OnlineOperationDetailViewModel>(o);
                }
                else
                {
                    await _navigationService.NavigateToAsync<OnlineOperationDetailViewModel>(o);
                }  
            }
        });

        public ICommand NavigateToProfileCommand => new Command(async (o) =>
        {
            // The tapped parameter is passed through to the profile view unchanged.
            await _navigationService.NavigateToAsync<MyProfileViewModel>(o);
        });

    }
}
