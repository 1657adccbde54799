/*
 * Prepares the map page to show either transit stations or traffic snapshot images. Each
 * InitializeAsync sets the title and the shared menu on the UI thread, appends the given items to
 * the page's list, and records the selected item. It then picks the item template from the menu
 * and runs OnConstructor with the list on the UI thread. NearbyMap is separate: it sets up the
 * shared nearby-map helper for this page, then builds the map view inside RootGrid.
 */
using BusStop.HKTrafficLibs;
using GuiView.Libs.Views;
using HKTrafficFaceLibs.FaceLibs;
using HKTrafficFaceLibs.FaceLibs.SnapshotImagesLibs;
using EvroLio.Utils;
using QLibUI.Utils.UIs;
using SRuntime.Runtimes;
using TrafficMapLibs.MapLibs;
using TrafficMapLibs.MapLibs.Views;

namespace BusStop.Pages;

/// <summary>
/// 地图页
/// </summary>
public partial class PageMap : MapPageBase
{

    public async Task InitializeAsync(string title, ResMenuTraffices menu, IList<Station> stations, Station station)
    {
        await UIHelper.UIAsync(this, () =>
        {
            TitleViewText = title;
            // The menu is stored on the shared Rt.Ins instance, and the switch below reads it back
            // from there rather than from the parameter.
            Rt.Ins.TrafficeMenu = menu;
        });

        // A null or empty list is skipped. Items are appended, so a second call adds to the
        // existing StationList instead of replacing it.
        if (!stations.IsNullOrEmpty())
        {
            StationList.AddRange(stations);
        }

        StationThis = station;

        // Correct runs over the whole list after the new stations are appended.
        MapMasterPageBase.Correct(StationList);

        ContentView? childView = null;

        // A menu value not listed here leaves the current ItemTemplate as it was.
        switch (Rt.Ins.TrafficeMenu)
        {
            case ResMenuTraffices.Menu_Pnrs:
                // The factory runs once for each item it realises, so every row gets a new
                // GmbStationView. Its expander header binds TitleIndex and Title, and the two
                // image names mark the expanded and collapsed arrows.
                Views1.ItemTemplate = new DataTemplate(() =>
                {
                    childView = new GmbStationView();
                    return CreateItemTemplate(
                            childView,
                            ExpandFontSize,
                            nameof(Station.TitleIndex),
                            nameof(Station.Title),
                            ExpanderView_HeaderTapped,
                            Views1_Item_Tapped,
                            "Image_ArrowUp",
                            "Image_ArrowDown"
                        );
                });
                break;

            case ResMenuTraffices.Menu_NearbyPoint:
                Views1.ItemTemplate = new DataTemplate(() =>
                {
                    childView = new ContentViewStation();
                    return CreateItemTemplate(
                            childView,
                            ExpandFontSize,
                            nameof(Station.TitleIndex),
                            nameof(Station.Title),
                            ExpanderView_HeaderTapped,
                            Views1_Item_Tapped,
                            "Image_ArrowUp",
                            "Image_ArrowDown"
                        );
                });
                break;

            case ResMenuTraffices.Menu_KMB:
            case ResMenuTraffices.Menu_KMB_CLB:
            case ResMenuTraffices.Menu_MTRB:
            case ResMenuTraffices.Menu_MTRB_LRT:
            case ResMenuTraffices.Menu_SFBT:
            case ResMenuTraffices.Menu_Tram:
            case ResMenuTraffices.Menu_MTRB_L:
            case ResMenuTraffices.Menu_MTRB_R:
            case ResMenuTraffices.Menu_NLB:
                Views1.ItemTemplate = new DataTemplate(() =>
                {
                    // The label font size comes from passing ExpandViewLabelFontSizeDev through
                    // SetFontSizeDefault each time a row is built.
                    childView = new StationForAllContent(true, Rt.Ins.Res)
                    {
                        LabelFontSize = SRunBase.SetFontSizeDefault(ExpandViewLabelFontSizeDev, true)
                    };
                    return CreateItemTemplate(
                            childView,
                            ExpandFontSize,
                            nameof(Station.TitleIndex),
                            nameof(Station.Title),
                            ExpanderView_HeaderTapped,
                            Views1_Item_Tapped,
                            "Image_ArrowUp",
                            "Image_ArrowDown"
                        );
                });
                break;
        }

        // WhenAny over a single task finishes when OnConstructor does. It returns the finished
        // task without rethrowing, so an exception inside OnConstructor does not surface from this
        // await.
        await Task.WhenAny(
            UIHelper.UIAsync(this, async () =>
            {
                await OnConstructor(StationList);
            })).ConfigureAwait(ConfigureAwait);
    }

    public async Task NearbyMap(IList<Station> stations)
    {
        // The helper is prepared for this page and station list before its map view is created on
        // the UI thread below.
        MapMasterPageBase.SNearbyMap.OnPageConstructor(this, stations, NearbyMapType.TYPE, false);

        await UIHelper.UIAsync(this, () =>
        {
            MapMasterPageBase.SNearbyMap.CreateMapView(this, mapView, RootGrid, false);
            // This is set after CreateMapView so that it applies to the view that was just built.
            mapView.MyLocationEnabled = false;
        }).ConfigureAwait(ConfigureAwait);
    }

    public async Task InitializeAsync(string title, ResMenuTraffices menu, IList<TrafficSnapshotImage> list, TrafficSnapshotImage tsi)
    {
        await UIHelper.UIAsync(this, () =>
        {
            TitleViewText = title;
            Rt.Ins.TrafficeMenu = menu;
        });

        if (!list.IsNullOrEmpty())
        {
            TsiList.AddRange(list);
        }

        TsiThis = tsi;

        switch (Rt.Ins.TrafficeMenu)
        {
            case ResMenuTraffices.SnapshotImageMap:
                Views1.ItemTemplate = new DataTemplate(() =>
                {
                    TrafficSnapshotImageMapItemView childView = new();
                    // The nameof expressions only produce the strings "TitleIndex" and "Title", so
                    // the header bindings resolve those names on each snapshot item.
                    return CreateItemTemplate(
                            childView,
                            ExpandFontSize,
                            nameof(Station.TitleIndex),
                            nameof(Station.Title),
                            ExpanderView_HeaderTapped,
                            Views1_Item_Tapped,
                            "Image_ArrowUp",
                            "Image_ArrowDown"
                        );
                });
                break;

            // Any other menu leaves the template unchanged, and the snapshot list is still passed
            // to OnConstructor.
            default:
                break;
        }

        await Task.WhenAny(
            UIHelper.UIAsync(this, async () =>
            {
                await OnConstructor(TsiList);
            })).ConfigureAwait(ConfigureAwait);
    }
}
