/*
 * Picks ColorEqual for a positive int and ColorNormal otherwise. Both directions share one private
 * method, which a mode flag of 1 or 2 selects.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace QLibUI.Utils.Converters
{
    public class IntNotZeroToColorConverter: IValueConverter
    {
        public Color ColorNormal { get; set; }
        public Color ColorEqual { get; set; }
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return OneTwoWay(value, 1);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return OneTwoWay(value, 2);
        }

        private object OneTwoWay(object value, int oneOrTwoWay)
        {
            // Mode 1 is Convert. Any other mode takes the reverse path, and here that is only 2
            // from ConvertBack.
            if(oneOrTwoWay == 1)
            {
                if (value == null)
                {
                    return ColorNormal;
                }
                if (value is int)
                {
                    var val = (int)value;
                    // Zero and negative ints get ColorNormal, so 5 gives ColorEqual while 0 and -3
                    // do not.
                    if (val > 0)
                    {
                        return ColorEqual;
                    }
                }
                return ColorNormal;
            }
            else
            {
                if (value == null)
                {
                    return -1;
                }

                if (value is Color color)
                {
                    if (color == ColorEqual)
                    {
                        return 1;
                    }
                }
                return -1;
            }
        }
    }
}
