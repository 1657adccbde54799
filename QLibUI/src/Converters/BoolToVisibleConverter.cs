using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace QLibUI.Utils.Converters
{
    /// <summary>
    /// A bool passes through as IsVisible; anything that is not true gives false.
    /// </summary>
    public class BoolToVisibleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is true;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is true;
        }
    }
}
