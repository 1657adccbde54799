/*
 * Wires the map-related buttons and grid layout of the Gmb page. A map click turns the page's
 * Stops into Station records and opens a map focused on one of them. A nearby-stop click finds the
 * stop named by Message5 and builds a NearbyStopMapParam from it. It then searches for stops
 * around that point and pushes PageMapNbs. The search result is cached on the shared
 * Rt.Ins.GmbBooster, so repeated taps on an unchanged stop can reuse its Datas instead of
 * searching again. The remaining members read tapped items from events or cells, format search
 * messages, toggle expandable sections and fill the Views1–Views3 grids.
 */
using BusStop.HKTrafficLibs;
using ClassLibs.ClassLib;
using GuiView.Libs.Views;
using HKTrafficFaceLibs.FaceLibs;
using EvroLio.Utils;
using QLibUI.Utils.UIs;
using SRuntime.Runtimes;
using STraffic.STrafficLibs.GmbLibs;
using STraffic.STrafficLibs.GmbLibs.Gmb;
using IxraTec.ForAllLibs;
using IxraTec.ForAllLibs.AllSearchForAllLibs;
using IxraTec.ForAllLibs.AllSearchForAllLibs.Classes;
using IxraTec.ForAllLibs.GmbForAllLibs;
using IxraTec.ForAllLibs.ViewModels;

namespace BusStop.Pages.WinUIs;

public partial class PageGmb : PageNormalBase, IGmbPage
{
    #region Views6

    void Views6_Item_Tapped(object sender, EventArgs e)
    {
    }

    #endregion Views6

    /// <summary>
    /// Bails out while another handler holds ViewModel.IsRunning. The animation and map navigation
    /// are queued on the main thread without awaiting them, so IsRunning is cleared straight after
    /// queuing. Task.WhenAny over a single task waits for it to finish but does not rethrow its
    /// exception.
    /// </summary>
    private void MapIcon_Clicked(object sender, EventArgs e)
    {
        var fn = PN + ".MapIcon_Clicked 正在執行 ";
        try
        {
            if (ViewModel.IsRunning)
            {
                return;
            }
            Rt.Ins.UIMainThread(async () =>
            {
                if (sender is ImageButton ib)
                {
                    await Task.WhenAny(UIHelper.ImageButtonAnimation(ib));
                }
                await Task.WhenAny(GoToMapPage(fn));
            });
            ViewModel.IsRunning = false;
        }
        catch
        {
            ViewModel.IsRunning = false;
        }
    }

    /// <summary>
    /// Created lazily on the first nearby-stop tap and kept for later taps. Its IsSkip is reset to
    /// false before each search.
    /// </summary>
    private SSearchAll? SearchAll
    {
        get;
        set;
    }

