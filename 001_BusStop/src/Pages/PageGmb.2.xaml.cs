using BusStop.HKTrafficLibs;
using ClassLibs.ClassLib;
using GuiView.Libs;
using GuiView.Libs.Models;
using GuiView.Libs.Views;
using HKTrafficFaceLibs.FaceLibs;
using EvroLio.Utils;
using QLibUI.Utils.UIs;
using STraffic.STrafficLibs.GmbLibs;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using IxraTec.ForAllLibs;
using IxraTec.ForAllLibs.GmbForAllLibs;
using IxraTec.ForAllLibs.ViewModels;
using static BusStop.HKTrafficLibs.Rt;

namespace BusStop.Pages;

public partial class PageGmb : PageNormalBase, IxraTec.ForAllLibs.ViewModels.IGmbPage
{
    /// <summary>
    /// Handles a tap on a search result in the desktop route list. It takes no action while another
    /// load is in progress. The tapped item's data decides which load runs: a route-stop result or
    /// a route result.
    /// </summary>
    private void ViewRouteDesktop_Item_Tapped(object sender, EventArgs e)
    {
        string fn = PN + ".ViewRouteDesktop_Item_Tapped 正在執行 ";
        try
        {
            if (ViewModel.IsRunning)
            {
                return;
            }
            // IsRunning is checked once here and again inside the UI-thread callback. It may
            // change between the tap and the moment the callback runs.
            Rt.Ins.UIMainThread(async () =>
            {
                try
                {
                    if (ViewModel.IsRunning)
                    {
                        return;
                    }
                    if (!PageBase.CheckInternet())
                    {
                        return;
                    }
                    if (e is TappedEventArgs ee)
                    {
                        if (ee.Parameter is SearchDataItem sda)
                        {
                            // Clears the highlight so that tapping the same result again still
                            // raises a tap.
                            ViewRouteDesktop.UnSelectedItem();
                            if (sda.Data is GmbSearchRouteStop data)
                            {
                                // Clears the stop-name search box before loading a stop result, so
                                // the box no longer shows the search text once the result is
                                // chosen.
                                ViewModel.RouteStopNameTextbox = "";
                                // The load runs on a worker thread so the UI thread stays
                                // responsive. WhenAny waits for the load to finish without
                                // rethrowing a failure from it, so the lines below still run.
                                await Task.WhenAny(Task.Run(async () =>
                                {
                                    await ViewModel.LoadDataNoSearch(data);
                                }));
                            }
                            else if (sda.Data is GmbSearchRoute data2)
                            {
                                // Clears the route-number search box before loading a route
                                // result, the counterpart of the stop-name box above.
                                ViewModel.RouteNoTextbox = "";
                                await Task.WhenAny(Task.Run(async () =>
                                {
                                    await ViewModel.LoadDataNoSearch(data2);
                                }));
                            }
                            else
                            {
                                // Any other data type is ignored, and IsRunning is left as it was.
                                return;
                            }
                        }
                    }
                    // Reached after a load, and also when the event args or their parameter are
                    // not the expected types.
                    ViewModel.IsRunning = false;
                    return;
                }
                catch
                {
                    ViewModel.IsRunning = false;
                }

            });
        }
        catch
        {
            ViewModel.IsRunning = false;
        }
    }
    /// <summary>
    /// Handles a tap on a route direction. It reloads the stops for the chosen direction, unless
    /// the tapped direction is already selected.
    /// </summary>
    private void Views3_Item_Tapped(object sender, EventArgs e)
    {
        string fn = PN + ".Views3_Item_Tapped 正在執行 ";
        try
        {
            if (ViewModel.IsRunning)
            {
                return;
            }
            Rt.Ins.UIMainThread(async () =>
            {
                try
                {
                    if (ViewModel.IsRunning)
                    {
                        return;
                    }
                    if (!CheckInternet())
                    {
                        return;
                    }
                    // IsTappedOK also sets Views3.ItemsSource to null before it checks the tap.
                    // This happens even when the tap is then rejected.
                    var item = IsTappedOK<GmbRouteDirection>(Views3, sender);
                    if (item is null)
                    {
                        return;
                    }
                    // Tapping the direction that is already selected does nothing. This avoids a
                    // second clear-and-load of the same stops.
                    if (ViewModel.SelectedRouteDirection == item)
                    {
                        return;
                    }


                    ViewModel.SelectedRouteDirection = item;
                    // IsRunning is set only after the selection passes every check. An early
                    // return above leaves it unchanged.
                    ViewModel.IsRunning = true;
                    await Task.WhenAny(Task.Run(async () =>
                    {
                        // The stop list is cleared first, so stops from the old direction are
                        // never shown together with the new ones.
                        await ViewModel.LoadDataStopsClear_A(ViewContext.MainThread);
                        await ViewModel.LoadDataStops_A();
                    }));

                    ViewModel.IsRunning = false;
                    return;
                }
                catch
                {
                    ViewModel.IsRunning = false;
                }

            });
        }
        catch
        {
            ViewModel.IsRunning = false;
        }
    }

