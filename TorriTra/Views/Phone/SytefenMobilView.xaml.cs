/*
 * Hosts a web view page and filters its navigation. Only http and https URLs load in the view. Any
 * other scheme goes to the device launcher, or a popup warns when no app can open it.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TorriTra.CustomControls;
using TorriTra.Services.Dialog;

namespace TorriTra.Views.Phone
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SytefenMobilView : ContentPage
	{
        private readonly IDialogService _dialogService;

		public SytefenMobilView()
		{
			InitializeComponent();

            _dialogService = AppContainer.Resolve<IDialogService>();
		}

        private async void MobileWebView_Navigating(object sender, WebNavigatingEventArgs e)
        {
            if (!e.Url.StartsWith("http:") && !e.Url.StartsWith("https:"))
            {
                // This is set before the first await because the async void handler returns to the
                // web view at that await.
                e.Cancel = true;

                if (await Launcher.CanOpenAsync(e.Url))
                    await Launcher.TryOpenAsync(e.Url);
                else
                    _dialogService.ShowResultPopup("Bu uygulama telefonunuzda yüklü değil.", "Uyarı", "Tamam", true, null);
            }
            
        }
    }
}
