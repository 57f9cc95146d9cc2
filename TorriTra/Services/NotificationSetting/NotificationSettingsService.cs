/*
 * Reads and changes which notification groups and categories a device receives, through a remote
 * notification API. Each public method first checks for internet access and returns null or false
 * when offline. Otherwise it opens a fresh HttpClient and posts the device code, plus any changes,
 * to an endpoint passed through Settings.ApiUrl, then parses the JSON reply with Newtonsoft.Json.
 * The two read methods return the list wrapped in a NotificationGroupModelResult. The four update
 * methods return the Success flag of a NotificationSuccesResultModel, falling back to false when
 * that flag is absent.
 */
using TorriTra.Models.NotificationSettings;
using TorriTra.Utils;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace TorriTra.Services.NotificationSetting
{
    public class NotificationSettingsService : INotificationSettingsService
    {
        /// <summary>
        /// Posts the device code as form fields. It returns null both when offline and when the
        /// reply yields no list, so callers cannot tell those cases apart from the return value.
        /// </summary>
        public async Task<List<NotificationGroupModel>> GetNotificationGroups()
        {
            // Only the current network state is checked here; exceptions thrown later by PostAsync
            // or by deserialization reach the caller.
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                return null;

            // The client lives only for this request and is disposed when the using block ends.
            using (var client = new HttpClient())
            {
                var url = Settings.ApiUrl("https://api.notifications.example/api/Notification/GetAllNotificationGroups");
                var content = new FormUrlEncodedContent(new[]
                {
                    new KeyValuePair<string, string>("DeviceCode", Settings.DeviceCode),
                });

                var response = await client.PostAsync(url, content);
                // The HTTP status code is not examined: whatever body arrives is parsed, and the
                // null-conditional gives null when the body deserializes to null.
                var output = JsonConvert.DeserializeObject<NotificationGroupModelResult>(response.Content.ReadAsStringAsync().Result)?.Result;
                if (output == null)
                    return null;

                return output;
            }
        }

        /// <summary>
        /// Categories are parsed with the same wrapper type as groups, so each category arrives as
        /// a NotificationGroupModel.
        /// </summary>
        public async Task<List<NotificationGroupModel>> GetNotificationCategories()
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                return null;

            using (var client = new HttpClient())
            {
                var url = Settings.ApiUrl("https://api.notifications.example/api/Notification/GetAllNotificationCategories");
                var content = new FormUrlEncodedContent(new[]
                {
                    new KeyValuePair<string, string>("DeviceCode", Settings.DeviceCode),
                });

                var response = await client.PostAsync(url, content);
                var output = JsonConvert.DeserializeObject<NotificationGroupModelResult>(response.Content.ReadAsStringAsync().Result)?.Result;
                if (output == null)
                    return null;

                return output;
            }
        }

        /// <summary>
        /// Sends one category change as form fields and reports the server's Success flag.
        /// </summary>
        public async Task<bool> UpdateNotificationCategory(UpdateCategoryModel model)
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                return false;

            using (var client = new HttpClient())
            {
                var url = Settings.ApiUrl("https://api.notifications.example/api/Notification/UpdateNotificationCategory");
                // Status is sent as the negation of model.Status, written by bool.ToString. For
                // example, model.Status true posts Status=False.
                var content = new FormUrlEncodedContent(new[]
                {
                    new KeyValuePair<string, string>("DeviceCode", Settings.DeviceCode),
                    new KeyValuePair<string, string>("Status", (!model.Status).ToString()),
                    new KeyValuePair<string, string>("NotificationCategoryId", model.NotificationCategoryId.ToString()),
                });

                var response = await client.PostAsync(url, content);
                var output = JsonConvert.DeserializeObject<NotificationSuccesResultModel>(response.Content.ReadAsStringAsync().Result);
                // A body that parses to null, or a reply without its Result wrapper, counts as
                // failure rather than throwing.
                if (output == null || output.Result == null)
                    return false;

                return output.Result.Success;
            }
        }

        /// <summary>
        /// Takes the same UpdateCategoryModel as the category update. Its NotificationCategoryId
        /// value is posted under the NotificationGroupId key, and Status is inverted in the same
        /// way.
        /// </summary>
        public async Task<bool> UpdateNotificationGroup(UpdateCategoryModel model)
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                return false;

            using (var client = new HttpClient())
            {
                var url = Settings.ApiUrl("https://api.notifications.example/api/Notification/UpdateNotificationGroup");
                var content = new FormUrlEncodedContent(new[]
                {
                    new KeyValuePair<string, string>("DeviceCode", Settings.DeviceCode),
                    new KeyValuePair<string, string>("Status", (!model.Status).ToString()),
                    new KeyValuePair<string, string>("NotificationGroupId", model.NotificationCategoryId.ToString()),
                });

                var response = await client.PostAsync(url, content);
                var output = JsonConvert.DeserializeObject<NotificationSuccesResultModel>(response.Content.ReadAsStringAsync().Result);
                if (output == null || output.Result == null)
                    return false;

                return output.Result.Success;
            }
        }

        /// <summary>
        /// Unlike the single-item updates, this sends a JSON body and does not invert the flag.
        /// Passing true serializes Status as true, together with the device code.
        /// </summary>
        public async Task<bool> UpdateAllNotificationCategories(bool status)
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                return false;

            using (var client = new HttpClient())
            {
                var url = Settings.ApiUrl("https://api.notifications.example/api/Notification/UpdateAllNotificationCategories");

                var model = new UpdateCategoryModel()
                {
                    DeviceCode = Settings.DeviceCode,
                    Status = status
                };

                // The body is UTF-8 JSON with an application/json content type, whereas the
                // single-item updates send form-encoded fields.
                var content = new StringContent(JsonConvert.SerializeObject(model), System.Text.Encoding.UTF8, "application/json");
                var response = await client.PostAsync(url, content);
                var output = JsonConvert.DeserializeObject<NotificationSuccesResultModel>(response.Content.ReadAsStringAsync().Result);
                if (output == null || output.Result == null)
                    return false;

                return output.Result.Success;
            }
        }

        /// <summary>
        /// Builds the same payload as UpdateAllNotificationCategories and differs only in the
        /// endpoint it posts to.
        /// </summary>
        public async Task<bool> UpdateAllNotificationGroups(bool status)
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                return false;

            using (var client = new HttpClient())
            {
                var url = Settings.ApiUrl("https://api.notifications.example/api/Notification/UpdateAllNotificationGroups");

                var model = new UpdateCategoryModel()
                {
                    DeviceCode = Settings.DeviceCode,
                    Status = status
                };

                var content = new StringContent(JsonConvert.SerializeObject(model), System.Text.Encoding.UTF8, "application/json");
                var response = await client.PostAsync(url, content);
                // The reply is handled like the other updates: Success is returned only when both
                // the parsed body and its Result exist.
                var output = JsonConvert.DeserializeObject<NotificationSuccesResultModel>(response.Content.ReadAsStringAsync().Result);
                if (output == null || output.Result == null)
                    return false;

                return output.Result.Success;
            }
        }
    }
}
