/*
 * Fetches announcement pages and updates favorite and read state by posting JSON to the messaging
 * API and deserializing the replies with Json.NET. The three list methods share one instance
 * field, count, as the next page index. Each call sends the current value and then increments it,
 * so repeated calls walk forward 25 items at a time. A reset flag sets the index back to 0 first.
 * Because the counter is shared, switching from one list method to another without a reset
 * continues from the other method's page. Each call creates and disposes its own HttpClient.
 */
using TorriTra.Models;
using TorriTra.Models.Announcements;
using TorriTra.ResponseModels.Currency;
using TorriTra.Utils;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace TorriTra.Services.Announcement
{
    public class AnnouncementService : IAnnouncementService
    {
        /// <summary>
        /// Next page index shared by all three list methods; it starts at 0 and is incremented
        /// after each request body is built.
        /// </summary>
        int count = 0;
        /// <summary>
        /// When isFilter is true, paging restarts, so this call sends PageIndex 0 and the following
        /// calls send 1, 2 and so on. Null NotificationCategoryIds and isSpesific are serialized as
        /// JSON nulls.
        /// </summary>
        public async Task<List<AnnouncementModel>> GetAnnouncements(bool isFavoritesOnly, bool isFilter = false, List<int> NotificationCategoryIds = null, bool? isSpesific = null)
        {
            using (var http = new HttpClient())
            {
                if (isFilter)
                {
                    count = 0;
                }

                string url = Settings.ApiUrl("https://mobile.exportunion.example/api/Message/GetMessages");

                AnnouncementRequestModel body = new AnnouncementRequestModel();

                body.DeviceCode = Settings.DeviceCode;
                body.EventGroupMessage = false;
                // PageIndex takes count before the increment below, so the first call after a
                // reset asks for page 0.
                body.PageIndex = count;
                body.PageSize = 25;
                body.NotificationCategoryIds = NotificationCategoryIds;
                body.FavoritesOnly = isFavoritesOnly;
                body.IsSpecificOption = isSpesific;
                count++;
                var json = JsonConvert.SerializeObject(body);
                var data = new StringContent(json, Encoding.UTF8, "application/json");

                var response = await http.PostAsync(url, data);

                // The status code is not inspected, so whatever body comes back is read
                // synchronously through .Result and deserialized.
                var resContent = response.Content.ReadAsStringAsync().Result;

                var announcements = JsonConvert.DeserializeObject<AnnouncementResultModel>(resContent);

                // The null-conditional access yields null instead of throwing when the body
                // deserializes to null, such as an empty body, so callers must handle a null list.
                var list = announcements?.Result;
                return list;
            }
        }

        /// <summary>
        /// Searches by name with category id 9 as the only category and IsSpecificOption set to
        /// true, while FavoritesOnly stays null. When isTextChanged is true, paging restarts at
        /// page 0 so a new search text starts from the first page.
        /// </summary>
        public async Task<List<AnnouncementModel>> GetEducationAnnouncements(string searchName, bool isTextChanged = false)
        {
            if (isTextChanged == true)
            {
                count = 0;
            }

            using (var http = new HttpClient())
            {
                string url = Settings.ApiUrl("https://mobile.exportunion.example/api/Message/GetMessages");

                AnnouncementRequestModel body = new AnnouncementRequestModel();

                body.DeviceCode = Settings.DeviceCode;
                body.EventGroupMessage = false;
                body.PageIndex = count;
                body.PageSize = 25;
                body.SearchName = searchName;
                body.NotificationCategoryIds = new List<int>() { 9 };
                body.IsSpecificOption = true;
                count++;
                var json = JsonConvert.SerializeObject(body);
                var data = new StringContent(json, Encoding.UTF8, "application/json");

                var response = await http.PostAsync(url, data);

                var resContent = response.Content.ReadAsStringAsync().Result;

                var announcements = JsonConvert.DeserializeObject<AnnouncementResultModel>(resContent);

                var list = announcements?.Result;
                return list;
            }
        }

        /// <summary>
        /// Sends SearchName with no category filter; when isSearching is true, paging restarts at
        /// page 0.
        /// </summary>
        public async Task<List<AnnouncementModel>> GetAnnouncements(bool isFavoritesOnly, string searchName, bool isSearching = false)
        {
            if (isSearching == true)
            {
                count = 0;
            }

            using (var http = new HttpClient())
            {
                string url = Settings.ApiUrl("https://mobile.exportunion.example/api/Message/GetMessages");

                AnnouncementRequestModel body = new AnnouncementRequestModel();

                body.DeviceCode = Settings.DeviceCode;
                body.EventGroupMessage = false;
                body.PageIndex = count;
                body.PageSize = 25;
                body.SearchName = searchName;
                count++;
                var json = JsonConvert.SerializeObject(body);
                var data = new StringContent(json, Encoding.UTF8, "application/json");

                var response = await http.PostAsync(url, data);

                var resContent = response.Content.ReadAsStringAsync().Result;

                var announcements = JsonConvert.DeserializeObject<AnnouncementResultModel>(resContent);

                var list = announcements?.Result;
                return list;
            }
        }

        /// <summary>
        /// Status is the negation of isFavorite, so isFavorite describes the current state and the
        /// request flips it: passing true asks the server to unfavorite. The method returns false
        /// when the body or its Result is missing, and otherwise returns the server's Success flag.
        /// </summary>
        public async Task<bool> SetFavorite(int messageId, bool isFavorite)
        {
            using (var http = new HttpClient())
            {
                string url = Settings.ApiUrl("https://mobile.exportunion.example/api/Message/SetFavoriteMessage");

                var body = new AnnouncementFavoriteModel()
                {
                    DeviceCode = Settings.DeviceCode,
                    MessageId = messageId,
                    Status = !isFavorite
                };

                var json = JsonConvert.SerializeObject(body);
                var data = new StringContent(json, Encoding.UTF8, "application/json");

                var resp = await http.PostAsync(url, data);

                var resContent = resp.Content.ReadAsStringAsync().Result;
                var result = JsonConvert.DeserializeObject<AnnouncementFavoriteResultModel>(resContent);

                if (result == null || result.Result == null)
                {
                    return false;
                }

                return result.Result.Success;
            }
        }

        /// <summary>
        /// Success here means only that the response deserialized and carries a non-blank Message;
        /// Code is ignored.
        /// </summary>
        public async Task<bool> SetAnnouncementRead(int messageId)
        {
            using (var http = new HttpClient())
            {
                string url = Settings.ApiUrl("https://mobile.exportunion.example/api/Message/MessageReadNotification");

                var body = new AnnouncementSetReadRequestModel()
                {
                    DeviceCode = Settings.DeviceCode,
                    MessageId = messageId
                };
                var json = JsonConvert.SerializeObject(body);
                var data = new StringContent(json, Encoding.UTF8, "application/json");

                var resp = await http.PostAsync(url, data);

                var resContent = resp.Content.ReadAsStringAsync().Result;
                var result = JsonConvert.DeserializeObject<BaseResultModel>(resContent);

                if (result == null || string.IsNullOrWhiteSpace(result.Message))
                {
                    return false;
                }

                return true;
            }
        }
    }
}
