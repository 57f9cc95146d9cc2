/*
 * Fetches the currency snapshot with a GET to GetCurrencies and unwraps Result.CurrencyInfoGeneral
 * from the CurrencyResponseModel. It returns null when the body deserializes to null or has no
 * Result. Neither the HTTP status nor the Success flag is checked before the model is returned.
 */
using System;
using TorriTra.Models;
using TorriTra.Utils;
using TorriTra.ResponseModels.Currency;
using Newtonsoft.Json;
using System.Net.Http;
using System.Threading.Tasks;

namespace TorriTra.Services.Currency
{
    public class CurrencyService : ICurrencyService
    {
        public async Task<CurrencyModel> GetCurrencies()
        {
            using (var http = new HttpClient())
            {
                var url = Settings.ApiUrl("https://mobile.exportunion.example/api/Common/GetCurrencies");

                var response = await http.GetAsync(url);

                var content = response.Content.ReadAsStringAsync().Result;

                CurrencyResponseModel currencyResponse = JsonConvert.DeserializeObject<CurrencyResponseModel>(content);
                if (currencyResponse == null)
                {
                    return null;
                }
                return currencyResponse.Result?.CurrencyInfoGeneral;
            }
        }
    }
}
