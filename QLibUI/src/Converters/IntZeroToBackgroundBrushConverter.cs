/*
 * Chooses HighlightBrush for non-negative ints and NormalBrush otherwise, and reads a brush back
 * as a bool.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace QLibUI.Utils.Converters
{
    public class IntZeroToBackgroundBrushConverter: IValueConverter
    {
        public Brush NormalBrush { get; set; }
        public Brush HighlightBrush { get; set; }
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is int)
            {
                var data = (int)value;
                // Zero counts as highlighted: 0 and 7 give HighlightBrush, while -1 or a non-int
                // gives NormalBrush.
                if (data >= 0)
                {
                    return HighlightBrush;
                }
            }
            return NormalBrush;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is Brush brush)
            {
                // Only HighlightBrush reads back as true; every other brush gives false.
                return brush == HighlightBrush ? true : false;
            }
            return false;
        }
    }
}