    /// <summary>
    /// This handler is not wired up by any code shown here. It fetches a direction's stops and
    /// pairs each entry in Stops with a color theme in Views4.
    /// </summary>
    private void Views3_Item_Tapped1027(object sender, EventArgs e)
    {
        string fn = PN + ".Views3_Item_Tapped 正在執行 ";
        try
        {
            Rt.Ins.UIMainThread(async () =>
            {
                try
                {
                    if (!CheckInternet())
                    {
                        return;
                    }
                    var item = IsTappedOK<GmbRouteDirection>(Views3, sender);
                    if (item is null)
                    {
                        return;
                    }

                    // Gets the stops for the direction, keyed by the direction's Idx as a string.
                    var data = await Rt.Ins.GmbHelper.GetRouteDirectionStopsAsync(item.Idx.ToString());
                    Views4.ClearText();
                    Views3.ResetColorThemeData();

                    #region Views4

                    // When the result is empty, Views4 is left cleared and nothing new is added.
                    if (!CollectionHelper.IsNullOrEmpty(data))
                    {
                        await Task.WhenAny(UIAsync(ViewRouteDirectionView, () =>
                        {
                            Views4.Clear2(false);
                            Views4.Add2(data);

                            // Themes are given out in the order of Stops. An entry with no Data
                            // takes no theme. The loop stops when the themes run out, so with 3
                            // themes and 5 stops only the first 3 stops are colored.
                            Dictionary<string, STColorTheme> dic = new();
                            var index = 0;
                            foreach (var stop in Stops)
                            {
                                if(stop.Data == null)
                                {
                                    continue;
                                }
                                var the = ColorThemes[index];
                                // A null DataIndex throws here. The exception is swallowed by the
                                // catch around the callback, so the rest of Views4 is not set up.
                                // A duplicate DataIndex throws in the same way.
                                dic.Add(stop.Data.DataIndex ?? throw new Exception(), the);
                                index++;
                                if(index >= ColorThemes.Count)
                                {
                                    break;
                                }
                            }
                            Views4.SetViewGmbRoute(dic,
                                    Resources["ColorMotoGmbRouteBackgroundDark"] as Brush,
                                    Resources["ColorMotoGmbRouteBackgroundLight"] as Brush,
                                    new TTFData
                                    {
                                        Runtimes = Rt.Ins,
                                    },
                                    Resources["RouteClosePath"] as Microsoft.Maui.Graphics.PathF
                                    );
                            Views4.Add();
                        }));
                    }
                    #endregion


                    return;
                }
                catch
                {

                }

            });
        }
        catch
        {
            ViewModel.IsRunning = false;
        }
    }

