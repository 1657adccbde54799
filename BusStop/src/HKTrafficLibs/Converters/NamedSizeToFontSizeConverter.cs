/*
 * Single-value converter that turns an OnIdiom<double> into a device-scaled font size. On Android
 * the size is multiplied by screen density and the system font scale. Phones and watches then
 * clamp the result. Any other input, or any exception during the calculation, gives the default of
 * 14.
 */
using XLibs = BusStop.Platforms.Android.Utils.XLibs;
using System;
using System.Globalization;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using QLibUI.Utils.UIs;

namespace BusStop.HKTrafficLibs.Converters
{
    public class NamedSizeToFontSizeConverter : IValueConverter
    {
        public object? Convert(object? value, Type? targetType, object? parameter, CultureInfo? culture)
        {
            double result = SizeDefault;
            try
            {
                // The OnIdiom cast below selects the value for the current device idiom.
                if (value is OnIdiom<double> idiomSize)
                {
                    var density = AppHelper.Density;
                    double fontSize = 1;
                    var fontScale = 1d;
                    // Font scale is read only on Android; a scale of 0 is treated as 1.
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
                        // Example: 12 × density 3.0 × scale 1.0 = 36, which the phone clamp below
                        // lowers to 26. Off Android, this line is skipped and result stays at 14.
                        result = ((double)idiomSize) * density * fontSize;
                    }
                    if (result < 0 || double.IsNaN(result))
                        result = SizeDefault;
                    // Phones cap at 26, and values of 3 or less become 6; watches cap at 20 with
                    // the same low-end rule.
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
            catch
            {
                // Any exception from the density, font-scale or idiom lookups yields the default
                // size instead of propagating into the binding.
                result = SizeDefault;
                return result;
            }
            return SizeDefault;
        }

        //上邊的反過來
        public object? ConvertBack(object? value, Type? targetType, object? parameter, CultureInfo? culture)
        {
            // Returns the incoming value unchanged.
            return value;
        }

        private double SizeDefault { get; } = 14;
    }
}
