using System;
using System.Globalization;
using Xamarin.Forms;

namespace TorriTra.Converters
{
    /// <summary>
    /// With ConverterParameter isFavorite a bool gives the favourite star, favorite or unfavorite.
    /// With a number as ConverterParameter the bound NotificationId gives greentick when it equals
    /// that number, else untick.
    /// </summary>
    public class ImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (parameter as string == "isFavorite")
                return value is bool isFavorite && isFavorite ? "favorite" : "unfavorite";

            return value != null && value.ToString() == parameter?.ToString() ? "greentick" : "untick";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
