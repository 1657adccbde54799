/*
 * Loads the stop list for the route picked in cbRoute into the stop picker (ItemsSource4), and
 * then loads arrival times for the stop picked in cbStop into ItemTimes. ReadStop clears old stop
 * and ETA state, checks the network, records the route preference, and fetches stops through
 * ReadAllStop. It then chooses the stop selection by MethodType, and SelectParam can steer this
 * once. ReadEta fills EtaParamThis from both pickers, queries BusReader.ReadEta, filters the rows
 * through ParseETA, de-duplicates and sorts them. ViewModel.IsRunning and the status set by
 * ErrorMessageNoThread are shared by every path, and each exit resets IsRunning. ReadEta needs
 * cbRoute to hold RouteData and cbStop to hold StopDataAdvance in Tag2, so it only gives results
 * after ReadStop has filled the stop picker.
 */
namespace BusStop.Pages;

using BusStop.HKTrafficLibs;
using ClassLibs.ClassLib;
using HKTrafficFaceLibs.FaceLibs;
using HKTrafficFaceLibs.FaceLibs.BusLibs;
using HKTrafficFaceLibs.FaceLibs.Faces;
using Microsoft.Maui.Controls;
using EvroLio.Utils;
using QLibUI.Utils.UIs;
using SRuntime.Runtimes;
using STraffic.STrafficLibs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Policy;
using System.Threading.Tasks;
using TrafficDataLibs.BusLibs;
using TrafficLibs.BusLibs;
using IxraTec.ForAllLibs;
using IxraTec.ForAllLibs.BusForAllLibs;
using IxraTec.ForAllLibs.ViewModels;
using Comparers = IxraTec.ForAllLibs.Comparers;

