using System.Globalization;
using STraffic.STrafficLibs.MtrLibs.LRT;

namespace BusStop.Pages.WinUIs;

/// <summary>
/// A light-rail route by its full name: its number and its destination.
/// </summary>
public class RouteFullNameConverter : IValueConverter
{
    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        if (value is Route route)
        {
            return (route.RouteNo + " " + route.Dest).Trim();
        }
        return value;
    }

    public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        return value;
    }
}
