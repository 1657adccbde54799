using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace QLibUI.Utils.Converters
{
    /// <summary>
    /// Chi when the current UI culture is Chinese, Eng otherwise; the bound value is not used.
    /// </summary>
    public class CultureToDoubleConverter : IValueConverter
    {
        public double Chi { get; set; }
        public double Eng { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "zh" ? Chi : Eng;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
