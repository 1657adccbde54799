/*
 * Returns IsSame when a string exactly equals CompareValue and NotSame otherwise. Both results
 * default to false unless set.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace QLibUI.Utils.Converters
{
    public class StringEqualToCustomBoolConverter: IValueConverter
    {
        public string CompareValue { get; set; }
        public bool IsSame { get; set; }
        public bool NotSame { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value never matches, even when CompareValue is null, because the type pattern
            // rejects null. The comparison is ordinal and case-sensitive.
            if(value is string compare)
            {
                if(compare == CompareValue)
                {
                    return IsSame;
                }
            }
            return NotSame;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
