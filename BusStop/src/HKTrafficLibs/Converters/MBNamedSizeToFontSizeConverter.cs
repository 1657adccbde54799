/*
 * Multi-binding converter that turns a named font size into a device-scaled point size. It uses
 * the first OnIdiom<double> among the bound values and ignores the rest. If there is no such
 * value, or the values array is null, it returns the default of 14.
 */
using XLibs = BusStop.Platforms.Android.Utils.XLibs;
using System;
using System.Globalization;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using QLibUI.Utils.UIs;

namespace BusStop.HKTrafficLibs.Converters
{
    public class MBNamedSizeToFontSizeConverter : IMultiValueConverter
    {
        public object? Convert(object[] values, Type? targetType, object? parameter, CultureInfo? culture)
        {
            if (values == null)
                return SizeDefault;
            double result = SizeDefault;
            foreach (var value in values)
            {
                // Only the first OnIdiom<double> found is used, because the method returns inside
                // this branch.
                if (value is OnIdiom<double> idiomSize)
                {
                    var density = AppHelper.Density;

                    double fontSize = 1;
                    var fontScale = 1d;
                    // The system font scale is queried only on Android; elsewhere it stays 1, and
                    // a reported scale of 0 is treated as 1.
                    if (AppHelper.Platforms.Android)
                    {
                        fontScale = XLibs.Kits.FontScale();
                    }
                    if (fontScale != 0)
                    {
                        fontSize = fontScale;
                    }
                    if (AppHelper.Platforms.Android)
                    {
                        if (fontScale != 0)
                        {
                            fontSize = fontScale;
                        }
                        // Casting OnIdiom<double> picks the value for the current idiom. Example:
                        // 14 × density 2.0 × scale 1.0 gives 28. On non-Android platforms this
                        // line is not reached, so result keeps the default of 14.
                        result = ((double)idiomSize) * density * fontSize;
                    }
                    // A negative or NaN product, for example from a NaN density, falls back to 14.
                    if (result < 0 || double.IsNaN(result))
                        result = SizeDefault;
                    // Phones clamp values of 26 or more to 26 and raise values of 3 or less to 6.
                    // Values strictly between 3 and 6 pass through unchanged. Tablets and desktops
                    // are not clamped.
                    if (DeviceInfo.Idiom == DeviceIdiom.Phone)
                    {
                        if (result >= 26)
                        {
                            result = 26;
                        }
                        if (result <= 3)
                        {
                            result = 6;
                        }
                    }
                    // Watches use a lower ceiling of 20 with the same low-end rule.
                    if (DeviceInfo.Idiom == DeviceIdiom.Watch)
                    {
                        if (result >= 20)
                        {
                            result = 20;
                        }
                        if (result <= 3)
                        {
                            result = 6;
                        }
                    }
                    return result;
                }
            }
            return SizeDefault;
        }

        //上邊的反過來
        public object?[]? ConvertBack(object? value, Type[]? targetTypes, object? parameter, CultureInfo? culture)
        {
            return targetTypes as object[];
        }

        /// <summary>
        /// Fallback size of 14 returned whenever no usable value is computed.
        /// </summary>
        private double SizeDefault { get; } = 14;

    }

}
