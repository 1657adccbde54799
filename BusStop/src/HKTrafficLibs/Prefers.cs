/*
 * Turns keyed preference storage into typed settings through Get and Set inherited from
 * PrefersBase. Each getter passes a default, which is returned when nothing is stored under its
 * key. Init reads six of the settings once, guarded by IsInited, to initialize their values. The
 * static Ins instance is the one that MapHelper reads for rotation, provider and short-name
 * display, list click behaviour and pin size.
 */
using HKTrafficFaceLibs.FaceLibs.Faces;
using QLibUI.Utils.XFs;
namespace BusStop.HKTrafficLibs;

/// <summary>
/// 自定义 保存数据/读取数据（首选项）
/// <para>Preferences.Default</para>
/// </summary>
public class Prefers : PrefersBase, IPrefers
{
    private bool IsInited { get; set; }
    /// <summary>
    /// 全部读一遍有助于初始化一些值
    /// </summary>
    public void Init()
    {
        // Repeat calls do nothing once a pass has finished.
        if (IsInited) { return; }

        #pragma warning disable CS0219  // TV用变量已赋值，但其值从未使用过
        // Each read calls Get with the property's default, and the results are dropped on purpose,
        // which is why the unused-variable warning is suppressed around these lines.
        var key1 = IsRotateMap;
        var key2 = IsLiveToMap;
        var key3 = IsMapDisplayProvider;
        var key4 = IsMapDisplayShortType;
        var key5 = IsMapListViewItemClickedToUserLocation;
        var key6 = DistanceRangeKM;
        #pragma warning restore CS0219  // TV用变量已赋值，但其值从未使用过

        // The flag is set only after all six reads, so an exception during a read leaves it false
        // and the next call tries again.
        IsInited = true;
    }

    /// <summary>
    /// 地图指示点随手机云动 Map course change with mobile phone rotation
    /// </summary>
    public bool IsLiveToMap
    {
        get => Get("Key_LiveToMap", false);
        set => Set("Key_LiveToMap", value);
    }

    public bool IsRotateMap
    {
        get => Get("Key_RotateMap", true);
        set => Set("Key_RotateMap", value);
    }

    /// <summary>
    /// 地图标记点名字只显示第一个字以减少重叠；可以双击自适应放大看。
    /// <para>Only the first character of the name of the map mark is displayed to reduce overlap; double-click to zoom in for adaptation.</para>
    /// </summary>
    public bool IsMapDisplayShortType
    {
        get => Get("Key_MapDisplayShortType", false);
        set => Set("Key_MapDisplayShortType", value);
    }

    public bool IsMapDisplayProvider
    {
        get => Get("Key_MapDisplayProvider", false);
        set => Set("Key_MapDisplayProvider", value);
    }

    /// <summary>
    /// 车站列表双击或长单击第一个item时时都地图到用户位置，否则只有长单击第一个item时地图到用户位置
    /// </summary>
    public bool IsMapListViewItemClickedToUserLocation
    {
        get => Get("Key_MapListViewItemClickedToUserLocation", false);
        set => Set("Key_MapListViewItemClickedToUserLocation", value);
    }

    /// <summary>
    /// APP每次进入附近页面都要判断是否需要打开GPS?
    /// </summary>
    public bool IsMapPageAlwaysCheckIsGpsEnabled
    {
        get => Get("Key_MapPageAlwaysCheckIsGpsEnabled", true);
        set => Set("Key_MapPageAlwaysCheckIsGpsEnabled", value);
    }

    public double DistanceRangeKM
    {
        // The default is 0.5 when the key is unset; NearbyStationDistanceRange keeps its own key
        // with the same default, so the two can differ.
        get => Get("Key_DistanceRangeKM1011", 0.5);
        set => Set("Key_DistanceRangeKM1011", value);
    }

    public double NearbyStationDistanceRange
    {
        get => Get("Key_NearbyStationDistanceRange", 0.5);
        set => Set("Key_NearbyStationDistanceRange", value);
    }
    
    /// <summary>在主界面按返回键时视为退出程序</summary>
    public bool IsHomePressForwardToCloseTheProgram
    {
        get => Get("Key_IsHomePressForwardToCloseTheProgram", false);
        set => Set("Key_IsHomePressForwardToCloseTheProgram", value);
    }

    /// <summary>
    /// 是否开启高级搜索
    /// </summary>
    public bool IsAdvanceSearch
    {
        get => Get("Key_AdvanceSearch", true);
        set => Set("Key_AdvanceSearch", value);
    }

    public int MapGeolocationAccuracyInt
    {
        // Returns -1 when no accuracy has been stored.
        get => Get("Key_MapGeolocationAccuracyInt", -1);
        set => Set("Key_MapGeolocationAccuracyInt", value);
    }

    /// <summary>
    /// 字体大小缩放
    /// </summary>
    public double FontScale
    {
        // The default scale of 1 leaves font sizes unchanged.
        get => Get("Key_FontScale", 1d);
        set => Set("Key_FontScale", value);
    }

    public float MapPinSize
    {
        get => Get("Key_MapPinSize", 1f);
        set => Set("Key_MapPinSize", value);
    }
    /// <summary>
    /// Created once when the type initializes and shared by every caller.
    /// </summary>
    public static Prefers Ins { get; } = new Prefers();
}
