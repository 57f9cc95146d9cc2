// Stand-in for the push SDK (Com.OneSignal) and its service. This install's user id and push token
// are made once and kept in the local application-data folder; the service's side delivers a
// notification that the user opened, with its additional data, through OpenNotification.
using System;
using System.Collections.Generic;
using System.IO;
using Com.OneSignal.Abstractions;

namespace Com.OneSignal
{
    public class OneSignal
    {
        public static OneSignal Current { get; } = new OneSignal();

        NotificationOpened _notificationOpened;

        public Builder StartInit(string appId) => new Builder(this);

        /// <summary>
        /// Answers with this install's ids, made on the first call and read back after that.
        /// </summary>
        public void IdsAvailable(IdsAvailableCallback callback)
        {
            var path = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create),
                "Com.OneSignal", "ids");
            if (!File.Exists(path))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllLines(path, new[] { Guid.NewGuid().ToString(), Guid.NewGuid().ToString("N") + Guid.NewGuid().ToString("N") });
            }
            var ids = File.ReadAllLines(path);
            callback(ids[0], ids[1]);
        }

        /// <summary>
        /// The service's side: the user opened a notification carrying this data.
        /// </summary>
        public void OpenNotification(Dictionary<string, object> additionalData)
        {
            var result = new OSNotificationOpenedResult
            {
                notification = new OSNotification { payload = new OSNotificationPayload { additionalData = additionalData } }
            };
            _notificationOpened?.Invoke(result);
        }

        public class Builder
        {
            readonly OneSignal _oneSignal;
            NotificationOpened _notificationOpened;

            internal Builder(OneSignal oneSignal) => _oneSignal = oneSignal;

            public Builder InFocusDisplaying(OSInFocusDisplayOption display) => this;

            public Builder HandleNotificationOpened(NotificationOpened handler)
            {
                _notificationOpened = handler;
                return this;
            }

            public void EndInit() => _oneSignal._notificationOpened = _notificationOpened;
        }
    }
}

namespace Com.OneSignal.Abstractions
{
    public enum OSInFocusDisplayOption
    {
        None,
        InAppAlert,
        Notification
    }

    public delegate void IdsAvailableCallback(string playerID, string pushToken);

    public delegate void NotificationOpened(OSNotificationOpenedResult result);

    public class OSNotificationOpenedResult
    {
        public OSNotification notification { get; set; }
    }

    public class OSNotification
    {
        public OSNotificationPayload payload { get; set; }
    }

    public class OSNotificationPayload
    {
        public Dictionary<string, object> additionalData { get; set; }
    }
}
