/*
 * Helpers for a Mapsui map in a MAUI app: they convert between lon/lat and spherical mercator,
 * turn a zoom index into a Navigator resolution, move the map to a stored home point, build label
 * and hyperlink styles, and read platform and permission state. To go home, ToHomeNative picks a
 * point from the MapRT argument's home properties. It clamps the index with CalcResolution, checks
 * it with MapRT.IsResolutionIndexPass, reads Navigator.Resolutions, and then calls the native
 * ToHome or MapRT.ToHome. When a map piece is missing, most helpers return a sentinel
 * (int.MaxValue, double.MaxValue, 0, null or false) instead of throwing.
 */
using DefineLibs;
using DefineLibs.IFaceDefines;
using Mapsui.Styles;
using Mapsui.UI;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Devices.Sensors;
using EvroLio.Utils;
using Mapsui;
using Mapsui.Widgets;
using Mapsui.UI.Maui;
using Mapsui.Projections;

namespace MapsuiMauiLibs.Maps;

public class MapRTBase
{
	static string BN { get; } = "MapRTBase";

	/// <summary>
	/// The error flag is true, so any reference to this constant fails to compile.
	/// </summary>
	[Obsolete("Maui 不再使用，改用資源檔的 (我的位置)", true)]
	public const string You = "You";

	public const string PinName = "Pin";

	public const string UserLocationName = "UserLocation";

	/// <summary>
	/// Light grey (240, 240, 240); Color_Fore_UserLocation reuses this same value.
	/// </summary>
	public static Mapsui.Styles.Color Color_Fore_DefaultLayer { get; } = new Mapsui.Styles.Color(240, 240, 240);

	public static Mapsui.Styles.Brush Brush_Back_DefaultLayer { get; } = new Mapsui.Styles.Brush(Mapsui.Styles.Color.Green);
	public static Mapsui.Styles.Color Color_Back_DefaultLayer { get; } = Mapsui.Styles.Color.Green;

	public static Mapsui.Styles.Color Color_Back_UserLocation { get; } = Mapsui.Styles.Color.Red;
	public static Mapsui.Styles.Color Color_Fore_UserLocation { get; } = Color_Fore_DefaultLayer;

	/// <summary>
	/// SetAndroidFontSize picks between these sizes: 24 on Android and 14 on every other platform.
	/// </summary>
	public const int LabelStyleSizeDefault = 14;
	public const int LabelStyleSizeAndroid = 24;

	/// <summary>
	/// These are degrees, not map units, so pass them through FromLonLat before using them as an
	/// MPoint on the map.
	/// </summary>
	public static double HK_CenterPoint_Lon { get; } = 114.0940;
	public static double HK_CenterPoint_Lat { get; } = 22.3456;

	public const int DefaultCenterPointMapResolutions = 10;

	/// <summary>
	/// ToHomeNative chooses one of these three points by HomeType and falls back to the others when
	/// the chosen one is null.
	/// </summary>
	public Mapsui.MPoint PointHome { get; set; }		// 專案 內設值
	public Mapsui.MPoint UserPointHome { get; set; }	// 使用者的記錄
	public Mapsui.MPoint DefaultCenterPoint { get; set; }	// 專案 DefaultCenterPoint

	public Location UserLocation { get; set; }

	/// <summary>
	/// These are indexes into Navigator.Resolutions, not resolution values; CalcResolution caps
	/// them at the last valid index.
	/// </summary>
	public const int MapResolutions = 14;		// 只回到某個 MapBox 的相對大小
	public const int MapResolutions16 = 16;     // 只回到某個 MapBox 的相對大小

	/// <summary>
	/// This is the default index for CalcResolution; with a 31-entry Resolutions list, 50 is capped
	/// to 30, the coarsest-listed entry.
	/// </summary>
	public const int MaxMapResolutions = 50;

	private const string FontFamilyName = "sans serif";

	public const string StyleFontFontFamily = FontFamilyName;
	public const int FontSize_DefaultLayer = LabelStyleSizeDefault;
	public const int FontAndroidSize_DefaultLayer = LabelStyleSizeAndroid;

	/// <summary>
	/// https://github.com/Mapsui/Mapsui.Samples/blob/master/MapsuiXamarinFormsSamples/Content/Samples/Prebuilt/RasterTiles/SphericalMercatorSample.cs
	/// https://github.com/Mapsui/Mapsui/blob/master/MapsuiTest/Projections/SphericalMercatorTest.cs
	/// </summary>
	public static Mapsui.MPoint FromLonLat(double lon, double lat)
    {
        var point = new MPoint(lon, lat);

        // Projects degrees into spherical mercator metres; for example, lon 0, lat 0 maps to (0,
        // 0).
        var sphericalMercator = Mapsui.Projections.SphericalMercator.FromLonLat(point);
        
        return sphericalMercator;
    }

