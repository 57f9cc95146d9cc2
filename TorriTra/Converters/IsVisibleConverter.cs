using System;
using System.Globalization;
using Xamarin.Forms;

namespace TorriTra.Converters
{
    /// <summary>
    /// A text is visible when it is not empty.
    /// </summary>
    public class IsVisibleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !string.IsNullOrWhiteSpace(value as string);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
