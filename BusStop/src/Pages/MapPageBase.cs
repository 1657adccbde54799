/*
 * Extends MapMasterPageBase for the bus stop map pages. It sizes the list area from the page
 * height, and it handles map taps and pin taps by hiding or showing callouts. For a tapped station
 * it fills a ListView or CollectionView with every nearby station at the same coordinates, then
 * selects the matching item. It also wires runtime hooks: the nearby map built from Rt.Ins, GPS
 * cancellation on Android and a tick timer on every platform except WinUI. State is shared through
 * _Width/_Height, Views1Height, SNearbyMap and Timer, and UI changes go through Rt.Ins.UIAsync.
 */
using HKTrafficFaceLibs.FaceLibs;
using HKTrafficFaceLibs.FaceLibs.SnapshotImagesLibs;
using Mapsui;
using Mapsui.Extensions;
using Mapsui.Layers;
using Mapsui.Projections;
using Mapsui.UI.Maui;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using EvroLio;
using EvroLio.Utils;
using QLibUI.Utils;
using QLibUI.Utils.UIs;
using QUIAssembly.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using TrafficMapLibs;
using IxraTec.ForAllLibs;
using static TrafficMapLibs.MapLibs.Views.MapMasterPageBase;
using BusStop.HKTrafficLibs;
using SRuntime.Runtimes;
using Mapsui.Widgets;
using TrafficMapLibs.MapLibs;
using BusStop.Pages;

namespace BusStop.Pages;
public class MapPageBase : TrafficMapLibs.MapLibs.Views.MapMasterPageBase
{
    /// <summary>
    /// Getter-only, so ReCreateTimer calls Create on this same instance each time instead of
    /// replacing it.
    /// </summary>
    protected QLibUI.Utils.CanStopTimer Timer { get; } = new QLibUI.Utils.CanStopTimer();

    public MapPageBase() : base(false)
    {
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
    }

    /// <summary>
    /// Recomputes only when the size differs from the cached _Width/_Height. The new size is stored
    /// before validation, so a NaN or zero height is cached but leaves Views1Height and the grid
    /// unchanged. Example: if height is 800 and HeightPercent were 40, heightUnit is 8 and
    /// Views1Height becomes 320.
    /// </summary>
    protected void OnSizeAllocatedNearby(double width, double height, Grid RootGrid, bool expandButtonIsOpen)
    {
        if (_Width != width || _Height != height)
        {
            _Width = width;
            _Height = height;
            if (!double.IsNaN(_Height) && _Height > 0)
            {
                double heightUnit = _Height / 100;
                if (heightUnit > 0)
                {
                    Views1Height = heightUnit * HeightPercent;
                    // The root grid is re-laid out only on a real size change that produced a new
                    // Views1Height.
                    SetRootGrid(RootGrid, expandButtonIsOpen);
                }
            }
        }
    }

    /// <summary>
    /// Same rules as the overload above, but it only updates Views1Height and leaves grid layout to
    /// the caller.
    /// </summary>
    protected void OnSizeAllocatedNearby(double width, double height)
    {
        if (_Width != width || _Height != height)
        {
            _Width = width;
            _Height = height;
            if (!double.IsNaN(_Height) && _Height > 0)
            {
                double heightUnit = _Height / 100;
                if (heightUnit > 0)
                {
                    Views1Height = heightUnit * HeightPercent;
                }
            }
        }
    }

    /// <summary>
    /// 是否  .ConfigureAwait(false), 在Android似有可能發生 Gdi 異常!
    /// </summary>
    protected bool ConfigureAwait { get; }

    /// <summary>
    /// Only a single tap on a MapView clears callouts. A multi-tap or another sender returns
    /// without touching e.Handled.
    /// </summary>
    protected void OnMapClickedBase(object sender, MapClickedEventArgs e)
    {
        if (sender is not MapView mapView)
        {
            return;
        }
        if (e.NumOfTaps > 1)
        {
            return;
        }
        mapView.HideCallouts();
        mapView.RefreshGraphics();
        e.Handled = true;
    }

