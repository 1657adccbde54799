/*
 * Shows a map of bus stations or traffic snapshot images, with a sortable list beside it, a zoom
 * slider, an expandable layer panel and back handling. The parameterless constructor wires the map
 * and controls on the UI thread. The overloaded constructors then store the list and pass it, with
 * the chosen item, to MapPages.OnConstructor. On appearing, OnResume starts a timer on every
 * platform except WinUI. Each TimerTick rebuilds the map through the same OnConstructor overloads
 * until a pin tagged with a Station or TrafficSnapshotImage appears, then clears IsRunTimer and
 * mirrors it into MapMasterPageBase.SNearbyMap.IsGet. On disappearing, OnSleepThis stops the timer
 * and pops the page on WinUI and Android.
 */
namespace BusStop.Pages;

using System.Windows.Input;
using EvroLio.Utils;
using QLibUI.Utils.UIs;
using ControlExLibs.ControlEx.Views;
using HKTrafficFaceLibs.FaceLibs;
using HKTrafficFaceLibs.FaceLibs.SnapshotImagesLibs;
using BusStop.HKTrafficLibs;

using TrafficMapLibs.MapLibs.Views;
using MapsuiMauiLibs.Maps;
using Pin = Mapsui.UI.Maui.Pin;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class PageMap :
MapPageBase
{
    private const string ExpandFontSize = "FontSize_Header";
    #region construct
    /// <summary>
    /// Builds the controls first, then queues the map setup on the main thread. The empty catch
    /// only covers queuing the work; exceptions thrown inside the async lambda are not caught by
    /// it.
    /// </summary>
    public PageMap()
    {
        InitializeComponent();
        try
        {
            UIHelper.UIMainThread(new Action(async () =>
            {
                // Views1 starts with no items; an OnConstructor overload fills the list later
                // through MapPages.OnConstructor.
                Views1.ItemsSource = null;
                AITimer.IsRunning = true;
                await Task.WhenAll(
                UIHelper.UIAsync(new Action(() =>
                {
                    // Registers this page, mapView, Img and the watch back handler with the shared
                    // Rt.Ins helper before any map option below is changed.
                    Rt.Ins.InitMapPage(this, false,
                        mapView, Img, WatchBackImageTapped, false);

                    // Rotation is locked unless the user preference IsRotateMap is true.
                    mapView.RotationLock = !HKTrafficLibs.Prefers.Ins.IsRotateMap;

                    Rt.Ins.IsNearbyPage(false);
                    {
                        // Watches hide the northing button on the map.
                        if (DeviceInfo.Idiom == DeviceIdiom.Watch)
                        {
                            mapView.IsNorthingButtonVisible = false;
                        }
                    }

                    Rt.Ins.SetBackButtonNavigationBar(this, false);
                    // On watches the page shows a back button, and tapping Img goes through
                    // WatchBackImageTapped to GoBack(true, true).
                    if (DeviceInfo.Idiom == DeviceIdiom.Watch)
                    {
                        UIHelper.SetHasBackButton(this, true);
                        Img.Clicked += WatchBackImageTapped;
                    }

                    // The slider starts at IndexMapResolutions. expandButton is bound to Views1 so
                    // the expander controls that list.
                    SldMapZoomSize.Value = IndexMapResolutions;
                    expandButton.ViewControl = Views1;
                    SldMapZoomSize.Value = IndexMapResolutions;
                    // After a drag ends, the command writes a formatted slider value back.
                    SldMapZoomSize.DragCompletedCommand = SldMapZoomSize_DragCompletedCommand;
                })));
            }));
        }
        catch
        {
        }
    }
    /// <summary>
    /// Runs this() first, then three OnConstructor overloads concurrently: the title and menu, the
    /// station list, and the selected station on the map.
    /// </summary>
    public PageMap(string title, ResMenuTraffices menu,
        IList<Station> stations, Station station) : this()
    {
        try
        {
            UIHelper.UIMainThread(new Action(async () =>
            {
                await Task.WhenAll(
                OnConstructor(title, menu), OnConstructor(stations), OnConstructor(stations, station));
            }));
        }
        catch
        {
        }
    }
    /// <summary>
    /// Same flow as the station constructor, but for snapshot images and the chosen image.
    /// </summary>
    public PageMap(string title, ResMenuTraffices menu,
        IList<TrafficSnapshotImage> list, TrafficSnapshotImage tsi) : this()
    {
        try
        {
            UIHelper.UIMainThread(new Action(async () =>
            {
                await Task.WhenAll(
                OnConstructor(title, menu), OnConstructor(list), OnConstructor(list, tsi));
            }));
        }
        catch
        {
        }
    }
    #endregion construct
    #region 改寫父類別的函式
    /// <summary>
    /// Shows the stations in StationListView and keeps them in StationList, then sorts and hands
    /// StationList and TsiList to MapPages with the page's controls. The argument must really be a
    /// List&lt;Station&gt;, because the cast throws otherwise.
    /// </summary>
    protected async Task OnConstructor(IList<Station> stations)
    {
        try
        {
            await UIHelper.UIAsync(this, new Action(async () =>
            {
                StationListView.ItemsSource = stations;
                StationList = (List<Station>)stations;
                OnListViewMenuSort();
                await MapPages.OnConstructor(KIsNearbyPage, StationList, null,
                    expandButton, mapView, Img, LabelPin, TsiList, Views1, WatchBackImageTapped);
            })).ConfigureAwait(ConfigureAwait);
        }
        catch
        {
        }
    }
    /// <summary>
    /// Snapshot-image counterpart. It stores the list in TsiList (the argument must be a
    /// List&lt;TrafficSnapshotImage&gt;), sorts, and passes both the current StationList and
    /// TsiList to MapPages.
    /// </summary>
    protected async Task OnConstructor(IList<TrafficSnapshotImage> list)
    {
        try
        {
            await UIHelper.UIAsync(this, new Action(async () =>
            {
                StationListView.ItemsSource = list;
                TsiList = (List<TrafficSnapshotImage>)list;
                OnListViewMenuSort();
                await MapPages.OnConstructor(KIsNearbyPage, StationList, null,
                    expandButton, mapView, Img, LabelPin, TsiList, Views1, WatchBackImageTapped);
            })).ConfigureAwait(ConfigureAwait);
        }
        catch
        {
        }
    }

    /// <summary>
    /// Places the selected station on the map. TimerTick also calls this to rebuild the map when no
    /// tagged pin is found.
    /// </summary>
    protected async Task OnConstructor(IList<Station> stations, Station station)
    {
        await UIHelper.UIAsync(this, new Action(async () =>
        {
            await MapPages.OnConstructor(THIS, KIsNearbyPage, stations, station, mapView, Img, LabelPin, TsiList, Views1);
        })).ConfigureAwait(ConfigureAwait);
    }
    /// <summary>
    /// Image counterpart of the selected-item overload; TimerTick calls it when IsTsi is true.
    /// </summary>
    protected async Task OnConstructor(IList<TrafficSnapshotImage> list, TrafficSnapshotImage tsi)
    {
        await UIHelper.UIAsync(this, new Action(async () =>
        {
            await MapPages.OnConstructor(THIS, KIsNearbyPage, list, tsi, mapView, Img, LabelPin, TsiList, Views1);
        })).ConfigureAwait(ConfigureAwait);
    }
    #endregion 改寫父類別的函式
    #region 初始化附屬的函式
    private IList<TrafficSnapshotImage> TsiItemList { get; set; } = new List<TrafficSnapshotImage>();
    /// <summary>
    /// StationList and TsiList start empty rather than null, so TimerTick can pass them to the
    /// OnConstructor overloads before any constructor has filled them.
    /// </summary>
    private List<Station> StationList { get; set; } = new List<Station>();
    private List<TrafficSnapshotImage> TsiList { get; set; } = new List<TrafficSnapshotImage>();
    /// <summary>
    /// StationThis, 這是啟動站點數列相關的地圖頁時，所用的站點數列，我把它儲存為屬性 StationThis;
    /// </summary>
    private Station StationThis { get; set; }
    /// <summary>
    /// TimerTick passes TsiThis with TsiList when IsTsi is true; otherwise it passes StationThis
    /// with StationList.
    /// </summary>
    private TrafficSnapshotImage TsiThis { get; set; }
    /// <summary>
    /// Chooses which list and item pair TimerTick uses when rebuilding the map.
    /// </summary>
    private bool IsTsi { get; set; }
    #endregion
    #region 地圖自身的屬性
    /// <summary>
    /// The setter raises PropertyChanged so bindings on the title refresh. Only this class can set
    /// it.
    /// </summary>
    public string TitleViewText
    {
        get
        {
            return titleViewText;
        }
        private set
        {
            titleViewText = value;
            OnPropertyChanged(nameof(TitleViewText));
        }
    }
    private string titleViewText = string.Empty;
    // SldMapZoom_DragCompleted
    private ICommand sldMapZoomSize_DragCompletedCommand;
    /// <summary>
    /// The command is created lazily with ??=, so every read returns the same instance. Its action
    /// formats the slider value with 0 and writes the result back on the main thread.
    /// </summary>
    public ICommand SldMapZoomSize_DragCompletedCommand => sldMapZoomSize_DragCompletedCommand ??= new Command(
    () =>
    {
        try
        {
            UIHelper.UIMainThread(new Action(() =>
            {
                SldMapZoomSize.Value = ValueHelper.Format(SldMapZoomSize.Value, 0);
            }));
        }
        catch
        {
        }
    });
    #endregion
    /// <summary>
    /// Calls the base first, then lays out RootGrid with the expander's open state so the layout
    /// reflects whether the list panel is shown. Both paths make the same call.
    /// </summary>
    protected override void OnSizeAllocated(double width, double height)
    {
        base.OnSizeAllocated(width, height);
        if (DeviceInfo.Platform == DevicePlatform.WinUI)
        {
            OnSizeAllocatedNearby(width, height, RootGrid, expandButton.IsOpen);
            return;
        }
        OnSizeAllocatedNearby(width, height, RootGrid, expandButton.IsOpen);
    }
    #region 頁面狠心與回到主頁動作等
    /// <summary>
    /// Sets the navigation bar for the nearby or normal mode and shuts down if this is the nearby
    /// page. It then pops this page. Only when popAsync and onBackKey are both true does
    /// ReceiveExternalRequest get the prompt asking whether the selected station should be the
    /// starting point; every other path sends an empty string.
    /// </summary>
    private async Task GoBack(bool popAsync, bool onBackKey)
    {
        await Task.Run(() => { });
        await Task.WhenAll(
        UIHelper.UIAsync(new Action(async () =>
        {
            Rt.Ins.SetBackButtonNavigationBar(this, KIsNearbyPage);
            if (KIsNearbyPage)
            {
                Shutdown();
            }
            if (popAsync)
            {
                await this.Navigation.PopAsync();
                if (onBackKey)
                {
                    ReceiveExternalRequest("是否選定站點為起點?");
                }
                else
                {
                    ReceiveExternalRequest(string.Empty);
                }
                return;
            }
            // 跳到本頁面以外的頁面去.
            await this.Navigation.PopAsync();
            ReceiveExternalRequest(string.Empty);
        })));
    }
    #endregion
    #region 基類別為布局視藍眉的相關應用程式包含的頁面在啟動時，需要開啟定時讀取訊息的定時器，在離開相關頁面時，需要關閉定時器，在作為子應用程式時，不一定要開啟或關閉定時器 ...
    /// <summary>
    ///  不一定要開啟或關閉定時器 ...
    /// </summary>
    private void OnResume()
    {
        // WinUI calls CreateTimer(false), so no timer starts there; every other platform starts
        // it.
        if (DeviceInfo.Platform == DevicePlatform.WinUI)
        {
            CreateTimer(false);
        }
        else
        {
            CreateTimer(true);
        }
    }
    /// <summary>
    ///  不一定要開啟或關閉定時器 ...
    /// </summary>
    private void OnSleepThis()
    {
        // Only runs its work on WinUI and Android. It clears IsRunTimer and mirrors it to
        // SNearbyMap, cancels GPS processing, stops Timer, then pops the page through
        // GoBack(false, false), which sends an empty request.
        UIHelper.UIMainThread(new Action(async () =>
        {
            await Task.WhenAll(
            UIHelper.UIAsync(new Action(async () =>
            {
                if (DeviceInfo.Platform == DevicePlatform.WinUI || DeviceInfo.Platform == DevicePlatform.Android)
                {
                    await Task.WhenAll(
                    UIHelper.UIAsync(new Action(async () =>
                    {
                        IsRunTimer = false;
                        if (MapMasterPageBase.SNearbyMap != null)
                        {
                            MapMasterPageBase.SNearbyMap.IsGet = IsRunTimer;
                        }
                        GpsXFsCancelProcess();
                        Timer?.Stop();
                        await Task.WhenAll(
                        UIHelper.UIAsync(new Action(async () =>
                        {
                            await GoBack(false, false);
                        })));
                    })));
                }
            })));
        }));
    }
    #endregion
    #region 實作自動定位時的定時器功能
    /// <summary>
    /// Stores the flag and mirrors it to SNearbyMap.IsGet before deciding. A timer is only rebuilt
    /// when run is true; a false value does not stop an existing Timer here.
    /// </summary>
    private void CreateTimer(bool run)
    {
        IsRunTimer = run;
        if (MapMasterPageBase.SNearbyMap != null)
        {
            MapMasterPageBase.SNearbyMap.IsGet = IsRunTimer;
        }
        if (IsRunTimer)
        {
            ReCreateTimer(new Action(() =>
            {
                TimerTick();
            }));
        }
    }
    #endregion
    #region 離開頁面或者進入頁面的時後的流程
    /// <summary>
    /// Refreshes the map, starts the timer through OnResume, then draws the route line from
    /// SNearbyMap on mapView.
    /// </summary>
    protected override async void OnAppearing()
    {
        base.OnAppearing();
        try
        {
            await Task.WhenAll(
            UIHelper.UIAsync(new Action(async () =>
            {
                await Task.WhenAll(
                UIHelper.UIAsync(new Action(async () =>
                {
                    mapView?.Refresh(Mapsui.ChangeType.Continuous);
                    OnResume();
                    MapMasterPageBase.SNearbyMap?.WriteMapRtLine(mapView);
                    await Task.Run(() =>
                    {
                    });
                })));
            })));
        }
        catch
        {
        }
    }
    /// <summary>
    /// 是否執行定時器，如果是 WinUI 預設不執行定時器
    /// </summary>

    public bool IsRunTimer
    {
        // Outside code may switch the timer off, but only this class reads the value. It defaults
        // to true, and TimerTick returns it.
        private get;
        set;
    } = true;

    /// <summary>
    /// Stops the timer and leaves the page through OnSleepThis before letting the base class finish
    /// disappearing.
    /// </summary>
    protected override async void OnDisappearing()
    {
        try
        {
            await Task.WhenAll(
            UIHelper.UIAsync(this, new Action(() =>
            {
                OnSleepThis();
            })));
        }
        catch
        {
        };
        base.OnDisappearing();
    }
    /// <summary>
    /// Event-handler form of OnDisappearing with the same steps, for hooking to an event that
    /// passes sender and EventArgs.
    /// </summary>
    private async void OnUwpDisappearing(object sender, EventArgs e)
    {
        try
        {
            await Task.WhenAll(
            UIHelper.UIAsync(this, new Action(() =>
            {
                OnSleepThis();
            })));
        }
        catch
        {
        };
        base.OnDisappearing();
    }
    #endregion 離開頁面或者進入頁面的時後的流程
    #region 實作按鈕的後退功能
    /// <summary>
    /// Queues GoBack(true, true) on the main thread, so ReceiveExternalRequest gets the start-point
    /// prompt. The base result is returned at once, without waiting for the navigation; both device
    /// branches do the same thing.
    /// </summary>
    protected override bool OnBackButtonPressed()
    {
        try
        {
            UIHelper.UIMainThread(new Action(async () =>
            {
                await Task.WhenAll(
                    UIHelper.UIAsync(this, new Action(async () =>
                    {
                        if (DeviceInfo.Idiom == DeviceIdiom.Watch)
                        {
                            await Task.WhenAll(
                            GoBack(true, true));
                        }
                        else
                        {
                            await Task.WhenAll(
                            GoBack(true, true));
                        }
                    })));
            }));
        }
        catch
        {
        }
        return base.OnBackButtonPressed();
    }
    #endregion
    #region 實作地圖自身的事件
    #region 訂閱事件的函式
    /// <summary>
    /// Each handler is removed before it is added, so calling this more than once never subscribes
    /// a handler twice.
    /// </summary>
    private void SetMapEvents()
    {
        mapView.Info -= OnMapInfo;
        mapView.Info += OnMapInfo;
        mapView.MapClicked -= OnMapClicked;
        mapView.MapClicked += OnMapClicked;
        mapView.PinClicked -= OnMapPinClicked;
        mapView.PinClicked += OnMapPinClicked;
    }
    #endregion 訂閱事件的函式
    #region 設定地圖上述三個基本事件並啟動地圖。
    /// <summary>
    /// Converts a Mapsui tap into TrafficMapLibs event args. A null MapInfo yields zero resolution
    /// and null positions. With a layer, a Station tag is copied for camera, video and nearby
    /// menus, and a TrafficSnapshotImage tag only for ResMenuImage. For example, ResMenuImage with
    /// a Station tag leaves both values null. Any exception returns null.
    /// </summary>
    public TrafficMapLibs.MapLibs.Views.MapsuiInfoEventArgs OnNativeMapInfo(ResMenuTraffices menus,
        Mapsui.MapInfoEventArgs e)
    {
        try
        {
            if (e.MapInfo == null)
            {
                // NumTaps is still carried over, so a tap on empty map area keeps its tap count.
                return new TrafficMapLibs.MapLibs.Views.MapsuiInfoEventArgs
                {
                    TrafficeMenu = menus,
                    NumTaps = e.NumTaps,
                    Resolution = 0d,
                    ScreenPosition = null,
                    WorldPosition = null,
                    StationValue = null,
                    TrafficImage = null
                };
            }
            TrafficMapLibs.MapLibs.Views.MapsuiInfoEventArgs ei = new TrafficMapLibs.MapLibs.Views.MapsuiInfoEventArgs
            {
                TrafficeMenu = menus,
                NumTaps = e.NumTaps,
                Resolution = e.MapInfo.Resolution,
                ScreenPosition = e.MapInfo.ScreenPosition,
                WorldPosition = e.MapInfo.WorldPosition
            };
            if (e.MapInfo.Layer != null)
            {
                switch (menus)
                {
                    case ResMenuTraffices.ResMenuGantry:
                    case ResMenuTraffices.ResMenuCctvVideo:
                    case ResMenuTraffices.ResMenuEye: // 摄像头
                    case ResMenuTraffices.ResMenuMtcHighwayVideo:
                    case ResMenuTraffices.ResMenuMtcMunVideo:
                    case ResMenuTraffices.ResMenuRdsiCctvVideo:
                    case ResMenuTraffices.ResMenuThbVideo:
                    case ResMenuTraffices.ResMenuFrcRoadVideo:
                    case ResMenuTraffices.ResMenuFreewayMessageVideo:
                    case ResMenuTraffices.ResMenuNewMultipleMenu:
                    case ResMenuTraffices.ResMenuNearbyMenu:
                        // 如果该图层有设置Tag,拿到的就是Tag
                        if (e.MapInfo.Layer.Tag is Station station)
                        {
                            // The value is rebuilt through the Station constructor from the
                            // layer's tag instead of being handed back as the tag object itself.
                            ei.StationValue = new Station(station);
                            break;
                        }
                        break;
                    case ResMenuTraffices.ResMenuImage:
                        // 如果该图层有设置Tag,拿到的就是Tag
                        if (e.MapInfo.Layer.Tag is TrafficSnapshotImage image)
                        {
                            ei.TrafficImage = new TrafficSnapshotImage(image);
                            break;
                        }
                        break;
                    default:
                        break;
                }
                return ei;
            }

            // Without a layer there is nothing tagged, so both values are null.
            ei.StationValue = null;
            ei.TrafficImage = null;
            return ei;
        }
        catch
        {
            return null;
        }
    }
    private void OnMapInfo(object sender, Mapsui.MapInfoEventArgs e)
    {
        try
        {
            UIHelper.UIMainThread(new Action(() =>
            {
            }));
        }
        catch
        {
        }
    }
    #endregion 設定地圖上述三個基本事件並啟動地圖。
    #endregion 實作地圖自身的事件
    #region 按鈕事件函式
    /// <summary>
    /// Animates the tapped image by passing it and 100 to ViewAnimation. Only on watches does it
    /// then leave through GoBack(true, true).
    /// </summary>
    private async void WatchBackImageTapped(object sender, EventArgs e)
    {
        try
        {
            await Task.WhenAll(
            UIHelper.UIAsync(this, new Action(async () =>
            {
                Image image = sender as Image;
                if (image != null)
                {
                    await Task.WhenAll(UIHelper.ViewAnimation(image, 100));
                }
                // 如果是手錶, 就需要進行這個設定.
                if (DeviceInfo.Idiom == DeviceIdiom.Watch)
                {
                    await Task.WhenAll(GoBack(true, true));
                }
            })));
        }
        catch
        {
        }
    }
    /// <summary>
    /// Forwards map clicks to the base class handler on the UI thread.
    /// </summary>
    private async void OnMapClicked(object sender, Mapsui.UI.Maui.MapClickedEventArgs e)
    {
        try
        {
            await Task.WhenAll(UIHelper.UIAsync(new Action(() =>
            {
                OnMapClickedBase(sender, e);
            })));
        }
        catch
        {
        }
    }
    /// <summary>
    /// Forwards pin clicks to the base handler, passing mapView, Views1 and LabelPin with both
    /// flags set to true.
    /// </summary>
    private async void OnMapPinClicked(object? sender, Mapsui.UI.Maui.PinClickedEventArgs e)
    {
        try
        {
            await Task.WhenAll(
            UIHelper.UIAsync(new Action(async () =>
            {
                await Task.WhenAll(OnMapPinClickedBase(mapView,
                  true, e, Views1, LabelPin, true)).ConfigureAwait(ConfigureAwait);
            }))).ConfigureAwait(ConfigureAwait);
        }
        catch
        {
        }
    }
    /// <summary>
    /// Ignores event args that are not TappedEventArgs; any other tap goes through
    /// OnListViewItemTapped.
    /// </summary>
    private async void Views1_Item_Tapped(object sender, EventArgs e)
    {
        try
        {
            await Task.WhenAll(
            UIHelper.UIAsync(new Action(async () =>
            {
                TappedEventArgs? tappedArgs = e as TappedEventArgs;
                if (tappedArgs == null)
                {
                    return;
                }
                await Task.WhenAll(
                OnListViewItemTapped(tappedArgs)).ConfigureAwait(ConfigureAwait);
            }))).ConfigureAwait(ConfigureAwait);
        }
        catch
        {
        }
    }
    /// <summary>
    /// Same path as a list item tap, with one extra UI hop. Header taps use the same handler as
    /// item taps.
    /// </summary>
    private async void ExpanderView_HeaderTapped(object sender, EventArgs e)
    {
        try
        {
            await Task.WhenAll(
            UIHelper.UIAsync(new Action(async () =>
            {
                TappedEventArgs? tappedArgs = e as TappedEventArgs;
                if (tappedArgs == null)
                {
                    return;
                }
                await Task.WhenAll(
                UIHelper.UIAsync(new Action(async () =>
                {
                    await Task.WhenAll(
                    OnListViewItemTapped(tappedArgs)).ConfigureAwait(ConfigureAwait);
                }))).ConfigureAwait(ConfigureAwait);
            }))).ConfigureAwait(ConfigureAwait);
        }
        catch
        {
        }
    }
    /// <summary>
    /// 绑定图层按钮点击
    /// </summary>
    private async void ExpandButton_LayoutTapped(object sender, EventArgs e)
    {
        try
        {
            // Re-lays out RootGrid with the expander's new open state.
            await UIHelper.UIAsync(this, new Action(() =>
            {
                ExpandButton_LayoutTappedBase(RootGrid, expandButton.IsOpen);
            }));
        }
        catch
        {
        }
    }
    private void SldMapZoomSize_ValueChanged(object sender, ValueChangedEventArgs e)
    {
    }
    #endregion 按鈕事件函式
    #region 實作部分的函式
    /// <summary>
    /// A non-TappedEventArgs source becomes null through the as-cast before it reaches the base
    /// overload with THIS, KIsNearbyPage and Views1.
    /// </summary>
    private async Task OnListViewItemTapped(object src)
    {
        await Task.WhenAll(
        UIHelper.UIAsync(new Action(async () =>
        {
            await Task.WhenAll(OnListViewItemTapped(THIS, KIsNearbyPage,
                src as TappedEventArgs, Views1)).ConfigureAwait(ConfigureAwait);
        }))).ConfigureAwait(ConfigureAwait);
    }
    #endregion
    #region 定时计时器
    /// <summary>
    /// 更新一次定时器, 返回true则继续运行定时器，返回false则停止定时器
    /// </summary>
    /// <returns></returns>
    private bool TimerTick()
    {
        // Does nothing if SNearbyMap, mapView or RootGrid is missing, or if the network check
        // returns a blank string. Task.WhenAny over a single task simply waits for that task.
        try
        {
            UIHelper.UIMainThread(new Action(async () =>
            {
                if (MapMasterPageBase.SNearbyMap == null)
                {
                    return;
                }
                if (mapView == null)
                {
                    return;
                }
                if (RootGrid == null)
                {
                    return;
                }
                await Task.WhenAny(UIHelper.UIAsync(this, new Action(async () =>
                {
                    if (string.IsNullOrWhiteSpace(Rt.Ins.IsPlatformNetConnected()))
                    {
                        return;
                    }
                    await Task.WhenAny(
                    UIHelper.UIAsync(this, new Action(async () =>
                    {
                        // With no pins, or none tagged with a station or image, the map is rebuilt
                        // from the stored list and item chosen by IsTsi.
                        IList<Pin> pins = MapRT.GetPins(mapView);
                        if (CollectionHelper.IsNullOrEmpty<Pin>(pins))
                        {
                            if (!IsTsi)
                            {
                                await OnConstructor(StationList, StationThis);
                            }
                            else
                            {
                                await OnConstructor(TsiList, TsiThis);
                            }
                        }
                        else
                        {
                            bool found = FindPin(pins);
                            if (!found)
                            {
                                if (!IsTsi)
                                {
                                    await OnConstructor(StationList, StationThis);
                                }
                                else
                                {
                                    await OnConstructor(TsiList, TsiThis);
                                }
                            }
                        }
                        await Task.WhenAny(
                        UIHelper.UIAsync(this, new Action(async () =>
                        {
                            // Reads the pins again after any rebuild. Once a tagged pin is there,
                            // the timer flag is cleared and mirrored to SNearbyMap, so the next
                            // read of IsRunTimer is false. For example, a first tick on an empty
                            // map rebuilds it; if that adds a Station-tagged pin, this check finds
                            // it and stops the timer.
                            IList<Pin> pins2 = MapRT.GetPins(mapView);
                            if (CollectionHelper.IsNullOrEmpty<Pin>(pins2))
                            {
                                return;
                            }
                            await Task.WhenAny(
                            UIHelper.UIAsync(this, new Action(async () =>
                            {
                                bool find = FindPin(pins2);
                                await Task.WhenAny(
                                UIHelper.UIAsync(this, new Action(() =>
                                {
                                    if (find == true)
                                    {
                                        IsRunTimer = false;
                                        MapMasterPageBase.SNearbyMap.IsGet = IsRunTimer;
                                    }
                                })));
                            })));
                        })));
                    })));
                })));
            }));
        }
        catch
        {
        }
        // Mirrors the flag to SNearbyMap once more and returns it as the tick's result.
        if (MapMasterPageBase.SNearbyMap != null)
        {
            MapMasterPageBase.SNearbyMap.IsGet = IsRunTimer;
        }
        return IsRunTimer;
    }
    /// <summary>
    /// Returns true at the first pin whose Tag, or whose PinTag's Tag1 or Tag2, is a Station or a
    /// TrafficSnapshotImage. Pins with a null Tag are skipped, and an empty list gives false. For
    /// example, pins [Tag null, PinTag{Tag1 = text, Tag2 = Station}] return true at the second pin
    /// through Tag2.
    /// </summary>
    private bool FindPin(IList<Pin> pins)
    {
        bool find = false;
        foreach (var pin in pins)
        {
            if (pin.Tag == null)
            {
                continue;
            }
            PinTag pinTag = pin.Tag as PinTag;
            if (pinTag != null)
            {
                var tag1 = pinTag.Tag1;
                var tag2 = pinTag.Tag2;
                if (tag1 is Station || tag1 is TrafficSnapshotImage)
                {
                    find = true;
                    break;
                }
                if (tag2 is Station || tag2 is TrafficSnapshotImage)
                {
                    find = true;
                    break;
                }
            }
            if (pin.Tag is Station || pin.Tag is TrafficSnapshotImage)
            {
                find = true;
                break;
            }
        }
        return find;
    }
    #endregion
}
