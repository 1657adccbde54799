/*
 * Returns Same when a string equals SameText exactly and NotSame otherwise. With the defaults,
 * that is false for a match and true for anything else.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace QLibUI.Utils.Converters
{
    public class SameTextNotVisableConverter: IValueConverter
    {

        public bool Same { get; set; }
        public bool NotSame { get; set; } = true;
        public string SameText { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if(value is string text)
            {
                // Blank text never matches, even when SameText is blank too.
                if(!string.IsNullOrWhiteSpace(text)
                    && text == SameText)
                {
                    return Same;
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
