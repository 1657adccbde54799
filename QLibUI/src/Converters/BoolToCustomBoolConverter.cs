using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace QLibUI.Utils.Converters
{
    /// <summary>
    /// True gives OK, anything else NotOK (App's AITimeToEnabledConv: OK=False, NotOK=True, so a
    /// running timer disables the control). ConvertBack maps OK back to true.
    /// </summary>
    public class BoolToCustomBoolConverter : IValueConverter
    {
        public bool OK { get; set; } = true;
        public bool NotOK { get; set; } = false;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is true ? OK : NotOK;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool b && b == OK;
        }
    }
}
