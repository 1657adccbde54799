using System;
using System.Globalization;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using HKTrafficFaceLibs.FaceLibs;
using EvroLio.Utils;
using IxraTec.ForAllLibs.AllSearchForAllLibs;

#if ANDROID
using BusStop.Platforms.Android.Utils;
#endif

namespace BusStop.HKTrafficLibs.Converters
{
    public class StringToSearchTypeColorConverter : IValueConverter
    {
        public Color NormalColor { get; set; }

        public Color Route { get; set; }

        public Color Stop { get; set; }

        public Color NearbyStation { get; set; }

        public object? Convert(object? value, Type? targetType, object? parameter, CultureInfo? culture)
        {
            if (value is string sval)
            {
                var type1 = SSearchAllStatic.ToTypeResult(sval, Rt.Ins.Res);
                switch (type1)
                {
                    case SearchResultType.Route:
                        return this.Route;
                    case SearchResultType.Stop:
                        return this.Stop;
                    case SearchResultType.NearbyStation:
                        return this.NearbyStation;
                }
            }
            return NormalColor;
        }

        public object? ConvertBack(object? value, Type? targetType, object? parameter, CultureInfo? culture)
        {
            return value;
        }
    }
}