    /// <summary>
    /// ListView
    /// </summary>
    /// <param name="stationSrc"></param>
    /// <param name="TsiSrc"></param>
    /// <param name="Views1"></param>
    /// <param name="LabelPin"></param>
    private async Task ClickedPin(object stationSrc, object TsiSrc, ListView Views1, Label LabelPin)
    {
        // For a station, the label shows its Index. If a map exists and is not the nearby page, it
        // stops there. Otherwise it gathers every station in the nested MapNearbyData.ItemList
        // whose coordinates equal the tapped one, so two route entries at one stop both appear. If
        // Rt.Ins.Map is null, the label is left untouched but the lookup still runs.
        if (stationSrc is Station station)
        {
            await Task.WhenAll(Rt.Ins.UIAsync(() =>
            {
                if (Rt.Ins.Map != null)
                {
                    if (Rt.Ins.Map.IsNearbyPage)
                    {
                        Views1.ItemsSource = null;
                        // Setting the text to empty first makes the next assignment a real change,
                        // even when the index equals the text already shown.
                        LabelPin.Text = string.Empty;
                        LabelPin.Text = station.Index;
                    }
                    else
                    {
                        LabelPin.Text = string.Empty;
                        LabelPin.Text = station.Index;
                        return;
                    }
                }
                // NaN coordinates skip the lookup and leave ItemsSource as the branch above set
                // it.
                if (!double.IsNaN(station.Latitude) && !double.IsNaN(station.Longitude))
                {
                    // If there is no nearby data, the method exits with the list as already set,
                    // which is null on the nearby page.
                    if (SNearbyMap.MapNearbyData == null) { return; }
                    if (SNearbyMap.MapNearbyData.ItemList == null) { return; }
                    if (SNearbyMap.MapNearbyData.ItemList.Count <= 0) { return; }

                    var s1 = new List<Station>();
                    foreach (var item1 in SNearbyMap.MapNearbyData.ItemList)
                    {
                        foreach (var item2 in item1)
                        {
                            // Exact double equality, so only stations stored with identical
                            // coordinates are grouped.
                            if (item2.Latitude == station.Latitude && item2.Longitude == station.Longitude)
                            {
                                s1.Add(item2);
                            }
                        }
                    }
                    if (!s1.IsNullOrEmpty())
                    {
                        Views1.ItemsSource = s1;
                    }
                    else
                    {
                        Views1.ItemsSource = null;
                    }
                }
            }));
        }
        else if (TsiSrc is TrafficSnapshotImage tsi)
        {
            await Task.WhenAll(Rt.Ins.UIAsync(() =>
            {
                LabelPin.Text = string.Empty;
                LabelPin.Text = tsi.Index;

            }));
        }
    }

    /// <summary>
    /// Same logic as the ListView overload, targeting a CollectionView's ItemsSource.
    /// </summary>
    private async Task ClickedPin(object stationSrc, object TsiSrc, CollectionView Views1,Label LabelPin)
    {
        if (stationSrc is Station station)
        {
            await Task.WhenAll(Rt.Ins.UIAsync(() =>
            {
                if (Rt.Ins.Map != null)
                {
                    if (Rt.Ins.Map.IsNearbyPage)
                    {
                        Views1.ItemsSource = null;
                        LabelPin.Text = string.Empty;
                        LabelPin.Text = station.Index;
                    }
                    else
                    {
                        LabelPin.Text = string.Empty;
                        LabelPin.Text = station.Index;
                        return;
                    }
                }
                if (!double.IsNaN(station.Latitude) && !double.IsNaN(station.Longitude))
                {
                    if (SNearbyMap.MapNearbyData == null) { return; }
                    if (SNearbyMap.MapNearbyData.ItemList == null) { return; }
                    if (SNearbyMap.MapNearbyData.ItemList.Count <= 0) { return; }

                    var s1 = new List<Station>();
                    foreach (var item1 in SNearbyMap.MapNearbyData.ItemList)
                    {
                        foreach (var item2 in item1)
                        {
                            if (item2.Latitude == station.Latitude && item2.Longitude == station.Longitude)
                            {
                                s1.Add(item2);
                            }
                        }
                    }
                    if (!s1.IsNullOrEmpty())
                    {
                        Views1.ItemsSource = s1;
                    }
                    else
                    {
                        Views1.ItemsSource = null;
                    }
                }
            }));
        }
        else if (TsiSrc is TrafficSnapshotImage tsi)
        {
            await Task.WhenAll(Rt.Ins.UIAsync(() =>
            {
                LabelPin.Text = string.Empty;
                LabelPin.Text = tsi.Index;
            }));
        }
    }

