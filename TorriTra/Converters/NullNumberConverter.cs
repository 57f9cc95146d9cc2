/*
 * Passes non-blank strings through unchanged.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace TorriTra.Converters
{
    /// <summary>
    /// A missing rate is shown as a dash.
    /// </summary>
    public class NullNumberConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // For values that are not strings, "as string" gives null, so they also become a dash.
            return string.IsNullOrWhiteSpace(value as string) ? "-" : value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
