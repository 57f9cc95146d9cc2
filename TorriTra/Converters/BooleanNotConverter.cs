using System;
using System.Globalization;
using Xamarin.Forms;

namespace TorriTra.Converters
{
    /// <summary>
    /// Negates a bool; the favourites list hides its filter and search with it.
    /// </summary>
    public class BooleanNotConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool b && b);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
