/*
 * Currency snapshot that arrives inside CurrencyResult.CurrencyInfoGeneral. It is grouped into
 * Eur, Usd, Gld and XU100 blocks, each with a code, a purchase rate, a sales rate and a bool
 * Direction flag for the sales rate. Cross-rate fields, Daily, Monthly, Annual and a background
 * image value sit alongside these blocks. All rates arrive as strings, and the currency service
 * passes them on without numeric parsing.
 */
namespace TorriTra.Models
{
    public class CurrencyModel
    {
        public string CurrencyCodeEur { get; set; }
        public string PurchaseRateEur { get; set; }
        public string SalesRateEur { get; set; }
        public bool SalesRateEurDirection { get; set; }
        public string CrossRate { get; set; }
        public string CrossRateDifferences { get; set; }
        public string CrossRateDifferencesIcon { get; set; }
        public bool CrossRateDirection { get; set; }

        public string CurrencyCodeUsd { get; set; }
        public string PurchaseRateUsd { get; set; }
        public bool SalesRateUsdDirection { get; set; }
        public string SalesRateUsd { get; set; }

        public string CurrencyCodeGld { get; set; }
        public string PurchaseRateGld { get; set; }
        public string SalesRateGld { get; set; }
        public bool SalesRateGldDirection { get; set; }

        public string CurrencyCodeXU100 { get; set; }
        public string PurchaseRateXU100 { get; set; }
        public string SalesRateXU100 { get; set; }
        public bool SalesRateXU100Direction { get; set; }

        public string Daily { get; set; }
        public string Monthly { get; set; }
        public string Annual { get; set; }
        public string DefaultMobileAppBackgroundImage { get; set; }

    }
}