	public static Mapsui.MPoint CreateMPoint(double x, double y)
	{
		var res = new Mapsui.MPoint(x, y);

		return res;
    }

    /// <summary>
    /// The inverse of FromLonLat, returned as a (Lon, Lat) tuple in degrees.
    /// </summary>
    public static (double Lon, double Lat) ToLonLat(double x, double y)
	{
		var res = Mapsui.Projections.SphericalMercator.ToLonLat(x, y);

		return res;
    }

    /// <summary>
    /// Returns an index, not a resolution, and p is only tested for null. It returns int.MaxValue
    /// when any argument or navigator piece is missing. An index at or above Count becomes Count -
    /// 1 (50 with Count 31 gives 30), while a smaller index, including a negative one, is returned
    /// unchanged. Callers pass the result to MapRT.IsResolutionIndexPass before indexing.
    /// </summary>
    public static int CalcResolution(MapView mapView,
						MapRT MapRt,
						Mapsui.MPoint p,
						int resolution = MapRTBase.MaxMapResolutions) // 16 or 17 要特別設定 (Max)
    {
        if (p == null)
        {
            return int.MaxValue;
        }

        if (MapRt == null)
        {
            return int.MaxValue;
        }

        if (mapView == null)
        {
            return int.MaxValue;
        }

        if (mapView.Map == null) { return int.MaxValue; }
        if (mapView.Map.Navigator == null) { return int.MaxValue; }
        if (mapView.Map.Navigator.Resolutions == null) { return int.MaxValue; }
        if (mapView.Map.Navigator.Resolutions.IsNullOrEmpty()) { return int.MaxValue; }		// 31 的 array

        int resolutionIndex = resolution;
        if (resolutionIndex >= mapView.Map.Navigator.Resolutions.Count)                     // 最多 valid index = count - 1
        {
            resolutionIndex = mapView.Map.Navigator.Resolutions.Count - 1;
        }

        return resolutionIndex;
    }

    /// <summary>
    /// The failures give different results: 0 when MapRt is null, and double.MaxValue when the
    /// clamped index fails the pass check.
    /// </summary>
    public static double CalcIndexToResolution(MapView mapView,
						MapRT MapRt,
						Mapsui.MPoint pt,
						int resolutionIndex)		// 14 or 16 or 32 (if false, will get error and return double.MaxValue)
    {
        if (MapRt == null) { return 0; }

        int resolutionIndex1 = CalcResolution(mapView, MapRt, pt, resolutionIndex);

        if (!MapRT.IsResolutionIndexPass(mapView, resolutionIndex1))
        {
            return double.MaxValue;
        }

        return mapView.Map.Navigator.Resolutions[resolutionIndex1];
    }

    /// <summary>
    /// The nullable variant of CalcIndexToResolution: both failure cases give null instead of a
    /// number.
    /// </summary>
    public static double? CalcIndexToResolutionPointer(MapView mapView,
                                        MapRT MapRt,
                                        Mapsui.MPoint pt,
                                        int resolutionIndex)     // 14 or 16 or 32 (if false, will get error and return null)
    {
        if (MapRt == null) { return default; }

        int resolutionIndex1 = CalcResolution(mapView, MapRt, pt, resolutionIndex);
        if (!MapRT.IsResolutionIndexPass(mapView, resolutionIndex1))
        {
            return default;
        }

        return mapView.Map.Navigator.Resolutions[resolutionIndex1];
    }

    /// <summary>
    /// 範本
    /// </summary>
    public static LabelStyle CreateLabelStyleDefault(string s,
						Mapsui.Styles.Color foreColor,
						Mapsui.Styles.Brush backColor,
						int fontDefaultSize, int fontAndroidSize)
	{
		var style = new LabelStyle
		{
			Text = s,
			WordWrap = LabelStyle.LineBreakMode.WordWrap
		};

		// The size is chosen before the style is filled in, so Android gets fontAndroidSize and
		// other platforms get fontDefaultSize.
		var fontSize = SetAndroidFontSize(fontDefaultSize, fontAndroidSize);

		// The colours are assigned inside this guard too, so a style whose Font is null keeps its
		// default fore and back colours.
		if (style.Font != null)
		{
            style.Font.FontFamily = FontFamilyName;
            style.Font.Bold = true;
			style.Font.Size = fontSize;
			style.ForeColor = foreColor;
            style.BackColor = backColor;
		}

		return style;
    }

