/*
 * Adapts the shared map helper base to this app. Map display switches and pin size are read from
 * Prefers.Ins, location permission calls go to PermissionsRequester.InsLocation, and platform
 * services, resources, GPS accuracy, the traffic menu and network state come from Rt.Ins. Each
 * override is a getter that reads its source again on every access, so a changed preference shows
 * up on the next read. A current location is fetched only on Android through the Android GPS
 * service; every other path yields null.
 */
using DefineLibs.IFaceDefines;
using HKTrafficFaceLibs.FaceLibs;
using Microsoft.Maui.Devices.Sensors;
using QLibUI.Utils.UIs;
using STraffic.STrafficLibs;
using TrafficMapLibs.MapLibs;
using TrafficMapLibs.MapLibs.Runtimes;

namespace BusStop.HKTrafficLibs;

public class MapHelper : MapHelperBase
{
    /// <summary>
    /// One map runner is built when this helper is constructed, and the same instance is kept for
    /// its whole life.
    /// </summary>
    protected override TrafficMapLibs.MapLibs.Runtimes.MapSuiRunner MapSuiRun { get; } = new BusStop.HKTrafficLibs.MapsuiMaui.MapSuiNearbyStop();

    protected override bool IsRotateMap => Prefers.Ins.IsRotateMap;
    protected override bool IsMapDisplayProvider => Prefers.Ins.IsMapDisplayProvider;
    protected override bool IsMapDisplayShortType => Prefers.Ins.IsMapDisplayShortType;

    protected override bool IsPermissionOK => PermissionsRequester.InsLocation.IsPermissionOK;
    protected override IAndroidMethods? InsAndroidMethods => Rt.Ins.InsAndroidMethods;
    protected override IWndMethods? InsWndMethods => Rt.Ins.InsWndMethods;
    protected override RTRes Res => Rt.Ins.Res;
    protected override GeolocationAccuracy GpsLocationAccuracy => Rt.Ins.GpsLocationAccuracy;

    protected override bool IsMapListViewItemClickedToUserLocation => Prefers.Ins.IsMapListViewItemClickedToUserLocation;
    protected override int LocationTimeOutSeconds => RTRunner.Ins.LocationTimeOutSeconds;

    protected override HKTrafficFaceLibs.FaceLibs.ResMenuTraffices TrafficeMenu => Rt.Ins.TrafficeMenu;

    public override bool IsNearbyPage { get; set; }
    /// <summary>
    /// Pin font sizes are given as string keys rather than numbers.
    /// </summary>
    protected override string PinFontSize => "FontSize_MapNormal";
    protected override string PinFontSizeEvcs => "FontSize_MapSmall";
    protected override float MapPinSize
    {
        get
        {
            return Prefers.Ins.MapPinSize;
        }
    }
    /// <summary>
    /// Watch callouts reuse the same unit sizes as normal callouts.
    /// </summary>
    protected override int FontSizeCallout() => FontSizeCalloutUnit;
    protected override int FontSizeCalloutEvcs() => FontSizeCalloutUnitEvcs;
    protected override int FontSizeCalloutWatch() => FontSizeCalloutUnit;
    protected override int FontSizeCalloutWatchEvcs() => FontSizeCalloutUnitEvcs;

    protected override async Task Checking() => await PermissionsRequester.InsLocation.Checking();

    /// <summary>
    /// Returns null when methods is null, when the platform is not Android, when no Android GPS
    /// service exists, or when that service gives no task; otherwise it waits for the task and
    /// returns its result.
    /// </summary>
    protected override async Task<IGpsLocationResult?> GetCurrentLocation(IAndroidMethods methods, object geolocationAccuracy, int timeOutSeconds = 10)
    {
        if (methods is null) return null;

        if (AppHelper.Platforms.Android && Rt.Ins.InsGpsAndroid is not null)
        {
            var t = Rt.Ins.InsGpsAndroid.GetCurrentLocation(methods, geolocationAccuracy);
            if (t is null) return null;

            await Task.WhenAll(new Task[] { t });

            return t?.Result;
        }

        return null;
    }
    /// <summary>
    /// This overload always returns null after running an empty task.
    /// </summary>
    protected override async Task<IGpsLocationResult?> GetCurrentLocation(IWndMethods methods, object geolocationAccuracy, int timeOutSeconds = 10)
    {
        await Task.Run(() =>
        {
        });
        return null;
    }

    protected override string? IsPlatformNetConnected() => Rt.Ins.IsPlatformNetConnected();

    protected override async Task ReChecking() => await PermissionsRequester.InsLocation.ReChecking();
}
