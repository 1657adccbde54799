/*
 * Checks that all bound values equal one chosen bool, Param, with Param defaulting to true.
 * Convert stops at the first value that is not a bool or differs from Param. With Param set to
 * false, this returns true only when every input is false. ConvertBack sends Param back to every
 * source, and only when the value given to it is true.
 */
using System;
using System.Linq;
using Microsoft.Maui.Controls;

namespace QLibUI.Utils.Converters;

public class AnyBoolMultiConverter : IMultiValueConverter
{
    /// <summary>
    /// The bool that every value must match. Set it in XAML to switch between "all true" and "all
    /// false".
    /// </summary>
    public bool Param { get; set; } = true;
    public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        if (values == null || !targetType.IsAssignableFrom(typeof(bool)))
        {
            return false;
        }
        // Empty values give true. Example with Param false: inputs {false, false} give true, and
        // {false, true} stops at the second value and gives false.
        foreach (object value in values)
        {
            bool vl;
            if (value is bool)
            {
                vl = (bool)value;
            }
            else
            {
                return false;
            }
            if (vl != Param)
            {
                return false;
            }
        }
        return true;
    }
    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
    {
        if (value is bool && !targetTypes.Any(t => !t.IsAssignableFrom(typeof(bool))))
        {
            bool vl = (bool)value;
            // A false value gives null rather than the opposite of Param. So only the matching
            // state can be written back to the sources.
            if (vl)
            {
                if (Param)
                {
                    return targetTypes.Select(t => (object)true).ToArray();
                }
                else
                {
                    return targetTypes.Select(t => (object)false).ToArray();
                }
            }
        }
        return null;
    }
}
