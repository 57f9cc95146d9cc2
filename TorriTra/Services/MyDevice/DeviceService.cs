/*
 * Registers this device with the backend. CheckDevice is the entry point: it takes the stored
 * device code or a fresh GUID, fetches a public key from the API, joins them as code_key, saves
 * both into Settings, then posts the registration. RegisterDevice reads the device code from
 * Settings, so Settings.DeviceCode has to be written before it runs.
 */
namespace TorriTra.Services.MyDevice
{
    using TorriTra.Models;
    using TorriTra.Utils;
    using Newtonsoft.Json;
    using System;
    using System.Net.Http;
    using System.Text;
    using System.Threading.Tasks;
    using Xamarin.Forms;

    public class DeviceService : IDeviceService
    {
        public string GetDeviceCode()
        {
            // A new GUID is returned on each call until CheckDevice stores one in
            // Settings.PureDeviceCode; after that the stored code is reused.
            if (string.IsNullOrEmpty(Settings.PureDeviceCode))
                return Guid.NewGuid().ToString();
            else
                return Settings.PureDeviceCode;
        }
        public async Task<string> GetPublicKey()
        {
            using var client = new HttpClient();

            var url = Settings.ApiUrl("https://api.tradeportal.example/api/Common/GetPublicKey");

            var httpResponseMessage =  await client.GetAsync(url);

            var result = JsonConvert.DeserializeObject<PublicKeyResultModel>(httpResponseMessage.Content.ReadAsStringAsync().Result);

            if (result != null)
            {
                return result.Result;
            }


            return null;
        }

        public async Task<bool> CheckDevice()
        {
            var deviceCode = GetDeviceCode();
            var publicKey = await GetPublicKey();
            // For example, device code "abc" and key "K" give "abc_K"; a null key gives "abc_".
            var result = deviceCode + "_" + publicKey;
            Settings.DeviceCode = result;
            Settings.PureDeviceCode = deviceCode;
            await RegisterDevice(result);
            // Returns true whatever RegisterDevice reports.
            return true;
        }

        public async Task<bool> RegisterDevice(string deviceCodeAndKey)
        {
            using var client = new HttpClient();

            var url = Settings.ApiUrl("https://api.tradeportal.example/api/Customer/RegisterUser");

            // Os is the platform name upper-cased, so "iOS" becomes "IOS"; ReRegister is always
            // false here.
            var json = JsonConvert.SerializeObject(new RegisterModel()
            {
                AppVersion = Settings.AppVersion,
                DeviceCode = Settings.DeviceCode,
                Os=Device.RuntimePlatform.ToUpperInvariant(),
                ReRegister = false,
                Token = Settings.PushNotificationIdentifier
            });
            var httpContent = new StringContent(json
            , Encoding.UTF8, "application/json");

            var httpResponseMessage =  await client.PostAsync(url, httpContent);


            var result = JsonConvert.DeserializeObject<RegisterResultModel>(
                httpResponseMessage.Content.ReadAsStringAsync().Result);

            if (result == null || result.Result == null)
                return false;

            return result.Result.Success;
        }

    }
}