    /// <summary>
    /// Sets ViewModel.IsRunning as a busy flag and clears it on each return path and in the catch.
    /// While it is set, a repeated tap returns at once. The 100 ms delay runs after the flag is
    /// raised, so taps during that pause are already rejected.
    /// </summary>
    private async void NearbyStopIcon_Clicked(object sender, EventArgs e)
    {
        try
        {
            if (ViewModel.IsRunning)
            {
                return;
            }
            await Rt.Ins.UIAsync(this, async () =>
            {
                bool same = false;
                var delay = 100;
                //避免重覆按
                ViewModel.IsRunning = true;
                await Task.Delay(delay);
                await Rt.Ins.UIAsync(this, async () =>
                {
                    // All six messages must be non-blank before any lookup. Message5 is the stop
                    // name matched below, and Message4 is folded into the Direction text by
                    // CreateNewMapParam.
                    if (string.IsNullOrWhiteSpace(ViewModel.Message1) ||
                        string.IsNullOrWhiteSpace(ViewModel.Message2) ||
                        string.IsNullOrWhiteSpace(ViewModel.Message3) ||
                        string.IsNullOrWhiteSpace(ViewModel.Message4) ||
                        string.IsNullOrWhiteSpace(ViewModel.Message5) ||
                        string.IsNullOrWhiteSpace(ViewModel.Message6))
                    {
                        ViewModel.IsRunning = false;
                        return;
                    }
                    if (Stops.IsNullOrEmpty())
                    {
                        ViewModel.IsRunning = false;
                        return;
                    }

                    //尋找站牌
                    StopDefine? findStop = null;
                    // The first entry whose Data.Name equals Message5 wins; any later stop with
                    // the same name is ignored.
                    foreach (var v in Stops)
                    {
                        if (v is not null && v.Data is not null && v.Data.Name == ViewModel.Message5)
                        {
                            findStop = v.Data;
                            break;
                        }
                    }
                    if (findStop is null)
                    {
                        ViewModel.IsRunning = false;
                        return;
                    }
                    // Coordinates, Wgs84 and a valid latitude/longitude pair are all required.
                    // CreateNewMapParam dereferences Coordinates.Wgs84 without checking it.
                    if (findStop.Coordinates is null)
                    {
                        ViewModel.IsRunning = false;
                        return;
                    }
                    if (findStop.Coordinates.Wgs84 is null)
                    {
                        ViewModel.IsRunning = false;
                        return;
                    }
                    if (!SSearchHelper.Ins.IsLatLonOK(
                        findStop.Coordinates.Wgs84.Latitude,
                        findStop.Coordinates.Wgs84.Longitude))
                    {
                        ViewModel.IsRunning = false;
                        return;
                    }
                    //搜尋與建立站牌地圖參數
                    var booster = Rt.Ins.GmbBooster;
                    //計算搜尋關鍵字: 因為要一直按，那先計算 StringParam，與上次做比較，這樣可以減少搜尋時間
                    if (booster.MapParam is null)
                    {
                        // With no earlier MapParam there is nothing to compare against, so a fresh
                        // parameter is stored and a new search is forced.
                        booster.MapParam = CreateNewMapParam(findStop);
                        same = false;
                    }
                    else
                    {
                        // This new parameter is built only to compare its stop string. When the
                        // comparison fails, MapParam is replaced by yet another fresh parameter
                        // for the same stop.
                        var newMapParam = CreateNewMapParam(findStop);
                        if (!string.IsNullOrWhiteSpace(booster.StringParam) &&
                            booster.Stop is not null &&
                            newMapParam is not null)
                        {
                            if (newMapParam.Stop is not null)
                            {
                                var s1 = NearbyStopBoosterUtils.ToStopSourceTypeString(newMapParam.Stop);
                                var s2 = NearbyStopBoosterUtils.ToStopSourceTypeString(booster.Stop);
                                // The cache is reused only when the stored StringParam equals the
                                // string of both the new stop and booster.Stop. If either differs,
                                // or any of the three is missing, same stays false and MapParam is
                                // rebuilt.
                                if (booster.StringParam == s1 && booster.StringParam == s2)
                                {
                                    //站牌、路線有相同的情況
                                    same = true;
                                }
                                else
                                {
                                    booster.MapParam = CreateNewMapParam(findStop);
                                    same = false;
                                }
                            }
                            else
                            {
                                booster.MapParam = CreateNewMapParam(findStop);
                                same = false;
                            }
                        }
                        else
                        {
                            booster.MapParam = CreateNewMapParam(findStop);
                            same = false;
                        }
                    }
                    // Runs on every path once MapParam is settled. The LatLon from CreateLatLon is
                    // the point handed to SearchNearbyStops.
                    booster.SetStringParam();
                    LatLon latlon = booster.CreateLatLon();
                    //搜尋附近站牌
                    if (SearchAll is null)
                    {
                        SearchAll = Rt.Ins.SSearchAllNew();
                    }
                    await Rt.Ins.UIAsync(this, async () =>
                    {
                        SearchAll.IsSkip = false;
                        // For an unchanged stop, the search runs only if no Datas are cached yet.
                        // Otherwise the earlier results are kept. Any other stop always triggers a
                        // fresh search that overwrites Datas.
                        if (same)
                        {
                            if (booster.Datas is null)
                            {
                                booster.Datas = await Rt.Ins.SearchNearbyStops(SearchAll, latlon); //search
                            }
                        }
                        else
                        {
                            booster.Datas = await Rt.Ins.SearchNearbyStops(SearchAll, latlon); //search
                        }

                        // A null search result ends the handler without opening the map. DupDatas
                        // is applied only when cached or reused results are being shown again for
                        // the same stop.
                        if (booster.Datas is null)
                        {
                            ViewModel.IsRunning = false;
                            return;
                        }
                        else
                        {
                            if (same)
                            {
                                booster.DupDatas();
                            }
                        }

                        //生成新樹附近站牌地圖
                        PushPageHelper.Ins.PushPage(new PageMapNbs(booster.MapParam), false);
                        //完成
                        ViewModel.IsRunning = false;
                        return;
                    });
                });
            });
        }
        catch
        {
            ViewModel.IsRunning = false;
        }
    }

