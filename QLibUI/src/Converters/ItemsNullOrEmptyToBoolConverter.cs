/*
 * Returns the Empty flag for null or empty collections and the OK flag otherwise. It remembers the
 * last enumerable so that ConvertBack can hand it back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace QLibUI.Utils.Converters
{
    public class ItemsNullOrEmptyToBoolConverter: IValueConverter
    {
        public bool OK { get; set; }
        public bool Empty { get; set; }
        /// <summary>
        /// Holds the last enumerable passed to Convert on this instance. It is not cleared when a
        /// later value is null or not enumerable.
        /// </summary>
        private IEnumerable ResultBack { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return Empty;
            }

            if (value is IEnumerable)
            {
                ResultBack = value as IEnumerable;
                if (value == null)
                {
                    return Empty;
                }

                // Only collections typed with object elements are counted. An empty List<string>
                // matches neither check, because these generic interfaces are invariant, and so
                // does an empty string. Both fall through to OK.
                if (value is IList<object>)
                {
                    var items = (IList<object>)value;
                    if (items.Count <= 0)
                    {
                        return Empty;
                    }
                }

                if (value is ICollection<object>)
                {
                    var items = (ICollection<object>)value;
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
            return ResultBack;
        }
    }
}
