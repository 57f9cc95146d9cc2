// Stand-in for Xamarin.Forms' Android platform (Xamarin.Forms.Platform.Android), which can't be had
// here. Forms.Init installs what the shared app needs to run: the main thread (Android.OS.Looper),
// timers, a ticker that drives animations, links opened in the "browser" (standard output) and the
// system resources.
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public static class Forms
    {
        static bool _isInitialized;

        public static void Init(Android.App.Activity activity, Bundle bundle)
        {
            if (_isInitialized)
                return;
            _isInitialized = true;
            Device.PlatformServices = new PlatformServices(Looper.MainLooper);
            Device.SetIdiom(TargetIdiom.Phone);
            Device.Info = new PhoneDeviceInfo(activity.Resources.DisplayMetrics);
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
        }

        class PlatformServices : IPlatformServices
        {
            readonly Looper _looper;

            public PlatformServices(Looper looper) => _looper = looper;

            public bool IsInvokeRequired => !_looper.IsCurrentThread;

            public string RuntimePlatform => Device.Android;

            /// <summary>
            /// Always Light in this stub, while Xamarin.Forms on Android reads the theme from the
            /// system's night mode.
            /// </summary>
            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            public void BeginInvokeOnMainThread(Action action) => _looper.Post(action);

            public Ticker CreateTicker() => new LooperTicker(_looper);

            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

            public string GetHash(string input) => GetMD5Hash(input);

            public string GetMD5Hash(string input)
            {
                using (var md5 = MD5.Create())
                    return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
            }

            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                switch (size)
                {
                    case NamedSize.Micro: return 10;
                    case NamedSize.Small: return 12;
                    case NamedSize.Large: return 20;
                    default: return 14;
                }
            }

            public Color GetNamedColor(string name) => Color.Default;

            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => new HttpClient().GetStreamAsync(uri);

            /// <summary>
            /// Throws in this stub, while Xamarin.Forms on Android returns the application's
            /// isolated store.
            /// </summary>
            public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

            /// <summary>
            /// Only writes the address out, while Xamarin.Forms on Android starts an activity to
            /// view it.
            /// </summary>
            public void OpenUriAction(Uri uri) => Console.WriteLine($"[browser] {uri}");

            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                Timer timer = null;
                timer = new Timer(_ => _looper.Post(() =>
                {
                    if (!callback())
                        timer.Dispose();
                }), null, interval, interval);
            }

            public void QuitApplication() => Environment.Exit(0);

            /// <summary>
            /// Caps the constraints at 100 by 40 without measuring, while Xamarin.Forms measures
            /// the native view.
            /// </summary>
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) =>
                new SizeRequest(new Size(Math.Min(widthConstraint, 100), Math.Min(heightConstraint, 40)));
        }

        /// <summary>
        /// Signals the animations about sixty times a second, on the main thread.
        /// </summary>
        class LooperTicker : Ticker
        {
            readonly Looper _looper;
            Timer _timer;

            public LooperTicker(Looper looper) => _looper = looper;

            protected override void EnableTimer() =>
                _timer = new Timer(_ => _looper.Post(() => SendSignals()), null, 16, 16);

            protected override void DisableTimer() => _timer?.Dispose();
        }

        class PhoneDeviceInfo : DeviceInfo
        {
            readonly Android.Util.DisplayMetrics _metrics;

            public PhoneDeviceInfo(Android.Util.DisplayMetrics metrics) => _metrics = metrics;

            public override Size PixelScreenSize => new Size(_metrics.WidthPixels, _metrics.HeightPixels);

            public override Size ScaledScreenSize => new Size(_metrics.WidthPixels / _metrics.Density, _metrics.HeightPixels / _metrics.Density);

            public override double ScalingFactor => _metrics.Density;
        }

        class SystemResourcesProvider : ISystemResourcesProvider
        {
            /// <summary>
            /// Empty in this stub, while Xamarin.Forms on Android fills it with the Device.Styles
            /// entries.
            /// </summary>
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }
    }
}
