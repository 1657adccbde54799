/*
 * Chooses the Empty color for null or empty lists and NotEmpty for everything else, including
 * empty non-list enumerables such as an empty string.
 */
using System;
using System.Collections;
using System.Globalization;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace QLibUI.Utils.Converters
{
    public class NullOrEmptyToColorConverter: IValueConverter
    {
        public Color NotEmpty { get; set; }
        public Color Empty { get; set; }
        private IEnumerable ResultBack { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return Empty;
            }

            if (value is IEnumerable)
            {
                if (value == null)
                {
                    return Empty;
                }

                if (value is IList)
                {
                    var items = value as IList;
                    if (items.Count <= 0)
                    {
                        return Empty;
                    }
                }

                // Set only after the empty check passes, so ConvertBack returns the last non-empty
                // enumerable this instance saw, or null before any. Empty lists leave the old
                // value in place.
                ResultBack = value as IEnumerable;
            }

            return NotEmpty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ResultBack;
        }
    }
}
