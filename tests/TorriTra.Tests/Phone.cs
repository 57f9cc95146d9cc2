using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.OS;
using Api;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using TorriTra.Droid;
using TorriTra.Utils;
using TorriTra.Views.Phone;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TorriTra.Tests
{
    /// <summary>
    /// The tests' phone: one main thread and one API stand-in on 127.0.0.1 for the test run, and for
    /// each test a new install (its own settings folder) launched as Program launches it.
    /// </summary>
    public sealed class Phone
    {
        static readonly ConcurrentQueue<string> Output = new ConcurrentQueue<string>();
        static readonly Lazy<(string Url, ApiState State)> ApiServerInstance = new Lazy<(string, ApiState)>(StartApi);

        public MainActivity Activity { get; private set; }

        public static ApiState Api => ApiServerInstance.Value.State;

        public static string ApiUrl => ApiServerInstance.Value.Url;

        public DeviceState Device => Api.Find(Settings.DeviceCode);

        static Phone()
        {
            Console.SetOut(new ScreenWriter(Console.Out));
            var ready = new ManualResetEventSlim();
            new Thread(() =>
            {
                Looper.PrepareMainLooper();
                ready.Set();
                Looper.Loop();
            }) { IsBackground = true, Name = "main" }.Start();
            ready.Wait();
        }

        static (string, ApiState) StartApi()
        {
            var app = ApiServer.Build("http://127.0.0.1:0");
            app.StartAsync().GetAwaiter().GetResult();
            return (app.Urls.First(), app.Services.GetRequiredService<ApiState>());
        }

        /// <summary>
        /// A fresh install: empty settings, the API setting on the stand-in, the first-run wait
        /// already behind it; then MainActivity is created and resumed on the main thread.
        /// </summary>
        public static async Task<Phone> Launch(NetworkAccess network = NetworkAccess.Internet)
        {
            var home = Path.Combine(Path.GetTempPath(), "torritra-tests", Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", home);
            Settings.ApiAddress = ApiServerInstance.Value.Url;
            Settings.IsAppFirstRun = true;

            var phone = new Phone();
            await phone.OnMain(() =>
            {
                PopupNavigation.Instance.PopAllAsync();
                Connectivity.SetNetworkAccess(network);
                Output.Clear();
                phone.Activity = new MainActivity();
                phone.Activity.PerformCreate(new Bundle());
                phone.Activity.PerformResume();
            });
            if (network == NetworkAccess.Internet)
                await phone.WaitFor(() => phone.Home?.BindingContext is ViewModels.MainViewModel vm && vm.Currency != null);
            return phone;
        }

        public MainViewDetail Home => (Application.Current.MainPage as MainView)?.Detail is NavigationPage nav ? nav.RootPage as MainViewDetail : null;

        /// <summary>
        /// The page on top: the home's stack when MainView is shown, else the main page's.
        /// </summary>
        public Page Top
        {
            get
            {
                var page = Application.Current.MainPage;
                if (page is MainView mainView)
                    page = mainView.Detail;
                return page is NavigationPage nav ? nav.CurrentPage : page;
            }
        }

        public PopupPage Popup => PopupNavigation.Instance.PopupStack.LastOrDefault();

        public Task OnMain(Action action) => OnMain(() => { action(); return 0; });

        public Task<T> OnMain<T>(Func<T> func)
        {
            var done = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            Looper.MainLooper.Post(() =>
            {
                try { done.SetResult(func()); }
                catch (Exception e) { done.SetException(e); }
            });
            return done.Task;
        }

        /// <summary>
        /// Waits, checking on the main thread, until the probe gives a value other than null or
        /// false; fails with what the screen last showed.
        /// </summary>
        public async Task<T> WaitFor<T>(Func<T> probe, int seconds = 10)
        {
            var until = DateTime.UtcNow.AddSeconds(seconds);
            while (true)
            {
                var value = await OnMain(() => { try { return probe(); } catch (Exception) { return default; } });
                if (value != null && !(value is bool b && !b))
                    return value;
                if (DateTime.UtcNow > until)
                    throw new TimeoutException("Not shown in time. Screen:\n" + string.Join("\n", Output.TakeLast(15)));
                await Task.Delay(20);
            }
        }

        int _linesSeen;

        /// <summary>
        /// Waits for a line holding the text among those written since the last line it found.
        /// </summary>
        public async Task<string> WaitForScreen(string text)
        {
            var index = await WaitFor(() => Output.Skip(_linesSeen).Select((line, i) => line.Contains(text) ? (int?)i : null).FirstOrDefault(i => i != null));
            _linesSeen += index.Value + 1;
            return Output.ElementAt(_linesSeen - 1);
        }

        public static IEnumerable<T> All<T>(Element root) => ((IElementController)root).Descendants().OfType<T>();

        public static bool Shows(Element root, string text) => All<Label>(root).Any(l => l.Text == text && l.IsVisible);

        public static Button ButtonWithText(Element root, string text) => All<Button>(root).First(b => b.Text == text);

        public Task Tap(Button button) => OnMain(button.SendClicked);

        /// <summary>
        /// Taps the home's button and waits for the screen it opens.
        /// </summary>
        public async Task<T> Open<T>(string button) where T : Page
        {
            await Tap(ButtonWithText(Home, button));
            return await WaitFor(() => Top != Home ? Top as T : null);
        }

        /// <summary>
        /// The cell a ListView shows for its index-th item, as the renderer would make it.
        /// </summary>
        public static Cell CellAt(ListView listView, int index) => listView.TemplatedItems[index];

        public void AssertNoCrash() => Assert.DoesNotContain(Output, line => line.StartsWith("[crash]"));

        /// <summary>
        /// Standard output, the stand-ins' "screen": each line is kept for the waits and passed on.
        /// </summary>
        sealed class ScreenWriter : StringWriter
        {
            readonly TextWriter _inner;

            public ScreenWriter(TextWriter inner) => _inner = inner;

            public override void WriteLine(string value)
            {
                Output.Enqueue(value);
                _inner.WriteLine(value);
            }
        }
    }
}