public partial class PageBus : ContentPage, ISelectBusTypeParam
{
    public async Task ReadStop()
    {
        // The body runs through UIHelper.UIAsync on this page. Task.WhenAny completes when that
        // task completes and does not rethrow its exception, so a failure inside the body does not
        // propagate to the caller of ReadStop.
        await Task.WhenAny(UIHelper.UIAsync(this, async() =>
        {
            // IsRunning is raised before any work, and every return below lowers it again. A new
            // early return must also set IsRunning to false.
            ViewModel.IsRunning = true;
            ErrorMessageNoThread(BusTitleType.Running);
            // 以 搜尋做參考
            await Task.WhenAny(UIHelper.UIAsync(this, async() =>
            {
                #region 以括引參時 可讀取選取的資料
                // The stop list is cleared unless a SelectParam of type Route or Stop has
                // IsSameIndex true. In that case the current list is kept, so the index lookup
                // further down can reuse it without fetching again.
                if (SelectParam == null)
                {
                    await Task.WhenAny(UIHelper.UIAsync(this, () =>
                    {
                        ViewModel.ItemsSource4 = null;
                    }));
                }
                else
                {
                    switch (SelectParam.SelectType)
                    {
                        case SearchSelectType.Route:

                            if (SelectParam.IsSameIndex == false)
                            {
                                await Task.WhenAny(UIHelper.UIAsync(this, () =>
                                {
                                    ViewModel.ItemsSource4 = null;
                                }));
                            }
                            break;

                        case SearchSelectType.Stop:

                            if (SelectParam.IsSameIndex == false)
                            {
                                await Task.WhenAny(UIHelper.UIAsync(this, () =>
                                {
                                    ViewModel.ItemsSource4 = null;
                                }));
                            }
                            break;
                    }
                }
                #endregion 以括引參時 可讀取選取的資料

                // Old ETA text, ETA rows and times are cleared before the new stop list is read,
                // so times for the previous stop are never shown beside a different route.
                await Task.WhenAny(UIHelper.UIAsync(this, () =>
                {
                    EtaMessage = string.Empty;
                    ViewModel.ItemsSource5 = null;
                    ViewModel.ItemTimes = null;
                }));

                // The network is checked only after the clearing above, so running offline leaves
                // the ETA lists empty and shows NoNetworkConnected.
                if (Bus.IsNetConnectedChecking(Rt.Ins) == false)
                {
                    ErrorMessageNoThread(BusTitleType.NoNetworkConnected);
                    ViewModel.IsRunning = false;
                    return;
                }

                // sNum is the bus number passed on to ReadAllStop. txt is the displayed route text
                // that is stored as the route record.
                var sNum = ControllerStatic.GetBusNumber(cbRoute, Rt.Ins);
                var txt = ControllerStatic.GetSelectedItemText(cbRoute, Rt.Ins);
                #region = !IsSearchClickNormal;
                // Route recording rule: when IsSetRecord is false the route text is always
                // recorded; when it is true it is recorded only for MethodType Normal. For
                // example, IsSetRecord true with IsSearchClick records nothing.
                if (IsSetRecord)
                {
                    if (MethodType == MethodTypeSearchFlags.Normal)
                    {
                        PrefersBus.Ins.SetFullRouteRecord(Company, Direction, txt);
                    }
                }
                else
                {
                    PrefersBus.Ins.SetFullRouteRecord(Company, Direction, txt);
                }
                #endregion

                // A route must be selected as a TextTag; otherwise the run ends with
                // NoResultsFound before any stop is fetched.
                if (cbRoute.SelectedItem is not TextTag tag)
                {
                    ErrorMessageNoThread(BusTitleType.NoResultsFound);
                    ViewModel.IsRunning = false;
                    return;
                }

                // index stays -1 unless SelectParam carries a Stop. With -1, NormalSelectStop
                // falls back to the preferred-stop lookup.
                int index = -1;

                #region 以括引參時 可讀取選取的資料
                // With no SelectParam the stops are always fetched. With one, IsSameIndex false
                // fetches and then locates the parameter's stop. IsSameIndex true only locates it
                // in the list that was kept above.
                if (SelectParam == null)
                {
                    await ReadAllStop(tag, sNum).ConfigureAwait(ConfigAwait);
                }
                else
                {
                    switch (SelectParam.SelectType)
                    {
                        case SearchSelectType.Route:

                            if (SelectParam.IsSameIndex == false)
                            {
                                await ReadAllStop(tag, sNum).ConfigureAwait(ConfigAwait);
                                if (SelectParam.Stop != null)
                                {
                                    // The StopId of the parameter's stop is looked up in cbStop
                                    // after the fresh list has been assigned, so the lookup sees
                                    // the new items.
                                    index = FindStopIndex(SelectParam.Stop.StopId, cbStop);
                                }
                            }
                            else
                            {
                                if (SelectParam.Stop != null)
                                {
                                    index = FindStopIndex(SelectParam.Stop.StopId, cbStop);
                                }
                            }
                            break;

                        case SearchSelectType.Stop:

                            if (SelectParam.IsSameIndex == false)
                            {
                                await ReadAllStop(tag, sNum).ConfigureAwait(ConfigAwait);
                                if (SelectParam.Stop != null)
                                {
                                    index = FindStopIndex(SelectParam.Stop.StopId, cbStop);
                                }
                            }
                            else
                            {
                                if (SelectParam.Stop != null)
                                {
                                    index = FindStopIndex(SelectParam.Stop.StopId, cbStop);
                                }
                            }
                            break;
                        default:
                            break;
                    }
                    // SelectParam is used only once. Clearing it makes the next ReadStop call take
                    // the plain path that always refetches.
                    SelectParam = null;
                }
                #endregion 以括引參時 可讀取選取的資料

                // The stop selection depends on MethodType. Normal and IsSearchClick use
                // NormalSelectStop with the index found above. StationAllRoute selects
                // ParamSearch's StopId, and ParamSearch is expected to be non-null there.
                // IsSearchByParamClick selects SearchIndex.
                switch (MethodType)
                {
                    case MethodTypeSearchFlags.Normal:
                    case MethodTypeSearchFlags.IsSearchClick:
                        NormalSelectStop(index);
                        break;

                    case MethodTypeSearchFlags.StationAllRoute:
                        await Task.WhenAny(UIHelper.UIAsync(this, () => ViewModel.SelectedIndex4 = FindStopIndex(ParamSearch!.StopId, cbStop)));
                        break;

                    case MethodTypeSearchFlags.IsSearchByParamClick:
                        await Task.WhenAny(UIHelper.UIAsync(this, () =>
                        {
                            SetSelectIndex(BusIndexType.Type4);
                        }));
                        break;

                    default:
                        break;
                }
                // A null list here means no stops were loaded, for example when ReadAllStop
                // returned early. Otherwise a selection still at -1 is forced to the first stop,
                // so a stop is always selected once the list exists.
                if (ViewModel.ItemsSource4 != null)
                {
                    await Task.WhenAny(UIHelper.UIAsync(this, () =>
                    {
                        if (ViewModel.SelectedIndex4 < 0)
                        {
                            ViewModel.SelectedIndex4 = 0;
                        }
                    }));
                }
                else
                {
                    ErrorMessageNoThread(BusTitleType.NoResultsFound);
                    ViewModel.IsRunning = false;
                    return;
                }
                // OK is set only on this path. Every failure has already returned with its own
                // status.
                ErrorMessageNoThread(BusTitleType.OK);
                ViewModel.IsRunning = false;
            }));
        }));
    }
    /// <summary>
    /// Fetches the stops for the selected route and assigns them to ItemsSource4. On failure it
    /// shows NoResultsFound and lowers IsRunning, but it returns normally. The caller then detects
    /// the failure because ItemsSource4 is still null.
    /// </summary>
    private async Task ReadAllStop(TextTag tag, string sNum)
    {
        #region nwst
        // When the route list is loaded and the selected route carries RouteData, its service_type
        // is stored on BusReader before the stop read. That value stays set for later reads.
        if (ViewModel.ItemsSource3 != null)
        {
            var s = ControllerStatic.GetSelectedItems(cbRoute);
            if (s != null)
            {
                if (s.Tag2 is RouteData rd)
                {
                    BusReader.Service_Type = rd.service_type;
                }
            }
        }
        #endregion

        // A blank route number ends the read before any request is made.
        var route = ControllerStatic.GetRouteNumber(cbRoute);
        if (string.IsNullOrWhiteSpace(route))
        {
            ErrorMessageNoThread(BusTitleType.NoResultsFound);
            ViewModel.IsRunning = false;
            return;
        }
        // Task.WhenAny over a single task returns that same task once it has finished, so
        // task.Result below is the completed list of stops.
        var task = await Task.WhenAny<IList<StopDataAdvance>>(BusReader.ReadStopsAdvance(
                        DataFileType.RouteStops,
                        DataFileType.StopsAdvance,
                        Company, 
                        Direction,
                        route, Rt.Ins.Res,
            ConfigAwait)).ConfigureAwait(ConfigAwait);

        if (task == null)
        {
            ErrorMessageNoThread(BusTitleType.NoResultsFound);
            ViewModel.IsRunning = false;
            return;
        }
        if (task.Result.IsNullOrEmpty())
        {
            ErrorMessageNoThread(BusTitleType.NoResultsFound);
            ViewModel.IsRunning = false;
            return;
        }
        // The stops are turned into picker items for the current UI culture, company and
        // direction. An empty conversion counts as no results, just like an empty fetch.
        IList<TextTag> items = TrafficLibs.BusLibs.ReaderHelper.ToStopsAdvanceTextTag(
            RTRunner.Ins.GetUICulture(),
            Company, Direction, task.Result);
        if (items.IsNullOrEmpty())
        {
            ErrorMessageNoThread(BusTitleType.NoResultsFound);
            ViewModel.IsRunning = false;
            return;
        }
        // The picker source is replaced on the UI thread only after every check has passed, so a
        // failed read leaves ItemsSource4 null.
        await Task.WhenAny(UIHelper.UIAsync(this, () =>
        {
            ViewModel.ItemsSource4 = items;
        }));
    }
    /// <summary>
    /// 設定
    /// bus 原始值 為 -1 <br />
    /// 當 IsSearchClick == false 時 使用
    /// </summary>
    /// <param name="index"></param>
    private void NormalSelectStop(int index)
    {
        // When Bus.AutoSelectFullStopRecord returns true, the passed index is ignored and
        // SearchIndex is reset to -1. FirstStopCall is passed by ref, so that call can update it.
        if (Bus.AutoSelectFullStopRecord(ref FirstStopCall, Company, Direction, cbStop, Rt.Ins, PrefersBus.Ins))
        {
            SearchIndex = -1;
            return;
        }

        // On the main thread an explicit index in range wins; otherwise the preferred stop from
        // PrefersBus is used. Example: index 3 with 10 stops selects 3. Index -1 asks for the
        // preference, and if that also falls outside 0 to 9 the selection is left unchanged.
        UIHelper.UIMainThread(() =>
        {
            if (cbStop.Items.IsNullOrEmpty() == false)
            {
                if (index >= 0 && index < cbStop.Items.Count)
                {
                    ViewModel.SelectedIndex4 = index;
                }
                else
                {
                    index = ControllerStatic.GetPreferCompareFullStop(cbStop, Company, Direction, PrefersBus.Ins);
                }

                if (index >= 0 && index < cbStop.Items.Count)
                {
                    ViewModel.SelectedIndex4 = index;
                }
            }
        });
    }

