/*
 * Each method here runs its work on the UI through UIHelper.UIAsync and then waits for that task
 * with Task.WhenAny, which finishes when the task does and does not rethrow its exception. The
 * methods are async void, so callers cannot await them. Route and stop selection branch on
 * MethodType. The IsParamSearchSelectedRoute and IsParamSearchSelectedStop flags make the
 * selection driven by ParamSearch happen on the first call only, and later calls fall back to
 * normal selection. The nearby-stop method searches around a converted coordinate and opens a map
 * page with the results.
 */
using BusStop.HKTrafficLibs;
using ClassLibs.ClassLib;
using GuiView.Libs.Models;
using HKTrafficFaceLibs.FaceLibs;
using HKTrafficFaceLibs.FaceLibs.Faces;
using EvroLio.Global;
using EvroLio.ToastS;
using EvroLio.Utils;
using QLibUI.Utils.UIs;
using QSimpleMapAreaJsion.MapAreaJsons;
using QSimpleSelectItemPage.SpinsPages;
using QUIAssembly.Countries;
using SRuntime.Runtimes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TrafficDataLibs.BusLibs;
using TrafficDataLibs.BusLibs.DataItems;
using IxraTec.ForAllLibs;
using IxraTec.ForAllLibs.AllSearchForAllLibs;
using IxraTec.ForAllLibs.AllSearchForAllLibs.Classes;
using Route = TrafficDataLibs.BusLibs.Route;

namespace BusStop.Pages;

public partial class PageBus : ContentPage, ISelectBusTypeParam
{
    [Obsolete(AllSearchForAllLibs.CallMethodTypeSearch)]
    private async void SelectRouteAfterYieldResume(IList<TextTag> tk)
    {
        // The same list tk is checked for emptiness at the end of the UI block below.
        ViewModel.ItemsSource3 = tk;

        var ct = UIHelper.UIAsync(this, async delegate
        {
            Bus.SetRouteControlTitle(cbRoute, isTimesAscData: false, isEsca: false, BusStop.HKTrafficLibs.Rt.Ins);

            // RemoveThisMethoda and SearchKey both use normal selection; any other MethodType
            // besides SearchParam selects nothing here.
            switch (MethodType)
            {
                case MethodTypeSearchFlags.RemoveThisMethoda:
                case MethodTypeSearchFlags.SearchKey:
                    NormalSelectRoute();
                    break;
                case MethodTypeSearchFlags.SearchParam:
                    {
                        // On the first SearchParam pass, the route is chosen from ParamSearch's
                        // full route text only when its result type maps to Route, StopId or
                        // StopName. The flag is still set when ParamSearch is null or the type
                        // differs, so this attempt is never repeated.
                        if (IsParamSearchSelectedRoute == false)
                        {
                            if (ParamSearch != null)
                            {
                                var type = SSearchAllStatic.ToTypeResult(ParamSearch.TypeResult, BusStop.HKTrafficLibs.Rt.Ins.Res);

                                switch (type)
                                {
                                    case SearchResultType.Route:
                                    case SearchResultType.StopId:
                                    case SearchResultType.StopName:
                                        {
                                            var text = ParamSearch.MakeFullRoute();
                                            SelectRouteFromString(text);

                                            break;
                                        }
                                }
                            }

                            IsParamSearchSelectedRoute = true;
                        }
                        else
                        {
                            NormalSelectRoute();
                        }

                        break;
                    }
            }

            // An empty route list shows the Logic2 error and clears the busy state, but
            // AfterRoutesLoaded still runs afterwards.
            if (tk.Count <= 0)
            {
                await ErrorMessageAsync(BusTitleType.Logic2);
                ViewModel.IsRunning = false;
            }
        });

        await Task.WhenAny(ct);

        // This starts only after the first UI block has completed, because of the await just
        // above.
        var ct2 = UIHelper.UIAsync(this, AfterRoutesLoaded);
        await Task.WhenAny(ct2);
    }

