/*
 * Light rail page that shows tappable grids for zones and stops and can open a map of stops near
 * the selected stop. The parameterless constructor sets up the navigation bar on the UI thread. On
 * a watch it also wires an image as the back button. Taps record the tapped item's kind in
 * MethodType and hand the item on to the per-grid handlers. The nearby-stop handler matches the
 * stop text against an embedded coordinate file and keeps the result and search data in the
 * runtime's shared LRT booster before pushing the map page. ViewModel.IsRunning blocks reentry and
 * is cleared on each return path after it is set.
 */
using System.Windows.Input;
using ClassLibs.ClassLib;
using GuiView.Libs.Models;
using GuiView.Libs.Views;
using HKTrafficFaceLibs.FaceLibs;
using EvroLio.Utils;
using QLibUI.Utils.UIs;
using SRuntime.Runtimes;
using STraffic.STrafficLibs;
using STraffic.STrafficLibs.Controllers;
using IxraTec.ForAllLibs;
using IxraTec.ForAllLibs.AllSearchForAllLibs;
using IxraTec.ForAllLibs.AllSearchForAllLibs.Classes;
using IxraTec.ForAllLibs.ViewModels;
using static QLibUI.Utils.UIs.UIHelper;

namespace BusStop.Pages.WinUIs;

/// <summary>
/// LRT
/// </summary>
public partial class PageLRT : ContentPage
{
    #region Private 字段

    /// <summary>
    /// Name passed to GridTextItemWinUI.MakeChildren as the font size for the items of both grids.
    /// </summary>
    private const string FontSize_Header = "FontSize_Header";

    #endregion

    #region Private 属性
    /// <summary>
    /// One controller per page, bound to the shared runtime; the settings command uses it to open
    /// the settings page.
    /// </summary>
    private RtsControl RtsCtrl { get; } = new(BusStop.HKTrafficLibs.Rt.Ins);
    #endregion

    public bool UseNearbyStopIcon { get; set; } = true;


    #region Public 构造函数

    /// <summary>
    /// 新開啟，沒查詢
    /// </summary>
    public PageLRT() : this(null)
    {
        try
        {
            // The page and its view model are built by PageLRT(SearchAllDataItem?), which also
            // loads the zones; the navigation bar is set on the main thread.
            BusStop.HKTrafficLibs.Rt.Ins.UIMainThread(async () =>
            {
                await Task.WhenAny(
                    BusStop.HKTrafficLibs.Rt.Ins.UIAsync(this, async () =>
                    {
                        // Hides the navigation bar's back button; on a watch the page shows its
                        // own back button instead, and the Img button is wired as the back action.
                        BusStop.HKTrafficLibs.Rt.Ins.SetBackButtonNavigationBar(this, false);

                        if (Microsoft.Maui.Devices.DeviceInfo.Idiom == Microsoft.Maui.Devices.DeviceIdiom.Watch)
                        {
                            UIHelper.SetHasBackButton(this, true);
                            Img.Clicked += OnButtonBackClicked;
                        }

                        // With a null search item OnPageLoad builds nothing, so the existing view
                        // model is kept.
                        await Task.WhenAny(
                        OnPageLoad(null));
                    }

                ));
            });
        }
        catch
        {
            // Clears the busy flag if scheduling the setup throws.
            ViewModel.IsRunning = false;
        }
    }

    #endregion

    #region Private 方法

    /// <summary>
    /// Replaces ViewModel with one seeded from a search result: the zone type looked up by zone
    /// name, the station as Title1 and the location as StrViews2. The nearby-stop handler later
    /// requires both of those to be non-blank. A null item leaves ViewModel unchanged.
    /// </summary>
    private async Task OnPageLoad(SearchAllDataItem? searchItem)
    {
        await Task.WhenAny(
        BusStop.HKTrafficLibs.Rt.Ins.UIAsync(this, async () =>
        {
            if (searchItem is not null)
            {
                ViewModel = new(typeof(BusStop.Properties.Resources), typeof(MainPage), BusStop.HKTrafficLibs.Rt.Ins)
                {
                    ZoneType = LrtZoneHelper.Ins.FromName(searchItem.Zone),
                    Title1 = searchItem.Station,
                    StrViews2 = searchItem.Location
                };
            }
        }));
    }