	public static Mapsui.Widgets.Hyperlink CreateHyperlink(string text,
													string urlLink,
													Mapsui.Widgets.VerticalAlignment verticalAlignment,
													Mapsui.Widgets.HorizontalAlignment horizontalAlignment,
													Mapsui.Styles.Color backColor)
	{
		var hyperlink = new Mapsui.Widgets.Hyperlink();

		hyperlink.Text = text;
		hyperlink.Url = urlLink;
		hyperlink.VerticalAlignment = verticalAlignment;
		hyperlink.HorizontalAlignment = horizontalAlignment;
		// The margins (10) and padding (4) are fixed; only the text, link, alignment and
		// background come from the caller.
		hyperlink.MarginX = 10;
		hyperlink.MarginY = 10;
		hyperlink.PaddingX = 4;
		hyperlink.PaddingY = 4;
		hyperlink.BackColor = backColor;

		return hyperlink;
	}

	/// <summary>
	/// 檢查平台的設備 (Windows or Android / iOS 視其是否有聯網能力)
	/// <br>一般 Windows 要同時有 GPS + 聯網才可聯網圖資 (Windows 不一定有 GPS hardware,
	///		但有 location service [ location sensor type 不一定有 gps 解決方案 ],
	///		Android 是一定要有 GPS)</br>
	/// </summary>
	static public string IsPlatformNetConnected(IXFNet net)
	{
        // Returns the platform name or an empty string. Android returns its name without
        // consulting net. WinUI returns its name only when net.IsNetConnected() is true, so net is
        // dereferenced only there. Any other platform returns an empty string.
        var osStr = string.Empty;

        if (DeviceInfo.Platform == DevicePlatform.Android)
        {
            osStr = string.Empty + DevicePlatform.Android.ToString();
        }
        else
        {
            if (DeviceInfo.Platform == DevicePlatform.WinUI)
            {
                if (net.IsNetConnected())
                {
                    osStr = string.Empty + DevicePlatform.WinUI.ToString();
                }
            }
        }

        return osStr;
    }

    /// <summary>
    ///	判斷是否可設置 (WindowsLocationPermissions)
    ///	<br>結論: (如果 按取消,
    ///	<br>  LocationAccess.Priviledged =
    ///	<br>  LocationAccess.Precise =
    ///	<br>    PermissionStatus.Denied)</br>
	///	<br>注意! 該方法會 影響 後面的 App 的寫法!!! (最重要的是, meinDefine 的 GPS 授權 meinDefine.IsGpsPermissionOK) (請勿刪!!!)</br>
	///	<br>->有些 用到 MapView 的 layer 條件是 (GPS + 有 NET)</br>
    /// </summary>
    /// <param name="isPermissionOKSrc">
    ///	要檢查的布林值
    /// </param>
    /// <param name="permissions">
    ///	權限
    /// </param>
    protected static async Task<bool> SetIsPermissionOK(bool isPermissionOKSrc, ILocationPermissions permissions)
    {
		bool result = isPermissionOKSrc;

		// Only WinUI, and only when permission is not already granted, re-runs the permission
		// check; every other case returns the input unchanged.
		if (DeviceInfo.Platform == DevicePlatform.WinUI)
		{
			if (!result)
			{
				// 只有 Windows 須判斷該方法 ->這很重要...而且 Windows 也要判斷是否為 Precise Location
				// A) 只有 Windows 平台才會在這提供該權限管理(於 App 進來時)
				var task = permissions.ReChecking();
				// WhenAny over a single task waits for it to finish without rethrowing its
				// exception, so a failed ReChecking still falls through to read IsPermissionOK.
				await Task.WhenAny(task);

				result = permissions.IsPermissionOK;
			}
		}

		return result;
	}

    /// <summary>
    ///	判斷是否可設置 (WindowsLocationPermissions)
    ///	<br>結論: (如果 按取消,
    ///	<br>  LocationAccess.Priviledged =
    ///	<br>  LocationAccess.Precise =
    ///	<br>    PermissionStatus.Denied)</br>
	///	<br>注意! 該方法會 影響 後面的 App 的寫法!!! (最重要的是, meinDefine 的 GPS 授權 meinDefine.IsGpsPermissionOK) (請勿刪!!!)</br>
	///	<br>->有些 用到 MapView 的 layer 條件是 (GPS + 有 NET)</br>
    /// </summary>
    public static async Task<bool> ReCheckingPlatformLocationPermission(ILocationPermissions permissions)
    {
		// The current IsPermissionOK is the starting value, so an already granted permission skips
		// the recheck.
		var result = await SetIsPermissionOK(permissions.IsPermissionOK, permissions);

		return result;
    }

