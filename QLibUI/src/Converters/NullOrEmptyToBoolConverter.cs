/*
 * Maps null or empty lists to the Empty flag and everything else to OK, keeping the last
 * enumerable for ConvertBack.
 */
using System;
using System.Collections;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace QLibUI.Utils.Converters
{
    public class NullOrEmptyToBoolConverter: IValueConverter
    {
        public bool OK { get; set; }
        public bool Empty { get; set; }
        private IEnumerable TwoWayResult { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return Empty;
            }

            if (value is IEnumerable)
            {
                // Stored before the count check, so an empty list is remembered too. ConvertBack
                // returns whatever enumerable came last on this instance, or null if none did.
                TwoWayResult = value as IEnumerable;
                if (value == null)
                {
                    return Empty;
                }

                // The non-generic IList covers List<string> and arrays. An empty string is not an
                // IList and yields OK.
                if (value is IList)
                {
                    var items = value as IList;
                    if (items.Count <= 0)
                    {
                        return Empty;
                    }
                }
            }


            return OK;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return TwoWayResult;
        }
    }
}
