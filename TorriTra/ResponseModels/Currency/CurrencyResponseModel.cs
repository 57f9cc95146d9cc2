/*
 * Currency response envelope. It repeats Url, Code and Message itself instead of extending
 * BaseResultModel, and nests the CurrencyModel under Result.CurrencyInfoGeneral next to Success
 * and Errors.
 */
using TorriTra.Models;
using System.Collections.Generic;

namespace TorriTra.ResponseModels.Currency
{
    public class CurrencyResponseModel
    {
        public string Url { get; set; }
        public int Code { get; set; }
        public string Message { get; set; }
        public CurrencyResult Result { get; set; }
    }

    public class CurrencyResult
    {
        public bool Success { get; set; }
        public List<object> Errors { get; set; }
        public CurrencyModel CurrencyInfoGeneral { get; set; }
    }
}
