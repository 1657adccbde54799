// Stand-in for the app's Android platform helper (BusStop/src/Platforms/Android/Utils/XLibs/Kits.cs),
// which needs the Android workload. It answers from the MAUI display information the host gives
// the app, with only the members the shared code calls.
namespace BusStop.Platforms.Android.Utils.XLibs;

public class Kits
{
    /// <summary> Pixels per density-independent pixel of the main display. </summary>
    public static float DisplayMetrics_Density() => (float)DeviceDisplay.Current.MainDisplayInfo.Density;

    /// <summary> The user's font scale; the stand-in has no user setting, so 1. </summary>
    public static float FontScale() => 1f;
}
