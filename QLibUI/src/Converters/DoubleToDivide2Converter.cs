/*
 * Halves numbers on their way to the view and doubles them on the way back, converting with the
 * invariant culture.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace QLibUI.Utils.Converters
{
    /// <summary>
    /// Half of a number (for example a width); non-numbers give 0.
    /// </summary>
    public class DoubleToDivide2Converter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Strings are excluded even though they are IConvertible, so "10" gives 0 rather than
            // 5, while the int 10 gives 5.0. Null is not IConvertible and gives 0.
            return value is IConvertible c && value is not string ? System.Convert.ToDouble(c, CultureInfo.InvariantCulture) / 2 : 0d;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is IConvertible c && value is not string ? System.Convert.ToDouble(c, CultureInfo.InvariantCulture) * 2 : 0d;
        }
    }
}