    private void OnButtonBackClicked(object? sender, EventArgs e)
    {
        try
        {
            BusStop.HKTrafficLibs.Rt.Ins.UIMainThread(() =>
            {
            });
        }
        catch
        {
        }
    }

    #endregion

    #region 查询结果的属性

    /// <summary>
    /// Reassigned by OnPageLoad when a search item is given; its IsRunning flag is the busy state
    /// shared by the tap handlers and the nearby-stop button.
    /// </summary>
    public LrtViewModel ViewModel { get; private set; }

    /// <summary>
    /// 对应 <see cref="MethodType"/>
    /// </summary>
    private MethodTypeSearchFlags MethodType { get; set; }

    /// <summary>
    /// Search item built from the name of a tapped rail station.
    /// </summary>
    private SearchAllDataItem? ParamSearch { get; set; }

    #endregion

    #region 服务

    /// <summary>
    /// The culture decides the first grid's column count: two columns for simplified Chinese, one
    /// for every other culture.
    /// </summary>
    private int Views1ColumnCount(UICultureFlags culture)
    {
        switch (culture)
        {
            case UICultureFlags.zh_CN:
                return 2;

            default:
                return 1;
        }
    }

    #endregion

    #region Commands
    /// <summary>
    /// Each read of the property builds a new Command; navigation errors are swallowed, so a failed
    /// open leaves the page as it is.
    /// </summary>
    public ICommand TbiSetting_Clicked_Command => new Command(() =>
    {

        try
        {
            RtsCtrl.GotoSettingaPage(new PageSettings());
        }
        catch
        {
        }

    });
    #endregion



