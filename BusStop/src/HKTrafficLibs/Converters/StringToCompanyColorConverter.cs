using System;
using System.Globalization;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using TrafficDataLibs.BusLibs;
using HKTrafficFaceLibs.FaceLibs;

#if ANDROID
using BusStop.Platforms.Android.Utils;
#endif

namespace BusStop.HKTrafficLibs.Converters
{
    public class StringToCompanyColorConverter : IValueConverter
    {
        public Color NormalColor { get; set; }

        public Color CTB { get; set; }

        public Color KMB { get; set; }

        public Color LWB { get; set; }

        public Color NLB { get; set; }

        public Color MTR { get; set; }

        public Color LRT { get; set; }

        public Color GMB { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is string sval)
            {
                if (sval == Rt.Ins.Res.Get(company_id.CTB))
                    return this.CTB;
                if (sval == Rt.Ins.Res.Get(company_id.KMB))
                    return this.KMB;
                if (sval == Rt.Ins.Res.Get(company_id.LWB))
                    return this.LWB;
                if (sval == Rt.Ins.Res.Get(company_id.NLB))
                    return this.NLB;
                if (sval == Rt.Ins.Res.Get(ResMenuTraffices.MTR))
                    return this.MTR;
                if (sval == Rt.Ins.Res.Get(ResMenuTraffices.LRT))
                    return this.LRT;
                if (sval == Rt.Ins.Res.Get(ResMenuTraffices.Gmb))
                    return this.GMB;
            }
            return NormalColor;
        }

        public object? ConvertBack(object? value, Type? targetType, object? parameter, CultureInfo? culture)
        {
            return value;
        }
    }
}
