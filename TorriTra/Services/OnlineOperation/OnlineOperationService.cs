/*
 * Fetches the online-operation menu from the portal and returns its entries. One GET goes to the
 * menu URL after Settings.ApiUrl has had the chance to move it onto a configured ApiAddress. The
 * JSON body is deserialized into a result wrapper, and its Result list is returned.
 */
using TorriTra.Models;
using TorriTra.Utils;
using TorriTra.Models.MyProfile;
using TorriTra.Models.OnlineOperation;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace TorriTra.Services.OnlineOperation
{
    public class OnlineOperationService : IOnlineOperationService
    {
        public async Task<List<OnlineOperationModel>> GetOnlineOperationMenuItems()
        {
            using (var client = new HttpClient())
            {
                var url = Settings.ApiUrl($"https://mobile.portal.example/api/Common/GetSytefenMenu");
                var result = await client.GetAsync(url);
                // The body is read whatever the HTTP status, so an error response goes to the
                // deserializer like any other body.
                var resultStr = result.Content.ReadAsStringAsync().Result;
                var resultModel = JsonConvert.DeserializeObject<OnlineOperationResultModel>(resultStr);

                if (resultModel != null)
                {
                    return resultModel.Result;
                }
            }

            // Reached when the body deserializes to null, so callers must treat null as "no menu"
            // rather than an empty list.
            return null;
        }
    }
}
