using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace QLibUI.Utils.Converters
{
    /// <summary>
    /// True when the number is zero (or null), false otherwise: the opposite of IntToBoolConverter
    /// for counts.
    /// </summary>
    public class IntZeroToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is IConvertible c && value is not string)
            {
                return System.Convert.ToDouble(c, CultureInfo.InvariantCulture) == 0;
            }
            return value == null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
