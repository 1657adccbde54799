/*
 * Picks BrushNull for a null value and BrushNotNull for anything else, and ConvertBack reports
 * whether a brush is BrushNotNull.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace QLibUI.Utils.Converters
{
    public class NullToBackgroundBrushConverter: IValueConverter
    {
        public Brush BrushNull { get; set; }
        public Brush BrushNotNull { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any non-null object counts, so an empty string or 0 still gets BrushNotNull.
            if (value == null)
            {
                return BrushNull;
            }
            return BrushNotNull;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is Brush brush)
            {
                // A null or non-brush value reads back as false.
                return brush == BrushNotNull ? true : false;
            }
            return false;
        }
    }
}