    /// <summary>
    /// 建立用於附近站牌地圖參數
    /// </summary>
    /// <param name="stopDefine"></param>
    /// <returns></returns>
    private NearbyStopMapParam CreateNewMapParam(StopDefine stopDefine)
    {
        // The caller must already have checked that stopDefine.Coordinates and its Wgs84 are
        // non-null. Direction joins Title4 and Message4 on two lines, and Tag keeps the source
        // StopDefine for the map page.
        var mapParam = new NearbyStopMapParam()
        {
            Stop = new()
        };
        mapParam.Stop.SourceType = SearchDataTypeFlags.Gmb;
        mapParam.Stop.Station = new()
        {
            Provider = Rt.Ins.Res.Get(ResMenuTraffices.Gmb),
            Name = ViewModel.Title1,
            Num = ViewModel.Title2,
            Description = ViewModel.Title3,
            Direction = ViewModel.Title4 + Environment.NewLine + ViewModel.Message4,
            Address = ViewModel.Title5,
            Latitude = stopDefine.Coordinates.Wgs84.Latitude,
            Longitude = stopDefine.Coordinates.Wgs84.Longitude,
            Tag = stopDefine,
        };
        return mapParam;
    }

    /// <summary>
    /// 前往地圖
    /// </summary>
    /// <returns></returns>
    private async Task GoToMapPage(string fn)
    {
        // Awaits a no-op background task, yielding once before the station list is built.
        await Task.WhenAny(Task.Run(() =>
        {
        }));
        if (!Stops.IsNullOrEmpty())
        {
            List<Station> stations = new();
            // Stops without Data are skipped. Stops lacking Wgs84 coordinates are still added,
            // with Latitude and Longitude left at their defaults. Every station gets the same Num,
            // taken from ViewModel.StopNumber.
            foreach (var stop in Stops)
            {
                if (stop.Data is not null)
                {
                    var st = new Station()
                    {
                        Index = stop.Data.Index,
                        Address = stop.Data.Name,
                        Num = ViewModel.StopNumber,
                    };
                    if (stop.Data.Coordinates is not null &&
                        stop.Data.Coordinates.Wgs84 is not null)
                    {
                        st.Latitude = stop.Data.Coordinates.Wgs84.Latitude;
                        st.Longitude = stop.Data.Coordinates.Wgs84.Longitude;
                    }
                    stations.Add(st);
                }
            }
            if (!stations.IsNullOrEmpty())
            {
                Station? findSt = null;
                string mapIndex;
                // The map focus is chosen by comparing strings against Station.Index.
                // RouteStopMapIndex is used when it is non-blank, otherwise "1". If no station
                // matches, findSt stays null and is passed to CreatePageMap that way.
                if (!string.IsNullOrWhiteSpace(ViewModel.RouteStopMapIndex))
                {
                    mapIndex = ViewModel.RouteStopMapIndex;
                }
                else
                {
                    mapIndex = "1";
                }
                foreach (var st in stations)
                {
                    if (st.Index == mapIndex)
                    {
                        findSt = st;
                        break;
                    }
                }
                await Task.WhenAny(Rt.Ins.UIAsync(this, () =>
                {
                    if (stations is not null)
                    {
                        var pageMap = Rt.CreatePageMap(Rt.Ins.Res.Get(ResMenuTraffices.Gmb),
                            ResMenuTraffices.Gmb,
                            stations, findSt);
                        PushPageHelper.Ins.PushPage(pageMap, false);
                    }
                }));
            }
        }
    }

    /// <summary>
    /// 目前點選的文字項目是否OK，可用的
    /// </summary>
    /// <param name="e"></param>
    /// <returns></returns>
    private TextItem? IsTappedTextItemOK(EventArgs e)
    {
        // Succeeds only for TappedEventArgs whose Parameter is a TextItem. A null argument, any
        // other event type or any other parameter type all return null.
        if (e is null)
        {
            return null;
        }
        TappedEventArgs? te = e as TappedEventArgs;
        if (te is null)
        {
            return null;
        }
        var parameter = te.Parameter;
        TextItem? txtItem = parameter as TextItem;
        if (txtItem is null)
        {
            return null;
        }
        return txtItem;
    }

