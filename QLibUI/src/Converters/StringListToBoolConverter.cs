using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace QLibUI.Utils.Converters
{
    /// <summary>
    /// True when the value is a list of strings with at least one item, or a non-blank string.
    /// </summary>
    public class StringListToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value switch
            {
                string s => !string.IsNullOrWhiteSpace(s),
                System.Collections.Generic.IEnumerable<string> list => System.Linq.Enumerable.Any(list),
                _ => false,
            };
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