    /// <summary>
    ///	注意，一定要有回到 Home 的功能 (Windows 當 Home 有改變時, 他會變到 Android 剛開啟 AppStartLayer,
    ///	<br>缺點是, 一定要聯網 ->但那會變成只有 Windows 可以用, Android 不佳, 而且有可能單純就只是 GPS ~~~似乎不妥</br>
	///	<br>要花時間實做, 不值得)</br>
    /// </summary>
    public static void ToHome(
				MapView mapView,
				IMapsuiNativeMethods nav, MapRT MapRt,
                Mapsui.MPoint pt,
                int resolutionIndex)
    {
        if (nav == null) { return; }
        if (MapRt == null) { return; }
        if (MapRT.IsNull(mapView)) { return; }
        if (pt == null) { return; }

        // Unlike the other home helpers, resolutionIndex is not clamped through CalcResolution
        // here, so it must already be within range.
        if (!MapRT.IsResolutionIndexPass(mapView, resolutionIndex))
        {
            return;
        }

        var resolution = mapView.Map.Navigator.Resolutions[resolutionIndex];

        nav.ToHome(pt, resolution);
    }

	public static bool ToHomeNativeLast(MapView mapView,
						IMapsuiNativeMethods nativeMethods,
						MapRT MapRt,
						Mapsui.MPoint pt,
						int resolutionIndex)
	{
		string FN = BN + ".ToHomeNativeLast ";
		bool result = false;

        // The index is clamped first, so an oversized value such as 50 still navigates, using the
        // last resolution.
        int resolutionIndex1 = CalcResolution(mapView, MapRt, pt, resolutionIndex);

        if (!MapRT.IsResolutionIndexPass(mapView, resolutionIndex1))
        {
            return result;
        }

        var resolution = mapView.Map.Navigator.Resolutions[resolutionIndex1];

        if (nativeMethods != null)
		{
			// The result becomes true once nativeMethods exists and the index passed, whether or
			// not ToHome is reached below.
			result = true;

			int resolutionsCount = MapRT.ResolutionsCount(mapView);

			if (resolutionsCount > 0)
			{
				if (resolutionIndex1 >= 0 && resolutionIndex1 < resolutionsCount)		// 自動使用原生 map 的 retina 當 home point
				{
					nativeMethods.ToHome(pt, resolution);
				}
			}
        }

		return result;
	}

	/// <summary>
	/// 使用原本沒 定 MPoint 的 NavigateTo 或 OnSizeChanged()
	/// <br> 是為了防止 Android 有 MapControl Child 的 Parent == null 發生</br>
	/// </summary>
	public static bool ToHomeNative(MapView mapView,
					IMapsuiNativeMethods nativeMethods,
					MapRT MapRt,
					int resolutionIndex,
					HomeType homeType,
					bool useNativeMapToHome = true)
	{
		// Returns true once a point was found, the index passed, and a navigation path was taken,
		// or would have been taken but for the count and range guard on DefaultCenterPoint; it
		// returns false on any missing argument or point.
		bool result = false;

        if (nativeMethods == null) { return result; }
        if (MapRt == null) { return result; }

        if (mapView == null) { return result; }
        if (mapView.Map == null) { return result; }
        if (mapView.Map.Navigator == null) { return result; }
        if (mapView.Map.Navigator.Resolutions == null) { return result; }

        Mapsui.MPoint pt = null;

        // A HomeType outside these three cases leaves pt null and goes straight to the fallback
        // below.
        switch (homeType)
		{
			case HomeType.PointHome:
				pt = MapRt.PointHome;
				break;

			case HomeType.User:
                pt = MapRt.UserPointHome;
                break;

            case HomeType.DefaultCenterPoint:
                pt = MapRt.DefaultCenterPoint;
                break;
        }

        // The fallback starts from PointHome and is overridden by UserPointHome when that is set;
        // DefaultCenterPoint is used only when both are null. For example, with PointHome and
        // UserPointHome both set, the user point wins.
        if (pt == null)
        {
			//...找尋 目的地
			if (pt == null)
			{
				pt = MapRt.PointHome;
			}

			// ...找尋 使用者 當前位置 (經納
			if (MapRt.UserPointHome != null)
            {
				pt = MapRt.UserPointHome;
            }

			if (pt == null)
			{
				pt = MapRt.DefaultCenterPoint;
			}

			//若以上 兩者皆無 (也沒有 DefaultCenterPoint) 才直接返回
			if (pt == null) { return result; }
        }

        int resolutionIndex1 = CalcResolution(mapView, MapRt, pt, resolutionIndex);

        if (!MapRT.IsResolutionIndexPass(mapView, resolutionIndex1))
        {
            return result;
        }

        var resolution = mapView.Map.Navigator.Resolutions[resolutionIndex1];

		// 有 nav 指標
		if (useNativeMapToHome)
		{
			if (nativeMethods != null)
			{
				result = true;

				// Only DefaultCenterPoint is range-checked against ResolutionsCount before
				// navigating; the other home types navigate directly.
				if (homeType == HomeType.DefaultCenterPoint)
				{
                    int resolutionsCount = MapRT.ResolutionsCount(mapView);

					if (resolutionsCount > 0)
					{
						if (resolutionIndex1 >= 0 && resolutionIndex1 < resolutionsCount)		// 自動使用原生 map 的 retina 當 home point
						{
							nativeMethods.ToHome(pt, resolution);
						}
                    }
                }
				else
				{
					nativeMethods.ToHome(pt, resolution);
				}
            }
		}
		// 無 nav 指標
		else
		{
			result = true;

			if (homeType == HomeType.DefaultCenterPoint)
			{
                int resolutionsCount = MapRT.ResolutionsCount(mapView);

                if (resolutionsCount > 0)
                {
					if (resolutionIndex1 >= 0 && resolutionIndex1 < resolutionsCount)		// 自動使用原生 map 的 retina 當 home point
					{
						// The DefaultCenterPoint branch passes false as the extra argument, while
						// the other home types use MapRt.ToHome's default.
						MapRt.ToHome(mapView, pt, resolutionIndex1, false);
					}
                }
            }
			else
			{
                MapRt.ToHome(mapView, pt, resolutionIndex1);
            }
        }

		return result;
	}