    /// <summary>
    /// Handles a tap on a stop in the direction's stop list. It loads that route stop and then
    /// refreshes the stops.
    /// </summary>
    private void Views4_Item_Tapped(object sender, EventArgs e)
    {
        string fn = PN + ".Views4_Item_Tapped 正在執行 ";
        try
        {
            if (ViewModel.IsRunning)
            {
                return;
            }
            // Both UI-thread callbacks below share this item. The second one relies on the first
            // having run before it and set item.
            GmbRouteDirectionStop? item = null;
            // Stops is cleared here, on the calling thread, before any check inside the callbacks
            // runs.
            Stops.Clear();
            Rt.Ins.UIMainThread(() =>
            {
                try
                {
                    if (ViewModel.IsRunning)
                    {
                        return;
                    }
                    if (!CheckInternet())
                    {
                        return;
                    }
                    // A null result only ends this callback early. The second callback is still
                    // queued and runs with item still null.
                    item = IsTappedOK<GmbRouteDirectionStop>(Views4, sender);
                    if (item is null)
                    {
                        return;
                    }
                    return;
                }
                catch
                {
                    ViewModel.IsRunning = false;
                }


            });
            Rt.Ins.UIMainThread(async () =>
            {
                if (ViewModel.IsRunning)
                {
                    return;
                }
                // This is the only place in this handler that sets the busy flag. It blocks other
                // taps until both loads finish.
                ViewModel.IsRunning = true;
                await Task.WhenAny(Task.Run(async () =>
                {
                    await ViewModel.LoadDataRoute_A(item, ViewContext.MainThread);
                    // Hides the search message once the route data is loaded, before the stops are
                    // reloaded.
                    await QLibUI.Utils.UIs.UIHelper.UIAsync(StackLayoutRouteStatus1, () =>
                    {
                         LbSearchMsg.IsVisible = false;
                    });
                    await ViewModel.LoadDataStops_A();
                }));


                ViewModel.IsRunning = false;
            });
        }
        catch
        {
            ViewModel.IsRunning = false;
        }
    }

    /// <summary>
    /// Handles a tap in Views5. It loads the route stop from the current view-model state and does
    /// not read the tapped item.
    /// </summary>
    private void Views5_Item_Tapped(object sender, EventArgs e)
    {
        string fn = PN + ".Views5_Item_Tapped 正在執行 ";
        try
        {
            if (ViewModel.IsRunning)
            {
                return;
            }

            Rt.Ins.UIMainThread(() =>
            {
                try
                {
                    if (ViewModel.IsRunning)
                    {
                        return;
                    }
                    if (!CheckInternet())
                    {
                        return;
                    }

                    // The busy flag is set in a separate callback. The load callback below does
                    // not check it, so the load runs whatever the outcome of these checks.
                    ViewModel.IsRunning = true;
                    return;
                }
                catch
                {
                    ViewModel.IsRunning = false;
                }



            });
            Rt.Ins.UIMainThread(async () =>
            {
                await Task.WhenAny(Task.Run(async () =>
                {
                    await ViewModel.LoadDataRouteStop_A(ViewContext.MainThread);
                    await QLibUI.Utils.UIs.UIHelper.UIAsync(StackLayoutRouteStatus1, () =>
                    {
                         LbSearchMsg.IsVisible = false;
                     });

                    await ViewModel.LoadDataStops_A();
                }));
                ViewModel.IsRunning = false;
            });
        }
        catch
        {
            ViewModel.IsRunning = false;
        }
    }

