/*
 * Shows an announcement page whose web view sends links to listed file types to the system browser
 * instead of loading them in the page. On iOS, navigation always proceeds in the view.
 */
using System;
using System.IO;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TorriTra.Views.Phone
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AnnouncementDetailView : ContentPage
	{
		public AnnouncementDetailView ()
		{
            InitializeComponent();			
		}

        async void WebView_Navigating(object sender, WebNavigatingEventArgs e)
        {
            bool isDocument = false;

            // The extension keeps the URL's case, so "x.PDF" gives ".PDF", matches no case and
            // loads in the view.
            var ext = Path.GetExtension(e.Url);
            switch (ext)
            {
                case ".doc":
                case ".docx":
                case ".pdf":
                case ".xls":
                case ".xlsx":
                case ".ppt":
                case ".html":
                case ".zip":
                case ".png":
                case ".jpg":
                case ".txt":
                    isDocument = true;
                    break;
            }
            if (isDocument && Device.RuntimePlatform.ToLower() != "ios")
            {
                // Cancel is set before the await, because the navigation decision is read once the
                // handler yields.
                e.Cancel = true;
                await Browser.OpenAsync(e.Url);
            }
        }
    }
}
