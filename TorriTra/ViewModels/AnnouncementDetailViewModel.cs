/*
 * Takes its Title and Url from the AnnouncementModel passed to Initialize and sets
 * IsAnnouncementDetail for the nav bar.
 */
using System.Windows.Input;
using TorriTra.Models;
using TorriTra.Services.Dialog;
using TorriTra.Services.MyShare;
using TorriTra.Services.Navigation;
using Xamarin.Forms;

namespace TorriTra.ViewModels
{
    /// <summary>
    /// Shows one announcement's page; the nav bar's share button shares its address.
    /// </summary>
    public class AnnouncementDetailViewModel : BaseViewModel
    {
        private readonly IShareService _shareService;

        public AnnouncementDetailViewModel(INavigationService navigationService, IDialogService dialogService, IShareService shareService)
            : base(navigationService, dialogService)
        {
            _shareService = shareService;
            // Other view models leave this flag at its default of false.
            IsAnnouncementDetail = true;
        }

        public override void Initialize(object data)
        {
            // Any data that is not an AnnouncementModel leaves Title and Url null.
            if (data is AnnouncementModel announcement)
            {
                Title = announcement.Title;
                Url = announcement.Url;
            }

            base.Initialize(data);
        }

        /// <summary>
        /// Acts only when the command parameter is a detail view model, such as this page's own
        /// context. Any other parameter does nothing. Each get returns a new Command.
        /// </summary>
        public ICommand ShareCommand => new Command(async (o) =>
        {
            if (o is AnnouncementDetailViewModel detail)
                await _shareService.ShareUri(detail.Url, detail.Title);
        });
    }
}