    /// <summary>
    /// CollectionView 點選 Item 後是否OK
    /// </summary>
    /// <param name="clearView"></param>
    /// <param name="e"></param>
    /// <returns></returns>
    private T? IsTappedOK<T>(CollectionView clearView, EventArgs e)
    {
        // Returns the TappedEventArgs.Parameter when it is of type T. For an unconstrained value
        // type T, default is that type's zero value rather than null, so a failed lookup looks
        // like a real zero.
        if (e is null)
        {
            return default;
        }
        TappedEventArgs? te = e as TappedEventArgs;
        if (te is null)
        {
            return default;
        }
        var parameter = te.Parameter;
        if (parameter is null)
        {
            return default;
        }
        if (parameter is T t)
        {
        }
        else
        {
            return default;
        }
        return t;
    }

    private T? IsTappedOKListView<T>(CollectionView clearView, object? sender)
    {
        // This reads the tapped item from the ViewCell's BindingContext. Any other sender gives
        // default.

        if (sender is null)
        {
            return default;
        }
        if (sender is ViewCell viewCell)
        {
            var obj = viewCell.BindingContext;
            if (obj is T tmp)
            {
                return tmp;
            }
        }

        return default;
    }

    /// <summary>
    /// ListView 點選 Item 後是否OK
    /// </summary>
    /// <param name="clearView"></param>
    /// <param name="sender"></param>
    /// <returns></returns>
    private T? IsTappedOK<T>(ListView clearView, object? sender)
    {
        // Only a GmbRouteDirectionView sender whose BindingContext is a T yields a value; any
        // other sender gives default.
        T? ret = default;
        GmbRouteDirectionView? item = sender as GmbRouteDirectionView;
        if (item is not null)
        {
            if (item.BindingContext is T tmp)
            {
                ret = tmp;
            }
        }
        return ret;
    }

    /// <summary>
    /// 找路線訊息
    /// </summary>
    /// <param name="src"></param>
    /// <returns></returns>
    private string MsgSearch(GmbSearchRoute src)
    {
        // Builds four lines: the localized "Search" text, a space and the route-type text; the
        // localized district; the stop number; and the origin and destination. For example, Orig
        // "A" and Dest "B" give a last line of "A > B".
        var nl = Environment.NewLine;
        var sep = ' '.ToString();
        return
            Rt.Ins.Res.Get("Search") + sep + Rt.Ins.Res.Get(SearchResultType.Route.ToString()) + nl +
            GmbHelper.ToResourceDistrictTypeString(src.Region, Rt.Ins.Res) + nl +
            src.StopNumber + nl +
            src.Orig + " > " + src.Dest;
    }

    /// <summary>
    /// 找站牌訊息
    /// </summary>
    /// <param name="src"></param>
    /// <returns></returns>
    private string MsgSearch(GmbSearchRouteStop src)
    {
        // Same four-line layout as the route message. The second half of the first line is the
        // stop-type text, and the last line is the stop's Name.
        var nl = Environment.NewLine;
        var sep = ' '.ToString();
        return
            Rt.Ins.Res.Get("Search") + sep + Rt.Ins.Res.Get(SearchResultType.Stop.ToString()) + nl +
            GmbHelper.ToResourceDistrictTypeString(src.Region, Rt.Ins.Res) + nl +
            src.StopNumber + nl +
            src.Name;
    }

    /// <summary>
    /// 這個可以打開
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ExpandButton_Views4_Clicked(object sender, EventArgs e)
    {
        try
        {
            // Queues the toggle of Views4 on the main thread. The try only covers the queuing
            // itself, not the work done later on that thread.
            Rt.Ins.UIMainThread(async () =>
            {
                await Task.WhenAny(ExpandButtonClicked(sender, Views4));
            });
        }
        catch
        {
        }
    }