    [Obsolete(AllSearchForAllLibs.CallMethodTypeSearch)]
    private async void StopPageCrossAsync(Station fromMapPage, bool same, int delay)
    {
        NearbyStopBooster booster = new NearbyStopBooster();
        // With same set, the G84_1/G84_2 fields are converted; otherwise Lat/Lon are used.
        var latlon = same ? Bus.LatlonConv(fromMapPage.G84_1, fromMapPage.G84_2) : Bus.LatlonConv(fromMapPage.Lat, fromMapPage.Lon);

        // The delay is in milliseconds and applies before any UI work.
        await Task.Delay(delay);

        var ct = UIHelper.UIAsync(this, async delegate
        {
            SearchAll.IsSkip = false;

            if (same)
            {
                // With same, the search runs only when the booster holds no data yet; without same
                // it always runs.
                if (booster.Datas == null)
                {
                    List<SearchAllDataItem> searchAllDataItems = await BusStop.HKTrafficLibs.Rt.Ins.SearchNearbyStops(SearchAll, latlon);
                    booster.Datas = searchAllDataItems;
                }
            }
            else
            {
                List<SearchAllDataItem> searchAllDataItems2 = await BusStop.HKTrafficLibs.Rt.Ins.SearchNearbyStops(SearchAll, latlon);
                booster.Datas = searchAllDataItems2;
            }

            // Null and empty results both end without navigation, after clearing IsRunning.
            if (booster.Datas == null)
            {
                ViewModel.IsRunning = false;
                return;
            }

            if (CollectionHelper.IsNullOrEmpty(booster.Datas))
            {
                ViewModel.IsRunning = false;
                return;
            }

            if (same)
            {
                // DupDatas runs only in the same case, before MapParam is read for the map page.
                booster.DupDatas();
            }

            PushPageHelper.Ins.PushPage(new PageMapNbs(booster.MapParam), false);
            ViewModel.IsRunning = false;
        });
        await Task.WhenAny(ct);
    }

    [Obsolete(AllSearchForAllLibs.CallMethodTypeSearch)]
    async void ISelectBusTypeParam.NormalSelectStop(int index)
    {
        // The first call tries to select the stop matching ParamSearch's name and id, and the flag
        // is set whether or not a match is found. Later calls defer to the class's
        // NormalSelectStop(int) on the UI.
        if (!IsParamSearchSelectedStop)
        {
            IList<TextTag> itemsSource = ViewModel.ItemsSource4;
            if (itemsSource != null)
            {
                string text = string.Empty;
                string text2 = string.Empty;
                if (ParamSearch != null)
                {
                    text = StrUtils.Trim(ParamSearch.StopName);
                    text2 = StrUtils.Trim(ParamSearch.StopId);
                }
                // Both the trimmed name and id must be non-blank. A match needs Tag2 to be a
                // StopDataAdvance whose StopId and StopName both equal them exactly.
                if (!string.IsNullOrWhiteSpace(text) && !string.IsNullOrWhiteSpace(text2) && !CollectionHelper.IsNullOrEmpty(itemsSource))
                {
                    TextTag textTag = itemsSource.FirstOrDefault((TextTag x) => x.Tag2 is StopDataAdvance stopDataAdvance && stopDataAdvance.StopId == text2 && stopDataAdvance.StopName == text);
                    if (textTag != null)
                    {
                        var ct = UIHelper.UIAsync(this, delegate
                        {
                            // Setting SelectedItem happens on the UI through UIAsync, since cbStop
                            // is a control.
                            cbStop.SelectedItem = textTag;
                        });
                        await Task.WhenAny(ct);
                    }
                }
            }

            IsParamSearchSelectedStop = true;
        }
        else
        {
            var ct2 = UIHelper.UIAsync(this, delegate
            {
                // An unqualified call cannot bind to the explicit interface implementation, so
                // this resolves to the class's own NormalSelectStop(int), not a recursive call.
                NormalSelectStop(index);
            });
            await Task.WhenAny(ct2);
        }
    }

    private async void StopPageAsync(company_id cid, Station fromMapPage)
    {
        var ct = UIHelper.UIAsync(this, async delegate
        {
            // The page loads for the company with no search item.
            await OnPageLoad(cid, null);
        });
        await Task.WhenAny(ct);
    }

    private async void PageInit(company_id cid, SearchAllDataItem searchItem)
    {
        var ct = UIHelper.UIAsync(this, async delegate
        {
            // The page loads the same way as the stop page, but with the given search item.
            await OnPageLoad(cid, searchItem);
        });
        await Task.WhenAny(ct);
    }
}
