/*
 * Parses a string into a double, falling back to Minimum when the value is not a string or does
 * not parse.
 */
using System;
using System.Globalization;

using Microsoft.Maui.Controls;

namespace QLibUI.Utils.Converters
{
    public class StringToDoubleConverter : IValueConverter
    {
        public double Minimum { get; set; }
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string d = value as string;
            if (d != null)
            {
                double result;
                // Parses with the current culture rather than the culture argument. A parsed value
                // below Minimum is returned as is.
                if (double.TryParse(d, out result))
                {
                    return result;
                }
            }

            return Minimum;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
