/*
 * Handles the map and nearby-stop buttons of a route page, pulls tapped items out of gesture
 * arguments, builds search summary text and lays out the Views2 grid. The map button turns the
 * page's Stops into Station records and pushes a route map focused on the stop that matches
 * RouteStopMapIndex. The nearby-stop button finds the stop named by ViewModel.Message5. It then
 * builds or reuses the map parameters held in the shared Rt.Ins.GmbBooster, searches nearby stops
 * and pushes a PageMapNbs. ViewModel.IsRunning is a busy flag: both buttons return early while it
 * is set, and the nearby-stop handler sets it and clears it on every exit.
 */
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
    private void Views6_Item_Tapped(object sender, EventArgs e)
    {

    }

    /// <summary>
    /// Returns at once while IsRunning is set. The queued UI lambda is not awaited, so the reset to
    /// false below does not wait for the animation or the navigation to finish.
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
                    // Task.WhenAny over a single task waits for it to complete but does not
                    // rethrow its exception, so a failed animation does not stop the navigation
                    // that follows.
                    await Task.WhenAny(UIHelper.ImageButtonAnimation(ib, 100));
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
    /// Search context created on the first nearby-stop tap and reused by later taps; its IsSkip is
    /// cleared before each search.
    /// </summary>
    private IxraTec.ForAllLibs.AllSearchForAllLibs.SSearchAll SearchAll { get; set; }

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

                var delay = 100;
                // Every exit path below, including the early returns and the outer catch, sets
                // IsRunning back to false, so a failed lookup does not leave the page blocked.
                ViewModel.IsRunning = true;
                await Task.Delay(delay);
                // 這確保半透明效果之前先運行 (方便查看)

                await Rt.Ins.UIAsync(this, async () =>
                {
                    // All six messages must be non-blank. Message5 is the stop name matched
                    // against Stops below, and Message4 is appended to the station direction in
                    // CreateNewMapParam.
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
                    StopDefine? findStop = null;
                    // The first stop whose Data.Name equals Message5 wins; string == is an
                    // ordinal, case-sensitive comparison, and later stops with the same name are
                    // ignored.
                    foreach (var s in Stops)
                    {
                        if (s is not null && s.Data is not null && s.Data.Name is not null && s.Data.Name == ViewModel.Message5)
                        {
                            findStop = s.Data!;
                            break;
                        }
                    }

                    if (findStop is null)
                    {
                        ViewModel.IsRunning = false;
                        return;
                    }
                    // The stop needs WGS84 coordinates that IsLatLonOK accepts, because
                    // CreateNewMapParam dereferences them with the null-forgiving operator.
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

                    if (!IxraTec.ForAllLibs.AllSearchForAllLibs.Classes.SSearchHelper.Ins.IsLatLonOK(findStop.Coordinates.Wgs84.Latitude,
                    findStop.Coordinates.Wgs84.Longitude))
                    {
                        ViewModel.IsRunning = false;
                        return;
                    }

                    // The booster is shared through Rt.Ins, so its MapParam, StringParam, Stop and
                    // Datas persist between taps and decide whether an earlier search result can
                    // be reused.
                    IxraTec.ForAllLibs.AllSearchForAllLibs.Classes.NearbyStopBooster booster = Rt.Ins.GmbBooster;


                    // same becomes true only when all of these hold: a MapParam already exists,
                    // StringParam is non-blank, booster.Stop is set, and the new parameter's stop
                    // and booster.Stop both convert to a string equal to StringParam. Every other
                    // case replaces MapParam with a freshly built one and leaves same false.
                    if (booster.MapParam is null)
                    {
                        booster.MapParam = CreateNewMapParam(findStop);
                        same = false;
                    }
                    else
                    {
                        // newMP is used only for the comparison; each branch that replaces
                        // MapParam builds a separate instance.
                        var newMP = CreateNewMapParam(findStop);
                        if (!string.IsNullOrWhiteSpace(booster.StringParam) &&
                booster.Stop is not null &&
                newMP is not null)
                        {
                            if (newMP.Stop is not null)
                            {
                                var newStr = IxraTec.ForAllLibs.AllSearchForAllLibs.Classes.NearbyStopBoosterUtils.ToStopSourceTypeString(newMP.Stop);
                                var boosterStr = IxraTec.ForAllLibs.AllSearchForAllLibs.Classes.NearbyStopBoosterUtils.ToStopSourceTypeString(booster.Stop);
                                if (booster.StringParam == newStr && booster.StringParam == boosterStr)
                                {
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
                    // SetStringParam and CreateLatLon run on both the reuse path and the replace
                    // path, after MapParam is settled; StringParam is the value the next tap
                    // compares against.
                    booster.SetStringParam();
                    var latlon = booster.CreateLatLon();

                    SearchAll ??= Rt.Ins.SSearchAllNew();

                    await UIHelper.UIAsync(this, async () =>
                    {
                        SearchAll.IsSkip = false;
                        // When same is true, existing Datas are kept and the search runs only if
                        // Datas is missing; otherwise the search always runs again for the current
                        // coordinates.
                        if (same)
                        {
                            if (booster.Datas is null)
                            {
                                booster.Datas = await Rt.Ins.SearchNearbyStops(SearchAll, latlon);
                            }
                        }
                        else
                        {
                            booster.Datas = await Rt.Ins.SearchNearbyStops(SearchAll, latlon);
                        }

                        // A null search result leaves the page where it is and only clears the
                        // busy flag.
                        if (booster.Datas is null)
                        {
                            ViewModel.IsRunning = false;
                            return;
                        }

                        // DupDatas is called only on the reuse path, before the map page is
                        // pushed.
                        if (same)
                        {
                            booster.DupDatas();
                        }


                        // The pushed page receives the booster's current MapParam, which is either
                        // the kept instance or the one just built.
                        PushPageHelper.Ins.PushPage(new PageMapNbs(booster.MapParam), false);

                        ViewModel.IsRunning = false;
                    });


                });
            });

        }
        catch
        {
            // Any exception raised in the awaited chain ends up here and clears the busy flag so
            // later taps are not ignored.
            ViewModel.IsRunning = false;
        }
    }

    /// <summary>
    /// Builds a parameter with source type Gmb and a Station filled from the page titles. Direction
    /// is Title4 and Message4 on separate lines, and the StopDefine is kept in Tag.
    /// stopDefine.Coordinates.Wgs84 must be non-null; the nearby-stop handler checks this before
    /// calling.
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
            Provider = Rt.Ins.Res.Get(ResMenuTraffices.Gmb),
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
    /// Stops without Data are skipped. Stops without coordinates are still added, with Latitude and
    /// Longitude left at their defaults. Every station takes the page's StopNumber as Num and the
    /// stop name as Address.
    /// </summary>
    private async Task GoToMapPage(string fn)
    {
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

                // RouteStopMapIndex picks the focused station and defaults to "1" when blank; for
                // example "3" selects the station whose Index is "3". If no Index matches, st
                // stays null and CreatePageMap receives null.
                string index = !string.IsNullOrWhiteSpace(ViewModel.RouteStopMapIndex) ? ViewModel.RouteStopMapIndex : "1";
                foreach (var station in stations)
                {
                    if (station.Index == index)
                    {
                        st = station;
                        break;
                    }
                }

                await Task.WhenAny(Rt.Ins.UIAsync(this, () =>
                {
                    if (stations is not null)
                    {
                        var map = Rt.CreatePageMap(Ins.Res.Get(ResMenuTraffices.Gmb),
                ResMenuTraffices.Gmb,
                stations,
                st);

                        PushPageHelper.Ins.PushPage(map, false);
                    }

                }));
            }

        }
    }


    /// <summary>
    /// Returns the TextItem passed as the tap parameter, or null when the args are not
    /// TappedEventArgs or the parameter is of another type.
    /// </summary>
    private TextItem? IsTappedTextItemOK(EventArgs e)
    {
        var tappedArgs = e as Microsoft.Maui.Controls.TappedEventArgs;

        if (tappedArgs is null)
        {
            return null;
        }
        if (tappedArgs.Parameter is not TextItem textItem)
        {
            return null;
        }
        return textItem;
    }

    /// <summary>
    /// The tapped item. It returns default when the args are not TappedEventArgs or the parameter is
    /// not a T.
    /// </summary>
    private T? IsTappedOK<T>(CollectionView clearView, EventArgs e)
    {
        var tappedArgs = e as Microsoft.Maui.Controls.TappedEventArgs;

        if (tappedArgs is null)
        {
            return default;
        }
        // A null Parameter also fails the is-T test, so default is returned in that case too.
        if (tappedArgs.Parameter is not T)
        {
            return default;
        }
        return (T)tappedArgs.Parameter;
    }
    /// <summary>
    /// Returns the ViewCell's BindingContext when it is a T.
    /// </summary>
    private T? IsTappedOKListView<T>(CollectionView clearView, object sender)
    {
        // Any sender that is not a ViewCell, or a ViewCell with no BindingContext, yields
        // default(T).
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
    /// Returns the BindingContext of a GmbRouteDirectionView sender when it is a T; any other
    /// sender or context gives default(T).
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
    /// Builds a multi-line summary with Environment.NewLine ending each line: the Search and Route
    /// resource texts joined by a space, then the region text, the stop number and "Orig &gt;
    /// Dest". For example, Orig A and Dest B give the line "A &gt; B".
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
    /// <summary>
    /// Same layout as the route overload, with the Stop resource text in place of Route and the
    /// stop Name in place of origin and destination.
    /// </summary>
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

    private void ExpandButton_Views4_Clicked(object sender, EventArgs e)
    {
        try
        {
            // ExpandButtonClicked is queued on the main thread and not awaited, so the empty catch
            // covers only the queuing call.
            Rt.Ins.UIMainThread(async () =>
            {
                await ExpandButtonClicked(sender, ViewRouteDirectionView);
            });
        }
        catch
        {
        }
    }

    /// <summary>
    /// Senders other than ImageButton are ignored. After the animation the view's visibility flips,
    /// and the arrow then points up when the view is shown and down when it is hidden.
    /// SetDynamicResource keeps the image tied to the resource key, so a later change to that
    /// resource updates the button.
    /// </summary>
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
    /// A WidthRequest or HeightRequest of -1 clears any explicit size, so MAUI measures the scroll
    /// view again. The child views get the same reset, and Views2 goes through
    /// ResetView2WidthHeightRequest with its own flags.
    /// </summary>
    private async Task SetViewHeight()
    {
        await Task.WhenAny(Rt.Ins.UIAsync(() =>
        {
            Microsoft.Maui.Controls.ScrollView? scrollView2 = Views2ScrollView;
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
    /// Every branch uses a span of 5 and horizontal orientation. The watch branch uses
    /// HorizontalItemSpacingView2Watch and a fixed vertical spacing of 2. That branch is reached
    /// only when none of the Desktop, Phone, Tablet or TV flags is set, and the last branch only
    /// when no listed idiom flag is set. ChiSpan and EngSpan both receive the same span, sizes are
    /// reset, and the new layout is assigned to the data view last.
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
            this.Views2.DataView.ItemsLayout = gridItemsLayout;
        }));
    }

    protected override void OnSizeAllocated(double width, double height)
    {
        // The base call runs first; the same width and height then go to OnChildSizeAllocated, and
        // any exception from that step is swallowed so layout goes on.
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
