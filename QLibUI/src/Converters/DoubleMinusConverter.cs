/*
 * A value converter that subtracts a settable Minus from a bound number in Convert and adds it
 * back in ConvertBack.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace QLibUI.Utils.Converters
{
    /// <summary>
    /// The number less Minus, never below 0 (for example a width less a margin); non-numbers give 0.
    /// </summary>
    public class DoubleMinusConverter : IValueConverter
    {
        public double Minus { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Strings are IConvertible too, but they are excluded here, so text such as "12" gives
            // 0 instead of being parsed.
            if (value is IConvertible c && value is not string)
            {
                // Example with Minus 20: 100 gives 80, while 15 gives 0 because of the clamp.
                return Math.Max(0d, System.Convert.ToDouble(c, CultureInfo.InvariantCulture) - Minus);
            }
            return 0d;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is IConvertible c && value is not string ? System.Convert.ToDouble(c, CultureInfo.InvariantCulture) + Minus : 0d;
        }
    }
}