    #region Events

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        // The override work runs only when the last tapped item's kind was ParamSearch, and only
        // after Initialized completes.
        if (MethodType == MethodTypeSearchFlags.ParamSearch)
        {
            // Initialized must be assigned before this point, because awaiting a null task throws.
            await Initialized;
            AppearingOverride();
        }
    }

    private Task Initialized { get; set; }

    partial void AppearingOverride();

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
    }

    protected override bool OnBackButtonPressed()
    {
        try
        {
            UIHelper.UIMainThread(() =>
            {
                // Cleans up the search object made by the nearby-stop handler, if one exists, and
                // the page then goes back as usual.
                SearchAll?.Cleanup();
            });
        }
        catch
        {

        }

        return base.OnBackButtonPressed();
    }

    private void Views1_Item_Tapped(object? sender, EventArgs e)
    {
        try
        {
            BusStop.HKTrafficLibs.Rt.Ins.UIMainThread(() =>
            {
                // Only grid text items whose binding context is a TextItem are handled; any other
                // sender returns without changes.
                if (sender is not GridTextItemWinUI.TextItemView view) return;
                if (view.BindingContext is not TextItem item) return;

                // The item's Tag names its kind, with None as the fallback value; every kind
                // except RailStation takes the default branch.
                MethodType = item.Tag.ToEnum<MethodTypeSearchFlags>(MethodTypeSearchFlags.None);
                switch (MethodType)
                {
                    case MethodTypeSearchFlags.RailStation:
                        {
                            // Only the station name is kept, so the zone and location on this
                            // search item stay unset.
                            ParamSearch = PopuRailStation(item.Text);

                            break;
                        }
                    default:
                        // A zone: its stops are listed in Views2.
                        MyViews1LabelTextTapped(view);
                        break;
                }
            });
        }
        catch
        {
            ViewModel.IsRunning = false;
        }
        finally
        {
            // The busy flag is cleared whether the tap succeeded or threw.
            ViewModel.IsRunning = false;
        }
    }

    /// <summary>
    /// The search item for a rail station picked by its name.
    /// </summary>
    private SearchAllDataItem PopuRailStation(string station)
    {
        return new SearchAllDataItem { Station = station };
    }

    private void Views2_Item_Tapped(object? sender, EventArgs e)
    {
        try
        {
            BusStop.HKTrafficLibs.Rt.Ins.UIMainThread(() =>
            {
                if (sender is not GridTextItemWinUI.TextItemView view) return;
                if (view.BindingContext is not TextItem item) return;

                // Tags are parsed as in the first grid, but this grid routes every kind the same
                // way.
                MethodType = item.Tag.ToEnum<MethodTypeSearchFlags>(MethodTypeSearchFlags.None);
                // A stop: its routes and times are listed in Views3.
                MyViews2LabelTextTapped(view);
            });
        }
        catch
        {
            ViewModel.IsRunning = false;
        }
        finally
        {
            ViewModel.IsRunning = false;
        }
    }

    private void Views3_Item_Tapped(object? sender, EventArgs e)
    {
    }

    private void MapIcon_Clicked(object sender, EventArgs e)
    {
        try
        {
            BusStop.HKTrafficLibs.Rt.Ins.UIMainThread(() =>
            {
            });
        }
        catch
        {
        }
    }
    private void UpdateTime_Clicked(object sender, EventArgs e)
    {
        try
        {
            BusStop.HKTrafficLibs.Rt.Ins.UIMainThread(async () =>
            {
                // A fixed pause of 100 ms on the UI thread.
                const int delay = 100;

                await Task.Delay(delay);
            });
        }
        catch
        {
            ViewModel.IsRunning = false;
        }
        finally
        {
            ViewModel.IsRunning = false;
        }
    }

    /// <summary>
    /// Created by the first nearby-stop search and reused by later ones; cleaned up on back
    /// navigation.
    /// </summary>
    private SSearchAll? SearchAll { get; set; }

    private async void NearbyStopIcon_Clicked(object sender, EventArgs e)
    {
        try
        {
            // A run already in progress turns the tap into a no-op, so rapid taps do not start
            // parallel searches.
            if (ViewModel.IsRunning)
            {
                return;
            }

            await BusStop.HKTrafficLibs.Rt.Ins.UIAsync(this, async () =>
            {
                // same becomes true when the chosen stop matches the one cached in the booster,
                // which lets the cached search results be reused.
                bool same = false;
                int delay = 100;

                ViewModel.IsRunning = true;

                // A 100 ms pause follows setting the busy flag, and another one follows reading
                // the file.
                await Task.Delay(delay);

                await BusStop.HKTrafficLibs.Rt.Ins.UIAsync(this, async () =>
                {
                    // Both texts are required: Title1 becomes the map stop's direction and
                    // description, and StrViews2 becomes its address and the text matched against
                    // the coordinate file.
                    if (string.IsNullOrWhiteSpace(ViewModel.Title1))
                    {
                        ViewModel.IsRunning = false;
                        return;
                    }

                    if (string.IsNullOrWhiteSpace(ViewModel.StrViews2))
                    {
                        ViewModel.IsRunning = false;
                        return;
                    }

                    // Loads the light rail coordinate entries from the embedded resource named by
                    // the runtime constants.
                    var latLons = await ViewModel.LrtController.Reader.ReadEmbeddedFileTo(
                        BusStop.HKTrafficLibs.RtConstants.Ins.MTR_LRT_FileNameSpace,
                        BusStop.HKTrafficLibs.RtConstants.Ins.LRT_FileName,
                        BusStop.HKTrafficLibs.Rt.Ins);

                    await Task.Delay(delay);

                    await BusStop.HKTrafficLibs.Rt.Ins.UIAsync(this, async () =>
                    {
                        if (CollectionHelper.IsNullOrEmpty(latLons))
                        {
                            ViewModel.IsRunning = false;
                            return;
                        }

                        TextLatLon? assign = null;

                        var culture = RTRunner.Ins.GetUICulture();
                        // The first match wins. Entries missing any of the three names or with
                        // invalid coordinates are skipped, and the loop stops at the first entry
                        // that Compare matches to StrViews2 under the current culture. With no
                        // match, assign stays null and the check below ends the run.
                        foreach (var latLon in latLons)
                        {
                            if (!string.IsNullOrWhiteSpace(latLon.EN) &&
                                !string.IsNullOrWhiteSpace(latLon.TC) &&
                                !string.IsNullOrWhiteSpace(latLon.SC) &&
                                SSearchHelper.Ins.IsLatLonOK(latLon.Latitude, latLon.Longitude))
                            {
                                assign = SSearchHelper.Ins.Compare(culture, latLon, ViewModel.StrViews2);

                                if (assign is not null)
                                {
                                    break;
                                }
                            }
                        }

                        if (!SSearchHelper.Ins.IsTextLatLonOK(assign))
                        {
                            ViewModel.IsRunning = false;
                            return;
                        }

                        // The booster belongs to the runtime, so its map parameter and search data
                        // persist between taps.
                        var booster = BusStop.HKTrafficLibs.Rt.Ins.LrtBooster;
                        // Example: the first tap finds MapParam null and builds one, so same is
                        // false and a fresh search runs. A later tap on the same stop builds a
                        // parameter whose stop string equals both StringParam and the string of
                        // the booster's stored stop. same is then true and the old MapParam is
                        // kept, while any other stop replaces it.
                        if (booster.MapParam is null)
                        {
                            booster.MapParam = CreateNewMapParam(assign!);
                            same = false;
                        }
                        else
                        {
                            // This parameter serves only for comparison; when the stops differ, a
                            // further one is built and stored.
                            var newMapParam = CreateNewMapParam(assign!);

                            if (!string.IsNullOrWhiteSpace(booster.StringParam) &&
                                booster.Stop is not null &&
                                newMapParam is not null)
                            {
                                if (newMapParam.Stop is not null)
                                {
                                    var newStopString = NearbyStopBoosterUtils.ToStopSourceTypeString(newMapParam.Stop);
                                    var lastStopString = NearbyStopBoosterUtils.ToStopSourceTypeString(booster.Stop);

                                    if (booster.StringParam == newStopString && booster.StringParam == lastStopString)
                                    {
                                        same = true;
                                    }
                                    else
                                    {
                                        booster.MapParam = CreateNewMapParam(assign!);
                                        same = false;
                                    }
                                }
                                else
                                {
                                    booster.MapParam = CreateNewMapParam(assign!);
                                    same = false;
                                }
                            }
                            else
                            {
                                booster.MapParam = CreateNewMapParam(assign!);
                                same = false;
                            }
                        }

                        booster.SetStringParam();
                        var latLonX = booster.CreateLatLon();

                        if (SearchAll is null)
                        {
                            SearchAll = BusStop.HKTrafficLibs.Rt.Ins.SSearchAllNew();
                        }

                        // Reset before every search on the shared object.
                        SearchAll.IsSkip = false;

                        // For the same stop, cached results are reused and a search runs only if
                        // there are none; a different stop always gets a fresh search.
                        if (same)
                        {
                            if (booster.Datas is null)
                            {
                                booster.Datas = await BusStop.HKTrafficLibs.Rt.Ins.SearchNearbyStops(SearchAll, latLonX);
                            }
                        }
                        else
                        {
                            booster.Datas = await BusStop.HKTrafficLibs.Rt.Ins.SearchNearbyStops(SearchAll, latLonX);
                        }

                        // A null search result ends the run without opening the map.
                        if (booster.Datas is null)
                        {
                            ViewModel.IsRunning = false;
                            return;
                        }

                        if (same)
                        {
                            // DupDatas is called only when the cached stop is reused.
                            booster.DupDatas();
                        }

                        // Opens the nearby-stop map with the booster's current parameter, which is
                        // the kept one when same is true.
                        PushPageHelper.Ins.PushPage(new PageMapNbs(booster.MapParam), false);

                        ViewModel.IsRunning = false;
                    });
                });
            });
        }
        catch
        {
            // Any exception from the chain clears the busy flag, so the button can be used again.
            ViewModel.IsRunning = false;
        }
    }

    /// <summary>
    /// Builds a light rail station stop whose direction and description come from Title1 and
    /// whose address comes from StrViews2. The matched coordinate entry is kept in Tag. It never
    /// returns null, even though the return type allows it.
    /// </summary>
    private NearbyStopMapParam? CreateNewMapParam(TextLatLon oneLatLon)
    {
        var assignMapParam = new NearbyStopMapParam();
        {
            assignMapParam.Stop = new NearbyStopSource();

            // The source type is set before the station is attached, and the same Stop object is
            // then filled through the stop alias.
            assignMapParam.Stop.SourceType = SearchDataTypeFlags.LRT;
            var stop = assignMapParam.Stop;

            stop.Station = new Station()
            {
                Provider = BusStop.HKTrafficLibs.Rt.Ins.Res.Get(ResMenuTraffices.LRT),
                Direction = ViewModel.Title1,
                Description = ViewModel.Title1,
                Address = ViewModel.StrViews2,
                Latitude = oneLatLon.Latitude,
                Longitude = oneLatLon.Longitude,
                Tag = oneLatLon
            };
        };

        return assignMapParam;
    }

    /// <summary>
    /// LRT 1
    /// </summary>
    private async Task MakeViews1(UICultureFlags culture)
    {
        await BusStop.HKTrafficLibs.Rt.Ins.UIAsync(() =>
        {
            var columnCount = Views1ColumnCount(culture);
            // RtsControl derives each column's minimum width from 400 for the current culture.
            var columnMinWidth = RtsControl.GetCultureMinWidth(400d, true);

            // Fills Views1 from ItemsSource1, and each item's tap goes to Views1_Item_Tapped.
            GridTextItemWinUI.MakeChildren(
                    Views1,
                    ViewModel.ItemsSource1,
                    true,
                    columnCount, FontSize_Header,
                    Views1_Item_Tapped, columnMinWidth);
        });
    }

    /// <summary>
    /// LRT 2
    /// </summary>
    private async Task MakeViews2()
    {
        await BusStop.HKTrafficLibs.Rt.Ins.UIAsync(() =>
        {
            var columnCount = Views2ColumnCount();
            var columnMinWidth = RtsControl.GetCultureMinWidth(400d, true);

            // Fills Views2 from ItemsSource2, and each item's tap goes to Views2_Item_Tapped.
            GridTextItemWinUI.MakeChildren(
                    Views2,
                    ViewModel.ItemsSource2,
                    true,
                    columnCount, FontSize_Header,
                    Views2_Item_Tapped, columnMinWidth);
        });
    }

    private int Views2ColumnCount(bool custom, int count)
    {
        // Device kind is checked in this order: desktop or TV gives 6 columns, tablet gives 3, and
        // a phone applies the culture rule only when custom is set. Any other device gets 1.
        // Example: a phone in simplified Chinese with count 2 gets 2 columns, while a phone in
        // English gets 1.
        if (AppHelper.Idioms.Desktop || AppHelper.Idioms.TV)
        {
            return 6;
        }

        if (AppHelper.Idioms.Tablet)
        {
            return 3;
        }

        if (AppHelper.Idioms.Phone)
        {
            if (custom)
            {
                var culture = RTRunner.Ins.GetUICulture();
                switch (culture)
                {
                    case UICultureFlags.zh_CN:
                        {
                            return count;
                        }

                    default:
                        {
                            return 1;
                        }
                }
            }
            else
            {
                return 1;
            }
        }

        return 1;
    }

    private int Views2ColumnCount()
    {
        LrtZoneTypes lrtZoneTypes = ViewModel.ZoneType;

        // The parameterless form always requests the culture rule with two columns, so only phones
        // in simplified Chinese get 2 columns from it.
        return Views2ColumnCount(true, 2);
    }

    #endregion

}
