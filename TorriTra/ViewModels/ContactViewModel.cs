using TorriTra.Services.Dialog;
using TorriTra.Services.Navigation;

namespace TorriTra.ViewModels
{
    /// <summary>
    /// Only sets the page title; the contact page itself is a web page.
    /// </summary>
    public class ContactViewModel : BaseViewModel
    {
        public ContactViewModel(INavigationService navigationService, IDialogService dialogService)
            : base(navigationService, dialogService)
        {
            Title = "İletişim";
        }
    }
}
