/*
 * Joins the string values of a multi-binding into one text in binding order, skipping nulls and
 * non-string values.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using Microsoft.Maui.Controls;

namespace QLibUI.Utils.Converters
{
    public class MBConcatTextConverter : IMultiValueConverter
    {
        public string CompareText { get; set; }
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // A null values array yields an empty string rather than null.
            if (values == null)
            {
                return string.Empty;
            }
            var text = string.Empty;

            foreach (var single in values)
            {
                // The as cast drops numbers and other objects instead of formatting them, so {"A",
                // 5, "B"} gives "AB".
                var item2 = single as string;
                if(item2 != null)
                {
                    text += string.Empty + item2;
                }
            }

            return text;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return targetTypes;
        }
    }
}