    /// <summary>
    /// Handles a tap on a stop in the ListView. It loads that stop's data and then refreshes the
    /// stop list.
    /// </summary>
    private void ViewStop_Item_Tapped(object sender, EventArgs e)
    {
        string fn = PN + ".ViewStop_Item_Tapped 正在執行 ";
        try
        {
            if (ViewModel.IsRunning)
            {
                return;
            }
            // Set by the first UI-thread callback and read by the second. If the tap is rejected,
            // item stays null.
            GmbRouteStop? item = null;
            Rt.Ins.UIMainThread(() =>
            {
                try
                {
                    if (ViewModel.IsRunning)
                    {
                        return;
                    }
                    if (!CheckInternet())
                    {
                        return;
                    }
                    item = IsTappedOKListView<GmbRouteStop>(ViewStop, sender);

                    if (item is null)
                    {
                        return;
                    }
                    // Tapping the stop that is already selected ends this callback. The load
                    // callback below is queued separately.
                    if (item == ViewModel.SelectedStop)
                    {
                        return;
                    }
                    ViewStop.UnSelectedItem();


                    // The link brush depends on the theme: the light variant and a transparent
                    // color provider for the light theme, the dark variant and white for any other
                    // theme.
                    var ctype = Colors.Transparent.GetCoulourProvider();
                    var back = Resources[ResKeyDic[ColorConstants.Link].Light] as Microsoft.Maui.Controls.Brush;
                    if (ThisTheme == GuiView.Libs.GuiViewConstants.LightTheme)
                    {
                    }
                    else
                    {
                        ctype = Colors.White.GetCoulourProvider();
                        back = Resources[ResKeyDic[ColorConstants.Link].Dark] as Microsoft.Maui.Controls.Brush;
                    }
                    return;
                }
                catch
                {
                    ViewModel.IsRunning = false;
                }
            });
            Rt.Ins.UIMainThread(async () =>
            {


                await Task.WhenAny(Task.Run(async () =>
                {
                    // IsRunning is set from the worker thread here, not on the UI thread.
                    ViewModel.IsRunning = true;
                    await ViewModel.LoadDataStop_A(item, ViewContext.MainThread);
                    await ViewModel.LoadDataStops_A();
                    }));
                ViewModel.IsRunning = false;
            });
        }
        catch
        {
            ViewModel.IsRunning = false;
        }
    }

    private void Views6_Item_Tapped(object sender, EventArgs e)
    {

    }

