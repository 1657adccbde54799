/*
 * Decides whether every bound value is true, for a multi-binding that should be on only when all
 * of its inputs are on. Convert checks each value in turn and stops at the first value that is not
 * a bool or is false. ConvertBack can push true back to every source, but only when the value is
 * true.
 */
using System;
using System.Linq;
using Microsoft.Maui.Controls;

namespace QLibUI.Utils.Converters;

/// <summary>
/// A target type passes when it can hold a bool, as bool or object does. Example: a string target
/// gets false without any value being looked at.
/// </summary>
public class AllTrueMultiConverter : IMultiValueConverter
{
    public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        if (values == null || !targetType.IsAssignableFrom(typeof(bool)))
        {
            return false;
        }
        // An empty values array skips the loop and yields true. Null, UnsetValue or any other
        // non-bool value counts as a failure.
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
            if (!vl)
            {
                return false;
            }
        }
        return true;
    }
    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
    {
        // Every target type must accept a bool. A false value, a non-bool value or an unsuitable
        // target all fall through to null.
        if (value is bool && !targetTypes.Any(t => !t.IsAssignableFrom(typeof(bool))))
        {
            bool vl = (bool)value;
            if (vl)
            {
                return targetTypes.Select(t => (object)true).ToArray();
            }
        }
        return null;
    }
}
