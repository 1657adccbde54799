/*
 * Returns ColorEqual when every value in a multi-binding is an int and the shared helper reports
 * them all the same. Otherwise it returns ColorNormal.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

using EvroLio.Utils;

namespace QLibUI.Utils.Converters
{
    public class MBIntEqualToColorConverter: IMultiValueConverter
    {
        public Color ColorNormal { get; set; }
        public Color ColorEqual { get; set; }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null)
            {
                return ColorNormal;
            }
            var count = values.Length;
            if (count <= 0)
            {
                return ColorNormal;
            }
            var vals = new List<int> { };
            foreach (var single in values)
            {
                if (single is int)
                {
                    var val = (int)single;
                    vals.Add(val);
                }
            }
            // A single non-int value sends the whole result to ColorNormal: for {3, 3, "3"} only
            // two ints are collected against a count of three.
            if (vals.Count != count)
            {
                return ColorNormal;
            }
            // Null and empty arrays are rejected above, so at least one int reaches the helper
            // here.
            if (CollectionHelper.IsAllSame(vals))
            {
                return ColorEqual;
            }
            return ColorNormal;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return targetTypes;
        }
    }
}
