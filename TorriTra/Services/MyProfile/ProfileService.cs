/*
 * Reads and updates the current user's profile and sector subscriptions over HTTP. Every method
 * first checks Xamarin.Essentials connectivity, and without internet access it returns null or
 * false without sending anything. Callers must therefore treat null or false as possibly meaning
 * offline, not only a server-side failure. Each request names the user by Settings.DeviceCode,
 * which device registration must already have set. Reads post form-encoded fields and writes post
 * a JSON model; each response body is deserialized into a result wrapper whose Result property is
 * returned or checked.
 */
using TorriTra.Models.MyProfile;
using TorriTra.Utils;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace TorriTra.Services.MyProfile
{
    public class ProfileService : IProfileService
    {
        public async Task<List<SectorModel>> GetSectors()
        {
            // Sends a single SearchName form field and returns the wrapper's Result list, or null
            // when the body deserializes to null.
            if (Connectivity.NetworkAccess != NetworkAccess.Internet) return null;

            using var client = new HttpClient();

            var url = Settings.ApiUrl("https://api.tradeportal.example/api/Customer/GetSectors");
            var requestData = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("SearchName", "")
            };
            HttpContent httpContent = new FormUrlEncodedContent(requestData);

            // The response is read synchronously through .Result after the await, and
            // deserialization runs whatever the HTTP status code is.
            var httpResponseMessage = await client.PostAsync(url, httpContent);

            var result = JsonConvert.DeserializeObject<SectorResultModel>(httpResponseMessage.Content.ReadAsStringAsync().Result);

            return result?.Result;
        }

        public async Task<List<SectorModel>> GetUserSectors()
        {
            // Same flow as GetSectors, but the form carries Settings.DeviceCode instead of a
            // search field.
            if (Connectivity.NetworkAccess != NetworkAccess.Internet) return null;

            using var client = new HttpClient();

            var url = Settings.ApiUrl("https://api.tradeportal.example/api/Customer/GetUserSectors");
            var requestData = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("DeviceCode", Settings.DeviceCode)
            };

            HttpContent httpContent = new FormUrlEncodedContent(requestData);

            var httpResponseMessage = await client.PostAsync(url, httpContent);

            var result = JsonConvert.DeserializeObject<SectorResultModel>(httpResponseMessage.Content.ReadAsStringAsync().Result);

            return result?.Result;
        }

        public async Task<bool> SetUserSector(int sectorid)
        {
            // Returns false, not null, when offline, so callers cannot tell offline from a
            // rejected request.
            if (Connectivity.NetworkAccess != NetworkAccess.Internet) return false;

            using var client = new HttpClient();

            var url = Settings.ApiUrl("https://api.tradeportal.example/api/Customer/SetUserSector");

            // Status is true here; RemoveUserSector posts the same model to the same endpoint with
            // Status false, so the flag alone tells the two calls apart.
            var json = JsonConvert.SerializeObject(new SectorRequestModel()
            {
                DeviceCode = Settings.DeviceCode,
                SectorId = sectorid,
                Status = true,
            });
            var httpContent = new StringContent(json
            , Encoding.UTF8, "application/json");

            var httpResponseMessage = await client.PostAsync(url, httpContent);

            if (httpResponseMessage == null) return false;

            var result = JsonConvert.DeserializeObject<SetUserSectorResult>(httpResponseMessage.Content.ReadAsStringAsync().Result);
            // Success means the server's Errors list is empty; a body without Result or Errors
            // throws a NullReferenceException here rather than returning false.
            return result.Result.Errors.Count == 0;
           
        }
        public async Task<bool> RemoveUserSector(int sectorid)
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet) return false;

            using var client = new HttpClient();

            var url = Settings.ApiUrl("https://api.tradeportal.example/api/Customer/SetUserSector");

            // Identical to SetUserSector except that Status is false.
            var json = JsonConvert.SerializeObject(new SectorRequestModel()
            {
                DeviceCode = Settings.DeviceCode,
                SectorId = sectorid,
                Status = false
            });
            var httpContent = new StringContent(json
            , Encoding.UTF8, "application/json");

            var httpResponseMessage = await client.PostAsync(url, httpContent);

            if (httpResponseMessage == null) return false;

            var result = JsonConvert.DeserializeObject<SetUserSectorResult>(httpResponseMessage.Content.ReadAsStringAsync().Result);
            return result.Result.Errors.Count == 0;

        }
        public async Task<CustomerResultModel> UpdateProfileInfo(CustomerInfoModel customer)
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet) return null;

            using var client = new HttpClient();

            var url = Settings.ApiUrl("https://api.tradeportal.example/api/Customer/UpdateProfileInfo");

            // Only these six fields are copied from customer into a new model, so any other value
            // set on it, such as a notification frequency, is not sent.
            var json = JsonConvert.SerializeObject(new CustomerInfoModel()
            {
                DeviceCode = Settings.DeviceCode,
                Email = customer.Email,
                FirstName = customer.FirstName,
                LastName = customer.LastName,
                Phone = customer.Phone,
                CompanyName=customer.CompanyName
            });
            var httpContent = new StringContent(json
            , Encoding.UTF8, "application/json");

            var httpResponseMessage = await client.PostAsync(url, httpContent);

            if (httpResponseMessage == null) return null;

            var result = JsonConvert.DeserializeObject<CustomerInfoResultModel>(httpResponseMessage.Content.ReadAsStringAsync().Result);

            // Returns the wrapper's Result, or null when the body deserializes to null.
            return result?.Result;
        }

        public async Task<CustomerInfoModel> GetProfileInfo()
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet) return null;

            using var client = new HttpClient();

            var url = Settings.ApiUrl("https://api.tradeportal.example/api/Customer/GetProfileInfo");
            var requestData = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("DeviceCode", Settings.DeviceCode)
            };

            HttpContent httpContent = new FormUrlEncodedContent(requestData);

            var httpResponseMessage = await client.PostAsync(url, httpContent);

            var result = JsonConvert.DeserializeObject<CustomerInfoResultModel>(httpResponseMessage.Content.ReadAsStringAsync().Result);
            // Both levels are null-checked, so a missing Result or CustomerInfo yields null rather
            // than an exception.
            return result?.Result?.CustomerInfo;
        }

        public async Task<CustomerResultModel> UpdateNotificationFrequency(int frequencyId)
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet) return null;

            using var client = new HttpClient();

            // Shares the UpdateProfileInfo endpoint but sends a model holding only DeviceCode and
            // PushNotificationFrequencyId.
            var url = Settings.ApiUrl("https://api.tradeportal.example/api/Customer/UpdateProfileInfo");

            var json = JsonConvert.SerializeObject(new CustomerInfoModel()
            {
                DeviceCode = Settings.DeviceCode,
                PushNotificationFrequencyId = frequencyId
            });
            var httpContent = new StringContent(json
            , Encoding.UTF8, "application/json");

            var httpResponseMessage = await client.PostAsync(url, httpContent);

            if (httpResponseMessage == null) return null;

            var result = JsonConvert.DeserializeObject<CustomerInfoResultModel>(httpResponseMessage.Content.ReadAsStringAsync().Result);
            return result?.Result;
        }
    }
}
