// The Android system's part, which this machine can't run: it makes the calling thread the main
// thread, launches MainActivity as the system does (create, OnCreate with a new Bundle, OnResume)
// and keeps the main thread running until the process is stopped. The app's API setting is first
// pointed at the address given on the command line, by default the API stand-in's.
using Android.OS;
using TorriTra.Utils;

namespace TorriTra.Droid
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Settings.ApiAddress = args.Length > 0 ? args[0] : "http://127.0.0.1:5080";

            Looper.PrepareMainLooper();
            Looper.MainLooper.Post(() =>
            {
                var activity = new MainActivity();
                activity.PerformCreate(new Bundle());
                activity.PerformResume();
            });
            Looper.Loop();
        }
    }
}
