/*
 * Hands WhatsApp links and links without "http" to the device launcher, cancelling the page's own
 * navigation only for the non-http links.
 */
using System;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TorriTra.Views.Phone
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactView : ContentPage
    {
        public ContactView()
        {
            InitializeComponent();
        }

        private async void WebView_Navigating(object sender, WebNavigatingEventArgs e)
        {
            if (e.Url.Contains("whatsapp"))
            {
                if (await Launcher.CanOpenAsync(e.Url))
                {
                    await Launcher.TryOpenAsync(e.Url);
                }
            }
            else if (!e.Url.Contains("http"))
            {
                // Set before the first await, because the handler returns to the WebView at that
                // await.
                e.Cancel = true;
                if (await Launcher.CanOpenAsync(e.Url))
                {
                    await Launcher.TryOpenAsync(e.Url);
                }
            }

        }
    }
}
