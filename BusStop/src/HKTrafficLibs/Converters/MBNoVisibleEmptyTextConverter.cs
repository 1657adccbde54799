/*
 * Multi-binding converter that produces a grid's row definitions so a row can be collapsed. It
 * takes the first bool among the bound values. True, or no bool at all, yields a single
 * auto-height row. False yields a single zero-height row, which hides the row's content.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using BusStop.Platforms.Android.Utils;
using Microsoft.Maui.Controls;
using QLibUI.Utils.UIs;

namespace BusStop.HKTrafficLibs.Converters
{
    public class MBNoVisibleEmptyTextConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // A null values array returns an empty string rather than a row collection.
            if (values == null)
                return string.Empty;
            bool? isSelected = null;
            var rows1 = new RowDefinitionCollection()
            {
                new RowDefinition() {  Height=GridLength.Auto},
            };

            // Only the first bool is used; the loop stops at it and ignores later values.
            foreach (var value in values)
            {
                if (value is bool)
                {
                    isSelected = (bool)value;
                    break;
                }
            }
            RowDefinitionCollection outputs = null;

            if (isSelected.HasValue)
            {
                var b1 = isSelected.GetValueOrDefault();
                if (b1)
                {
                    outputs = rows1;
                }
                else
                {
                    // A fresh collection with a zero-height row is built on each false result.
                    outputs = new RowDefinitionCollection()
                    {
                         new RowDefinition() {  Height=0},
                    };
                }

            }
            else
            {
                // Without any bool input the row stays visible at auto height, the same as true.
                outputs = rows1;
            }
            return outputs;
        }

        public object?[]? ConvertBack(object? value, Type[]? targetTypes, object? parameter, CultureInfo? culture)
        {
            return targetTypes as object[];
        }
    }
}
