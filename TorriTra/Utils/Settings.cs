/*
 * Keeps app-wide values in the CrossSettings key-value store through static properties. Each
 * getter reads its key with a fallback default, and each setter writes at once, so nothing is
 * cached in this class. List values are stored as JSON strings and rebuilt into new lists on every
 * read. ApiUrl moves service URLs onto ApiAddress when one is stored.
 */
using TorriTra.Models;
using TorriTra.Models.MyProfile;
using Newtonsoft.Json;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using System.Collections.Generic;
using System.Linq;

namespace TorriTra.Utils
{
    public class Settings
    {
        /// <summary>
        /// Fallbacks the getters return while a key has never been written. For example, AppVersion
        /// reads as "3.8" until something stores another value.
        /// </summary>
        private static readonly int MessageIdDefault = 0;
        private static readonly string MessageUrlDefault = string.Empty;
        private static readonly string DeviceWidthDefault = "";
        private static readonly string DeviceHeightDefault = "";
        private static readonly string PureDeviceCodeDefault = "";
        private static readonly string DeviceCodeDefault = "";
        private static readonly string AppVersionDefault = "3.8";
        private static readonly List<SectorMinimizedModel> UserSectorListKeyDefault = new List<SectorMinimizedModel>();
        private static readonly bool IsGroupMessageDefault = false;
        private static readonly bool NotificationReceivedValue = false;
        private static readonly string PushTokenValue = string.Empty;
        private static readonly string PushNotificationIdentifierValue = string.Empty;
        private static readonly bool isNotificationValue = false;
        private static readonly bool isKVKKValue = false;
        private static readonly bool IsAppFirstRunValue = false;
        private static readonly List<int> UserCategoryFilterListKeyDefault = new List<int>();
        private static readonly string ApiAddressDefault = string.Empty;


        #region Setting Constants

        /// <summary>
        /// Storage keys. Renaming one leaves any value saved under the old key unreachable, and its
        /// getter falls back to the default.
        /// </summary>
        private const string MessageIdKey = "message_id";
        private const string MessageUrlKey = "message_url";

    
        private const string DeviceWidthKey = "device_width_key";
        private const string DeviceHeightKey = "device_height_key";
        private const string PureDeviceCodeKey = "pure_device_code_key";
        private const string DeviceCodeKey = "device_code_key";
        private const string AppVersionKey = "app_version";
        private const string UserSectorListKey = "user_sector_list_key";
        private const string IsGroupMessageKey = "isGroupMessage";
        private const string NotificationReceivedKey = "NotificationReceived";
        private const string PushTokenKey = "PushTokenkey";

        private const string PushNotificationIdentifierKey = "PushNotificationIdentifier";
        private const string NotificationKey = "isNotification";
        private const string KVKKKey = "isKVKK";
        private const string IsAppFirstRunKey = "isAppFirstRunKey";
        private const string UserCategoryFilterListKey = "user_category_filter_list_key";
        private const string ApiAddressKey = "api_address_key";


        #endregion

        /// <summary>
        /// Every property access goes through CrossSettings.Current, so reads always reflect the
        /// latest write from anywhere in the app.
        /// </summary>
        private static ISettings AppSettings => CrossSettings.Current;

        /// <summary>
        /// Like the other scalar properties below, an unset key yields the matching default field,
        /// and assignment persists immediately through AddOrUpdateValue.
        /// </summary>
        public static int MessageId
        {
            get => AppSettings.GetValueOrDefault(MessageIdKey, MessageIdDefault);
            set => AppSettings.AddOrUpdateValue(MessageIdKey, value);
        }

        public static string MessageUrl
        {
            get => AppSettings.GetValueOrDefault(MessageUrlKey, MessageUrlDefault);
            set => AppSettings.AddOrUpdateValue(MessageUrlKey, value);
        }

        public static string DeviceWidth
        {
            get => AppSettings.GetValueOrDefault(DeviceWidthKey, DeviceWidthDefault);
            set => AppSettings.AddOrUpdateValue(DeviceWidthKey, value);
        }

        public static string DeviceHeight
        {
            get => AppSettings.GetValueOrDefault(DeviceHeightKey, DeviceHeightDefault);
            set => AppSettings.AddOrUpdateValue(DeviceHeightKey, value);
        }

        public static string PureDeviceCode
        {
            get => AppSettings.GetValueOrDefault(PureDeviceCodeKey, PureDeviceCodeDefault);
            set => AppSettings.AddOrUpdateValue(PureDeviceCodeKey, value);
        }

        public static string DeviceCode
        {
            get => AppSettings.GetValueOrDefault(DeviceCodeKey, DeviceCodeDefault);
            set => AppSettings.AddOrUpdateValue(DeviceCodeKey, value);
        }

        public static string AppVersion
        {
            get => AppSettings.GetValueOrDefault(AppVersionKey, AppVersionDefault);
            set => AppSettings.AddOrUpdateValue(AppVersionKey, value);
        }