    /// <summary>
    /// Opens the route map page. A short button animation plays first.
    /// </summary>
    private void MapIcon_Clicked(object sender, EventArgs e)
    {
        string fn = PN + ".MapIcon_Clicked 正在執行 ";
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
                    await Task.WhenAny(UIHelper.ImageButtonAnimation(ib, 100));
                }
                await Task.WhenAny(GoToMapPage(fn));
            });
            // This line runs as soon as the work is queued, not after the map page opens.
            ViewModel.IsRunning = false;
        }
        catch
        {
            ViewModel.IsRunning = false;
        }
    }

    private IxraTec.ForAllLibs.AllSearchForAllLibs.SSearchAll SearchAll { get; set; }

    /// <summary>
    /// Opens the nearby-stops map around the stop named by Message5. Earlier search results are
    /// reused when the booster still describes the same stop.
    /// </summary>
    private async void NearbyStopIcon_Clicked(object sender, EventArgs e)
    {
        try
        {
            if (ViewModel.IsRunning)
            {
                return;
            }
            await UIHelper.UIAsync(this, async () =>
            {

                bool same = false;

                // The 100 ms delay lets the busy overlay draw before the search starts.
                var t = 100;
                ViewModel.IsRunning = true;
                await Task.Delay(t);
                // 這確保半透明效果之前先運行 (方便查看)

                await Rt.Ins.UIAsync(this, async () =>
                {
                    // All six messages must be filled. An empty one means no stop is fully
                    // selected yet.
                    if (string.IsNullOrWhiteSpace(ViewModel.Message1) || string.IsNullOrWhiteSpace(ViewModel.Message2) ||
                    string.IsNullOrWhiteSpace(ViewModel.Message3) || string.IsNullOrWhiteSpace(ViewModel.Message4) || string.IsNullOrWhiteSpace(ViewModel.Message5) || string.IsNullOrWhiteSpace(ViewModel.Message6))
                    {
                        ViewModel.IsRunning = false;
                        return;
                    }

                    if (CollectionHelper.IsNullOrEmpty(Stops))
                    {
                        ViewModel.IsRunning = false;
                        return;
                    }
                    StopDefine? streamData = null;
                    // The first stop whose Name equals Message5 is taken. If two stops share the
                    // same name, the later one is never used.
                    foreach (var s in Stops)
                    {
                        if (s is not null && s.Data is not null && s.Data.Name is not null && s.Data.Name == ViewModel.Message5)
                        {
                            streamData = s.Data!;
                            break;
                        }
                    }

                    if (streamData is null)
                    {
                        ViewModel.IsRunning = false;
                        return;
                    }
                    if (streamData.Coordinates is null)
                    {
                        ViewModel.IsRunning = false;
                        return;
                    }
                    if (streamData.Coordinates.Wgs84 is null)
                    {
                        ViewModel.IsRunning = false;
                        return;
                    }

                    // Stops whose coordinates fail the range check are rejected before any map
                    // parameter is built.
                    if (!IxraTec.ForAllLibs.AllSearchForAllLibs.Classes.SSearchHelper.Ins.IsLatLonOK(streamData.Coordinates.Wgs84.Latitude,
                    streamData.Coordinates.Wgs84.Longitude))
                    {
                        ViewModel.IsRunning = false;
                        return;
                    }

                    IxraTec.ForAllLibs.AllSearchForAllLibs.Classes.NearbyStopBooster booster = Rt.Ins.GmbBooster;


                    // The first use on this booster always counts as a new search.
                    if (booster.MapParam is null)
                    {
                        booster.MapParam = CreateNewMapParam(streamData);
                        same = false;
                    }
                    else
                    {
                        var newMP = CreateNewMapParam(streamData);
                        if (!string.IsNullOrWhiteSpace(booster.StringParam) &&
                booster.Stop is not null &&
                newMP is not null)
                        {
                            if (newMP.Stop is not null)
                            {
                                var newStr = IxraTec.ForAllLibs.AllSearchForAllLibs.Classes.NearbyStopBoosterUtils.ToStopSourceTypeString(newMP.Stop);
                                var raStr = IxraTec.ForAllLibs.AllSearchForAllLibs.Classes.NearbyStopBoosterUtils.ToStopSourceTypeString(booster.Stop);
                                // The results count as the same only when the stored string
                                // matches both the new stop and the booster's stop. Any other case
                                // rebuilds MapParam and searches again.
                                if (booster.StringParam == newStr && booster.StringParam == raStr)
                                {
                                    same = true;
                                }
                                else
                                {
                                    booster.MapParam = CreateNewMapParam(streamData);
                                    same = false;
                                }
                            }
                            else
                            {
                                booster.MapParam = CreateNewMapParam(streamData);
                                same = false;
                            }
                        }
                        else
                        {
                            booster.MapParam = CreateNewMapParam(streamData);
                            same = false;
                        }

                    }
                    // The string parameter is refreshed after every decision, so the next tap
                    // compares against this stop.
                    booster.SetStringParam();
                    var latlon = booster.CreateLatLon();

                    // The search object is created once and then kept for every later nearby
                    // search.
                    SearchAll ??= Rt.Ins.SSearchAllNew();

                    await UIHelper.UIAsync(this, async () =>
                    {
                        SearchAll.IsSkip = false;
                        if (same)
                        {
                            // When the stop is the same, the stored results are reused. A new
                            // search runs only if there are none.
                            if (booster.Datas is null)
                            {
                                booster.Datas = await Rt.Ins.SearchNearbyStops(SearchAll, latlon);
                            }
                        }
                        else
                        {
                            booster.Datas = await Rt.Ins.SearchNearbyStops(SearchAll, latlon);
                        }

                        // A null search result ends the handler and opens no page.
                        if (booster.Datas is null)
                        {
                            ViewModel.IsRunning = false;
                            return;
                        }

                        if (same)
                        {
                            // DupDatas is called only when the stored results are being reused.
                            booster.DupDatas();
                        }


                        PushPageHelper.Ins.PushPage(new PageMapNbs(booster.MapParam), false);

                        ViewModel.IsRunning = false;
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
    /// Builds the nearby-stop map parameter from the page titles and this stop's WGS84 position.
    /// The caller must have already checked that Coordinates and Wgs84 are not null; the !
    /// operators depend on that.
    /// </summary>
    private IxraTec.ForAllLibs.AllSearchForAllLibs.Classes.NearbyStopMapParam CreateNewMapParam(STraffic.STrafficLibs.GmbLibs.StopDefine stopDefine)
    {
        IxraTec.ForAllLibs.AllSearchForAllLibs.Classes.NearbyStopMapParam v
                    = new IxraTec.ForAllLibs.AllSearchForAllLibs.Classes.NearbyStopMapParam()
                    {
                        Stop = new IxraTec.ForAllLibs.AllSearchForAllLibs.NearbyStopSource()
                    };

        v.Stop.SourceType = SRuntime.Runtimes.SearchDataTypeFlags.Gmb;

        v.Stop.Station = new HKTrafficFaceLibs.FaceLibs.Station
        {
            Provider = Rt.Ins.Res.Get(ResMenuTraffices.GMB),
            Name = ViewModel.Title1,
            Num = ViewModel.Title2,
            Description = ViewModel.Title3,
            Direction = ViewModel.Title4 + Environment.NewLine + ViewModel.Message4,
            Address = ViewModel.Title5,
            Latitude = stopDefine.Coordinates!.Wgs84!.Latitude,
            Longitude = stopDefine.Coordinates.Wgs84.Longitude,
            Tag = stopDefine
        };
        return v;
    }

    /// <summary>
    /// Builds one Station for each stop that has Data and opens the map. A stop without WGS84
    /// coordinates keeps the default Latitude and Longitude.
    /// </summary>
    private async Task GoToMapPage(string fn)
    {
        // Awaits a task that does nothing, so the rest of the method runs after an await.
        await Task.WhenAny(Task.Run(() =>
        {
            return;
        }));
        if (!CollectionHelper.IsNullOrEmpty(Stops))
        {
            List<Station> stations = new();
            foreach (var s in Stops)
            {
                if (s.Data is not null)
                {
                    Station st = new()
                    {
                        Index = s.Data.Index,
                        Address = s.Data.Name,
                        Num = ViewModel.StopNumber,
                    };
                    if (s.Data.Coordinates is not null && s.Data.Coordinates.Wgs84 is not null)
                    {
                        st.Latitude = s.Data.Coordinates.Wgs84.Latitude;
                        st.Longitude = s.Data.Coordinates.Wgs84.Longitude;
                    }
                    stations.Add(st);
                }
            }

            if (!CollectionHelper.IsNullOrEmpty(stations))
            {
                Station? st = null;

                // The map is focused on the stop whose Index matches RouteStopMapIndex, or "1"
                // when that is blank. If no stop matches, st is null.
                string index = !string.IsNullOrWhiteSpace(ViewModel.RouteStopMapIndex) ? ViewModel.RouteStopMapIndex : "1";
                foreach (var star in stations)
                {
                    if (star.Index == index)
                    {
                        st = star;
                        break;
                    }
                }

                await Task.WhenAny(Rt.Ins.UIAsync(this, () =>
                {
                    if (stations is not null)
                    {
                        var map = Rt.CreatePageMap(Ins.Res.Get(ResMenuTraffices.GMB),
                ResMenuTraffices.GMB,
                stations,
                st);

                        PushPageHelper.Ins.PushPage(map, false);
                    }

                }));
            }

        }
    }


    private TextItem? IsTappedTextItemOK(EventArgs e)
    {
        var tapGestureRecognizer = e as Microsoft.Maui.Controls.TappedEventArgs;

        if (tapGestureRecognizer is null)
        {
            return null;
        }
        if (tapGestureRecognizer.Parameter is not TextItem textItem)
        {
            return null;
        }
        return textItem;
    }

    /// <summary>
    /// Side effect: the CollectionView's ItemsSource is set to null before the tap is checked, even
    /// when the tap is then rejected. It returns default when the args are not TappedEventArgs or
    /// the parameter is not a T.
    /// </summary>
    private T? IsTappedOK<T>(CollectionView clearView, EventArgs e)
    {
        clearView.ItemsSource = null;
        var tapGestureRecognizer = e as Microsoft.Maui.Controls.TappedEventArgs;

        if (tapGestureRecognizer is null)
        {
            return default;
        }
        if (tapGestureRecognizer.Parameter is not T)
        {
            return default;
        }
        var item = (T)tapGestureRecognizer.Parameter;

        return item;
    }
    /// <summary>
    /// Returns the ViewCell's BindingContext when it is a T. Like the overload above, it first sets
    /// the view's ItemsSource to null.
    /// </summary>
    private T? IsTappedOKListView<T>(CollectionView clearView, object sender)
    {
        clearView.ItemsSource = null;
        if (sender is ViewCell vc)
        {
            if (vc.BindingContext is not null)
            {
                if (vc.BindingContext is T t)
                {
                    return t;
                }
            }
        }
        return default;
    }

    /// <summary>
    /// Only a GmbRouteDirectionView sender is accepted. The ListView argument is not used.
    /// </summary>
    private T? IsTappedOK<T>(ListView clearView, object sender)
    {
        T? v = default;
        if (sender is GuiView.Libs.Views.GmbRouteDirectionView vc)
        {

            if (vc.BindingContext is not null)
            {
                if (vc.BindingContext is T t)
                {
                    v = t;
                    return v;
                }
            }


        }

        return v;
    }

    /// <summary>
    /// Builds a multi-line search summary: a header, the district, the stop number, and "origin
    /// &gt; destination".
    /// </summary>
    private string MsgSearch(IxraTec.ForAllLibs.GmbForAllLibs.GmbSearchRoute src)
    {
        var n = Environment.NewLine;
        var sp = ' '.ToString();
        return Rt.Ins.Res.Get("Search") + sp + Rt.Ins.Res.Get(SearchResultType.Route.ToString()) + n +
            GmbHelper.ToResourceDistrictTypeString(src.Region, Rt.Ins.Res) + n +
            src.StopNumber + n +
            src.Orig + " > " + src.Dest + n +
            "";
    }
    private string MsgSearch(IxraTec.ForAllLibs.GmbForAllLibs.GmbSearchRouteStop src)
    {
        var n = Environment.NewLine;
        var sp = ' '.ToString();
        return Rt.Ins.Res.Get("Search") + sp + Rt.Ins.Res.Get(SearchResultType.Stop.ToString()) + n +
            GmbHelper.ToResourceDistrictTypeString(src.Region, Rt.Ins.Res) + n +
            src.StopNumber + n +
            src.Name + n +
            "";
    }

    /// <summary>
    /// Toggles the route-direction panel. The arrow icon is switched to match the new visibility.
    /// </summary>
    private void ExpandButton_Views4_Clicked(object sender, EventArgs e)
    {
        try
        {
            Rt.Ins.UIMainThread(async () =>
            {
                await ExpandButtonClicked(sender, ViewRouteDirectionView);
            });
        }
        catch
        {
        }
    }

    private async Task ExpandButtonClicked(object sender, View view)
    {
        if (sender is not ImageButton ctrl)
        {
            return;
        }
        await Task.WhenAny(UIHelper.ImageButtonAnimation(ctrl, 100));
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

    public bool LbSearchMsgIsVisible()
    {
        return LbSearchMsg.IsVisible;
    }

    private void SetViews2Horizontal()
    {
        Views2.IsHorizontal = true;
    }
    /// <summary>
    /// Sets every width and height request back to its default, so the lists are measured again for
    /// the new size.
    /// </summary>
    private async Task SetViewHeight()
    {
        await Task.WhenAny(Rt.Ins.UIAsync(() =>
        {
            Microsoft.Maui.Controls.ScrollView? scrollView2 = Views2ScrollView;
            // A value of -1 means no explicit size request, so the ScrollView sizes to its
            // content.
            scrollView2.WidthRequest = -1;
            scrollView2.HeightRequest = -1;

            Views1.ResetAllWidthHeightRequest();
            this.ResetView2WidthHeightRequest();
            Views3.ResetAllWidthHeightRequest();
            Views4.ResetAllWidthHeightRequest();
            Views6.ResetAllWidthHeightRequest();

            ViewStop.ResetAllWidthHeightRequest();
        }));

    }
    private void ResetView2WidthHeightRequest()
    {
        Views2.ResetAllWidthHeightRequest(false, true);
    }
    private async Task SetViews2HeightWidth()
    {
        await Task.WhenAny(Rt.Ins.UIAsync(this, () =>
        {
        }));

    }

    /// <summary>
    /// Views2 always gets a horizontal grid with a span of 5. On a watch only the spacing differs:
    /// the watch horizontal spacing and a fixed vertical spacing of 2.
    /// </summary>
    private async Task SetViews2ItemsLayout()
    {
        await Task.WhenAny(Rt.Ins.UIAsync(() =>
        {
            double horizontalItemSpacingView2 = this.HorizontalItemSpacingView2;
            double horizontalItemSpacingView2Watch = this.HorizontalItemSpacingView2Watch;
            double verticalItemSpacingView2 = this.VerticalItemSpacingView2;

            bool isSetVerticalSpace = true;
            bool isSetHorizontalSpace = true;

            Microsoft.Maui.Controls.ItemsLayoutOrientation layoutOrientation = Microsoft.Maui.Controls.ItemsLayoutOrientation.Horizontal;

            int desktop1 = 5;
            int desktop2 = 5;
            int desktop3 = 5;

            Microsoft.Maui.Controls.GridItemsLayout gridItemsLayout = new(layoutOrientation);

            if (QLibUI.Utils.UIs.AppHelper.Idioms.Desktop || QLibUI.Utils.UIs.AppHelper.Idioms.Phone || QLibUI.Utils.UIs.AppHelper.Idioms.Tablet || QLibUI.Utils.UIs.AppHelper.Idioms.TV)
            {
                gridItemsLayout.Span = desktop1;
                if (isSetHorizontalSpace)
                {
                    gridItemsLayout.HorizontalItemSpacing = horizontalItemSpacingView2;
                }
                if (isSetVerticalSpace)
                {
                    gridItemsLayout.VerticalItemSpacing = verticalItemSpacingView2;
                }
                // The same span is used for both Chinese and English layouts.
                this.Views2.ChiSpan = gridItemsLayout.Span;
                this.Views2.EngSpan = gridItemsLayout.Span;
                SetViews2Horizontal();
            }
            else if (QLibUI.Utils.UIs.AppHelper.Idioms.Watch)
            {
                gridItemsLayout.Span = desktop2;
                if (isSetHorizontalSpace)
                {
                    gridItemsLayout.HorizontalItemSpacing = horizontalItemSpacingView2Watch;
                }
                if (isSetVerticalSpace)
                {
                    gridItemsLayout.VerticalItemSpacing = 2;
                }
                this.Views2.ChiSpan = gridItemsLayout.Span;
                this.Views2.EngSpan = gridItemsLayout.Span;
                SetViews2Horizontal();
            }
            else
            {
                gridItemsLayout.Span = desktop3;
                if (isSetHorizontalSpace)
                {
                    gridItemsLayout.HorizontalItemSpacing = horizontalItemSpacingView2;
                }
                if (isSetVerticalSpace)
                {
                    gridItemsLayout.VerticalItemSpacing = verticalItemSpacingView2;
                }
                this.Views2.ChiSpan = gridItemsLayout.Span;
                this.Views2.EngSpan = gridItemsLayout.Span;
                SetViews2Horizontal();
            }
            ResetView2WidthHeightRequest();
            // The layout is assigned last, after the size requests have been reset.
            this.Views2.DataView.ItemsLayout = gridItemsLayout;
        }));
    }

    /// <summary>
    /// Errors from the child layout are swallowed so that a resize never throws out of the base
    /// size handler.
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
}
