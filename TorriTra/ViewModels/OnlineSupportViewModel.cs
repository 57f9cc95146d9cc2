/*
 * Defines the live-support view model, which only hands its services to the base class and sets
 * the page title.
 */
using TorriTra.Services.Dialog;
using TorriTra.Services.Navigation;

namespace TorriTra.ViewModels
{
    public  class OnlineSupportViewModel : BaseViewModel
    {
        public OnlineSupportViewModel(INavigationService navigationService, IDialogService dialogService)
            : base(navigationService, dialogService)
        {
          
            Title = "Canlı Destek";
        }
    }
}
