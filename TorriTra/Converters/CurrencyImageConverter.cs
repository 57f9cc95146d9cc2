using System;
using System.Globalization;
using Xamarin.Forms;

namespace TorriTra.Converters
{
    /// <summary>
    /// A rate's direction flag gives its arrow: up when the rate rose, else down.
    /// </summary>
    public class CurrencyImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool isRising && isRising ? "arrowUp" : "arrowDown";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