    private async Task ExpandButtonClicked(object sender, View view)
    {
        // Any sender other than an ImageButton leaves the view untouched. After the animation, the
        // button's visibility is flipped first and the arrow then follows the new state. Binding
        // the arrow as a dynamic resource lets a theme change swap the image.
        if (sender is ImageButton ctrl)
        {
            await Task.WhenAny(UIHelper.ImageButtonAnimation(ctrl));
            view.IsVisible = !view.IsVisible;
            if (view.IsVisible)
            {
                ctrl.SetDynamicResource(ImageButton.SourceProperty, "Image_ArrowUp");
            }
            else
            {
                ctrl.SetDynamicResource(ImageButton.SourceProperty, "Image_ArrowDown");
            }
        }
    }

    /// <summary>
    /// 目前 LbSearchMsg Visible
    /// </summary>
    /// <returns></returns>
    public bool LbSearchMsgIsVisible()
    {
        return LbSearchMsg.IsVisible;
    }

    /// <summary>
    /// 重設檢視的寬高
    /// </summary>
    /// <returns></returns>
    private async Task SetViewHeight()
    {
        // Clears the width and height requests on Views4, Views6 and ViewStop on the UI thread, so
        // their sizes are worked out again.
        await Task.WhenAny(Rt.Ins.UIAsync(() =>
        {
            Views4.ResetAllWidthHeightRequest();
            Views6.ResetAllWidthHeightRequest();
            ViewStop.ResetAllWidthHeightRequest();
        }));
    }

    /// <summary>
    /// The base layout runs first. Any exception from the page's own child sizing is swallowed so
    /// the layout pass itself does not throw.
    /// </summary>
    protected override void OnSizeAllocated(double width, double height)
    {
        base.OnSizeAllocated(width, height);

        try
        {
            OnChildSizeAllocated(width, height);
        }
        catch
        {
        }
    }

    #region MakeViews1

    private async Task MakeViews1()
    {
        await Rt.Ins.UIAsync(() =>
        {
            // The column count comes from View1ColumnCount. The minimum cell width is the
            // culture-adjusted value for a base of 400, and the cells are always created enabled.
            var columnCount = View1ColumnCount();
            var size = RtsControl.GetCultureMinWidth(400d, true);
            GridTextItemWinUI.MakeChildren(Views1, ViewModel.ItemsSource1, true, columnCount,
                FontSize_Header, Views1_LabelTapped, size);
        });
    }

    #endregion MakeViews1

    #region MakeViews2

    private double MinWidthView2 { get; set; }

    private async Task MakeViews2()
    {
        await Rt.Ins.UIAsync(() =>
        {
            var columnCount = View2ColumnCount();
            // Desktop, TV and Tablet get a culture-adjusted minimum width based on 180. Phone,
            // Watch and any other idiom use a base of 80. The result is kept in MinWidthView2.
            if (AppHelper.Idioms.Desktop || AppHelper.Idioms.TV || AppHelper.Idioms.Tablet)
            {
                MinWidthView2 = RtsControl.GetCultureMinWidth(180d, false);
            }
            else if (AppHelper.Idioms.Phone)
            {
                MinWidthView2 = RtsControl.GetCultureMinWidth(80d, false);
            }
            else if (AppHelper.Idioms.Watch)
            {
                MinWidthView2 = RtsControl.GetCultureMinWidth(80d, false);
            }
            else
            {
                MinWidthView2 = RtsControl.GetCultureMinWidth(80d, false);
            }
            GridTextItemWinUI.MakeChildren(Views2, ViewModel.ItemsSource2, true, columnCount,
                FontSize_Header, Views2_LabelTapped, MinWidthView2);
        });
    }

    #endregion MakeViews2

    #region MakeViews3

    private async Task MakeViews3()
    {
        await Rt.Ins.UIAsync(() =>
        {
            // Views3 is laid out in a single column. Its cells are enabled only when ItemsSource3
            // holds more than one item, so an empty list or a single item gives disabled cells.
            var columnCount = 1;
            bool isEnabled = true;
            if (ViewModel.ItemsSource3.IsNullOrEmpty())
            {
                isEnabled = false;
            }
            if (ViewModel.ItemsSource3!.Count <= 1)
            {
                isEnabled = false;
            }
            GridTextItemWinUI.MakeChildren(Views3, ViewModel.ItemsSource3, isEnabled, columnCount,
                FontSize_Header, OnViews3, 0);
        });
    }

    #endregion MakeViews3
}
