/*
 * Sets up the user-groups screen with a portal groups page URL carrying DeviceCode as the
 * devicecode value, and sets the title.
 */
using TorriTra.Services.Dialog;
using TorriTra.Services.Navigation;

namespace TorriTra.ViewModels
{
    public  class UserGroupViewModel : BaseViewModel
    {
        public UserGroupViewModel(INavigationService navigationService, IDialogService dialogService) 
            : base(navigationService, dialogService)
        {
            // DeviceCode is read once here, and this URL does not go through Settings.ApiUrl.
            Url = $"https://mobile.portal.example/user/GetUserGroups?devicecode={DeviceCode}";
            Title = "Gruplarım";
        }
    }
}
