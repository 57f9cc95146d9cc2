// Stand-in for Xamarin.Essentials' Share, Browser and Launcher. What the device would show (a share
// sheet, the browser, another app) is written to standard output. The stand-in device has apps for
// http, https, tel and mailto links and none for any other scheme.
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public class ShareTextRequest
    {
        public string Text { get; set; }
        public string Title { get; set; }
        public string Uri { get; set; }
    }

    public static class Share
    {
        public static Task RequestAsync(ShareTextRequest request)
        {
            Console.WriteLine($"[share] {request.Title} | {request.Text} | {request.Uri}");
            return Task.CompletedTask;
        }
    }

    public static class Browser
    {
        public static Task OpenAsync(string uri)
        {
            Console.WriteLine($"[browser] {uri}");
            return Task.CompletedTask;
        }
    }

    public static class Launcher
    {
        static readonly string[] InstalledSchemes = { "http", "https", "tel", "mailto" };

        public static Task<bool> CanOpenAsync(string uri)
        {
            var scheme = uri.Split(':')[0].ToLowerInvariant();
            return Task.FromResult(InstalledSchemes.Contains(scheme));
        }

        public static async Task<bool> TryOpenAsync(string uri)
        {
            if (!await CanOpenAsync(uri))
                return false;
            Console.WriteLine($"[launcher] {uri}");
            return true;
        }
    }
}
