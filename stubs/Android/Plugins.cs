// Stand-ins for the Android sides of the plug-ins MainActivity sets up: FFImageLoading's renderer
// (nothing to draw here), Xamarin.Essentials' platform hooks, and Rg.Plugins.Popup's platform, which
// writes each popup shown to standard output: its texts, title and message first, then its buttons.
using System;
using System.Linq;
using Android.App;
using Android.OS;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace FFImageLoading.Forms.Platform
{
    public static class CachedImageRenderer
    {
        public static void Init(bool? enableFastRenderer)
        {
        }
    }
}

namespace Xamarin.Essentials
{
    public static class Platform
    {
        public static void Init(Activity activity, Bundle bundle)
        {
        }

        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
        {
        }
    }
}

namespace Rg.Plugins.Popup
{
    public static class Popup
    {
        static bool _isInitialized;

        public static void Init(Activity activity, Bundle bundle)
        {
            if (_isInitialized)
                return;
            _isInitialized = true;
            PopupNavigation.Instance.Pushed += (s, page) =>
            {
                var elements = ((IElementController)page).Descendants().OfType<View>().Where(v => v.IsVisible).ToList();
                var texts = elements.OfType<Label>().Select(l => l.Text).Where(t => !string.IsNullOrEmpty(t))
                    .Select(t => t.Length > 120 ? t.Substring(0, 120) + "…" : t);
                var buttons = elements.OfType<Button>().Select(b => b.Text).Where(t => !string.IsNullOrEmpty(t)).Select(t => $"[{t}]");
                Console.WriteLine($"[popup] {page.GetType().Name}: {string.Join(" | ", texts.Concat(buttons))}");
            };
        }
    }
}
