/*
 * Declares the location contracts, one per platform, plus the shared result type. The Obsolete
 * attributes here pass true, so any reference to IGps, or to an overload that still takes
 * timeOutSeconds, is a compile error, not a warning. IGpsAndroid and IGpsWnd take their platform
 * helper on each call. Their usable GetCurrentLocation overloads read the timeout from the
 * TimeOutSeconds property. Each platform offers two overload shapes: one returns a new
 * IGpsLocationResult, and the other receives a caller-supplied result object.
 */
using DefineLibs.Classes;
using IAndroidMethods = DefineLibs.IFaceDefines.IAndroidMethods;
using IUwpMethods = DefineLibs.IFaceDefines.IUwpMethods;
using DefineLibs.EnumDefines;


namespace DefineLibs.IFaceDefines;

[Obsolete("Maui 已不再使用, 改用 IGpsAndroid 或 IGpsWnd", true)]
public interface IGps
{
    void CancelProcess();
    Task<bool> IsOpenedGps(IAndroidMethods androidMethods, IUwpMethods uwpMethods);

    /// <summary>
    /// UwpGeolocator.DesiredAccuracy;
    /// Android.Gps.GpsProvider
    /// </summary>
    /// <param name="timeOutSeconds"></param>
    Task<IGpsLocationResult> GetCurrentLocation(IAndroidMethods androidMethods, IUwpMethods uwpMethods, object geolocationAccuracy,
                                                int timeOutSeconds = 10);

    /// <summary>
    /// UwpGeolocator.DesiredAccuracy;
    /// Android.Gps.GpsProvider
    /// </summary>
    /// <param name="timeOutSeconds"></param>
    Task GetCurrentLocation(IAndroidMethods androidMethods, IUwpMethods uwpMethods, IGpsLocationResult result, object geolocationAccuracy,
                            int timeOutSeconds = 10);
}

/// <summary>
/// IsOpenedGps is synchronous here, while the IGpsWnd version returns Task&lt;bool&gt;, so shared
/// calling code cannot treat the two alike.
/// </summary>
public interface IGpsAndroid
{
    /// <summary>
    /// There is only a getter, so a caller cannot change the timeout per request; it comes from the
    /// implementation.
    /// </summary>
    int TimeOutSeconds { get; }
    void CancelProcess();
    bool IsOpenedGps(IAndroidMethods androidMethods);

    /// <summary>
    /// Both timeout-taking overloads are error-level obsolete; callers must switch to the
    /// two-argument or three-argument forms below.
    /// </summary>
    [Obsolete("Maui 不再使用 timeOutSeconds 參數，改用 TimeOutSeconds 成員 GetCurrentLocation(IAndroidMethods, object)", true)]
    Task<IGpsLocationResult> GetCurrentLocation(IAndroidMethods androidMethods, object geolocationAccuracy, int timeOutSeconds);

    [Obsolete("Maui 不再使用 timeOutSeconds 參數，改用 TimeOutSeconds 成員 GetCurrentLocation(IAndroidMethods,IGpsLocationResult, object)", true)]
    Task GetCurrentLocation(IAndroidMethods androidMethods, IGpsLocationResult result, object geolocationAccuracy, int timeOutSeconds);

    /// <summary>
    /// geolocationAccuracy is typed as object, so a platform-specific accuracy value passes with no
    /// compile-time type check.
    /// </summary>
    Task<IGpsLocationResult> GetCurrentLocation(IAndroidMethods androidMethods, object geolocationAccuracy);
    /// <summary>
    /// This returns no value; the outcome is delivered through the caller's result argument.
    /// </summary>
    Task GetCurrentLocation(IAndroidMethods androidMethods, IGpsLocationResult result, object geolocationAccuracy);
}

public interface IGpsWnd
{
    int TimeOutSeconds { get; }
    void CancelProcess();
    Task<bool> IsOpenedGps(IWndMethods wndMethods);

    /// <summary>
    /// UwpGeolocator.DesiredAccuracy;
    /// Android.Gps.GpsProvider
    /// </summary>
    /// <param name="timeOutSeconds"></param>
    [Obsolete("Maui 不再使用 timeOutSeconds 參數，改用 TimeOutSeconds 成員 GetCurrentLocation(IWndMethods, object)", true)]
    Task<IGpsLocationResult> GetCurrentLocation(IWndMethods wndMethods, object geolocationAccuracy, int timeOutSeconds);

    /// <summary>
    /// UwpGeolocator.DesiredAccuracy;
    /// Android.Gps.GpsProvider
    /// </summary>
    /// <param name="timeOutSeconds"></param>
    [Obsolete("Maui 不再使用 timeOutSeconds 參數，改用 TimeOutSeconds 成員 GetCurrentLocation(IWndMethods,IGpsLocationResult, object)", true)]
    Task GetCurrentLocation(IWndMethods wndMethods, IGpsLocationResult result, object geolocationAccuracy, int timeOutSeconds);

    /// <summary>
    /// UwpGeolocator.DesiredAccuracy;
    /// Android.Gps.GpsProvider
    /// </summary>
    Task<IGpsLocationResult> GetCurrentLocation(IWndMethods wndMethods, object geolocationAccuracy);

    /// <summary>
    /// UwpGeolocator.DesiredAccuracy;
    /// Android.Gps.GpsProvider
    /// </summary>
    Task GetCurrentLocation(IWndMethods wndMethods, IGpsLocationResult result, object geolocationAccuracy);
}

/// <summary>
/// Location and ResultType are settable, while the IsOK, IsLocationNull and IsResultTypeOK flags
/// are get-only. FailCompleted accepts either a whole result or just a result type.
/// </summary>
public interface IGpsLocationResult
{
    LocationLatLon Location { get; set; }
    GpsLocationResultType ResultType { get; set; }
    void Copy(IGpsLocationResult other);
    bool IsOK { get; }
    bool IsLocationNull { get; }
    bool IsResultTypeOK { get; }
    bool IsNotCompleted();
    bool FailCompleted(IGpsLocationResult src);
    bool FailCompleted(GpsLocationResultType src);
}