        /// <summary>
        /// The getter returns a fresh list each time, so adding to it changes nothing stored until
        /// the whole list is assigned back.
        /// </summary>
        public static List<SectorMinimizedModel> UserSectorList
        {
            get
            {
                var userSectorListString = AppSettings.GetValueOrDefault(UserSectorListKey, string.Empty);
                List<SectorMinimizedModel> userSectorList;

                // No stored string, or an empty one, gives an empty list instead of going to the
                // deserializer.
                if (string.IsNullOrEmpty(userSectorListString))
                    userSectorList = new List<SectorMinimizedModel>();
                else
                    userSectorList = JsonConvert.DeserializeObject<List<SectorMinimizedModel>>(userSectorListString);

                // Sorting on every read means callers get SectorCode order whatever order was
                // saved. OrderBy is stable, so equal codes keep their saved order.
                userSectorList = userSectorList.OrderBy(x => x.SectorCode).ToList();
                return userSectorList;
            }
            set
            {
                // The whole list is serialized to one JSON string, so each assignment replaces the
                // stored list entirely.
                var jsonData = JsonConvert.SerializeObject(value);
                AppSettings.AddOrUpdateValue(UserSectorListKey, jsonData);
            }
        }

        public static bool IsGroupMessage
        {
            get => AppSettings.GetValueOrDefault(IsGroupMessageKey, IsGroupMessageDefault);
            set => AppSettings.AddOrUpdateValue(IsGroupMessageKey, value);
        }

        public static bool NotificationReceived
        {
            get => AppSettings.GetValueOrDefault(NotificationReceivedKey, NotificationReceivedValue);
            set => AppSettings.AddOrUpdateValue(NotificationReceivedKey, value);
        }

        public static string PushToken
        {
            get => AppSettings.GetValueOrDefault(PushTokenKey, PushTokenValue);
            set => AppSettings.AddOrUpdateValue(PushTokenKey, value);
        }

        public static string PushNotificationIdentifier
        {
            get => AppSettings.GetValueOrDefault(PushNotificationIdentifierKey, PushNotificationIdentifierValue);
            set => AppSettings.AddOrUpdateValue(PushNotificationIdentifierKey, value);
        }

        public static bool IsNotification
        {
            get => AppSettings.GetValueOrDefault(NotificationKey, isNotificationValue);
            set => AppSettings.AddOrUpdateValue(NotificationKey, value);
        }

        public static bool IsKVKK
        {
            get => AppSettings.GetValueOrDefault(KVKKKey, isKVKKValue);
            set => AppSettings.AddOrUpdateValue(KVKKKey, value);
        }

        public static bool IsAppFirstRun
        {
            get => AppSettings.GetValueOrDefault(IsAppFirstRunKey, IsAppFirstRunValue);
            set => AppSettings.AddOrUpdateValue(IsAppFirstRunKey, value);
        }

        /// <summary>
        /// Works like UserSectorList but without sorting, so the ids come back in the order they
        /// were saved.
        /// </summary>
        public static List<int> UserCategoryFilterList
        {
            get
            {
                var userCategoryFilterListString = AppSettings.GetValueOrDefault(UserCategoryFilterListKey, string.Empty);
                List<int> userCategoryFilterList;

                if (string.IsNullOrEmpty(userCategoryFilterListString))
                    userCategoryFilterList = new List<int>();
                else
                    userCategoryFilterList = JsonConvert.DeserializeObject<List<int>>(userCategoryFilterListString);

                return userCategoryFilterList;
            }
            set
            {

                // Assigning replaces the entire stored id list with the JSON of the new value.
                var jsonData = JsonConvert.SerializeObject(value);
                AppSettings.AddOrUpdateValue(UserCategoryFilterListKey, jsonData);
            }
        }

        /// <summary>
        /// Empty unless set. When set, the services send their requests to this address in place of
        /// the scheme and host written in their URLs.
        /// </summary>
        public static string ApiAddress
        {
            get => AppSettings.GetValueOrDefault(ApiAddressKey, ApiAddressDefault);
            set => AppSettings.AddOrUpdateValue(ApiAddressKey, value);
        }

        /// <summary>
        /// The service URL as written, or its path on ApiAddress when that is set.
        /// </summary>
        public static string ApiUrl(string url)
        {
            // The property is read once, so the check and the concatenation use the same value.
            var apiAddress = ApiAddress;
            // All trailing slashes are trimmed from the address, and the URL's path and query are
            // appended. The URL's scheme, host, port and fragment are dropped. For example, an
            // address "X/" and a URL ending in "/api/Common/GetSytefenMenu" give
            // "X/api/Common/GetSytefenMenu". With an address set, the URL must be absolute or the
            // Uri constructor throws.
            return string.IsNullOrEmpty(apiAddress) ? url : apiAddress.TrimEnd('/') + new System.Uri(url).PathAndQuery;
        }
    }
}
