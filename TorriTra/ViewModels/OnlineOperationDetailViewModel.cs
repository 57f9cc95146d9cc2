/*
 * Fills Title and Url from an OnlineOperationModel passed at initialization, then passes the same
 * data on to the base view model's Initialize.
 */
using TorriTra.Models;
using TorriTra.Services.Dialog;
using TorriTra.Services.Navigation;

namespace TorriTra.ViewModels
{
    public class OnlineOperationDetailViewModel : BaseViewModel
    {
        public OnlineOperationDetailViewModel(INavigationService navigationService, IDialogService dialogService) : base(navigationService, dialogService)
        {
        }

        public override void Initialize(object data)
        {
            // Any other data type, including null, leaves Title and Url unchanged but still
            // reaches the base call.
            if (data is OnlineOperationModel operation)
            {
                Title = operation.Title;
                Url = operation.Url;
            }

            base.Initialize(data);
        }
    }
}
