/*
 * Runs a search for the page, fills the shared Datas list and updates the page around it, and
 * opens a detail page for a chosen result. Search2 resets the labels and list, disables the eight
 * company buttons and starts AITimer. It then runs either a nearby-stop search or a text search,
 * chosen by SearchType. After that it removes duplicate results, shows the count, re-enables the
 * button of each company found in the results, shows or clears the no-result message and stops the
 * timer. IsRunningSearch and SearchAll.IsSkip are shared with the rest of the page: IsSkip cuts
 * the work short and empties the results, and IsRunningSearch is always false by the end. GotoPage
 * maps a result's SearchDataType to the page that shows it.
 */
using GuiView.Libs.Models;
using GuiView.Libs.Views;
using HKTrafficFaceLibs.FaceLibs;
using Microsoft.Maui.Controls;
using QLibUI.Utils.UIs;
using ClassLibs.ClassLib;
using STraffic.STrafficLibs.Controllers;
using EvroLio.Utils;
using IxraTec.ForAllLibs;
using AllSearchForAllLibs = IxraTec.ForAllLibs.AllSearchForAllLibs;
using SearchAllDataItem = GuiView.Libs.Models.SearchAllDataItem;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SRuntime.Runtimes;
using BusStop.HKTrafficLibs;

namespace BusStop.Pages.WinUIs;

