// Stand-in for the parts of the Android device and Xamarin.Android that MainActivity uses. Android
// and Xamarin.Android can't be had here; these types only let the Android head build and run.
using System;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public Content.PM.ConfigChanges ConfigurationChanges { get; set; }
        public Content.PM.ScreenOrientation ScreenOrientation { get; set; }
    }

    /// <summary>
    /// An activity. The system's side (PerformCreate, PerformResume and the back key) calls its
    /// lifecycle methods, as Android does.
    /// </summary>
    public class Activity
    {
        public Content.Res.Resources Resources { get; } = new Content.Res.Resources();

        protected virtual void OnCreate(OS.Bundle savedInstanceState)
        {
        }

        protected virtual void OnResume()
        {
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [Runtime.GeneratedEnum] Content.PM.Permission[] grantResults)
        {
        }

        public virtual void OnBackPressed()
        {
        }

        public void PerformCreate(OS.Bundle savedInstanceState) => OnCreate(savedInstanceState);

        public void PerformResume() => OnResume();
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenSize = 0x400
    }

    public enum ScreenOrientation
    {
        Portrait = 1
    }

    public enum Permission
    {
        Denied = -1,
        Granted = 0
    }
}

namespace Android.Content.Res
{
    public class Resources
    {
        /// <summary>
        /// A phone-sized display: 1080 x 2340 pixels at density 2.625 (411 x 891 dp).
        /// </summary>
        public Util.DisplayMetrics DisplayMetrics { get; } = new Util.DisplayMetrics { WidthPixels = 1080, HeightPixels = 2340, Density = 2.625f };
    }
}

namespace Android.Util
{
    public class DisplayMetrics
    {
        public int WidthPixels { get; set; }
        public int HeightPixels { get; set; }
        public float Density { get; set; }
    }
}

namespace Android.OS
{
    public class Bundle
    {
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }
}

namespace Java.Lang
{
    public static class Boolean
    {
        /// <summary>
        /// Java's rule: true only for "true", in any case; anything else, null included, is false.
        /// </summary>
        public static bool ParseBoolean(string s) => string.Equals(s, "true", StringComparison.OrdinalIgnoreCase);
    }
}
