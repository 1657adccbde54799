/*
 * Returns true for text with at least one non-whitespace character, and false for null, blank or
 * non-string values.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace QLibUI.Utils.Converters
{
    public class TextEmptyToVisibleConverter: IValueConverter
    {
        /// <summary>
        /// Records the last Convert result on this instance, and ConvertBack returns it regardless
        /// of the value passed back.
        /// </summary>
        private bool TwoWayResult { get; set; } = false;
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is string text)
            {
                if (!string.IsNullOrWhiteSpace(text))
                {
                    TwoWayResult = true;
                    return true;
                }
            }
            TwoWayResult = false;
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return TwoWayResult;
        }
    }
}