public partial class PageSearch : ContentPage
{
    /// <summary>
    /// Each step is wrapped in Task.WhenAny over a single UIHelper.UIAsync task, so it waits for
    /// that step to finish but does not rethrow an exception the step's task may end with; a
    /// failing step does not stop the later ones.
    /// </summary>
    private async Task Search2(string searchBarText)
    {
        await Task.WhenAny(UIHelper.UIAsync(this, async () =>
        {
            // Passed as the last argument of SearchVer11 only.
            var fn = PN + ".Search ";
            await Task.WhenAny(UIHelper.UIAsync(this, async () =>
            {
                await Task.WhenAny(UIHelper.UIAsync(this, () =>
                {
                    ClearViews2();

                    lbMsgSingle.Text = string.Empty;
                    lbSingleListCount.Text = 0.ToString();
                    lbCount.Text = 0.ToString();

                    ViewSearchResult.ItemsSource = null;
                    Datas.Clear();

                    // All buttons start disabled, so after a search only the companies present in
                    // the new results become clickable again.
                    var b = false;
                    BtnMTR.IsEnabled = b;
                    BtnLRT.IsEnabled = b;
                    BtnKMB.IsEnabled = b;
                    BtnLWB.IsEnabled = b;
                    BtnCTB.IsEnabled = b;
                    BtnNWFB.IsEnabled = b;
                    BtnNLB.IsEnabled = b;
                    BtnGMB.IsEnabled = b;
                })).ConfigureAwait(SearchAll.ConfigAwait);
                await Task.WhenAny(UIHelper.UIAsync(this, () =>
                {
                    AITimer.IsRunning = true;
                })).ConfigureAwait(SearchAll.ConfigAwait);
                await Task.WhenAny(UIHelper.UIAsync(this, () =>
                {
                    if (!SearchAll.IsSkip)
                    {
                        lbMsg.Text = SearchMsg;
                    }
                })).ConfigureAwait(SearchAll.ConfigAwait);

                Task? runTask = null;
                // Exactly one search task is chosen; if none is created, runTask stays null and
                // the whole result-processing block is skipped.
                switch (SearchType)
                {
                    case AllSearchForAllLibs.SearchPageType.NearbyStop:
                        // Both coordinates must be neither NaN nor exactly zero; for example
                        // Latitude 0 with Longitude 114.1 starts no search, Datas stays empty from
                        // the clear above, and the no-result message is shown.
                        if (NearbyStop != null &&
                            NearbyStop.Latitude is not (double.NaN or 0) &&
                            NearbyStop.Longitude is not (double.NaN or 0))
                        {
                            var latLon = new LatLon
                            {
                                Latitude = NearbyStop.Latitude,
                                Longitude = NearbyStop.Longitude
                            };

                            runTask = SearchAll.SearchNearbyLatLon(
                                Rt.Ins.LrtNew(),
                                Datas,
                                Rt.Ins.SourceSearch,
                                latLon,
                                Prefers.Ins.NearbyStationDistanceRange
                            );
                        }
                        break;
                    // Every SearchType other than NearbyStop runs a text search with
                    // searchBarText, limited by the seven checkbox flags, writing into Datas.
                    default:
                        runTask = SearchAll.SearchVer11(new Lrt(typeof(Properties.Resources), typeof(MainPage)), false, Datas,
                            IsChkMTR, IsChkLRT, IsChkKMB, IsChkLWB, IsChkCTB, IsChkNLB, IsChkGmb, searchBarText,
                            Rt.Ins.SourceSearch, fn);

                        break;
                }

                if (runTask != null)
                {
                    IsRunningSearch = true;
                    // WhenAny only waits for the search; a faulted search still continues here
                    // with whatever Datas holds.
                    await Task.WhenAny(runTask).ConfigureAwait(SearchAll.ConfigAwait);
                    // A skip ends the running state at once, before the results are cleared below.
                    if (SearchAll.IsSkip) { IsRunningSearch = false; }

                    await Task.WhenAny(UIHelper.UIAsync(this, async () =>
                    {
                        if (!SearchAll.IsSkip)
                        {
                            // Keeps the first item of each group of items that match on all ten
                            // listed fields, because anonymous types compare member by member;
                            // first-appearance order is kept. Two items that differ only in some
                            // other field become one. Datas is then a new list object, not the one
                            // the search filled.
                            Datas = Datas.GroupBy(
                                x => new
                                {
                                    x.TypeResult, x.RouteType, x.Company, x.Direction, x.Route, x.Orig, x.Dest, x.StopName, x.StopId,
                                    x.Service_type
                                }, y => y).Select(z => z.First()).ToList();
                        }
                        else
                        {
                            Datas.Clear();
                        }

                        // The count reflects the list after duplicates are removed, or 0 after a
                        // skip.
                        await Task.WhenAny(UIHelper.UIAsync(this, () =>
                        {
                            lbCount.Text = Datas.Count.ToString();
                        })).ConfigureAwait(SearchAll.ConfigAwait);

                        if (!Datas.IsNullOrEmpty())
                        {
                            await Task.WhenAny(UIHelper.UIAsync(this, () =>
                            {
                                // Each item enables at most its own company's button. An item
                                // whose button is already on hits continue and skips the
                                // all-enabled check; the loop also stops as soon as IsSkip is set.
                                foreach (var searchAllDataItem in Datas)
                                {
                                    if (SearchAll.IsSkip)
                                    {
                                        IsRunningSearch = false;
                                        break;
                                    }

                                    // SearchDataType values without a case here change no button
                                    // but still reach the all-enabled check.
                                    switch (searchAllDataItem.SearchDataType)
                                    {
                                        case SearchDataTypeFlags.MTR:
                                            if (BtnMTR.IsEnabled) { continue; }
                                            BtnMTR.IsEnabled = true;
                                            break;
                                        case SearchDataTypeFlags.LRT:
                                            if (BtnLRT.IsEnabled) { continue; }
                                            BtnLRT.IsEnabled = true;
                                            break;
                                        case SearchDataTypeFlags.KMB:
                                            if (BtnKMB.IsEnabled) { continue; }
                                            BtnKMB.IsEnabled = true;
                                            break;
                                        case SearchDataTypeFlags.LWB:
                                            if (BtnLWB.IsEnabled) { continue; }
                                            BtnLWB.IsEnabled = true;
                                            break;
                                        case SearchDataTypeFlags.CTB:
                                            if (BtnCTB.IsEnabled) { continue; }
                                            BtnCTB.IsEnabled = true;
                                            break;
                                        case SearchDataTypeFlags.NLB:
                                            if (BtnNLB.IsEnabled) { continue; }
                                            BtnNLB.IsEnabled = true;
                                            break;
                                        case SearchDataTypeFlags.Gmb:
                                            if (BtnGMB.IsEnabled) { continue; }
                                            BtnGMB.IsEnabled = true;
                                            break;
                                    }

                                    // Stops the scan early once all eight buttons are enabled,
                                    // since further items could not change anything.
                                    if (BtnMTR.IsEnabled &&
                                        BtnLRT.IsEnabled &&
                                        BtnKMB.IsEnabled &&
                                        BtnLWB.IsEnabled &&
                                        BtnCTB.IsEnabled &&
                                        BtnNWFB.IsEnabled &&
                                        BtnNLB.IsEnabled &&
                                        BtnGMB.IsEnabled)
                                    {
                                        break;
                                    }
                                }


                            })).ConfigureAwait(SearchAll.ConfigAwait);
                        }
                        else
                        {
                            // With no results there is nothing to enable, so the running state
                            // ends here.
                            IsRunningSearch = false;
                        }
                    })).ConfigureAwait(SearchAll.ConfigAwait);
                }

                // Whatever path was taken, including no search task and a skip, IsRunningSearch
                // ends false.
                await Task.WhenAny(UIHelper.UIAsync(this, () =>
                {
                    if (SearchAll.IsSkip) { IsRunningSearch = false; }
                    IsRunningSearch = false;
                })).ConfigureAwait(SearchAll.ConfigAwait);

                await Task.WhenAny(UIHelper.UIAsync(this, () =>
                {
                    // The message depends only on the final Datas, which is empty after a skip, a
                    // nearby search without valid coordinates, or a search that found nothing.
                    if (Datas.IsNullOrEmpty())
                    {
                        lbMsg.Text = Rt.Ins.Res.Get(BusLang.MESSAGE_NOTHING_RESULT);
                    }
                    else
                    {
                        lbMsg.Text = string.Empty;
                    }
                })).ConfigureAwait(SearchAll.ConfigAwait);

                await Task.WhenAny(UIHelper.UIAsync(this, () =>
                {
                    // Turned off last, after the message is set, pairing with the start before the
                    // search.
                    AITimer.IsRunning = false;
                })).ConfigureAwait(SearchAll.ConfigAwait);
            })).ConfigureAwait(SearchAll.ConfigAwait);
        })).ConfigureAwait(SearchAll.ConfigAwait);
    }

