/*
 * Opens the platform share sheet through Xamarin.Essentials Share. ShareText sends plain text with
 * a title, while ShareUri sends a link and uses shareText as both the title and the body text.
 */
namespace TorriTra.Services.MyShare
{
    using System.Threading.Tasks;
    using Xamarin.Essentials;
    using Share = Xamarin.Essentials.Share;

    public class ShareService : IShareService
    {
        public async Task ShareText(string text , string shareText)
        {
            await Share.RequestAsync(new ShareTextRequest
            {
                Text = text,
                Title = shareText
            });
        }

        public async Task ShareUri(string uri , string shareText)
        {
            await Share.RequestAsync(new ShareTextRequest
            {
                Uri = uri,
                Title = shareText,
                Text = shareText
            });
        }
    }
}
