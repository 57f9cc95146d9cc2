/*
 * Android launch activity that converts the screen size to dp and stores it on App, starts
 * OneSignal push notifications, initializes the popup and image plugins, and then loads the Forms
 * App. When a notification is tapped, its data is written to Settings and nothing else happens at
 * that point. OnResume then runs ProcessNotification, which reads those settings, clears them, and
 * opens PushDetailView if a URL was stored. When OneSignal reports the device's ids, they are
 * saved to Settings and announced through MessagingCenter.
 */
using System;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.OS;
using Xamarin.Forms;
using Xamarin.Essentials;
using Com.OneSignal;
using Com.OneSignal.Abstractions;
using Rg.Plugins.Popup;
using System.Threading.Tasks;
using Java.Lang;
using TorriTra.Views.Phone;
using TorriTra.Utils;

namespace TorriTra.Droid
{
    [Activity(Label = "SYTEFEN", Icon = "@mipmap/icon", Theme = "@style/MainTheme", MainLauncher = false, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation, ScreenOrientation = ScreenOrientation.Portrait)]
    public class MainActivity : global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Both layouts are set before base.OnCreate, so the base activity already has them
            // when it builds its views.
            TabLayoutResource = Resource.Layout.Tabbar;
            ToolbarResource = Resource.Layout.Toolbar;

            base.OnCreate(savedInstanceState);

            // Essentials and Forms are initialized here, before any plugin setup or
            // LoadApplication runs.
            Xamarin.Essentials.Platform.Init(this, savedInstanceState);
            global::Xamarin.Forms.Forms.Init(this, savedInstanceState);
            #region Global Size

            var pixelWidth = this.Resources.DisplayMetrics.WidthPixels;
            float scale = Resources.DisplayMetrics.Density;
            // Converts pixels to dp and truncates, e.g. 1080 px at density 2.625 gives 1080 /
            // 2.625 = 411.4, stored as 411.
            double dp = pixelWidth / scale;
            int width = (int)dp;
            App.DeviceWidth = width;

            var pixelHeight = this.Resources.DisplayMetrics.HeightPixels;
            dp = pixelHeight / scale;
            // The height goes through the same density and truncation as the width.
            int height = (int)dp;

            App.DeviceHeight = height;

            #endregion

            // While the app is in the foreground, a notification still shows as a system
            // notification, and a tap on it is routed to HandleNotificationOpened.
            OneSignal.Current.StartInit("YOUR_ONESIGNAL_APP_ID")
            .InFocusDisplaying(OSInFocusDisplayOption.Notification)
            .HandleNotificationOpened(HandleNotificationOpened)
            .EndInit();
            OneSignal.Current.IdsAvailable(IdsAvailable);

            Rg.Plugins.Popup.Popup.Init(this, savedInstanceState);

            FFImageLoading.Forms.Platform.CachedImageRenderer.Init(true);

            LoadApplication(new App());

        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            // Passing the result to Essentials lets any permission request it is waiting on
            // finish.
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        /// <summary>
        /// Only Settings is written here; ProcessNotification handles navigation on the next
        /// resume.
        /// </summary>
        async void HandleNotificationOpened(OSNotificationOpenedResult result)
        {
            var payload = result.notification.payload;

            var additionalData = payload.additionalData;
            if (additionalData != null)
            {                
                // A missing Id stores 0; a present one must be numeric, otherwise Convert throws
                // before any other setting is written.
                Settings.MessageId = additionalData.ContainsKey("Id") ? System.Convert.ToInt32(additionalData["Id"].ToString()) : 0;

                if (additionalData.ContainsKey("Url"))
                {
                    Settings.MessageUrl = additionalData["Url"].ToString();
                }

                // The value is reset first, so a missing key gives false; ParseBoolean returns
                // true only for text equal to "true", ignoring case.
                Settings.IsGroupMessage = false;
                if (additionalData.ContainsKey("IsGroupMessage"))
                {
                    Settings.IsGroupMessage = Java.Lang.Boolean.ParseBoolean(additionalData["IsGroupMessage"].ToString());
                }

                // This flag is set last and is what marks work as pending for ProcessNotification.
                Settings.NotificationReceived = true;
            }
        }

        void IdsAvailable(string userID, string pushToken)
        {
            Settings.PushToken = pushToken;
            Settings.PushNotificationIdentifier = userID;

            // Subscribers get the message on the UI thread, with the string
            // "NotificationRegistered" as sender, "registrationId" as message and userID as
            // argument.
            Device.BeginInvokeOnMainThread(() =>
            {
                MessagingCenter.Send("NotificationRegistered", "registrationId", userID);
            });                        
        }

        protected async override void OnResume()
        {
            base.OnResume();

            await ProcessNotification();
        }

        /// <summary>
        /// The stored values are copied into locals and the settings are cleared before navigating,
        /// so a later resume does not act on the same notification again.
        /// </summary>
        async Task ProcessNotification()
        {
            if (Settings.NotificationReceived)
            {
                var id = Settings.MessageId;
                var isGroup = Settings.IsGroupMessage;
                var url = Settings.MessageUrl;

                Settings.MessageId = 0;
                Settings.MessageUrl = string.Empty;
                Settings.IsGroupMessage = false;
                Settings.NotificationReceived = false;
                Settings.IsNotification = true;

                // A blank or missing URL leaves the current page in place, although the settings
                // are still cleared.
                if (!string.IsNullOrWhiteSpace(url))
                {                    
                    // The new NavigationPage replaces the whole main page, so the previous
                    // navigation stack is dropped.
                    Xamarin.Forms.Application.Current.MainPage = new NavigationPage(new PushDetailView(url));
                }
            }
        }
    }
}
