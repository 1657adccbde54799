namespace HKTrafficFaceLibs.FaceLibs;

/// <summary>
/// None means upper and lower case are both accepted.
/// </summary>
public enum SearchCase
{
    /// <summary>小写还是大写都可以</summary>
    None,
    Upper,
    Lower,
    UpperCase = Upper, AllUpperCase = Upper, LowerCase = Lower, AllLowerCase = Lower,
}
/// <summary>搜寻内容项目</summary>
public enum SearchResultType
{
    /// <summary>错误讯息</summary>
    None,
    /// <summary>
    /// None is kept for the error-message case and is not a real result.
    /// </summary>
    Route,
    Stop,
    NearbyStation,
    // Other result kinds the search names; each is its own resource key.
    BusStop, StartingPoint, EndPoint, All,
    BasicBusData, RouteEta,
}

public enum SearchSelectType
{
    None,
    Route,
    Stop,
    Error,
    Success,
}

/// <summary>
///车站目录文字资料
/// </summary>
public enum ResText
{
    #region 代码图例
    Color_Title_Red,
    Color_Title,
    Color_Red,
    Color_Dark,
    Color_White,
    Color_Goldenrod,
    #endregion
    titleDefault, pickerDefault, elementText, textNormal, textHighlight1, text, foreground,
    // Picker title colours the bus pages name (PageBus, PageBusNLB2).
    AllPickerTitleColor, Maui_Picker_NoItemsTextColor,
}


/// <summary>
/// 右侧文字区块的Flags
/// </summary>
public enum RouteTextFlag
{
    BusNumber,
    Left,
    Right,
    Route = BusNumber,
    Origin = Left,
}

public enum UserManualFlags
{
    Terms,
    PrivacyPolicy,
    UsersManual,
    AppSettingPage,
    LocationVideo,
    /* GooglePlay */
    GooglePlayDevHome,
    /* Microsoft Store */
    MSDevHome,
    WindowsStorePage,
    // The settings page's links, each its own resource key.
    Contact, ChangeHistory, Disclaimer, UserGuidance, AppAdvanceSetting, OpenSource,
}


/// <summary>
/// 右側路線的標籤寬度Request
/// </summary>
public enum RouteLabelWidthRequest_Chi
{
	/// <summary>
	/// These numbers are label widths per device, not counts. Chinese labels use 60 on phone and
	/// watch and 80 on larger screens.
	/// </summary>
	Phone = 60,
    Watch = 60,
    Tablet = 80,
	TV = 80,
	Desktop = 80
}

public enum RouteLabelWidthRequest_Eng
{
	/// <summary>
	/// English labels are 20 wider than the matching Chinese ones, which leaves room for longer
	/// text.
	/// </summary>
	Phone = 80,
	Watch = 80,
	Tablet = 100,
    TV = 100,
	Desktop = 100
}


/// <summary>
/// Same members as SearchCase; the two enums are separate types, so a value must be converted by
/// name to go from one to the other.
/// </summary>
public enum StrCase
{
    /// <summary>小写还是大写都可以</summary>
    None,
    Upper,
    Lower,
    UpperCase = Upper, NormalCase = None,
}

public enum StationProviderType
{
    HKE,
}

public enum StationType
{
    None,
    /// <summary>SemiQuick 半充電站</summary>
    SemiQuick,
    /// <summary>Standard Charging 慢慢來</summary>
    Standard,
    /// <summary>Quick 充電站急速的</summary>
    Quick,
    /// <summary>
    /// The combined types come after the three single types; ShortStationType lists the same
    /// members in the same order.
    /// </summary>
    Standard_SemiQuick,
    SemiQuick_Quick,
    AC_Quick_Charging,
    DC_Quick_Charging,
    AC_Medium_Charging,
    AC_DC_Quick_Charging
}

public enum YesOrNo
{
    Yes,No
}