    /// <summary>
    /// Sets every one of the eight company buttons, BtnNWFB included, to the same state.
    /// </summary>
    private void EnabledAllButtons(bool enabled)
    {
        BtnMTR.IsEnabled = enabled;
        BtnLRT.IsEnabled = enabled;
        BtnKMB.IsEnabled = enabled;
        BtnLWB.IsEnabled = enabled;
        BtnCTB.IsEnabled = enabled;
        BtnNWFB.IsEnabled = enabled;
        BtnNLB.IsEnabled = enabled;
        BtnGMB.IsEnabled = enabled;
    }


    /// <summary>
    /// Fills Views2 with one child per TextItem through GridTextItemWinUI.MakeChildren, and taps
    /// are routed to Views2_Item_Tapped. The whole build runs inside UIHelper.UIAsync.
    /// </summary>
    private async Task MakeView2(IList<TextItem> src)
    {
        await UIHelper.UIAsync(() =>
        {
            // Five columns, each at least the width RtsControl.GetCultureMinWidth returns for 80.
            int useMulColumns = 5;
            var useMinWidth = RtsControl.GetCultureMinWidth(80, false);

            GridTextItemWinUI.MakeChildren(Views2, src, true, useMulColumns, FontSize_Body3, Views2_Item_Tapped, useMinWidth);
        });
    }


    /// <summary>
    /// Opens the detail page matching the result's SearchDataType; any type without a case returns
    /// without navigating.
    /// </summary>
    private void GotoPage(SearchAllDataItem searchItem)
    {
        switch (searchItem.SearchDataType)
        {
            default:
                return;
            // The three bus companies share PageBus and are told apart by the company id that
            // ToBusCompanyId derives with Rt.Ins.Res.
            case SearchDataTypeFlags.KMB:
            case SearchDataTypeFlags.LWB:
            case SearchDataTypeFlags.CTB:
                PushPageHelper.Ins.PushPage(new PageBus(searchItem.ToBusCompanyId(Rt.Ins.Res), searchItem), false);
                break;
            // NLB results get their own page type, PageBusNLB2, built the same way as PageBus.
            case SearchDataTypeFlags.NLB:
                PushPageHelper.Ins.PushPage(new PageBusNLB2(searchItem.ToBusCompanyId(Rt.Ins.Res), searchItem), false);
                break;
            case SearchDataTypeFlags.MTR:
                var searchResult01 = (searchItem.Tag as SearchAllResultStations)!;
                PushPageHelper.Ins.PushPage(new PageMTR(searchItem), false);
                break;
            case SearchDataTypeFlags.LRT:
                var searchResult02 = (searchItem.Tag as SearchAllResultStations)!;
                PushPageHelper.Ins.PushPage(new PageLRT(searchItem), false);
                break;
            case SearchDataTypeFlags.Gmb:
                var searchResult03 = (searchItem.Tag as SearchAllResultStations)!;

                // Rt.UseWinUIsPage selects between the PageGmb in this namespace and
                // Pages.PageGmb, both opened with UseNearbyStopIcon set to false.
                PushPageHelper.Ins.PushPage(Rt.UseWinUIsPage ? new PageGmb(searchItem) { UseNearbyStopIcon = false } : new Pages.PageGmb(searchItem) { UseNearbyStopIcon = false }, false);
                break;
        }
    }
}
