/*
 * Declares one asynchronous call returning currency data as a CurrencyModel.
 */
using TorriTra.Models;
using System.Threading.Tasks;

namespace TorriTra.Services.Currency
{
    public interface ICurrencyService
    {
        Task<CurrencyModel> GetCurrencies();
    }
}
