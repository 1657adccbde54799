/*
 * Maps a bool binding to one of two configurable colors, and maps a color back to a bool.
 */
using System;
using System.Globalization;

using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace QLibUI.Utils.Converters
{
    public class BoolToColorConverter: IValueConverter
    {
        public Color NormalColor { get; set; }
        public Color TrueColor { get; set; }
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null, non-bool values and false all fall through to NormalColor.
            if (value is bool)
            {
                var data = (bool)value;
                if (data)
                {
                    return TrueColor;
                }
            }
            return NormalColor;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is Color color)
            {
                // Any color other than TrueColor reads back as false, and that includes
                // NormalColor.
                return color == TrueColor ? true : false;
            }
            return false;
        }
    }
}
