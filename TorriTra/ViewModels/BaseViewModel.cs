/*
 * Gives subclasses the two services through protected fields and holds page state in properties
 * set through BaseModel's SetProperty. Initialize and InitializeAsync are empty hooks that
 * subclasses override to take the navigation data; AnnouncementDetailViewModel calls
 * base.Initialize after its own work.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using TorriTra.Models;
using TorriTra.Services.Dialog;
using TorriTra.Services.Navigation;
using TorriTra.Utils;
using Xamarin.Forms;

namespace TorriTra.ViewModels
{
    /// <summary>
    /// Base of every view model: the navigation and dialog services, the page's Title and Url, and
    /// the flags the custom nav bar binds. The font sizes and DeviceWidth come from BaseModel.
    /// </summary>
    public class BaseViewModel : BaseModel
    {
        protected readonly INavigationService _navigationService;
        protected readonly IDialogService _dialogService;

        private string _title;
        private string _url;
        private bool _isBusy;
        private bool _isTickImageVisible;
        private bool _isAnnouncementDetail;

        public BaseViewModel(INavigationService navigationService, IDialogService dialogService)
        {
            _navigationService = navigationService;
            _dialogService = dialogService;
        }

        public List<string> PopupTypes { get; set; } = new List<string>();

        /// <summary>
        /// Read from Settings on every get, with no change notification raised here.
        /// </summary>
        public string DeviceCode => Settings.DeviceCode;

        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }

        public string Url
        {
            get { return _url; }
            set { SetProperty(ref _url, value); }
        }

        /// <summary>
        /// AnnouncementViewModel uses this flag to stop a second page load from starting while one
        /// is running.
        /// </summary>
        public bool IsBusy
        {
            get { return _isBusy; }
            set { SetProperty(ref _isBusy, value); }
        }

        public bool IsTickImageVisible
        {
            get { return _isTickImageVisible; }
            set { SetProperty(ref _isTickImageVisible, value); }
        }

        public bool IsAnnouncementDetail
        {
            get { return _isAnnouncementDetail; }
            set { SetProperty(ref _isAnnouncementDetail, value); }
        }

        /// <summary>
        /// Each get builds a new Command that only forwards to the navigation service.
        /// </summary>
        public ICommand BackCommand => new Command(async () => await _navigationService.NavigateBackAsync());

        public virtual void Initialize(object data)
        {
        }

        /// <summary>
        /// Returns an already completed task, so callers can await the base hook at no cost.
        /// </summary>
        public virtual Task InitializeAsync(object data)
        {
            return Task.CompletedTask;
        }
    }
}