    /// <summary>Which picker SetSelectIndex sets: Type4 is the stop picker (ItemsSource4).</summary>
    private enum BusIndexType
    {
        None,
        Type4,
    }

    /// <summary>
    /// Selects the SearchIndex-th item (0-based) of the picker the type names, when it is in range.
    /// </summary>
    private void SetSelectIndex(BusIndexType type)
    {
        // SearchIndex is 0-based and must be below the item count. With 5 stops, a SearchIndex of
        // 5 or -1 changes nothing. A None type or a null list also changes nothing.
        if (type == BusIndexType.Type4
            && ViewModel.ItemsSource4 != null
            && SearchIndex >= 0 && SearchIndex < ViewModel.ItemsSource4.Count)
        {
            ViewModel.SelectedIndex4 = SearchIndex;
        }
    }


    #region read eta
    public async Task ReadEta()
    {
        await Task.WhenAny(UIHelper.UIAsync(this, async() =>
        {
            // The title, ETA rows and times are cleared at the start, so a failed read shows no
            // stale times.
            ViewModel.IsRunning = true;
            ErrorMessageNoThread(BusTitleType.Running);
            EtaMessage = string.Empty;
            ViewModel.Title5 = string.Empty;
            ViewModel.ItemsSource5 = null;
            ViewModel.ItemTimes = null;

            // delay is in milliseconds. Each await Task.Delay(delay) below pauses 20 ms between
            // stages of the read.
            int delay = 20;

            if (Bus.IsNetConnectedChecking(Rt.Ins) == false)
            {
                ErrorMessageNoThread(BusTitleType.NoNetworkConnected);
                ViewModel.IsRunning = false;
                return;
            }
            await Task.WhenAny(UIHelper.UIAsync(this, async() =>
            {
                #region wait
                await Task.Delay(delay);
                #endregion

                // EtaParamThis is filled from the pickers and the current company and direction.
                // These values, not the local variables below, are what BusReader.ReadEta
                // receives.
                EtaParamThis.RouteNumber = ControllerStatic.GetBusNumber(cbRoute, Rt.Ins);
                EtaParamThis.CompanyID = Company;
                EtaParamThis.Direction = Direction;
                EtaParamThis.Tag = Rt.Ins.GetSelectedItem(cbStop);
                #region
                // The stop record follows the same IsSetRecord and MethodType rule as the route
                // record in ReadStop, and it applies only when a stop is selected.
                if (EtaParamThis.Tag != null)
                {
                    var txt = ControllerStatic.GetSelectedItemText(cbStop, Rt.Ins);
                    #region = !IsSearchClickNormal;
                    if (IsSetRecord)
                    {
                        if (MethodType == MethodTypeSearchFlags.Normal)
                        {
                            PrefersBus.Ins.SetFullStopRecord(Company, Direction, txt);
                        }
                    }
                    else
                    {
                        PrefersBus.Ins.SetFullStopRecord(Company, Direction, txt);
                    }
                    #endregion
                }
                #endregion

                #region read task
                // The selected route must carry RouteData with a non-blank Route. A route without
                // it ends the read with NoResultsFound.
                string? routeNumber = null;
                if (cbRoute.SelectedItem is TextTag text_tag)
                {
                    if (text_tag.Tag2 is RouteData rd)
                    {
                        routeNumber = rd.Route;
                    }
                }
                if (string.IsNullOrWhiteSpace(routeNumber))
                {
                    ErrorMessageNoThread(BusTitleType.NoResultsFound);
                    ViewModel.IsRunning = false;
                    return;
                }

                Task<IList<ItemText5>?>? task = null;

                await Task.WhenAny(UIHelper.UIAsync(this, async() =>
                {
                    #region wait
                    await Task.Delay(delay);
                    #endregion

                    // The selected stop must be a TextTag whose Tag2 is a StopDataAdvance, which
                    // is what ReadAllStop puts into the picker.
                    if (cbStop.SelectedItem is not TextTag tag)
                    {
                        ErrorMessageNoThread(BusTitleType.NoResultsFound);
                        ViewModel.IsRunning = false;
                        return;
                    }
                    if (tag.Tag2 is not StopDataAdvance stop)
                    {
                        ErrorMessageNoThread(BusTitleType.NoResultsFound);
                        ViewModel.IsRunning = false;
                        return;
                    }
                    task = BusReader.ReadEta(EtaParamThis.RouteNumber, EtaParamThis.CompanyID, EtaParamThis.Direction,
                        EtaParamThis.Tag, ConfigAwait);

                    if (task == null)
                    {
                        ErrorMessageNoThread(BusTitleType.NoResultsFound);
                        ViewModel.IsRunning = false;
                        return;
                    }
                    // The query is awaited here, and its rows are read from task.Result after the
                    // null checks.
                    await task.ConfigureAwait(ConfigAwait);

                    #region wait
                    await Task.Delay(delay);
                    #endregion

                    if (task == null)
                    {
                        ErrorMessageNoThread(BusTitleType.NoResultsFound);
                        ViewModel.IsRunning = false;
                        return;
                    }
                    if (task.Result == null)
                    {
                        ErrorMessageNoThread(BusTitleType.NoResultsFound);
                        ViewModel.IsRunning = false;
                        return;
                    }

                    // Distinct removes repeated rows using ItemText5's own equality.
                    var eta = task.Result.ToList().Distinct().ToList();

                    var findItemText5s = new List<ItemText5>();
                    // ParseETA runs only for KMB, CTB and LWB, and only when there are rows and
                    // route items. Other companies end with an empty list and get the placeholder
                    // below.
                    if (eta.IsNullOrEmpty() == false
                        && cbRoute.Items.IsNullOrEmpty() == false)
                    {
                        switch (Company)
                        {
                            case company_id.KMB:
                            case company_id.CTB:
                            case company_id.LWB:
                           ParseETA(eta, findItemText5s);
                                break;
                        }
                    }

                    // Rows are de-duplicated a second time after parsing.
                    findItemText5s = findItemText5s.ToList().Distinct().ToList();
                    #region wait
                    await Task.Delay(delay);
                    #endregion

                    #region check
                    // When nothing survives, one placeholder row with the NoDataForETA text and
                    // colour -1 is added, so ItemTimes is never empty after a completed read.
                    if (findItemText5s.Count <= 0)
                    {
                        findItemText5s.Add(new ItemText5()
                        {
                            Text = Rt.Ins.Res.Get(BusLang.NoDataForETA),
                            ChangeTextColor = -1
                        });
                    }
                    #endregion

                    #region wait
                    await Task.Delay(delay);
                    #endregion

                    #region sort
                    // Rows are ordered by ItemText5Comparer, which is built with the page's
                    // Minutes value.
                    findItemText5s.Sort(new Comparers.ItemText5Comparer(Minutes));
                    #endregion

                    #region wait
                    await Task.Delay(delay);
                    #endregion
                    // The rows are published only after filtering, the placeholder and sorting are
                    // all done.
                    ViewModel.ItemTimes = findItemText5s;
                    ErrorMessageNoThread(BusTitleType.OK);
                    ViewModel.IsRunning = false;
                    return;
                }));
                #endregion
            }));
        }));
    }
    /// <summary>
    /// Keeps only ETA rows that match the route selected in cbRoute, at SelectedIndex3, and its
    /// direction, and turns each kept row into a display row added to findNews. If SelectedIndex3
    /// is out of range, nothing is added.
    /// </summary>
    private void ParseETA(List<ItemText5> eta, List<ItemText5> findNews)
    {
        var i = ViewModel.SelectedIndex3;
        if (i >= 0 && i < cbRoute.Items.Count)
        {
            // The label's bus number, left and right parts are trimmed before the comparisons
            // below. The right part is compared with the destination for CTB and LWB.
            string? busNumber = RouteLabel.GetBusNumber(cbRoute.Items[i]);
            string? left = RouteLabel.GetLeft(cbRoute.Items[i]);
            string? right = RouteLabel.GetRight(cbRoute.Items[i]);
            busNumber = RTRunner.Trim(busNumber);
            left = RTRunner.Trim(left);
            right = RTRunner.Trim(right);
            // The route counts as having no fixed origin when either side of the label contains
            // the circular-line text. Only the default direction branch reads this flag.
            bool isNoneOrigin = false;
            if (left.Contains(Bus.CircularLineCulture()) 
                || right.Contains(Bus.CircularLineCulture()))
            { 
                isNoneOrigin = true;
            }
            foreach (var item in eta)
            {
                #region 路線
                // Rows whose Tag is not ETAData are skipped and produce no output.
                if (item.Tag is ETAData eTAData)
                {
                    string directionString = string.Empty;
                    if (string.IsNullOrWhiteSpace(busNumber) == false)
                    {
                        // The trimmed route must equal the trimmed label route exactly, so "1A"
                        // does not match "1".
                        string etaRoute = RTRunner.Trim(eTAData.route);
                        if (busNumber != etaRoute)
                        {
                            continue;
                        }
                        // Company K and NLB are skipped here, so no ETA rows are ever produced
                        // for them.
                        if (Company != company_id.K
                            && Company != company_id.NLB)
                        {
                            #region 方向
                            switch (Company)
                            {
                                // KMB keeps a row only when its Dir equals the selected Direction.
                                // If Direction is neither outbound nor inbound, the inner switch
                                // filters nothing and directionString stays empty.
                                case company_id.KMB:

                                    switch (Direction)
                                    {
                                        case direction.outbound:
                                            if (eTAData.Dir != direction.outbound)
                                            {
                                                continue;
                                            }
                                            directionString = Rt.Ins.Res.Get(BusLang.DirectionRight);
                                            break;
                                        case direction.inbound:
                                            if (eTAData.Dir != direction.inbound)
                                            {
                                                continue;
                                            }
                                            directionString = Rt.Ins.Res.Get(BusLang.DirectionRight);
                                            break;
                                    }
                                    break;

                                case company_id.CTB:
                                case company_id.LWB:

                                    // CTB and LWB also require the row's Dest to equal the trimmed
                                    // right label exactly. Dest itself is not trimmed, so a Dest
                                    // with extra spaces or words is skipped.
                                    if (right != eTAData.Dest)
                                    {
                                        continue;
                                    }
                                    switch (Direction)
                                    {
                                        case direction.outbound:
                                            if (eTAData.Dir != direction.outbound)
                                            {
                                                continue;
                                            }
                                            directionString = Rt.Ins.Res.Get(BusLang.DirectionRight);
                                            break;
                                        case direction.inbound:
                                            if (eTAData.Dir != direction.inbound)
                                            {
                                                continue;
                                            }
                                            directionString = Rt.Ins.Res.Get(BusLang.DirectionRight);
                                            break;
                                    }
                                    break;

                                // For other companies, an outbound selection keeps outbound rows,
                                // and inbound rows only on a circular route. An inbound selection
                                // keeps only inbound rows, and a row with any other Dir is
                                // dropped.
                                default:

                                    switch (Direction)
                                    {
                                        case direction.outbound:
                                            if (eTAData.Dir == direction.outbound)
                                            {
                                                directionString = Rt.Ins.Res.Get(BusLang.DirectionRight);
                                            }
                                            else if (eTAData.Dir == direction.inbound)
                                            {
                                                if (isNoneOrigin == true)
                                                { 
                                                    directionString = Rt.Ins.Res.Get(BusLang.DirectionRight);
                                                }
                                                else
                                                {
                                                    continue;
                                                }
                                            }
                                            else
                                            {
                                                continue;
                                            }
                                            break;

                                        case direction.inbound:
                                            if (eTAData.Dir == direction.outbound)
                                            {
                                                continue;
                                            }
                                            else if (eTAData.Dir == direction.inbound)
                                            {
                                                directionString = Rt.Ins.Res.Get(BusLang.DirectionRight);
                                            }
                                            else
                                            {
                                                continue;
                                            }
                                            break;
                                    }
                                    break;
                            }
                            #endregion
                        }
                        else
                        {
                            continue;
                        }
                    }
                    else
                    {
                        continue;
                    }
                    #region 方向文字 右 左
                    // For en_US and zh_HK the parts are joined without spaces; other cultures put
                    // spaces around directionString. EtaMsg is overwritten for each kept row, so
                    // the last kept row sets it.
                    string arrowString = string.Empty;
                    switch (RTRunner.Ins.UICulture)
                    {
                        case EvroLio.Utils.UICultureFlags.en_US:
                        case EvroLio.Utils.UICultureFlags.zh_HK:
                            arrowString =
                                $"{Rt.Ins.Res.Get(BusLang.To)}{directionString}{Rt.Ins.Res.Get(BusLang.TimeEta)}{BusConstants.Colon}";
                            break;
                        default:
                            arrowString =
                                $"{Rt.Ins.Res.Get(BusLang.To)} {directionString} {Rt.Ins.Res.Get(BusLang.TimeEta)}{BusConstants.Colon}";
                            break;
                    }
                    EtaMsg = arrowString;
                    #endregion
                    var remark = eTAData.Rmk;
                    // A remark of "?" is treated as no remark, so it never appears in Text3.
                    if (remark == "?")
                    {
                        remark = string.Empty;
                    }
                    // item.Text2 is parsed by DataTimeTrimer. When Minutes is available, the row
                    // shows the minutes string; otherwise it shows the trimmed time.
                    var dt = new DataTimeTrimer(Rt.Ins, item.Text2, true, true, ' ');
                    ItemText5 ki = new ItemText5()
                    {
                        Tag = item.Tag,
                        Tag2 = item.Tag2,
                        ChangeTextColor = -1
                    };
                    // All four branches copy Text and set colour 2. The only difference is that a
                    // non-blank remark also goes into Text3.
                    if (string.IsNullOrWhiteSpace(remark))
                    {
                        if (dt.Minutes != null)
                        {
                            ki.Text = item.Text;
                            ki.Text2 = dt.ConcatMinutesString();
                            ki.ChangeTextColor = 2;
                        }
                        else
                        {
                            ki.Text = item.Text;
                            ki.Text2 = dt.TrimTime;
                            ki.ChangeTextColor = 2;
                        }
                    }
                    else
                    {
                        if (dt.Minutes != null)
                        {
                            ki.Text = item.Text;
                            ki.Text2 = dt.ConcatMinutesString();
                            ki.Text3 = remark;
                            ki.ChangeTextColor = 2;
                        }
                        else
                        {
                            ki.Text = item.Text;
                            ki.Text2 = dt.TrimTime;
                            ki.Text3 = remark;
                            ki.ChangeTextColor = 2;
                        }
                    }
                    // A row that has text but neither a time nor a remark is dropped.
                    if (string.IsNullOrWhiteSpace(ki.Text) == false
                        && string.IsNullOrWhiteSpace(ki.Text2) == true
                        && string.IsNullOrWhiteSpace(ki.Text3) == true)
                    {
                        continue;
                    }
                    // When IsParseETANoTimeNoAddToTimeResult is true, a row must also have a time.
                    // A remark-only row is kept when the flag is false and dropped when it is
                    // true.
                    if (IsParseETANoTimeNoAddToTimeResult == true)
                    {
                        if (string.IsNullOrWhiteSpace(ki.Text2) == false)
                        {
                            findNews.Add(ki);
                        }
                    }
                    else
                    {
                        findNews.Add(ki);
                    }
                }
                #endregion
            }
        }
    }
    #endregion
}