    /// <summary>
    /// Classifies collOrListView as ListView (0) or CollectionView (1). Any other object marks the
    /// tap handled and stops. On the nearby page, a single tap on a tagged pin shows its callout,
    /// refills the list with co-located stations and selects the item. Elsewhere, exactly one tap
    /// shows the callout, selects the item on the UI thread and redraws the map.
    /// </summary>
    protected async Task OnMapPinClickedBase(MapView mapView,bool isNearbyPage, PinClickedEventArgs e, object collOrListView,Label LabelPin, bool hideCallouts)
    {
        ListView listView = null;
        if (collOrListView is ListView v1) { listView = v1; }

        CollectionView collView = null;
        if (collOrListView is CollectionView v2) { collView = v2; }

        int obj = -1;
        if (listView != null) { obj = 0; }
        if (collView != null) { obj = 1; }
        if (obj == -1) { e.Handled = true; return; }
        switch (obj)
        {
            case 0:
                if (listView == null) { return; }
                break;
            case 1:
                if (collView == null) { return; }
                break;
            default:
                e.Handled = true;
                return;
        }

        //*選中 Pin 後
        if (isNearbyPage)
        {
            // Double taps on the nearby page are consumed without any change.
            if (e.NumOfTaps > 1)
            {
                e.Handled = true;
                return;
            }
            if (e.Pin == null) { e.Handled = true; return; }
            if (e.Pin.Tag == null) { e.Handled = true; return; }
            // Hiding the others first leaves only this pin's callout open, when the caller asks
            // for it.
            if (hideCallouts && mapView != null)
            {
                mapView.HideCallouts();
            }
            e.Pin.ShowCallout();
            // Empties the list at once so stale rows do not stay visible while ClickedPin rebuilds
            // it.
            if (Rt.Ins.Map != null && Rt.Ins.Map.IsNearbyPage)
            {
                switch (obj)
                {
                    case 0:
                        listView.ItemsSource = null;
                        break;
                    case 1:
                        collView.ItemsSource = null;
                        break;
                    default:
                        break;
                }
            }
            switch (obj)
            {
                case 0:
                    await Task.WhenAll(ClickedPin(e.Pin.Tag, null, listView, LabelPin));
                    break;
                case 1:
                    await Task.WhenAll(ClickedPin(e.Pin.Tag, null, collView, LabelPin));
                    break;
            }
            // Selection runs only after ClickedPin's awaited task has finished, so it follows the
            // ItemsSource that ClickedPin assigned.
            switch (obj)
            {
                case 0:
                    ClickMapSelectListViewItem(e.Pin.Tag, listView);
                    break;
                case 1:
                    ClickMapSelectListViewItem(e.Pin.Tag, collView);
                    break;
            }
            e.Handled = true;
        }
        else
        {
            // Off the nearby page, anything but exactly one tap, including zero, is consumed and
            // ignored.
            if (e.NumOfTaps != 1 )
            {
                e.Handled = true;
                return;
            }
            if (e.Pin == null) { e.Handled = true; return; }
            // The outer Action is async: it shows the callout, then awaits a second UI call that
            // selects the item and redraws.
            await Task.WhenAll(Rt.Ins.UIAsync(new Action(async () =>
            {
                e.Pin.ShowCallout();
                await Task.WhenAll(Rt.Ins.UIAsync(() =>
                {
                    // A pin without a Tag still gets its callout and a redraw, but no list
                    // selection.
                    if (e.Pin.Tag != null)
                    {
                        switch (obj)
                        {
                            case 0:
                                ClickMapSelectListViewItem(e.Pin.Tag, listView);
                                break;
                            case 1:
                                ClickMapSelectListViewItem(e.Pin.Tag, collView);
                                break;
                        }
                    }
                    mapView.RefreshGraphics();
                    e.Handled = true;
                })).ConfigureAwait(ConfigureAwait);
            }))).ConfigureAwait(ConfigureAwait);
        }
    }