/// <summary>
/// <para>別名：簡短和完整做替代用，replace string</para>
/// <para><inheritdoc cref="ShortStationType.None"/></para>
/// <para><inheritdoc cref="ShortStationType.SQ"/></para>
/// <para><inheritdoc cref="ShortStationType.S"/></para>
/// <para><inheritdoc cref="ShortStationType.Q"/></para>
/// <para><inheritdoc cref="ShortStationType.SSQ"/></para>
/// <para><inheritdoc cref="ShortStationType.SQQ"/></para>
/// <para><inheritdoc cref="ShortStationType.AQC"/></para>
/// <para><inheritdoc cref="ShortStationType.DQC"/></para>
/// <para><inheritdoc cref="ShortStationType.AMC"/></para>
/// <para><inheritdoc cref="ShortStationType.ADQC"/></para>
/// </summary>
public enum ShortStationType
{
    /// <summary>
    /// Each short code matches the StationType member at the same position, so the pair can be used
    /// to swap short and full names.
    /// </summary>
    None,
    /// <summary>SQ 半充電站</summary>
    SQ,
    /// <summary>S Standard Charging 慢慢來</summary>
    S,
    /// <summary>Q Quick 充電站急速的</summary>
    Q,
    /// <summary>SSQ Standard → SemiQuick</summary>
    SSQ,
    /// <summary>SQQ SemiQuick → Quick</summary>
    SQQ,
    /// <summary>AQC AC Quick Charging 急速交流電充電</summary>
    AQC,
    /// <summary>DQC DC Quick Charging 急速直流電充電</summary>
    DQC,
    /// <summary>AMC AC Medium Charging 普通交流電充電</summary>
    AMC,
    /// <summary>ADQC AC &amp; DC Quick Charging 急速交流直流充電</summary>
    ADQC
}

/// <summary>
/// <para>UI</para>
/// <para>YML</para>
/// <para>MTR</para>
/// <para>NLB</para>
/// <para>RouteDataLifeCycleManager -> KMB</para>
/// <para>RouteDataLifeCycleManager -> CTB</para>
/// <para>RouteDataLifeCycleManager -> LWB</para>
/// </summary>
public enum ResMenuTraffices
{
    /// <summary>
    /// None is zero, so an unset TrafficeMenu value means no menu section is selected.
    /// </summary>
    None,
    CTB,
    KMB,
    LWB,
    NLB,
    TrafficSnapshotImages,
    EVCS,
    MTR,
	LRT,
    TramStation,
    FortuneFerry,
    Gmb,
    AirportFlight,
    ChuenKeeFerry,
    NearbyRoute,
    BusNearby,
    BusNearbyNLB,
	MtrBus,
    Goto,
	Search,
	// Menus the map helpers (016) name that have no counterpart above; each has its own value,
	// since RTRes.Get looks a member up by its name.
	TrafficeNetworkAll, TrafficeNetworkCTB, TrafficeNetworkKMB, TrafficeNetworkLWB, TrafficeNetworkNLB,
	StationNetworkAll, StationNetworkCTB, StationNetworkKMB, StationNetworkLWB, StationNetworkNLB,
	NearbyTrafficeNetwork, NearbyStationNetwork, Image, TrafficCount, ETA,
	Menu_CCTV, Menu_BusStation, Menu_Lpg, Menu_Evcs, Menu_Parking, Menu_PoliceSpeedCamera,
	NWFB,
	// Menus the map pages (001 PageMap, PageMap2) name in their switches, and the map title's
	// resource key; each has its own value, since RTRes.Get looks a member up by its name.
	Map_Eta_Times,
	ResMenuGantry, ResMenuCctvVideo, ResMenuEye, ResMenuMtcHighwayVideo, ResMenuMtcMunVideo,
	ResMenuRdsiCctvVideo, ResMenuThbVideo, ResMenuFrcRoadVideo, ResMenuFreewayMessageVideo,
	ResMenuNewMultipleMenu, ResMenuNearbyMenu, ResMenuImage,
	Menu_Pnrs, Menu_NearbyPoint, Menu_KMB, Menu_KMB_CLB, Menu_MTRB, Menu_MTRB_LRT, Menu_SFBT,
	Menu_Tram, Menu_MTRB_L, Menu_MTRB_R, Menu_NLB, SnapshotImageMap,
	ShowroutView, RoadCCTV, FavoriteStops, FavoriteStopsInUse, FavoriteStopsAutomatic,
	StackStation, Waitinglanes, SearchStops, NearbyOnYourMap,
	Settings, TrafficForecast, RoadsSituation, SpeedMode, RoadTunnels, Nearby, RoadTimes,
	VehicleDetector, InstantAlarms, PoliceStations, RailwayStation, VD_CCTV_Gantry_ALS_PTZ,
	SnapshotImages,
	// A page sets this when leaving it should go back to the page before it.
	FnMenu_GoBack,
}
