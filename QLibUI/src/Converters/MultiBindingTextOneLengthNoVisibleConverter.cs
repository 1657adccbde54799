using System;
using System.Globalization;

using Microsoft.Maui.Controls;

namespace QLibUI.Utils.Converters
{
    /// <summary>
    /// Returns false when a bound bool is false or the last bound string is at most one character
    /// long. With no bool bound, it returns true.
    /// </summary>
    public class MultiBindingTextOneLengthNoVisibleConverter : IMultiValueConverter
    {
        /// <summary>
        /// These fields are reset at the start of each call, so only the values passed in that
        /// call count.
        /// </summary>
        private object ParentIsVisible { get; set; }
        /// <summary>
        /// The starting value of 10 only matters when a call passes no string or null. It lets a
        /// bool-only binding show the element.
        /// </summary>
        private int Length { get; set; } = 10;
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null)
            {
                return true;
            }
            ParentIsVisible = null;
            Length = 10;
            // When several values share a type, the last bool and the last string win.
            foreach (var single in values)
            {
                if (single is bool)
                {
                    bool b = (bool)single;
                    ParentIsVisible = b;
                }

                var txt = single == null ? string.Empty : single as string;
                if (txt != null)
                {
                    // This condition always holds, because a length is never negative.
                    if (txt.Length > -1)
                    {
                        Length = txt.Length;
                    }
                }
            }


            bool result = true;

            switch (ParentIsVisible)
            {
                case bool isVisible:
                    {
                        if (isVisible)
                        {
                            if (Length <= 1)
                            {
                                result = false;
                            }
                            else
                            {
                                result = isVisible;
                            }
                        }
                        else
                        {
                            result = false;
                        }
                    }
                    break;
                default:
                    // If no bool has ever been seen, the element is visible whatever the text
                    // length is.
                    return true;
            }
            return result;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return targetTypes;
        }
    }
}