    /// <summary>
    /// Same tap rules as the list-aware overload, but it only manages callouts and leaves any list
    /// untouched.
    /// </summary>
    protected async Task OnMapPinClickedBase(MapView mapView,bool isNearbyPage, PinClickedEventArgs e, bool hideCallouts)
    {
        //*選中 Pin 後
        if (isNearbyPage)
        {
            if (e.NumOfTaps > 1)
            {
                e.Handled = true;
                return;
            }
            if (e.Pin == null) { e.Handled = true; return; }
            if (e.Pin.Tag == null) { e.Handled = true; return; }
            if (hideCallouts)
            {
                if (mapView != null)
                {
                    mapView.HideCallouts();
                }
            }
            e.Pin.ShowCallout();
            e.Handled = true;
        }
        else
        {
            if (e.NumOfTaps != 1 )
            {
                e.Handled = true;
                return;
            }
            if (e.Pin == null) { e.Handled = true; return; }
            // WhenAny over a single task completes when that task does, without rethrowing its
            // exception.
            await Task.WhenAny(Rt.Ins.UIAsync(new Action(async () =>
            {
                e.Pin.ShowCallout();
                await Task.WhenAny(Rt.Ins.UIAsync(() =>
                {
                    mapView.RefreshGraphics();
                    e.Handled = true;
                })).ConfigureAwait(ConfigureAwait);
            }))).ConfigureAwait(ConfigureAwait);
        }
    }

    /// <summary>
    /// Re-lays the root grid with the expand button's current open state.
    /// </summary>
    protected void ExpandButton_LayoutTappedBase(Grid RootGrid, bool expandButtonIsOpen)
    {
        SetRootGrid(RootGrid, expandButtonIsOpen);
    }

    /// <summary>
    /// The base height comes from the device height in pixels reported by AppHelper.
    /// </summary>
    protected override double AppDeviceParamsHeight => AppHelper.HeightPixel;

    /// <summary>
    /// Expression-bodied, so each read creates a new RtsControl around the Rt.Ins singleton.
    /// </summary>
    protected override RtsControl RtsCtrl => new(Rt.Ins);

    protected override void CreateSNearbyMapForms()
    {
        // Replaces any previous SNearbyMap with one tied to the current runtime, preferences and
        // Rt.Ins.Map.
        SNearbyMap = new(Rt.Ins, Prefers.Ins, Rt.Ins.Map);
    }

    protected override void GpsXFsCancelProcess()
    {
        // 必須放到系統內部把GPS Permissions 取消, 同時不在前景時取消, 目前會出現問題!!
        if (AppHelper.Platforms.Android)
        {
            // Does nothing on other platforms, or when the Android GPS instance is null.
            if (Rt.Ins.InsGpsAndroid != null) { Rt.Ins.InsGpsAndroid.CancelProcess(); }
        }
    }

    protected override void ReCreateTimer(Action timerTick)
    {
        // Queued on the main thread, then run through UIAsync, so Timer.Create executes on the UI
        // thread with this page and the given tick; WinUI gets no timer.
        SRuntime.Runtimes.SRunBase.UIMainThread(async () =>
        {
            await SRuntime.Runtimes.SRunBase.UIAsync(() =>
            {
                if (!AppHelper.Platforms.WinUI)
                {
                    Timer.Create(this, timerTick);
                }
            }); // 先建立 Timer 讓 Platforms Android 前進一看. Timer 會讓 Android 即時送出座標, 也會讓其他地圖重新繪製
        });

    }
}