	public static LabelStyle GetMapInfoLabelStyle(MapInfo mi)
	{
		if (mi == null) { return null; }

		// Returns null when the hit's style is anything other than a LabelStyle.
		if (mi.Style is LabelStyle style)
		{
			return style;
		}
		else
		{
			return null;
		}
	}

	/// <summary>
	/// Returns null unless the MapInfo, its Layer and its Feature are all set and its style is a
	/// LabelStyle.
	/// </summary>
	public static string GetMapInfoLabelStyleText(MapInfo mi)
	{
		if (mi == null) { return null; }
		if (mi.Layer == null) { return null; }
		if (mi.Feature == null) { return null; }

        if (mi.Style is LabelStyle style)
        {
            // GetLabelText resolves the label text against this particular feature.
            return style.GetLabelText(mi.Feature);
        }
        else
        {
            return null;
        }
	}

	/// <summary>
	/// Support Methods
	/// </summary>
	protected static int SetAndroidFontSize(int fontDefaultSize, int fontAndroidSize)
	{
		var fontSize = fontDefaultSize;

		if (DeviceInfo.Platform == DevicePlatform.Android)
		{
            fontSize = fontAndroidSize;
        }

		return fontSize;
	}

    public static bool IsPinsNullOrEmpty(MapView mapView)
    {
        if (mapView == null) { return true; }
        if (mapView.Pins == null) { return true; }
        // A missing view, a missing pin list or an empty list all count as empty.
        if (mapView.Pins.Count <= 0) { return true; }

        return false;
    }

    public static int GetPinsCount(MapView mapView)
    {
        if (mapView == null) { return 0; }
        if (mapView.Pins == null) { return 0; }

        return mapView.Pins.Count;
    }

	/// <summary>
	/// No null checks are made, so a null mapView or Map throws NullReferenceException; each
	/// MapView overload has a MapControl twin with the same body.
	/// </summary>
	public static void ZoomToBox(MapView mapView)
	{
        mapView.Map.Navigator.ZoomToBox(mapView.Map.Extent);
    }

    public static void CenterOnAndZoomTo(MapView mapView, MPoint p, double d)
	{
        mapView.Map.Navigator.CenterOnAndZoomTo(p, d);
    }

    public static void ZoomToBox(MapView mapView, MRect r)
    {
        mapView.Map.Navigator.ZoomToBox(r);
    }

    public static void ZoomToBox(MapControl mapView)
    {
        mapView.Map.Navigator.ZoomToBox(mapView.Map.Extent);
    }

    public static void CenterOnAndZoomTo(MapControl mapView, MPoint p, double d)
    {
        mapView.Map.Navigator.CenterOnAndZoomTo(p, d);
    }

    public static void ZoomToBox(MapControl mapView, MRect r)
    {
        mapView.Map.Navigator.ZoomToBox(r);
    }
}
