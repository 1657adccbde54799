/*
 * Reads bus routes, route stops, stops and arrival times for several companies, either from JSON
 * resources embedded in the assembly or from online services, and returns them as typed lists or
 * as labelled items for display. Most readers build a BusResult request holding data type, company
 * and direction, pass it with JSON text to Selector (DoWork, DoWorkAll or ReadTypeRouteList) or to
 * the private DoWorkNLB, and copy the returned ListResult into a typed list with
 * ReaderHelper.AddRange. Embedded resources are named by JsonFileNameSpace followed by a name from
 * FilenameMarker.Make or from a caller-supplied file name. The label builders ParseRoutesTextTag
 * and ReadStops attach a BusResult tag to each label, and the ETA readers later read the stop id
 * back from that tag. State is kept in AllRouteListNLB and RouteIdStopNLB_FileList, and in shared
 * members such as Selector, RouteNumbersLWB, Service_Type and IsReverseStop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EvroLio.Utils;

namespace TrafficLibs.BusLibs {
    /// <summary>
    /// This class reads bus routes, stops and ETAs from embedded JSON files and online services.
    /// Failures produce empty results; only the few null returns noted here differ.
    /// </summary>
    public abstract class DataReader5 : DataReaderBase4 {

        #region RouteIdStopNLB FileList

        /// <summary>
        /// Only SetRouteIdStopNLB_FileList assigns this property in this class. It stores the list
        /// reference exactly as passed, null included, so the caller and this object share the same
        /// list instance.
        /// </summary>
        public List<TrafficDataLibs.BusLibs.NLB.RouteIdStopNLB> RouteIdStopNLB_FileList { get; protected set; }

        /// <summary>
        /// Delegates to CollectionHelper.IsNullOrEmpty on the current list on every read. It
        /// reflects whatever SetRouteIdStopNLB_FileList last stored, with no caching.
        /// </summary>
        public bool IsNullOrEmpty_RouteIdStopNLB_FileList => EvroLio.Utils.CollectionHelper.IsNullOrEmpty(RouteIdStopNLB_FileList);

        #endregion RouteIdStopNLB FileList

        #region RouteNLB Online

        /// <summary>
        /// Starts as null and is replaced rather than merged by the NLB route readers. The void
        /// ReadRoutesOnlineNLB assigns a fresh empty list before its request and fills it on
        /// success. ReadRoutesNLBBool stores whatever ReadRoutesNLB returns, which is null when the
        /// embedded text is blank.
        /// </summary>
        public List<TrafficDataLibs.BusLibs.NLB.RouteNLB> AllRouteListNLB { get; protected set; } = null;

        /// <summary>
        /// Evaluated on each read, so it changes as soon as either NLB route reader swaps in a new
        /// list. Use it after ReadRoutesOnlineNLB, which reports no success flag of its own.
        /// </summary>
        public bool IsNullOrEmpty_AllRouteListNLB => EvroLio.Utils.CollectionHelper.IsNullOrEmpty(AllRouteListNLB);

        #endregion RouteNLB Online

        #region JSON File

        /// <summary>
        /// Reads the embedded routes file chosen by company, direction and file type, parses it
        /// with Selector.DoWorkAll as DATA_BUS_ROUTE, and copies the parsed items into a new list.
        /// Every early exit returns that same empty list, so callers never receive null. A missing
        /// file arrives as the string.Empty that GetJsonFileText returns, and the blank-text check
        /// below catches it.
        /// </summary>
        public async Task<List<TrafficDataLibs.BusLibs.RouteData>> ReadRoutes(
            DataFileType filenameType,
            TrafficDataLibs.BusLibs.company_id cid,
            TrafficDataLibs.BusLibs.direction dir,
            bool configAwait) {
            var res = new List<TrafficDataLibs.BusLibs.RouteData>();
            // The request carries only data type, company and direction and no route number, so
            // DoWorkAll parses the whole file rather than a single route.
            var busResult = new TrafficDataLibs.BusLibs.BusResult(
                TrafficDataLibs.BusLibs.BusDataTypes.DATA_BUS_ROUTE, cid, dir);
            // The task is obtained first and checked before it is awaited. configAwait is passed
            // to each ConfigureAwait, so the caller decides whether the continuation returns to
            // the captured synchronization context.
            var json = GetJsonFileText(cid,
                dir, filenameType, configAwait);
            if (json == null)
                return res;

            await json.ConfigureAwait(configAwait);
            if (json == null)
                return res;
            if (string.IsNullOrWhiteSpace(json.Result))
                return res;

            // DoWorkAll receives the raw JSON text and gives back a task whose BusResult holds the
            // parsed route objects in ListResult.
            var doAll = Selector.DoWorkAll(busResult, json.Result);
            if (doAll == null)
                return res;

            await doAll.ConfigureAwait(configAwait);
            if (doAll == null)
                return res;
            if (doAll.Result == null)
                return res;
            // An empty or null ListResult ends here, before either AddRange overload runs.
            if (doAll.Result.ListResult.IsNullOrEmpty())
                return res;

            // KMB and LWB pass true as the third AddRange argument. All other companies use the
            // default overload.
            switch (cid) {
                case TrafficDataLibs.BusLibs.company_id.KMB:
                case TrafficDataLibs.BusLibs.company_id.LWB:
                    ReaderHelper.AddRange(
                        doAll.Result.ListResult, res, true);
                    break;
                default:
                    ReaderHelper.AddRange(
                        doAll.Result.ListResult, res);
                    break;
            }

            return res;
        }

        /// <summary>
        /// Loads the route-stop file for one company and direction through GetRouteStopsFileNew and
        /// converts it with To(cid, dir, true). The GMB case and the KMB, LWB and CTB case make the
        /// same calls in separate branches. The method always returns a new list and never the
        /// helper's own list object.
        /// </summary>
        public async Task<List<TrafficDataLibs.BusLibs.RouteStopData>> ReadRouteStops(
            DataFileType filenameType,
            TrafficDataLibs.BusLibs.company_id cid,
            TrafficDataLibs.BusLibs.direction dir,
            bool configAwait) {

            var result = new List<TrafficDataLibs.BusLibs.RouteStopData>();
            // Stays null for companies without a case, and also when a task reference tests null.
            // The IsNullOrEmpty test before AddRange turns all of these paths into an empty
            // result.
            List<TrafficDataLibs.BusLibs.RouteStopData> resultHere = null;

            // Only GMB, KMB, LWB and CTB have route-stop files. Other companies return an empty list.
            switch (cid) {
                case TrafficDataLibs.BusLibs.company_id.GMB:
                    var task = GetRouteStopsFileNew(
                        filenameType, cid, dir,
                        configAwait);
                    // Breaking out of the switch here skips the conversion, leaves resultHere null
                    // and ends with the empty list.
                    if (task == null) {
                        break;
                    }


                    await task.ConfigureAwait(configAwait);
                    if (task == null) {
                        break;
                    }

                    // To converts the helper's list using company, direction and a true flag. Its
                    // output replaces resultHere rather than being added to it.
                    resultHere = task.Result.To(cid, dir, true);
                    break;
                case TrafficDataLibs.BusLibs.company_id.KMB:
                case TrafficDataLibs.BusLibs.company_id.LWB:
                case TrafficDataLibs.BusLibs.company_id.CTB:
                    var task2 = GetRouteStopsFileNew(
                        filenameType, cid, dir,
                        configAwait);
                    if (task2 == null) {
                        break;
                    }

                    await task2.ConfigureAwait(configAwait);
                    if (task2 == null) {
                        break;
                    }

                    resultHere = task2.Result.To(cid, dir, true);
                    break;
            }

            // Elements are copied into the fresh result list, so later changes to it do not touch
            // the list that To returned.
            if (!resultHere.IsNullOrEmpty()) {
                result.AddRange(resultHere);
            }

            return result;
        }

        /// <summary>
        /// Chains ReadRoutes and ParseRoutesTextTag. Routes are read from the embedded file and
        /// then turned into TextTag labels for the given UI culture. exceptRoutesKmbLwb is passed
        /// on, so KMB and LWB routes can be split using RouteNumbersLWB before labelling.
        /// </summary>
        public async Task<IList<ClassLibs.ClassLib.TextTag>> ReadParseRoutes(
            EvroLio.Utils.UICultureFlags uICulture,
            DataFileType routesFilename,
            TrafficDataLibs.BusLibs.company_id cid,
            TrafficDataLibs.BusLibs.direction dir,
            bool exceptRoutesKmbLwb,
            bool configAwait) {
            var res = await this.ReadRoutes(routesFilename,
                cid, dir, configAwait);
            // ReadRoutes does not return null, so this test catches a file with no routes. In that
            // case a fresh TextTag list is returned and the label builder is never called.
            if (res.IsNullOrEmpty()) {
                return new List<ClassLibs.ClassLib.TextTag>();
            }

            // ParseRoutesTextTag is synchronous. Its list is returned straight from the async
            // method as the result of the task.
            return ParseRoutesTextTag(
                uICulture,
                cid, dir,
                res,
                exceptRoutesKmbLwb, configAwait);
        }

        /// <summary>
        /// Returns only the route-stop records whose trimmed Route equals the trimmed routeNumber,
        /// read from the same data that ReadRouteStops loads. Where keeps source order, so the
        /// result keeps the order of ReadRouteStops' list. ReadStopsAdvance relies on that order as
        /// the route's stop sequence.
        /// </summary>
        public async Task<List<TrafficDataLibs.BusLibs.RouteStopData>> SelectRouteStops(
            DataFileType filenameType, TrafficDataLibs.BusLibs.company_id cid,
            TrafficDataLibs.BusLibs.direction dir, string routeNumber, bool configAwait) {
            var result = new List<TrafficDataLibs.BusLibs.RouteStopData>();
            // Concatenating with string.Empty turns a null route number into "" before Trim, so a
            // null argument returns the empty list instead of throwing.
            string routeNum = (string.Empty + routeNumber).Trim();
            if (string.IsNullOrWhiteSpace(routeNum)) {
                return result;
            }

            // The whole route-stop file for the company and direction is loaded on every call.
            // Filtering by route number happens afterwards in memory, so the cost does not depend
            // on how many stops the route has.
            var res = await this.ReadRouteStops(filenameType,
                cid, dir, configAwait).ConfigureAwait(configAwait);
            if (res.IsNullOrEmpty())
                return result;

            // Both sides are trimmed before an exact, case-sensitive comparison. Entries with a
            // blank Route never match.
            var res2 = res.Where(x =>
                !string.IsNullOrWhiteSpace(x.Route) &&
                (string.Empty + x.Route).Trim() == routeNum);
            // res2 is a deferred LINQ query over res. The predicate runs when the query is
            // enumerated, not at the Where call. Example: a routeNum of "1A" keeps entries whose
            // Route is "1A" or " 1A ", and drops "1a" as well as blank routes.
            if (!res2.IsNullOrEmpty()) {
                result.AddRange(res2);
            }

            return result;
        }

        /// <summary>
        /// Thin wrapper over GetStopsAdvanceFileNew that returns its list as is. The list is empty
        /// for any company other than GMB, KMB, LWB or CTB, for direction None, and when parsing
        /// fails.
        /// </summary>
        public async Task<List<TrafficDataLibs.BusLibs.StopDataAdvance>> ReadStopsAdvance(
            DataFileType filenameType,
            TrafficDataLibs.BusLibs.company_id cid,
            TrafficDataLibs.BusLibs.direction dir,
            bool configAwait) {
            return await GetStopsAdvanceFileNew(filenameType,
                cid, dir, configAwait).ConfigureAwait(configAwait);
        }

        #endregion JSON File

        #region HTML Page

        /// <summary>
        /// Builds display-ready RouteData entries from a list of routes without any file or network
        /// access. A NONE company or None direction returns an empty list. KMB and LWB entries go
        /// through ReaderHelper.ParesRoutesKmbLwb with reverseInOutBound false and are then
        /// de-duplicated. Every other company gets one labelled entry per non-null route through
        /// AddRoutesLast.
        /// </summary>
        public async Task<List<TrafficDataLibs.BusLibs.RouteData>> ParseRoutes(
            TrafficDataLibs.BusLibs.company_id cbCompany, TrafficDataLibs.BusLibs.direction cbDirection,
            List<TrafficDataLibs.BusLibs.RouteData> routes, bool exceptRoutesKmbLwb, bool configAwait) {
            var result = new List<TrafficDataLibs.BusLibs.RouteData>();
            var company = cbCompany;
            var direction = cbDirection;
            // A null or empty list bypasses every check, including the NONE and None tests, and
            // goes straight to the await below with the empty result.
            if (!routes.IsNullOrEmpty()) {
                if (company == TrafficDataLibs.BusLibs.company_id.NONE) {
                    return result;
                }

                if (direction == TrafficDataLibs.BusLibs.direction.None) {
                    return result;
                }

                IList<TrafficDataLibs.BusLibs.RouteData>
                    routesResult = null;
                switch (company) {
                    case TrafficDataLibs.BusLibs.company_id.KMB:
                    case TrafficDataLibs.BusLibs.company_id.LWB:
                        if (exceptRoutesKmbLwb) {
                            // ExceptRoutesKmbLwbNew splits KMB from LWB routes using
                            // RouteNumbersLWB. An empty result ends with an empty list.
                            routesResult = ReaderHelper.ExceptRoutesKmbLwbNew(company, routes, RouteNumbersLWB);
                            if (routesResult.IsNullOrEmpty()) {
                                return result;
                            }

                            // ParesRoutesKmbLwb appends into result itself. The loop hands it the
                            // shared output list with company, direction and one route at a time.
                            foreach (var routeData in routesResult) {
                                ReaderHelper.ParesRoutesKmbLwb(
                                    result, company, direction, routeData,
                                    reverseInOutBound: false);
                            }

                            if (result.Count > 0) {
                                // Distinct relies on RouteData equality to drop duplicates
                                // produced by the parse helper.
                                result = result.Distinct().ToList();
                            }
                        }
                        else {
                            // Without the split, the full input list is passed to the parse helper
                            // with no RouteNumbersLWB filtering.
                            foreach (var routeData in routes) {
                                ReaderHelper.ParesRoutesKmbLwb(
                                    result, company, direction, routeData,
                                    reverseInOutBound: false);
                            }

                            if (result.Count > 0) {
                                result = result.Distinct().ToList();
                            }
                        }

                        break;
                    default:
                        // Null entries are skipped, so the output can hold fewer entries than the
                        // input list.
                        foreach (var routeData in routes) {
                            if (routeData != null) {
                                var route = routeData;
                                string name = null;
                                // Only Inbound gives an inbound label. Every other direction is
                                // labelled as outbound.
                                if (direction == TrafficDataLibs.BusLibs.direction.inbound) {
                                    name = route.ToLabelStringV2(destToOrig: true);
                                }
                                else {
                                    name = route.ToLabelStringV2(destToOrig: false);
                                }

                                // AddRoutesLast receives the label built above together with the
                                // route, company and direction, and adds the entry to result.
                                ReaderHelper.AddRoutesLast(result,
                                    company, direction,
                                    route, name);
                            }
                        }

                        break;
                }
            }

            // It would seem that async is not needing for this method
            // so have to fake it for the Task result.
            await Task.Run(() => { return; })
                .ConfigureAwait(configAwait);
            return result;
        }

        /// <summary>
        /// Synchronous counterpart of ParseRoutes that produces TextTag labels instead of
        /// RouteData. The UI culture chooses the CHT, CHS or ENG label method. The same guards
        /// apply: a null or empty list, a NONE company or a None direction give an empty list. KMB
        /// and LWB share one InOutBound from GetInOutBound and are de-duplicated. Other companies
        /// get one label per non-null route.
        /// </summary>
        public IList<ClassLibs.ClassLib.TextTag> ParseRoutesTextTag(
            EvroLio.Utils.UICultureFlags uiCulture,
            TrafficDataLibs.BusLibs.company_id cbCompany, TrafficDataLibs.BusLibs.direction cbDirection,
            List<TrafficDataLibs.BusLibs.RouteData> allRouteList, bool exceptRoutesKmbLwb, bool configAwait) {
            var result = new List<ClassLibs.ClassLib.TextTag>();
            var company = cbCompany;
            var direction = cbDirection;
            if (!allRouteList.IsNullOrEmpty()) {
                if (company == TrafficDataLibs.BusLibs.company_id.NONE) {
                    return result;
                }

                if (direction == TrafficDataLibs.BusLibs.direction.None) {
                    return result;
                }

                // Stays null in the default branch, which builds labels without any InOutBound.
                InOutBound bound = null;
                IList<TrafficDataLibs.BusLibs.RouteData>
                    routesResult = null;
                switch (company) {
                    case TrafficDataLibs.BusLibs.company_id.KMB:
                    case TrafficDataLibs.BusLibs.company_id.LWB:
                        // With exceptRoutesKmbLwb true, the input is first split with
                        // RouteNumbersLWB. Only the routes that ExceptRoutesKmbLwbNew returns for
                        // this company are labelled, and an empty split returns at once.
                        if (exceptRoutesKmbLwb) {
                            routesResult = ReaderHelper.ExceptRoutesKmbLwbNew(company, allRouteList, RouteNumbersLWB);
                            if (routesResult.IsNullOrEmpty()) {
                                return result;
                            }

                            // One InOutBound instance is created for the whole loop and shared by
                            // every route label.
                            bound = ReaderHelper.GetInOutBound(reverseInOutBound: false); // Reverse should be false
                                 // Routes names should not add word ]New line[
                            switch (uiCulture) {
                                // zh_Hant selects the CHT helper and zh_Hans the CHS helper. Any
                                // other culture flag falls through to the ENG helper.
                                case EvroLio.Utils.UICultureFlags.zh_Hant:
                                    foreach (var routeData in routesResult) {
                                        ReaderHelper.ParesRoutesKmbLwbCHT(
                                            result, company, direction, routeData, bound);
                                    }

                                    break;
                                case EvroLio.Utils.UICultureFlags.zh_Hans:
                                    foreach (var routeData in routesResult) {
                                        ReaderHelper.ParesRoutesKmbLwbCHS(
                                            result, company, direction, routeData, bound);
                                    }

                                    break;
                                default:
                                    foreach (var routeData in routesResult) {
                                        ReaderHelper.ParesRoutesKmbLwbENG(
                                            result, company, direction, routeData, bound);
                                    }

                                    break;
                            }

                            if (result.Count > 0) {
                                // Distinct on TextTag relies on its equality to remove repeated
                                // labels.
                                result = result.Distinct().ToList();
                            }
                        }
                        else {
                            // The same culture dispatch as the split branch, but over allRouteList
                            // exactly as given.
                            bound =
                                ReaderHelper.GetInOutBound(
                                    reverseInOutBound: false); // Reverse should be false
                                                       // Routes names should not add word ]New line[
                            switch (uiCulture) {
                                case EvroLio.Utils.UICultureFlags.zh_Hant:
                                    foreach (var routeData in allRouteList) {
                                        ReaderHelper.ParesRoutesKmbLwbCHT(
                                            result, company, direction, routeData, bound);
                                    }

                                    break;
                                case EvroLio.Utils.UICultureFlags.zh_Hans:
                                    foreach (var routeData in allRouteList) {
                                        ReaderHelper.ParesRoutesKmbLwbCHS(
                                            result, company, direction, routeData, bound);
                                    }

                                    break;
                                default:
                                    foreach (var routeData in allRouteList) {
                                        ReaderHelper.ParesRoutesKmbLwbENG(
                                            result, company, direction, routeData, bound);
                                    }

                                    break;
                            }

                            if (result.Count > 0) {
                                result = result.Distinct().ToList();
                            }
                        }
                        break;
                    default:
                        // Route labels for companies other than KMB and LWB are built per culture,
                        // and null routes are skipped.
                        switch (uiCulture) {
                            case EvroLio.Utils.UICultureFlags.zh_Hant:
                                foreach (var routeData in allRouteList) {
                                    if (routeData != null) {
                                        string name = null;
                                        // destToOrig is true only for inbound, so only that
                                        // direction gets its label with the end points in reverse
                                        // order.
                                        if (direction == TrafficDataLibs.BusLibs.direction.inbound) {
                                            name = routeData.ToLabelStringV2CHT(destToOrig: true);
                                        }
                                        else {
                                            name = routeData.ToLabelStringV2CHT(destToOrig: false);
                                        }
                                        // AddTextTagLast receives the label text along with the
                                        // route, company and direction. The route object goes with
                                        // the label into result.
                                        ReaderHelper.AddTextTagLast(result,
                                            company, direction,
                                            routeData, name);
                                    }
                                }

                                break;
                            case EvroLio.Utils.UICultureFlags.zh_Hans:
                                foreach (var routeData in allRouteList) {
                                    if (routeData != null) {
                                        string name = null;
                                        if (direction == TrafficDataLibs.BusLibs.direction.inbound) {
                                            name = routeData.ToLabelStringV2CHS(destToOrig: true);
                                        }
                                        else {
                                            name = routeData.ToLabelStringV2CHS(destToOrig: false);
                                        }
                                        ReaderHelper.AddTextTagLast(result,
                                            company, direction,
                                            routeData, name);
                                    }
                                }

                                break;
                            default:
                                foreach (var routeData in allRouteList) {
                                    if (routeData != null) {
                                        string name = null;
                                        if (direction == TrafficDataLibs.BusLibs.direction.inbound) {
                                            name = routeData.ToLabelStringV2ENG(destToOrig: true);
                                        }
                                        else {
                                            name = routeData.ToLabelStringV2ENG(destToOrig: false);
                                        }
                                        ReaderHelper.AddTextTagLast(result,
                                            company, direction,
                                            routeData, name);
                                    }
                                }

                                break;
                        }
                        break;
                }
            }

            // The caller gets either the fresh list or the new list made by Distinct. Neither one
            // is allRouteList itself.
            return result;
        }

        /// <summary>
        /// Joins one route's stops, chosen by SelectRouteStops from the route-stops file, with full
        /// stop records from the stops-advance file. Each read has its own file type argument. The
        /// two reads run one after the other. The join is done in memory and takes up to rsSelected
        /// count times stopsList count comparisons.
        /// </summary>
        public async Task<IList<TrafficDataLibs.BusLibs.StopDataAdvance>> ReadStopsAdvance(
            DataFileType routeStopsFilenameType,
            DataFileType stopsAdvanceFilenameType,
            TrafficDataLibs.BusLibs.company_id cid,
            TrafficDataLibs.BusLibs.direction dir,
            string routeNumber,
            EvroLio.Utils.IFaces.IRTResBase Res,
            bool configAwait) {
            // result is used only for the early exits. The joined output is collected in
            // stopsReturnList.
            var result = new List<TrafficDataLibs.BusLibs.StopDataAdvance>();
            var rsSelected = await this.SelectRouteStops(
                routeStopsFilenameType,
                cid, dir, routeNumber, configAwait)
                .ConfigureAwait(configAwait);
            if (rsSelected.IsNullOrEmpty()) {
                return result;
            }

            // Runs only when the route has at least one selected stop, so the stops-advance file
            // is not loaded for an unknown route number.
            var stopsList = await this.ReadStopsAdvance(
                stopsAdvanceFilenameType,
                cid, dir, configAwait).ConfigureAwait(configAwait);
            if (stopsList.IsNullOrEmpty()) {
                return result;
            }

            var stopsReturnList = new List<TrafficDataLibs.BusLibs.StopDataAdvance>();
            // The output follows the order of rsSelected, the route's stop sequence, not the order
            // of the stops file.
            foreach (var rs in rsSelected) {
                // Reset for each route stop, so a route stop with no match leaves mData null and
                // is not added.
                TrafficDataLibs.BusLibs.StopDataAdvance mData = null;

                foreach (var stopData in stopsList) {
                    string sDir = null;
                    if (cid == TrafficDataLibs.BusLibs.company_id.KMB ||
                        cid == TrafficDataLibs.BusLibs.company_id.LWB) {
                        // For KMB and LWB the route-stop Bound field is compared, and for other
                        // companies the Dir field. Both sides go through Res.Get, so the match is
                        // made on the resolved strings, not the raw codes.
                        sDir = Res.Get(rs.Bound.ToString());
                    }
                    else {
                        sDir = Res.Get(rs.Dir.ToString());
                    }

                    // A stop matches only when route, resolved direction and stop id are all
                    // equal. Only the first match is kept. Route stops without a match are
                    // dropped, and a route stop listed twice yields the same StopDataAdvance
                    // twice.
                    if (rs.Route == stopData.Route &&
                        sDir == Res.Get(stopData.Direction) &&
                        rs.stop == stopData.stop) {
                        mData = stopData;
                        break;
                    }
                }

                if (mData != null) {
                    stopsReturnList.Add(mData);
                }
            }

            // An empty list comes back both when reading failed and when nothing matched, so
            // callers cannot tell the two cases apart.
            return stopsReturnList;
        }

        /// <summary>
        /// Asks the service, through Selector.DoWork with Service_Type, for the stop-id records of
        /// one route number as a DATA_BUS_STOP_ID_NUM request, with existJsonFile false. A blank
        /// route number or any failure gives an empty list. The await has no ConfigureAwait, so the
        /// continuation resumes on the captured context.
        /// </summary>
        public async Task<List<TrafficDataLibs.BusLibs.RouteStopData>> ReadStopIds(
            TrafficDataLibs.BusLibs.company_id cbCompany,
            TrafficDataLibs.BusLibs.direction cbDirection,
            string routeNumber) {
            var result = new List<TrafficDataLibs.BusLibs.RouteStopData>();
            var result2 = new List<string>();
            // Only a blank check is made. Unlike SelectRouteStops, the route number is passed to
            // the service untrimmed.
            if (string.IsNullOrWhiteSpace(routeNumber)) {
                return result;
            }

            var busResult = new TrafficDataLibs.BusLibs.BusResult(
                TrafficDataLibs.BusLibs.BusDataTypes.DATA_BUS_STOP_ID_NUM, cbCompany,
                cbDirection) {
                BusNumber = routeNumber,
            };

            // result2 is passed as the service input. The returned items are copied into result.
            var res = Selector.DoWork(busResult, result2,
                Service_Type,
                existJsonFile: false,
                jsonFile: null);
            if (res == null)
                return result;

            await res;
            if (res == null)
                return result;
            if (res.Result == null)
                return result;
            // ListResult is read without a null test of its own. An empty ListResult ends with the
            // empty list.
            if (res.Result.ListResult.Count <= 0)
                return result;

            // The service objects are copied into the typed RouteStopData list that is returned.
            ReaderHelper.AddRange(
                res.Result.ListResult, result);

            return result;
        }

        /// <summary>
        /// Label-based variant. The route number is taken from num.Text, a stop-id request is sent,
        /// and each RouteStopData is cut to the first Comma-separated field of its ToString. The
        /// result is a de-duplicated list of strings.
        /// </summary>
        public async Task<List<string>> ReadStopIds(
            TrafficDataLibs.BusLibs.company_id cbCompany,
            TrafficDataLibs.BusLibs.direction cbDirection,
            ClassLibs.ClassLib.ITextTag num) {
            var stops = new List<string>();
            // Text and Tag must both be present. A label without a tag never reaches the service.
            if (num == null) {
                return stops;
            }

            if (num.Text == null) {
                return stops;
            }

            if (num.Tag == null) {
                return stops;
            }

            string strRouteService = string.Empty;
            // The route number is taken from the label text, cut at the Colon constant, and only
            // when the tag is a BusResult.
            if (num.Tag is TrafficDataLibs.BusLibs.BusResult) {
                // A tag that is not a BusResult leaves strRouteService empty, and the method then
                // returns the empty list below.
                strRouteService = ReaderHelper
                    .GetString(
                        num.Text, firstData: true,
                        TrafficDataLibs.BusLibs.BusConstants.Colon
                    );
            }

            // This can not be empty to read ETA
            if (string.IsNullOrWhiteSpace(strRouteService)) {
                return stops;
            }

            var busResult = new TrafficDataLibs.BusLibs.BusResult(
                TrafficDataLibs.BusLibs.BusDataTypes.DATA_BUS_STOP_ID_NUM, cbCompany,
                cbDirection) { BusNumber = strRouteService, };

            // stops is passed as the service input while still empty, and the same list is filled
            // by the loop below and returned.
            var res = Selector.DoWork(busResult, stops,
                Service_Type,
                existJsonFile: false,
                jsonFile: null);
            if (res == null)
                return stops;

            await res;
            if (res == null)
                return stops;
            if (res.Result == null)
                return stops;
            if (res.Result.ListResult.Count <= 0)
                return stops;

            // The loop walks ListResult in service order, so the strings keep that order until
            // Distinct runs.
            foreach (var lBus in res.Result.ListResult) {
                if (lBus is TrafficDataLibs.BusLibs.RouteStopData) {
                    // Each RouteStopData is turned into text with ToString and cut at the Comma
                    // constant, keeping the first field only.
                    stops.Add(ReaderHelper.GetString(
                        lBus.ToString(),
                        firstData: true, TrafficDataLibs.BusLibs.BusConstants.Comma));
                }

                // Thread.Sleep blocks the current thread once per result item, even for items that
                // are not RouteStopData. The total delay grows linearly with the number of
                // results.
                Thread.Sleep(BusSelectorV2.MillisLite);
            }

            // Distinct keeps the first occurrence of each stop string in its original order.
            // Repeated stop ids from the service collapse to one.
            stops = stops.Distinct().ToList();

            return stops;
        }

        /// <summary>
        /// Fetches arrival times for the stop held in item.Tag and the route number num. It returns
        /// one TextTag per ETAData row whose number and formatted time are both non-blank. A null
        /// item, or a tag that is not a BusResult with a stop id, gives an empty list. No
        /// ConfigureAwait is used.
        /// </summary>
        public async Task<List<ClassLibs.ClassLib.TextTag>> ReadETA(
            string num,
            TrafficDataLibs.BusLibs.company_id cbCompany,
            TrafficDataLibs.BusLibs.direction cbDirection,
            ClassLibs.ClassLib.ITextTag item) {
            var result = new List<ClassLibs.ClassLib.TextTag>();
            if (item != null) {
                var company = cbCompany;
                var direction = cbDirection;
                if (item.Tag is TrafficDataLibs.BusLibs.BusResult busResult2) {
                    if (!string.IsNullOrWhiteSpace(busResult2.BusStop)) {
                        // The new ETA_STOP_BUS request copies only the stop id from the tag.
                        // Company and direction come from the parameters, and num is trimmed, with
                        // null becoming an empty string.
                        var stopData = new TrafficDataLibs.BusLibs.BusResult(
                            TrafficDataLibs.BusLibs.BusDataTypes.ETA_STOP_BUS, company,
                            direction) {
                            BusStop = busResult2.BusStop,
                            BusNumber = (string.Empty + num).Trim(),
                        };

                        // A null input list is passed because the BusResult fully describes the
                        // request.
                        var task = Selector.DoWork(stopData, null,
                            Service_Type,
                            existJsonFile: false,
                            jsonFile: null);
                        if (task == null) {
                            return result;
                        }

                        await task;
                        if (task == null) {
                            return result;
                        }

                        if (task.Result == null) {
                            return result;
                        }

                        if (task.Result.ListResult.Count <= 0) {
                            // An empty ListResult returns null, while every other failure returns
                            // an empty list. Callers must handle both.
                            return null;
                        }

                        // Items that are not ETAData are skipped without any message.
                        foreach (var lETA in task.Result.ListResult) {
                            if (lETA is TrafficDataLibs.BusLibs.ETAData etaData) {
                                var rowData = etaData.ToLabelString().Split(
                                    TrafficDataLibs.BusLibs.BusConstants.Comma);
                                // ETA rows are split on the Comma constant and need at least three
                                // fields. Field 1 is the route number and field 2 is the raw ETA,
                                // which EtaToTimeString formats. Rows with fewer fields are
                                // dropped.
                                if (rowData != null && rowData.Length >= 3) {
                                    var number = (string.Empty + rowData[1]).Trim();
                                    var eta = TrafficDataLibs.BusLibs.SubBusBase.EtaToTimeString(
                                        rowData[2]
                                    ).Trim();
                                    // This method drops a row when either the number or the
                                    // formatted ETA is blank.
                                    if (!string.IsNullOrWhiteSpace(number) &&
                                        !string.IsNullOrWhiteSpace(eta)) {
                                        // The TextTag holds the number as text, the formatted time
                                        // as its second value and the ETAData as payload, so later
                                        // code can reach the raw record.
                                        result.Add(new ClassLibs.ClassLib.TextTag(number,
                                            eta, etaData));
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }

        #endregion HTML Page

        #region API Online

        /// <summary>
        /// Downloads the route list through Selector.ReadTypeRouteList without an embedded file and
        /// copies it into a new list, using the flagged AddRange for KMB and LWB. This overload
        /// awaits without ConfigureAwait. The next overload does the same work but returns IList
        /// and applies configAwait.
        /// </summary>
        public async Task<List<TrafficDataLibs.BusLibs.RouteData>> ReadRoutesOnLine(
            TrafficDataLibs.BusLibs.company_id cid, TrafficDataLibs.BusLibs.direction dir) {
            var AllRouteList = new List<TrafficDataLibs.BusLibs.RouteData>();
            var busResult = new TrafficDataLibs.BusLibs.BusResult(
                TrafficDataLibs.BusLibs.BusDataTypes.DATA_BUS_ROUTE, cid, dir);
            var Res = Selector.ReadTypeRouteList(
                busResult, existJsonFile: false, jsonFile: null);
            if (Res == null)
                return AllRouteList;

            await Res;
            if (Res == null)
                return AllRouteList;
            if (Res.Result == null)
                return AllRouteList;
            // Every failure returns the empty list, so an empty return does not tell a network
            // failure apart from a company with no routes.
            if (Res.Result.ListResult.IsNullOrEmpty())
                return AllRouteList;

            // KMB and LWB take the flagged AddRange overload, as in the file reader.
            switch (cid) {
                case TrafficDataLibs.BusLibs.company_id.KMB:
                case TrafficDataLibs.BusLibs.company_id.LWB:
                    ReaderHelper.AddRange(
                        Res.Result.ListResult, AllRouteList, true);
                    break;
                default:
                    ReaderHelper.AddRange(
                        Res.Result.ListResult, AllRouteList);
                    break;
            }

            return AllRouteList;
        }

        /// <summary>
        /// Same request and copying as the overload above. configAwait decides whether the
        /// continuation returns to the captured context.
        /// </summary>
        public async Task<IList<TrafficDataLibs.BusLibs.RouteData>> ReadRoutesOnLine(
            TrafficDataLibs.BusLibs.company_id cid,
            TrafficDataLibs.BusLibs.direction dir,
            bool configAwait) {
            var AllRouteList = new List<TrafficDataLibs.BusLibs.RouteData>();
            var busResult = new TrafficDataLibs.BusLibs.BusResult(
                TrafficDataLibs.BusLibs.BusDataTypes.DATA_BUS_ROUTE, cid, dir);
            var Res = Selector.ReadTypeRouteList(
                busResult, existJsonFile: false, jsonFile: null);
            if (Res == null)
                return AllRouteList;

            await Res.ConfigureAwait(configAwait);
            if (Res == null)
                return AllRouteList;
            if (Res.Result == null)
                return AllRouteList;
            if (Res.Result.ListResult.IsNullOrEmpty())
                return AllRouteList;

            switch (cid) {
                case TrafficDataLibs.BusLibs.company_id.KMB:
                case TrafficDataLibs.BusLibs.company_id.LWB:
                    ReaderHelper.AddRange(
                        Res.Result.ListResult, AllRouteList, true);
                    break;
                default:
                    ReaderHelper.AddRange(
                        Res.Result.ListResult, AllRouteList);
                    break;
            }

            return AllRouteList;
        }

        /// <summary>
        /// Fills the caller's list and reports the outcome. true means ListResult was non-empty and
        /// AddRange ran. The return value does not check how many items AddRange actually copied.
        /// </summary>
        public async Task<bool> ReadRoutesOnLine(
            TrafficDataLibs.BusLibs.company_id cid,
            TrafficDataLibs.BusLibs.direction dir,
            List<TrafficDataLibs.BusLibs.RouteData> result,
            bool configAwait) {
            // result must not be null, because every failure path calls result.Clear() on it.
            var busResult = new TrafficDataLibs.BusLibs.BusResult(
                TrafficDataLibs.BusLibs.BusDataTypes.DATA_BUS_ROUTE, cid, dir);
            var Res = Selector.ReadTypeRouteList(
                busResult, existJsonFile: false, jsonFile: null);
            if (Res == null) {
                // On every failure path the caller's list is cleared and false is returned, so a
                // false result always means an empty list.
                result.Clear();
                return false;
            }

            await Res.ConfigureAwait(configAwait);
            if (Res == null) {
                result.Clear();
                return false;
            }

            if (Res.Result == null) {
                result.Clear();
                return false;
            }

            if (Res.Result.ListResult.IsNullOrEmpty()) {
                result.Clear();
                return false;
            }

            switch (cid) {
                case TrafficDataLibs.BusLibs.company_id.KMB:
                case TrafficDataLibs.BusLibs.company_id.LWB:
                    // On success the routes are appended, not assigned, so anything already in the
                    // caller's list stays in front of them.
                    ReaderHelper.AddRange(
                        Res.Result.ListResult, result, true);
                    break;
                default:
                    ReaderHelper.AddRange(
                        Res.Result.ListResult, result);
                    break;
            }

            return true;
        }

        /// <summary>
        /// Collects the stop ids of the given route stops in order and asks GetStopsOnline for
        /// their full stop records under route number sNum. Returns a new StopData list. Null or
        /// empty route stops, a blank sNum or a failed request give an empty list.
        /// </summary>
        public async Task<List<TrafficDataLibs.BusLibs.StopData>> ReadStopsOnline(
            IList<TrafficDataLibs.BusLibs.RouteStopData> routeStopDatas,
            string sNum,
            TrafficDataLibs.BusLibs.company_id cid,
            TrafficDataLibs.BusLibs.direction dir) {
            List<TrafficDataLibs.BusLibs.StopData> result = new List<TrafficDataLibs.BusLibs.StopData>();

            var stops = new List<string>();
            if (!routeStopDatas.IsNullOrEmpty()) {
                // Caution, Have to get all stops, keep them and check for the order column for each stop.
                // Do Not delete duplicating rows on this List<>,
                // because this List<> is NECESSARY to get the ORDER, unless the Model will be changed.
                foreach (var rs in routeStopDatas) {
                    // rs.stop is added even when it is null or blank. GetStopsOnline receives the
                    // list exactly as built.
                    stops.Add(rs.stop);
                }
            }

            if (stops.IsNullOrEmpty()) {
                return result;
            }

            // This calls the overload that takes List<string> and no configAwait, so its
            // continuation resumes on the captured context.
            var stopsList = await this.GetStopsOnline(
                stops, sNum, cid, dir);
            if (!stopsList.IsNullOrEmpty() && stopsList.Count > 0) {
                ReaderHelper.AddRange(
                    stopsList, result);
            }

            return result;
        }
        #endregion API Online
        #region Tools

        /// <summary>
        /// Reads both files for one company and direction into a new RouteStopsStops: the stops
        /// file into Stops and the route-stops file into RouteStops. The stops read is awaited
        /// before the route-stop read starts. For companies outside GMB, KMB, LWB and CTB the
        /// object is returned as constructed.
        /// </summary>
        public async Task<TrafficDataLibs.BusLibs.RouteStopsStops> SearchRouteStopsStops(
            DataFileType routeStopsFilename,
            DataFileType stopsFilename,
            TrafficDataLibs.BusLibs.company_id Company,
            TrafficDataLibs.BusLibs.direction Direction,
            bool configAwait) {
            var result = new TrafficDataLibs.BusLibs.RouteStopsStops();
            var dir = Direction;
            // Stops and RouteStops are assigned only for GMB, KMB, LWB and CTB. For other companies
            // they keep whatever the new RouteStopsStops holds.
            switch (Company) {
                case TrafficDataLibs.BusLibs.company_id.GMB:
                    // The four-argument GetStopsFileV2New returns an empty list rather than null
                    // for rejected inputs, so Stops is never null after this branch runs.
                    result.Stops = await GetStopsFileV2New(
                        stopsFilename,
                        Company, dir, configAwait);
                    break;
                case TrafficDataLibs.BusLibs.company_id.KMB:
                case TrafficDataLibs.BusLibs.company_id.LWB:
                case TrafficDataLibs.BusLibs.company_id.CTB:
                    result.Stops = await GetStopsFileV2New(
                        stopsFilename,
                        Company, dir, configAwait);
                    break;
            }

            switch (Company) {
                case TrafficDataLibs.BusLibs.company_id.GMB:
                    var task = GetRouteStopsFileNew(
                    routeStopsFilename,
                    Company, dir,
                    configAwait);
                    if (task == null) {
                        break;
                    }

                    // Awaited without ConfigureAwait even though configAwait was passed to the
                    // helper, so this continuation uses the captured context.
                    await task;
                    if (task == null) {
                        break;
                    }

                    // To converts the helper's list, and RouteStops is given its output directly.
                    result.RouteStops = task.Result.To(
                    Company, dir, true);
                    break;
                case TrafficDataLibs.BusLibs.company_id.KMB:
                case TrafficDataLibs.BusLibs.company_id.LWB:
                case TrafficDataLibs.BusLibs.company_id.CTB:
                    var task2 = GetRouteStopsFileNew(
                    routeStopsFilename,
                    Company, dir,
                    configAwait);
                    if (task2 == null) {
                        break;
                    }

                    await task2;
                    if (task2 == null) {
                        break;
                    }

                    result.RouteStops = task2.Result.To(
                    Company, dir, true);
                    break;
            }

            return result;
        }
        /// <summary>
        /// Appends stops from the stops file to stopDatas for GMB, KMB, LWB and CTB through
        /// ReadStopsSearchFileV2New. The caller's list is never cleared, so calling twice with the
        /// same inputs appends the same records twice.
        /// </summary>
        public async Task SearchStops(
            DataFileType filenameStops,
            TrafficDataLibs.BusLibs.company_id Company,
            TrafficDataLibs.BusLibs.direction Direction,
            List<TrafficDataLibs.BusLibs.StopDataAdvance> stopDatas,
            bool configAwait) {
            var dir = Direction;
            // Companies other than GMB, KMB, LWB and CTB leave stopDatas untouched.
            switch (Company) {
                case TrafficDataLibs.BusLibs.company_id.GMB:
                    await ReadStopsSearchFileV2New(
                        filenameStops,
                        Company, dir, stopDatas,
                        configAwait)
                        .ConfigureAwait(configAwait);
                    break;
                case TrafficDataLibs.BusLibs.company_id.KMB:
                case TrafficDataLibs.BusLibs.company_id.LWB:
                case TrafficDataLibs.BusLibs.company_id.CTB:
                    await ReadStopsSearchFileV2New(
                        filenameStops,
                        Company, dir, stopDatas,
                        configAwait)
                    .ConfigureAwait(configAwait);
                    break;
            }
        }

        /// <summary>
        /// Reads and converts the route-stops file like ReadRouteStops, but appends to the caller's
        /// resultOK instead of returning a list. Only GMB, KMB, LWB and CTB produce data.
        /// </summary>
        public async Task ReadRouteStopsFile(
            DataFileType routeStopFilename,
            TrafficDataLibs.BusLibs.company_id Company,
            TrafficDataLibs.BusLibs.direction Direction,
            List<TrafficDataLibs.BusLibs.RouteStopData> resultOK,
            bool configAwait) {
            var dir = Direction;
            // Stays null for other companies and when a task reference tests null. The
            // IsNullOrEmpty test at the end then skips AddRange.
            List<TrafficDataLibs.BusLibs.RouteStopData> result = null;
            switch (Company) {
                case TrafficDataLibs.BusLibs.company_id.GMB:
                    var task = GetRouteStopsFileNew(
                        routeStopFilename,
                        Company, dir,
                        configAwait);
                    if (task == null) {
                        break;
                    }

                    await task.ConfigureAwait(configAwait);
                    if (task == null) {
                        break;
                    }

                    result = task.Result.To(
                        Company, dir, true);
                    break;
                case TrafficDataLibs.BusLibs.company_id.KMB:
                case TrafficDataLibs.BusLibs.company_id.LWB:
                case TrafficDataLibs.BusLibs.company_id.CTB:
                    var task2 = GetRouteStopsFileNew(
                        routeStopFilename,
                        Company, dir,
                        configAwait);
                    if (task2 == null) {
                        break;
                    }

                    await task2.ConfigureAwait(configAwait);
                    if (task2 == null) {
                        break;
                    }

                    result = task2.Result.To(
                        Company, dir, true);
                    break;
            }

            // Results are appended to resultOK, and nothing is cleared on failure.
            if (!result.IsNullOrEmpty()) {
                resultOK.AddRange(result);
            }
        }
        /// <summary>
        /// Fills two caller lists from two files: stops into stopDatas through
        /// ReadStopsSearchFileV2New, then converted route stops into resultOK. Unlike
        /// ReadRouteStopsFile and SearchStops, neither switch has a CTB case, so a CTB call changes
        /// neither list.
        /// </summary>
        public async Task ReadSearchFileV2New(
            DataFileType filenameRouteStops,
            DataFileType filenameStops,
            TrafficDataLibs.BusLibs.company_id Company,
            TrafficDataLibs.BusLibs.direction Direction,
            List<TrafficDataLibs.BusLibs.RouteStopData> resultOK,
            List<TrafficDataLibs.BusLibs.StopDataAdvance> stopDatas,
            bool configAwait) {
            var dir = Direction;
            // Stops are read first, then route stops. Both are appended to the caller's lists.
            switch (Company) {
                case TrafficDataLibs.BusLibs.company_id.GMB:
                    await ReadStopsSearchFileV2New(
                        filenameStops,
                        Company, dir, stopDatas,
                        configAwait)
                        .ConfigureAwait(configAwait);
                    break;
                case TrafficDataLibs.BusLibs.company_id.KMB:
                case TrafficDataLibs.BusLibs.company_id.LWB:
                    await ReadStopsSearchFileV2New(
                        filenameStops,
                        Company, dir, stopDatas,
                        configAwait)
                        .ConfigureAwait(configAwait);
                    break;
            }

            List<TrafficDataLibs.BusLibs.RouteStopData> result = null;
            // The route-stops read starts only after the stops read above has completed.
            switch (Company) {
                case TrafficDataLibs.BusLibs.company_id.GMB:
                    var task = GetRouteStopsFileNew(
                        filenameRouteStops,
                        Company, dir, configAwait);
                    if (task == null) {
                        break;
                    }

                    await task.ConfigureAwait(configAwait);
                    if (task == null) {
                        break;
                    }

                    result = task.Result.To(Company, dir, true);
                    break;
                case TrafficDataLibs.BusLibs.company_id.KMB:
                case TrafficDataLibs.BusLibs.company_id.LWB:
                    var task2 = GetRouteStopsFileNew(
                    filenameRouteStops,
                    Company, dir, configAwait);
                    if (task2 == null) {
                        break;
                    }

                    await task2.ConfigureAwait(configAwait);
                    if (task2 == null) {
                        break;
                    }

                    result = task2.Result.To(Company, dir, true);
                    break;
            }

            if (!result.IsNullOrEmpty()) {
                resultOK.AddRange(result);
            }
        }

        /// <summary>
        /// Same two-file fill as ReadSearchFileV2New, with two differences. Stops come from
        /// GetStopsSearchFileNew, which has no NWFB exclusion. For KMB and LWB the route stops are
        /// appended without conversion. Only GMB, KMB and LWB are handled.
        /// </summary>
        public async Task ReadSearchFileNew(
            DataFileType filenameRoutesStops,
            DataFileType filenameStops,
            TrafficDataLibs.BusLibs.company_id Company,
            TrafficDataLibs.BusLibs.direction Direction,
            List<TrafficDataLibs.BusLibs.RouteStopData> routeStopDatas,
            List<TrafficDataLibs.BusLibs.StopDataAdvance> stopDatas,
            bool configAwait) {
            var dir = Direction;
            switch (Company) {
                case TrafficDataLibs.BusLibs.company_id.GMB:
                    await GetStopsSearchFileNew(
                        filenameStops,
                        Company, dir, stopDatas,
                        configAwait)
                            .ConfigureAwait(configAwait);
                    break;
                case TrafficDataLibs.BusLibs.company_id.KMB:
                case TrafficDataLibs.BusLibs.company_id.LWB:
                    await GetStopsSearchFileNew(
                        filenameStops,
                        Company, dir, stopDatas,
                        configAwait)
                            .ConfigureAwait(configAwait);
                    break;
            }

            switch (Company) {
                case TrafficDataLibs.BusLibs.company_id.GMB:
                    var task = GetRouteStopsFileNew(
                        filenameRoutesStops,
                        Company, dir, configAwait);
                    if (task == null) {
                        break;
                    }

                    await task.ConfigureAwait(configAwait);
                    if (task == null) {
                        break;
                    }

                    var item = task.Result.To(
                        Company, dir, true);
                    // item is null-checked because List.AddRange throws ArgumentNullException when
                    // given a null collection.
                    if (item != null) {
                        // Results are appended to the caller's list, which is never cleared here.
                        // Earlier contents stay in place.
                        routeStopDatas.AddRange(item);
                    }

                    break;
                case TrafficDataLibs.BusLibs.company_id.KMB:
                case TrafficDataLibs.BusLibs.company_id.LWB:
                    var task2 = GetRouteStopsFileNew(
                    filenameRoutesStops,
                    Company, dir, configAwait);
                    if (task2 == null) {
                        break;
                    }

                    await task2.ConfigureAwait(configAwait);
                    // Result is tested for null here for the same reason: AddRange with a null
                    // collection throws.
                    if (task2 == null ||
                        task2.Result == null) {
                        break;
                    }

                    // For KMB and LWB the raw file result is appended as-is. The GMB branch above
                    // converts through To(Company, dir, true) first.
                    routeStopDatas.AddRange(task2.Result);
                    break;
            }
        }
        // Read the stops of a route online. Multi-languages supported.
        public async Task<IList<ClassLibs.ClassLib.TextTag>> ReadStops(
            IList<string> stops,
            string sNum,
            TrafficDataLibs.BusLibs.company_id cid,
            TrafficDataLibs.BusLibs.direction dir,
            EvroLio.Utils.UICultureFlags uiCulture,
            bool configAwait) {
            // Fetches stop records for a route online and turns them into numbered,
            // culture-specific TextTag labels. Each label is tagged with an ETA_STOP_BUS BusResult
            // for its stop and carries the StopData as payload. KMB and LWB run identical code,
            // and the default branch differs only in skipping null items. IsReverseStop decides
            // whether the finished list is reversed.
            List <ClassLibs.ClassLib.TextTag> result = new List<ClassLibs.ClassLib.TextTag>();

            // A null task means no request was made, and an empty list is returned.
            var stopsTask = this.GetStopsOnline(
                stops, sNum, cid, dir, configAwait);
            // The task is awaited only when it exists. The null test after it covers the case
            // where no request was made.
            if (stopsTask != null) {
                await stopsTask.ConfigureAwait(configAwait);
            }
            if (stopsTask == null) {
                result.Clear();
                return result;
            }
            if (stopsTask.Result.IsNullOrEmpty()) {
                result.Clear();
                return result;
            }

            // The counter moves only when an entry is added. In the default branch null stops are
            // skipped without using a number, so labels stay consecutive (1, 2, 3…) even when the
            // service returns gaps.
            var i = 1;
            switch (cid) {
                // The KMB case and the LWB case below contain identical code, so a change to one
                // does not reach the other unless it is copied.
                case TrafficDataLibs.BusLibs.company_id.KMB:
                    switch (uiCulture) {
                        case EvroLio.Utils.UICultureFlags.zh_Hant:
                            // The KMB and LWB loops do not check for null items, unlike the
                            // default branch. A null entry goes straight into the StopData
                            // constructor.
                            foreach (var item in stopsTask.Result) {
                                // Index is set on this new StopData object, not on the service
                                // item in stopsTask.Result.
                                var resultItem = new TrafficDataLibs.BusLibs.StopData(item);
                                var mData = new TrafficDataLibs.BusLibs.BusResult(
                                        TrafficDataLibs.BusLibs.BusDataTypes.ETA_STOP_BUS,
                                        cid,
                                        dir)
                                        {
                                            BusStop = (string.Empty + resultItem.stop).Trim(),
                                        };
                                // Index is set before the label is built and always equals the
                                // running number shown in the label.
                                resultItem.Index = i;
                                // The label is the running number, the Colon constant, then the
                                // localised stop label, for example "4" + ":" + name. The
                                // BusResult tag carries the trimmed stop id that ReadEta later
                                // reads from item.Tag.
                                var ui = new ClassLibs.ClassLib.TextTag(
                                    i.ToString() + TrafficDataLibs.BusLibs.BusConstants.Colon.ToString() + resultItem.ToLabelStringCHT(),
                                    mData,
                                    resultItem);
                                result.Add(ui);
                                i++;
                            }
                            break;
                        case EvroLio.Utils.UICultureFlags.zh_Hans:
                            foreach (var item in stopsTask.Result) {
                                var resultItem = new TrafficDataLibs.BusLibs.StopData(item);
                                var mData = new TrafficDataLibs.BusLibs.BusResult(
                                        TrafficDataLibs.BusLibs.BusDataTypes.ETA_STOP_BUS,
                                        cid,
                                        dir)
                                        {
                                            BusStop = (string.Empty + resultItem.stop).Trim(),
                                        };
                                resultItem.Index = i;
                                var ui = new ClassLibs.ClassLib.TextTag(
                                    i.ToString() + TrafficDataLibs.BusLibs.BusConstants.Colon.ToString() + resultItem.ToLabelStringCHS(),
                                    mData,
                                    resultItem);
                                result.Add(ui);
                                i++;
                            }
                            break;
                        default:
                            foreach (var item in stopsTask.Result) {
                                var resultItem = new TrafficDataLibs.BusLibs.StopData(item);
                                var mData = new TrafficDataLibs.BusLibs.BusResult(
                                        TrafficDataLibs.BusLibs.BusDataTypes.ETA_STOP_BUS,
                                        cid,
                                        dir)
                                        {
                                            BusStop = (string.Empty + resultItem.stop).Trim(),
                                        };
                                resultItem.Index = i;
                                var ui = new ClassLibs.ClassLib.TextTag(
                                    i.ToString() + TrafficDataLibs.BusLibs.BusConstants.Colon.ToString() + resultItem.ToLabelStringENG(),
                                    mData,
                                    resultItem);
                                result.Add(ui);
                                i++;
                            }
                            break;
                    }
                    break;
                case TrafficDataLibs.BusLibs.company_id.LWB:
                    switch (uiCulture) {
                        case EvroLio.Utils.UICultureFlags.zh_Hant:
                            foreach (var item in stopsTask.Result) {
                                var resultItem = new TrafficDataLibs.BusLibs.StopData(item);
                                var mData = new TrafficDataLibs.BusLibs.BusResult(
                                        TrafficDataLibs.BusLibs.BusDataTypes.ETA_STOP_BUS,
                                        cid,
                                        dir)
                                        {
                                            BusStop = (string.Empty + resultItem.stop).Trim(),
                                        };
                                resultItem.Index = i;
                                var ui = new ClassLibs.ClassLib.TextTag(
                                    i.ToString() + TrafficDataLibs.BusLibs.BusConstants.Colon.ToString() + resultItem.ToLabelStringCHT(),
                                    mData,
                                    resultItem);
                                result.Add(ui);
                                i++;
                            }
                            break;
                        case EvroLio.Utils.UICultureFlags.zh_Hans:
                            foreach (var item in stopsTask.Result) {
                                var resultItem = new TrafficDataLibs.BusLibs.StopData(item);
                                var mData = new TrafficDataLibs.BusLibs.BusResult(
                                        TrafficDataLibs.BusLibs.BusDataTypes.ETA_STOP_BUS,
                                        cid,
                                        dir)
                                        {
                                            BusStop = (string.Empty + resultItem.stop).Trim(),
                                        };
                                resultItem.Index = i;
                                var ui = new ClassLibs.ClassLib.TextTag(
                                    i.ToString() + TrafficDataLibs.BusLibs.BusConstants.Colon.ToString() + resultItem.ToLabelStringCHS(),
                                    mData,
                                    resultItem);
                                result.Add(ui);
                                i++;
                            }
                            break;
                        default:
                            foreach (var item in stopsTask.Result) {
                                var resultItem = new TrafficDataLibs.BusLibs.StopData(item);
                                var mData = new TrafficDataLibs.BusLibs.BusResult(
                                        TrafficDataLibs.BusLibs.BusDataTypes.ETA_STOP_BUS,
                                        cid,
                                        dir)
                                        {
                                            BusStop = (string.Empty + resultItem.stop).Trim(),
                                        };
                                resultItem.Index = i;
                                var ui = new ClassLibs.ClassLib.TextTag(
                                    i.ToString() + TrafficDataLibs.BusLibs.BusConstants.Colon.ToString() + resultItem.ToLabelStringENG(),
                                    mData,
                                    resultItem);
                                result.Add(ui);
                                i++;
                            }
                            break;
                    }
                    break;

                // Any company other than KMB and LWB takes this branch, GMB and CTB included.
                default:
                    switch (uiCulture) {
                        case EvroLio.Utils.UICultureFlags.zh_Hant:
                            foreach (var item in stopsTask.Result) {
                                // Null entries are filtered here, before the StopData constructor
                                // is called.
                                if (item != null) {
                                    var resultItem = new TrafficDataLibs.BusLibs.StopData(item);
                                    var mData = new TrafficDataLibs.BusLibs.BusResult(
                                        TrafficDataLibs.BusLibs.BusDataTypes.ETA_STOP_BUS,
                                        cid,
                                        dir)
                                    {
                                        BusStop = (string.Empty + resultItem.stop).Trim(),
                                    };
                                    resultItem.Index = i;
                                    var ui = new ClassLibs.ClassLib.TextTag(
                                        i.ToString() + TrafficDataLibs.BusLibs.BusConstants.Colon.ToString() + resultItem.ToLabelStringCHT(),
                                        mData,
                                        resultItem);
                                    result.Add(ui);
                                    i++;
                                }
                            }
                            break;
                        case EvroLio.Utils.UICultureFlags.zh_Hans:
                            foreach (var item in stopsTask.Result) {
                                if (item != null) {
                                    var resultItem = new TrafficDataLibs.BusLibs.StopData(item);
                                    var mData = new TrafficDataLibs.BusLibs.BusResult(
                                        TrafficDataLibs.BusLibs.BusDataTypes.ETA_STOP_BUS,
                                        cid,
                                        dir)
                                    {
                                        BusStop = (string.Empty + resultItem.stop).Trim(),
                                    };
                                    resultItem.Index = i;
                                    var ui = new ClassLibs.ClassLib.TextTag(
                                        i.ToString() + TrafficDataLibs.BusLibs.BusConstants.Colon.ToString() + resultItem.ToLabelStringCHS(),
                                        mData,
                                        resultItem);
                                    result.Add(ui);
                                    i++;
                                }
                            }
                            break;
                        default:
                            foreach (var item in stopsTask.Result) {
                                if (item != null) {
                                    var resultItem = new TrafficDataLibs.BusLibs.StopData(item);
                                    var mData = new TrafficDataLibs.BusLibs.BusResult(
                                        TrafficDataLibs.BusLibs.BusDataTypes.ETA_STOP_BUS,
                                        cid,
                                        dir)
                                    {
                                        BusStop = (string.Empty + resultItem.stop).Trim(),
                                    };
                                    resultItem.Index = i;
                                    var ui = new ClassLibs.ClassLib.TextTag(
                                        i.ToString() + TrafficDataLibs.BusLibs.BusConstants.Colon.ToString() + resultItem.ToLabelStringENG(),
                                        mData,
                                        resultItem);
                                    result.Add(ui);
                                    i++;
                                }
                            }
                            break;
                    }
                    break;
            }

            // Reversal happens after numbering, so each label and Index keeps its position in the
            // forward order: with three stops the list reads "3:…", "2:…", "1:…" rather than being
            // renumbered from 1.
            if (IsReverseStop && result.Count > 0) {
                result.Reverse();
            }

            // On every failure path callers receive an empty list, never null.
            return result;
        }
        // Read ETA from API Online. Multi-languages supported.
        public async Task<IList<ClassLibs.ClassLib.ItemText5>> ReadEta(
            string num,
            TrafficDataLibs.BusLibs.company_id cbCompany,
            TrafficDataLibs.BusLibs.direction cbDirection,
            ClassLibs.ClassLib.ITextTag item,
            bool configAwait) {
            // Fetches arrival times like ReadETA but returns ItemText5 rows and applies
            // configAwait to the service await. Failure paths return an empty list, except an
            // empty ListResult, which returns null.
            IList<ClassLibs.ClassLib.ItemText5> result = new List<ClassLibs.ClassLib.ItemText5>();
            if (item != null) {
                var company = cbCompany;
                var direction = cbDirection;
                if (item.Tag is TrafficDataLibs.BusLibs.BusResult busResult2) {
                    // The stop id comes from the BusResult tag that ReadStops attached to each
                    // label.
                    if (!string.IsNullOrWhiteSpace(busResult2.BusStop)) {
                        // Company and direction for the ETA request come from the parameters, not
                        // from the tag. Only the stop id is taken from the tag.
                        var stopData = new TrafficDataLibs.BusLibs.BusResult(
                            TrafficDataLibs.BusLibs.BusDataTypes.ETA_STOP_BUS, company,
                            direction) {
                            BusStop = busResult2.BusStop,
                            BusNumber = (string.Empty + num).Trim(),
                        };

                        var task = Selector.DoWork(stopData, null,
                            Service_Type,
                            existJsonFile: false,
                            jsonFile: null);
                        if (task == null) {
                            return result;
                        }

                        await task.ConfigureAwait(configAwait);
                        if (task == null) {
                            return result;
                        }

                        if (task.Result == null) {
                            return result;
                        }

                        if (task.Result.ListResult.Count <= 0) {
                            // As in ReadETA, an empty ListResult returns null rather than an empty
                            // list, so callers must test for null as well as for no rows.
                            return null;
                        }

                        foreach (var lETA in task.Result.ListResult) {
                            if (lETA is TrafficDataLibs.BusLibs.ETAData etaData) {
                                var rowData = etaData.ToLabelString().Split(
                                    TrafficDataLibs.BusLibs.BusConstants.Comma);
                                if (rowData != null && rowData.Length >= 3) {
                                    var number = (string.Empty + rowData[1]).Trim();
                                    var eta = TrafficDataLibs.BusLibs.SubBusBase.EtaToTimeString(
                                        rowData[2]
                                    ).Trim();
                                    // Unlike ReadETA, only the number must be non-blank here. A
                                    // row with an empty ETA is still listed, with an empty Text2.
                                    if (!string.IsNullOrWhiteSpace(number)) {
                                        // ItemText5 holds the trimmed number in Text, the
                                        // formatted time in Text2 and the ETAData itself in Tag
                                        // for later use.
                                        result.Add(new ClassLibs.ClassLib.ItemText5() {
                                            Text = number,
                                            Text2 = eta,
                                            Tag = etaData,
                                        });
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }
        #endregion Tools

        #region NLB APISet V2

        /// <summary>
        /// Refreshes AllRouteListNLB from the NLB route API through the six-argument DoWorkNLB,
        /// with empty route and stop ids. It returns no status, so success can be checked
        /// afterwards with IsNullOrEmpty_AllRouteListNLB. The await has no ConfigureAwait.
        /// </summary>
        public async Task ReadRoutesOnlineNLB(
            TrafficDataLibs.BusLibs.company_id cid,
            TrafficDataLibs.BusLibs.direction dir,
            EvroLio.Utils.UICultureFlags uICulture) {
            // The property is replaced with a fresh empty list before the request. After any
            // failure it is empty, not left holding routes from an earlier call.
            AllRouteListNLB = new List<TrafficDataLibs.BusLibs.NLB.RouteNLB>();
            var busResult = new TrafficDataLibs.BusLibs.BusResult(
                TrafficDataLibs.BusLibs.BusDataTypes.DATA_BUS_ROUTE, cid, dir);

            // DoWorkNLB takes its DATA_BUS_ROUTE case here, and that case reads neither routeID
            // nor stopID.
            var Res = DoWorkNLB(busResult,
                string.Empty, string.Empty, uICulture,
                false, null);
            if (Res == null)
                return;

            await Res;
            // Returns quietly when the task faulted, so no partial list is added.
            if (EvroLio.Utils.TaskHelper.IsFaulted(
                Res))
                return;
            var Res2 = Res.Result;
            if (Res2 == null)
                return;
            if (Res2.ListResult.IsNullOrEmpty())
                return;

            // The parsed RouteNLB objects are copied into the list assigned at the start of this
            // method.
            ReaderHelper.AddRange(
                Res2.ListResult, AllRouteListNLB);
        }

        /// <summary>
        /// Downloads the stops of one NLB route, chosen by routeId, through DoWorkNLB as
        /// DATA_BUS_STOP_NLB and copies the parsed StopNLB objects into a new list. The stop case
        /// fills all three name fields (_c, _s, _e) in one request, whatever the culture. Failures
        /// give an empty list.
        /// </summary>
        public async Task<List<TrafficDataLibs.BusLibs.NLB.StopNLB>> ReadStopsOnlineNLB(
            TrafficDataLibs.BusLibs.company_id cid,
            TrafficDataLibs.BusLibs.direction dir, string routeId,
            EvroLio.Utils.UICultureFlags uICulture) {
            List<TrafficDataLibs.BusLibs.NLB.StopNLB> result = new List<TrafficDataLibs.BusLibs.NLB.StopNLB>();

            var busResult = new TrafficDataLibs.BusLibs.BusResult(
                TrafficDataLibs.BusLibs.BusDataTypes.DATA_BUS_STOP_NLB, cid, dir);

            var Res = DoWorkNLB(busResult,
                routeId, string.Empty, uICulture,
                false, null);
            if (Res == null)
                return result;

            await Res;
            if (Res == null)
                return result;
            if (Res.Result == null)
                return result;
            if (Res.Result.ListResult.IsNullOrEmpty())
                return result;

            ReaderHelper.AddRange(
                Res.Result.ListResult, result);

            return result;
        }

        /// <summary>
        /// Fetches arrival times for one NLB route and stop, in the language chosen from uICulture.
        /// The returned list holds at most one EtaListNLB, which groups every arrival at that stop
        /// together with the service message.
        /// </summary>
        public async Task<List<TrafficDataLibs.BusLibs.NLB.EtaListNLB>> ReadEtaOnlineNLB(
            TrafficDataLibs.BusLibs.company_id cid,
            TrafficDataLibs.BusLibs.direction dir,
            string routeId, string stopId,
            EvroLio.Utils.UICultureFlags uICulture) {
            List<TrafficDataLibs.BusLibs.NLB.EtaListNLB> result = new List<TrafficDataLibs.BusLibs.NLB.EtaListNLB>();

            var busResult = new TrafficDataLibs.BusLibs.BusResult(
                TrafficDataLibs.BusLibs.BusDataTypes.ETA_STOP_BUS, cid, dir);

            var Res = DoWorkNLB(busResult,
                routeId, stopId, uICulture,
                false, null);
            if (Res == null)
                return result;

            await Res;
            if (Res == null)
                return result;
            if (Res.Result == null)
                return result;
            if (Res.Result.ListResult.IsNullOrEmpty())
                return result;

            ReaderHelper.AddRange(
                Res.Result.ListResult, result);

            return result;
        }

        #endregion NLB APISet V2

        #region NLB File , JSON

        /// <summary>
        /// Reads the routes NLB from JSON.
        /// </summary>
        /// <param name="cid">The cid.</param>
        /// <param name="dir">The dir.</param>
        /// <returns></returns>
        public async Task<bool> ReadRoutesNLBBool(TrafficDataLibs.BusLibs.company_id cid,
            TrafficDataLibs.BusLibs.direction dir, string filename) {
            // AllRouteListNLB is overwritten with whatever ReadRoutesNLB returns, null included.
            // The old list is never kept on failure.
            AllRouteListNLB = await ReadRoutesNLB(cid, dir, filename);
            if (AllRouteListNLB.IsNullOrEmpty())
                return false;
            return true;
        }

        /// <summary>
        /// Reads NLB routes from the embedded resource JsonFileNameSpace plus filename and parses
        /// them with GetRoutesJsonNLB as DATA_BUS_ROUTE. A blank filename, a null parse result or
        /// no routes give an empty list. Only blank file text gives null.
        /// </summary>
        public async Task<List<TrafficDataLibs.BusLibs.NLB.RouteNLB>> ReadRoutesNLB(
            TrafficDataLibs.BusLibs.company_id cid,
            TrafficDataLibs.BusLibs.direction dir,
            string filename) {
            var result = new List<TrafficDataLibs.BusLibs.NLB.RouteNLB>();
            if (string.IsNullOrWhiteSpace(filename)) {
                return result;
            }

            var busResult = new TrafficDataLibs.BusLibs.BusResult(
                TrafficDataLibs.BusLibs.BusDataTypes.DATA_BUS_ROUTE, cid, dir);

            // The embedded resource name is JsonFileNameSpace followed by the given file name.
            var jsonName = JsonFileNameSpace + filename;
            // The text is awaited in full before parsing, without ConfigureAwait.
            var json = await GetEmbeddedFileText(jsonName);
            if (string.IsNullOrWhiteSpace(json)) {
                // An empty or missing embedded file returns null, not the empty list used on the
                // other early exits. ReadRoutesNLBBool relies on IsNullOrEmpty to cover both.
                return null;
            }

            var res = ReaderHelper.GetRoutesJsonNLB(
                busResult, json);
            if (res == null)
                return result;

            if (res.ListResult.IsNullOrEmpty())
                return result;

            ReaderHelper.AddRange(
                res.ListResult, result);

            return result;
        }

        /// <summary>
        /// Reads NLB route-stop records from an embedded resource. A blank filename or blank text
        /// gives an empty list. Otherwise the helper's list is returned as is, without copying into
        /// a new list.
        /// </summary>
        public async Task<List<TrafficDataLibs.BusLibs.NLB.RouteStopNLB>> ReadStopsNLB(
            TrafficDataLibs.BusLibs.company_id cid,
            TrafficDataLibs.BusLibs.direction dir,
            string filename) {
            var result = new List<TrafficDataLibs.BusLibs.NLB.RouteStopNLB>();
            if (string.IsNullOrWhiteSpace(filename)) {
                return result;
            }

            var jsonName = JsonFileNameSpace + filename;
            var json = await GetEmbeddedFileText(jsonName);
            if (string.IsNullOrWhiteSpace(json)) {
                return result;
            }

            // Only the JSON text is read here. cid and dir are not used to build the name or to
            // filter the result.
            return ReaderHelper.GetStopsJsonNLB(json);
        }

        /// <summary>
        /// File-based twin of the bool ReadRoutesOnlineNLB. It keeps the same contract, clearing
        /// the list on failure and appending on success, but parses routes from an embedded
        /// resource with GetRoutesJsonNLB instead of calling the online API.
        /// </summary>
        public async Task<bool> ReadRoutesFileNLB(
            TrafficDataLibs.BusLibs.company_id cid,
            TrafficDataLibs.BusLibs.direction dir,
            string filename, List<TrafficDataLibs.BusLibs.NLB.RouteNLB> result) {
            if (string.IsNullOrWhiteSpace(filename)) {
                // Same rule as the online readers: any failure clears the caller's list and
                // returns false. Success appends to what is already there.
                ReaderHelper.ClearList(result);
                return false;
            }

            var busResult = new TrafficDataLibs.BusLibs.BusResult(
                TrafficDataLibs.BusLibs.BusDataTypes.DATA_BUS_ROUTE, cid, dir);

            var jsonName = JsonFileNameSpace + filename;
            var json = GetEmbeddedFileText(jsonName);
            if (json == null) {
                ReaderHelper.ClearList(result);
                return false;
            }

            // The task is awaited before Result is read, so reading Result does not block.
            await json;
            if (json == null) {
                ReaderHelper.ClearList(result);
                return false;
            }

            if (string.IsNullOrWhiteSpace(json.Result)) {
                ReaderHelper.ClearList(result);
                return false;
            }

            var res = ReaderHelper.GetRoutesJsonNLB(
                busResult, json.Result);
            if (res == null) {
                ReaderHelper.ClearList(result);
                return false;
            }

            if (res.ListResult.IsNullOrEmpty()) {
                ReaderHelper.ClearList(result);
                return false;
            }

            ReaderHelper.AddRange(
                res.ListResult, result);

            return true;
        }

        /// <summary>
        /// Online NLB route read that fills the caller's list instead of AllRouteListNLB. It uses
        /// the seven-argument DoWorkNLB, so configAwait also applies to the HTTP read.
        /// </summary>
        public async Task<bool> ReadRoutesOnlineNLB(
            TrafficDataLibs.BusLibs.company_id cid,
            TrafficDataLibs.BusLibs.direction dir,
            EvroLio.Utils.UICultureFlags uICulture,
            List<TrafficDataLibs.BusLibs.NLB.RouteNLB> result,
            bool configAwait) {
            var busResult = new TrafficDataLibs.BusLibs.BusResult(
                TrafficDataLibs.BusLibs.BusDataTypes.DATA_BUS_ROUTE, cid, dir);

            var Res = DoWorkNLB(busResult,
                string.Empty, string.Empty, uICulture,
                false, null, configAwait);
            if (Res == null) {
                // Same contract: false always comes with a cleared list, and true means results
                // were appended.
                ReaderHelper.ClearList(result);
                return false;
            }

            await Res.ConfigureAwait(configAwait);
            if (Res == null) {
                ReaderHelper.ClearList(result);
                return false;
            }
            if (Res.Result == null) {
                ReaderHelper.ClearList(result);
                return false;
            }
            if (Res.Result.ListResult.IsNullOrEmpty()) {
                ReaderHelper.ClearList(result);
                return false;
            }

            ReaderHelper.AddRange(
                Res.Result.ListResult, result);
            return true;
        }

        /// <summary>
        /// Stores the given list reference unchanged. Later changes the caller makes to that list
        /// show through RouteIdStopNLB_FileList.
        /// </summary>
        public void SetRouteIdStopNLB_FileList(List<TrafficDataLibs.BusLibs.NLB.RouteIdStopNLB> list) {
            this.RouteIdStopNLB_FileList = list;
        }
        #endregion NLB File , JSON

        #region JSON File

        /// <summary>
        /// Finds and reads the embedded JSON text for a company, direction and file type, for
        /// ReadRoutes. Every failure returns string.Empty instead of null, so the caller needs only
        /// a blank-text check.
        /// </summary>
        private async Task<string> GetJsonFileText(
            TrafficDataLibs.BusLibs.company_id cid,
            TrafficDataLibs.BusLibs.direction dir,
            DataFileType fileType,
            bool configAwait) {
            // The embedded resource name comes from company, direction and file type. A blank name
            // means no file exists for that combination, and an empty string is returned.
            string jName = FilenameMarker.Make(cid, dir, fileType);
            if (string.IsNullOrWhiteSpace(jName)) {
                return string.Empty;
            }

            string regex = JsonFileNameSpace + jName;
            if (string.IsNullOrWhiteSpace(regex)) {
                return string.Empty;
            }

            // GetEmbeddedFileText gives a task for the text. It is awaited with configAwait and
            // its Result returned unchanged, which can itself be blank.
            var json = GetEmbeddedFileText(regex);
            if (json == null) {
                return string.Empty;
            }

            await json.ConfigureAwait(configAwait);
            if (json == null) {
                return string.Empty;
            }

            return json.Result;
        }

        /// <summary>
        /// Loads and parses a route-stops file for a company and direction as a
        /// DATA_BUS_STOP_ID_NUM request, using the configAwait overload of GetFileDoWorkAll.
        /// Returns a new list. A rejected company, direction None or any load or parse failure
        /// gives an empty list.
        /// </summary>
        private async Task<List<TrafficDataLibs.BusLibs.RouteStopData>> GetRouteStopsFileNew(
            DataFileType filenameType,
            TrafficDataLibs.BusLibs.company_id cid,
            TrafficDataLibs.BusLibs.direction dir,
            bool configAwait) {
            var result = new List<TrafficDataLibs.BusLibs.RouteStopData>();
            // The enum's default value is passed to IsCompanyIdOK as an exception.
            var exceptions = new TrafficDataLibs.BusLibs.company_id[] {
                default(TrafficDataLibs.BusLibs.company_id),
            };
            // IsCompanyIdOK receives cid and the exceptions array. A false answer ends with the
            // empty list before any file is read.
            if (!ReaderHelper.IsCompanyIdOK(
                    cid, exceptions)) {
                return result;
            }

            if (dir == TrafficDataLibs.BusLibs.direction.None) {
                return result;
            }

            var param = new TrafficDataLibs.BusLibs.BusResult(
                TrafficDataLibs.BusLibs.BusDataTypes.DATA_BUS_STOP_ID_NUM, cid, dir);
            // GetFileDoWorkAll returns null for every failure, including a missing file name and
            // blank text, so the null tests below cover all of them.
            var doAll = GetFileDoWorkAll(filenameType,
                cid, dir, param, configAwait);
            if (doAll == null)
                return result;

            await doAll.ConfigureAwait(configAwait);
            if (doAll == null)
                return result;
            if (doAll.Result == null)
                return result;
            if (doAll.Result.ListResult.Count <= 0)
                return result;

            // Only GMB, KMB, LWB and CTB copy results. Any other company that passes the checks
            // returns an empty list.
            switch (cid) {
                case TrafficDataLibs.BusLibs.company_id.GMB:
                    ReaderHelper.AddRange(
                doAll.Result.ListResult, result);
                    break;
                case TrafficDataLibs.BusLibs.company_id.KMB:
                case TrafficDataLibs.BusLibs.company_id.LWB:
                case TrafficDataLibs.BusLibs.company_id.CTB:
                    ReaderHelper.AddRange(
                doAll.Result.ListResult, result);
                    break;
            }
            return result;
        }

        /// <summary>
        /// Same structure as GetRouteStopsFileNew, but it requests STOP_ADVANCE_FILE parsing and
        /// yields StopDataAdvance objects. Companies outside the switch get an empty list even when
        /// the file parsed.
        /// </summary>
        private async Task<List<TrafficDataLibs.BusLibs.StopDataAdvance>> GetStopsAdvanceFileNew(
            DataFileType filenameType,
            TrafficDataLibs.BusLibs.company_id cid,
            TrafficDataLibs.BusLibs.direction dir,
            bool configAwait) {
            var result = new List<TrafficDataLibs.BusLibs.StopDataAdvance>();
            var exceptions = new TrafficDataLibs.BusLibs.company_id[] {
                default(TrafficDataLibs.BusLibs.company_id),
            };
            if (!ReaderHelper.IsCompanyIdOK(
                    cid, exceptions)) {
                return result;
            }

            if (dir == TrafficDataLibs.BusLibs.direction.None) {
                return result;
            }

            var param = new TrafficDataLibs.BusLibs.BusResult(
                TrafficDataLibs.BusLibs.BusDataTypes.STOP_ADVANCE_FILE, cid, dir);
            var doAll = GetFileDoWorkAll(filenameType,
                cid, dir, param, configAwait);
            if (doAll == null)
                return result;

            await doAll.ConfigureAwait(configAwait);
            if (doAll == null)
                return result;
            if (doAll.Result == null)
                return result;
            if (doAll.Result.ListResult.IsNullOrEmpty())
                return result;

            // As above, companies other than GMB, KMB, LWB and CTB yield an empty list even when
            // the file parsed.
            switch (cid) {
                case TrafficDataLibs.BusLibs.company_id.GMB:
                    ReaderHelper.AddRange(
                doAll.Result.ListResult, result);
                    break;
                case TrafficDataLibs.BusLibs.company_id.KMB:
                case TrafficDataLibs.BusLibs.company_id.LWB:
                case TrafficDataLibs.BusLibs.company_id.CTB:
                    ReaderHelper.AddRange(
                doAll.Result.ListResult, result);
                    break;
            }
            return result;
        }

        /// <summary>
        /// Shared loader. It builds the resource name with FilenameMarker.Make, reads the text, and
        /// runs Selector.DoWorkAll with the caller's request object. Any failure returns null
        /// rather than an empty BusResult. Every await uses configAwait.
        /// </summary>
        private async Task<TrafficDataLibs.BusLibs.BusResult> GetFileDoWorkAll(
            DataFileType fileType,
            TrafficDataLibs.BusLibs.company_id cid,
            TrafficDataLibs.BusLibs.direction dir,
            TrafficDataLibs.BusLibs.BusResult param,
            bool configAwait) {
            string jName = FilenameMarker.Make(cid, dir, fileType);
            if (string.IsNullOrWhiteSpace(jName)) {
                return null;
            }

            string regex = JsonFileNameSpace + jName;
            if (string.IsNullOrWhiteSpace(regex)) {
                return null;
            }

            var json = GetEmbeddedFileText(regex);
            if (json == null) {
                return null;
            }

            await json.ConfigureAwait(configAwait);
            if (json == null) {
                return null;
            }

            if (string.IsNullOrWhiteSpace(json.Result)) {
                return null;
            }

            // param decides which parser DoWorkAll uses, so one loader serves both route-stop and
            // stop-advance files.
            var task = Selector.DoWorkAll(param, json.Result);
            if (task == null) {
                return null;
            }

            await task.ConfigureAwait(configAwait);
            if (task == null) {
                return null;
            }

            if (task.Result == null) {
                return null;
            }

            return task.Result;
        }

        /// <summary>
        /// Same loader with a different parameter order (company, direction, file type, request)
        /// and no configAwait. Both GetStopsFileV2New overloads call this one.
        /// </summary>
        private async Task<TrafficDataLibs.BusLibs.BusResult> GetFileDoWorkAll(
            TrafficDataLibs.BusLibs.company_id cid,
            TrafficDataLibs.BusLibs.direction dir,
            DataFileType fileType,
            TrafficDataLibs.BusLibs.BusResult param) {
            string jName = FilenameMarker.Make(cid, dir, fileType);
            if (string.IsNullOrWhiteSpace(jName)) {
                return null;
            }

            string regex = JsonFileNameSpace + jName;
            if (string.IsNullOrWhiteSpace(regex)) {
                return null;
            }

            // Awaiting directly yields the text, so one blank check covers both a missing resource
            // and an empty one.
            var json = await GetEmbeddedFileText(regex);
            if (string.IsNullOrWhiteSpace(json)) {
                return null;
            }

            var task = Selector.DoWorkAll(param, json);
            if (task == null) {
                return null;
            }

            await task;
            if (task == null) {
                return null;
            }

            if (task.Result == null) {
                return null;
            }

            return task.Result;
        }
        #endregion JSON File

        #region API

        /// <summary>
        /// Fetches the complete online route-stop list and parses it as DATA_BUS_STOP_ID_NUM. It
        /// keeps the records that ExceptRouteStopsKmbLwb assigns to cid, converted for the
        /// direction by CastRouteStopDatasKmbLwb. Companies other than KMB and LWB that pass the
        /// company check get an empty list after the download.
        /// </summary>
        private async Task<List<TrafficDataLibs.BusLibs.RouteStopData>> GetRouteStopsOnLine(
            TrafficDataLibs.BusLibs.company_id cid,
            TrafficDataLibs.BusLibs.direction dir) {
            var result = new List<TrafficDataLibs.BusLibs.RouteStopData>();
            // GMB and the enum default are passed as exceptions for the online route-stop list.
            // The request always goes to the KMB open-data endpoint, and LWB routes are split out
            // afterwards using RouteNumbersLWB.
            var exceptions = new TrafficDataLibs.BusLibs.company_id[] {
                default(TrafficDataLibs.BusLibs.company_id),
                TrafficDataLibs.BusLibs.company_id.GMB,
            };
            if (!ReaderHelper.IsCompanyIdOK(
                    cid, exceptions)) {
                return result;
            }

            if (dir == TrafficDataLibs.BusLibs.direction.None) {
                return result;
            }

            var param = new TrafficDataLibs.BusLibs.BusResult(
                TrafficDataLibs.BusLibs.BusDataTypes.DATA_BUS_STOP_ID_NUM, cid, dir);

            // A new WebUtils is created on each call, and the awaited string is the whole response
            // body.
            var webUtilsBase = new EvroLio.Utils.Webs.WebUtils();
            // Each call downloads the whole route-stop list for every route before filtering, so
            // the cost does not depend on the route asked for.
            string api = "https://data.etabus.gov.hk/v1/transport/kmb/route-stop";
            string json = await webUtilsBase.ReadStringAsync(api);
            if (string.IsNullOrWhiteSpace(json))
                return result;

            var doAll = Selector.DoWorkAll(param, json);
            if (doAll == null)
                return result;

            await doAll;
            if (doAll == null)
                return result;
            if (doAll.Result == null)
                return result;
            if (doAll.Result.ListResult.Count <= 0)
                return result;

            switch (cid) {
                case TrafficDataLibs.BusLibs.company_id.KMB:
                case TrafficDataLibs.BusLibs.company_id.LWB:
                    // Filter the routes from KMB & LWB.
                    IList<TrafficDataLibs.BusLibs.RouteStopData> routeStopData2 = ReaderHelper.ExceptRouteStopsKmbLwb(
                        cid, doAll.Result.ListResult, RouteNumbersLWB);
                    // CastRouteStopDatasKmbLwb writes into result directly, using dir. Nothing
                    // else fills result in this method.
                    ReaderHelper.CastRouteStopDatasKmbLwb(
                        dir, routeStopData2, result);
                    break;
            }

            return result;
        }

        /// <summary>
        /// Same as the overload above, except that the parse task is awaited with configAwait. The
        /// HTTP read itself is still awaited without it.
        /// </summary>
        private async Task<List<TrafficDataLibs.BusLibs.RouteStopData>> GetRouteStopsOnLine(
            TrafficDataLibs.BusLibs.company_id cid,
            TrafficDataLibs.BusLibs.direction dir,
            bool configAwait) {
            var result = new List<TrafficDataLibs.BusLibs.RouteStopData>();
            var exceptions = new TrafficDataLibs.BusLibs.company_id[] {
                default(TrafficDataLibs.BusLibs.company_id),
                TrafficDataLibs.BusLibs.company_id.GMB,
            };
            if (!ReaderHelper.IsCompanyIdOK(
                    cid, exceptions)) {
                return result;
            }

            if (dir == TrafficDataLibs.BusLibs.direction.None) {
                return result;
            }

            var param = new TrafficDataLibs.BusLibs.BusResult(
                TrafficDataLibs.BusLibs.BusDataTypes.DATA_BUS_STOP_ID_NUM, cid, dir);

            var webUtilsBase = new EvroLio.Utils.Webs.WebUtils();
            string api = "https://data.etabus.gov.hk/v1/transport/kmb/route-stop";
            string json = await webUtilsBase.ReadStringAsync(api);
            if (string.IsNullOrWhiteSpace(json))
                return result;

            var doAll = Selector.DoWorkAll(param, json);
            if (doAll == null)
                return result;

            await doAll.ConfigureAwait(configAwait);
            if (doAll == null)
                return result;
            if (doAll.Result == null)
                return result;
            if (doAll.Result.ListResult.Count <= 0)
                return result;

            switch (cid) {
                case TrafficDataLibs.BusLibs.company_id.KMB:
                case TrafficDataLibs.BusLibs.company_id.LWB:
                    // Filter the routes from KMB & LWB.
                    IList<TrafficDataLibs.BusLibs.RouteStopData> routeStopData2 = ReaderHelper.ExceptRouteStopsKmbLwb(
                        cid, doAll.Result.ListResult, RouteNumbersLWB);
                    ReaderHelper.CastRouteStopDatasKmbLwb(
                        dir, routeStopData2, result);
                    break;
            }

            return result;
        }

        /// <summary>
        /// Parses the stops file as STOP_ADVANCE_FILE through GetFileDoWorkAll and copies every
        /// parsed object. Unlike GetStopsAdvanceFileNew there is no per-company switch. A NONE
        /// company or None direction also returns the empty list.
        /// </summary>
        private async Task<List<TrafficDataLibs.BusLibs.StopDataAdvance>> GetStopsFileV2New(
            DataFileType stopsFilename,
            TrafficDataLibs.BusLibs.company_id cid,
            TrafficDataLibs.BusLibs.direction dir) {
            var AllStopFileList = new List<TrafficDataLibs.BusLibs.StopDataAdvance>();
            // NWFB2022 gets no stops file, and the empty list is returned at once.
            if (cid == TrafficDataLibs.BusLibs.company_id.NONE ||
                dir == TrafficDataLibs.BusLibs.direction.None ||
                cid == TrafficDataLibs.BusLibs.company_id.NWFB) {
                return AllStopFileList;
            }

            var param = new TrafficDataLibs.BusLibs.BusResult(
                TrafficDataLibs.BusLibs.BusDataTypes.STOP_ADVANCE_FILE, cid, dir);
            var doAll = GetFileDoWorkAll(cid, dir,
                stopsFilename, param);
            if (doAll == null)
                return AllStopFileList;

            await doAll;
            if (doAll == null)
                return AllStopFileList;
            if (doAll.Result == null)
                return AllStopFileList;
            if (doAll.Result.ListResult.Count <= 0)
                return AllStopFileList;

            ReaderHelper.AddRange(
                doAll.Result.ListResult, AllStopFileList);

            return AllStopFileList;
        }

        /// <summary>
        /// Downloads the full online stop list, parses it as DATA_BUS_STOP with cid and dir, and
        /// appends every parsed item to stopDatas. The caller's list is never cleared, and every
        /// failure returns without touching it.
        /// </summary>
        private async Task GetStopsSearchOnlineKmbLmb(
            TrafficDataLibs.BusLibs.company_id cid,
            TrafficDataLibs.BusLibs.direction dir,
            List<TrafficDataLibs.BusLibs.StopData> stopDatas,
            bool configAwait) {
            if (cid == TrafficDataLibs.BusLibs.company_id.NONE ||
                dir == TrafficDataLibs.BusLibs.direction.None ||
                cid == TrafficDataLibs.BusLibs.company_id.GMB) {
                return;
            }

            var param = new TrafficDataLibs.BusLibs.BusResult(
                TrafficDataLibs.BusLibs.BusDataTypes.DATA_BUS_STOP, cid, dir);

            var webUtilsBase = new EvroLio.Utils.Webs.WebUtils();
            // The full stop list is downloaded on each call. GMB is rejected above because it is
            // not served by this endpoint.
            string api = "https://data.etabus.gov.hk/v1/transport/kmb/stop";
            string json = await webUtilsBase.ReadStringAsync(api);
            if (string.IsNullOrWhiteSpace(json)) {
                return;
            }

            var doAll = Selector.DoWorkAll(param, json);
            if (doAll == null)
                return;

            await doAll.ConfigureAwait(configAwait);
            if (doAll == null)
                return;
            if (doAll.Result == null)
                return;
            if (doAll.Result.ListResult.Count <= 0)
                return;

            ReaderHelper.AddRange(
                doAll.Result.ListResult, stopDatas);

            return;
        }

        // Read a list of Stops by stops number ( no mather on KMB & LWB )
        // Each Stop has an ETA.
        private async Task<List<TrafficDataLibs.BusLibs.StopData>> GetStopsOnline(
            List<string> stops, string sNum,
            TrafficDataLibs.BusLibs.company_id cid,
            TrafficDataLibs.BusLibs.direction dir) {
            // Requests full stop records for a list of stop ids under route number sNum, as
            // DATA_BUS_STOP_MULTI through Selector.DoWork. stops must not be null, because Count
            // is read before any null test. Returns a new list, which is empty on every failure.
            var AllStopDataList = new List<TrafficDataLibs.BusLibs.StopData>();
            if (cid == TrafficDataLibs.BusLibs.company_id.NONE ||
                            dir == TrafficDataLibs.BusLibs.direction.None) {
                return AllStopDataList;
            }

            if (stops.Count <= 0) {
                return AllStopDataList;
            }

            if (string.IsNullOrWhiteSpace(sNum)) {
                return AllStopDataList;
            }

            var param = new TrafficDataLibs.BusLibs.BusResult(
                TrafficDataLibs.BusLibs.BusDataTypes.DATA_BUS_STOP_MULTI, cid, dir) {
                BusNumber = sNum,
            };

            // stops is passed as the service input, so its order and any repeated ids reach the
            // request unchanged.
            var res = Selector.DoWork(
                param, stops, Service_Type, existJsonFile: false, jsonFile: null);
            if (res == null)
                return AllStopDataList;

            await res;
            if (res == null)
                return AllStopDataList;
            if (res.Result == null)
                return AllStopDataList;
            // A zero count still returns the empty list. Results are appended in service order,
            // which ReadStops numbers from 1.
            if (res.Result.ListResult.Count > 0) {
                ReaderHelper.AddRange(
                    res.Result.ListResult, AllStopDataList);
            }

            return AllStopDataList;
        }

        /// <summary>
        /// Same as the three-argument GetStopsFileV2New, plus configAwait on its own await. The
        /// inner loader still runs without configAwait.
        /// </summary>
        private async Task<List<TrafficDataLibs.BusLibs.StopDataAdvance>> GetStopsFileV2New(
            DataFileType stopsFilename,
            TrafficDataLibs.BusLibs.company_id cid,
            TrafficDataLibs.BusLibs.direction dir,
            bool configAwait) {
            var AllStopFileList = new List<TrafficDataLibs.BusLibs.StopDataAdvance>();
            if (cid == TrafficDataLibs.BusLibs.company_id.NONE ||
                dir == TrafficDataLibs.BusLibs.direction.None ||
                cid == TrafficDataLibs.BusLibs.company_id.NWFB)
                return AllStopFileList;

            var param = new TrafficDataLibs.BusLibs.BusResult(
                TrafficDataLibs.BusLibs.BusDataTypes.STOP_ADVANCE_FILE, cid, dir);
            var doAll = GetFileDoWorkAll(cid, dir,
                stopsFilename, param);
            if (doAll == null)
                return AllStopFileList;

            await doAll.ConfigureAwait(configAwait);
            if (doAll == null)
                return AllStopFileList;
            if (doAll.Result == null)
                return AllStopFileList;
            if (doAll.Result.ListResult.Count <= 0)
                return AllStopFileList;

            ReaderHelper.AddRange(
                doAll.Result.ListResult, AllStopFileList);

            return AllStopFileList;
        }

        /// <summary>
        /// Appends parsed stops-advance records for a company and direction to stopDatas, reading
        /// the resource itself instead of going through GetFileDoWorkAll. Unlike
        /// ReadStopsSearchFileV2New, NWFB is not excluded here. Every failure returns without
        /// changing the list.
        /// </summary>
        private async Task GetStopsSearchFileNew(
            DataFileType filenameStops,
            TrafficDataLibs.BusLibs.company_id cid,
            TrafficDataLibs.BusLibs.direction dir,
            List<TrafficDataLibs.BusLibs.StopDataAdvance> stopDatas,
            bool configAwait) {
            if (cid == TrafficDataLibs.BusLibs.company_id.NONE ||
                dir == TrafficDataLibs.BusLibs.direction.None) {
                return;
            }

            var param = new TrafficDataLibs.BusLibs.BusResult(
                TrafficDataLibs.BusLibs.BusDataTypes.STOP_ADVANCE_FILE, cid, dir);

            string jName = FilenameMarker.Make(cid, dir, filenameStops);
            if (string.IsNullOrWhiteSpace(jName)) {
                return;
            }

            string regex = JsonFileNameSpace + jName;

            var json = GetEmbeddedFileText(regex);
            if (json == null) {
                return;
            }

            await json.ConfigureAwait(configAwait);
            if (json == null) {
                return;
            }

            if (string.IsNullOrWhiteSpace(json.Result)) {
                return;
            }

            var task = Selector.DoWorkAll(param, json.Result);
            if (task == null) {
                return;
            }

            await task.ConfigureAwait(configAwait);
            if (task == null) {
                return;
            }

            if (task.Result == null) {
                return;
            }

            if (task.Result.ListResult.Count > 0) {
                ReaderHelper.AddRange(
                    task.Result.ListResult, stopDatas);
            }
        }

        /// <summary>
        /// Appends parsed stops-advance records to result using GetFileDoWorkAll with configAwait.
        /// NONE, None and NWFB return at once, and failures leave result unchanged.
        /// </summary>
        private async Task ReadStopsSearchFileV2New(
            DataFileType filenameStops,
            TrafficDataLibs.BusLibs.company_id cid,
            TrafficDataLibs.BusLibs.direction dir,
            List<TrafficDataLibs.BusLibs.StopDataAdvance> result,
            bool configAwait) {
            if (cid == TrafficDataLibs.BusLibs.company_id.NONE ||
                dir == TrafficDataLibs.BusLibs.direction.None ||
                cid == TrafficDataLibs.BusLibs.company_id.NWFB) {
                return;
            }

            var param = new TrafficDataLibs.BusLibs.BusResult(
                TrafficDataLibs.BusLibs.BusDataTypes.STOP_ADVANCE_FILE, cid, dir);
            var doAll = GetFileDoWorkAll(filenameStops,
                cid, dir, param, configAwait);
            if (doAll == null)
                return;

            await doAll.ConfigureAwait(configAwait);
            if (doAll == null)
                return;
            if (doAll.Result == null)
                return;
            if (doAll.Result.ListResult.Count <= 0)
                return;

            ReaderHelper.AddRange(
                doAll.Result.ListResult, result);
        }

        // Read a list of Stops by stops number ( no mather on KMB & LWB )
        // Each Stop has an ETA.
        private async Task<IList<TrafficDataLibs.BusLibs.StopData>> GetStopsOnline(
            IList<string> stops, string sNum,
            TrafficDataLibs.BusLibs.company_id cid,
            TrafficDataLibs.BusLibs.direction dir,
            bool configAwait) {
            // IList variant of GetStopsOnline used by ReadStops. It differs in taking and
            // returning IList and in awaiting the service task with configAwait.
            var AllStopDataList = new List<TrafficDataLibs.BusLibs.StopData>();
            if (cid == TrafficDataLibs.BusLibs.company_id.NONE ||
                            dir == TrafficDataLibs.BusLibs.direction.None) {
                return AllStopDataList;
            }

            if (stops.Count <= 0) {
                return AllStopDataList;
            }

            if (string.IsNullOrWhiteSpace(sNum)) {
                return AllStopDataList;
            }

            var param = new TrafficDataLibs.BusLibs.BusResult(
                TrafficDataLibs.BusLibs.BusDataTypes.DATA_BUS_STOP_MULTI, cid, dir) {
                BusNumber = sNum,
            };

            var res = Selector.DoWork(
                param, stops, Service_Type, existJsonFile: false, jsonFile: null);
            if (res == null)
                return AllStopDataList;

            await res.ConfigureAwait(configAwait);
            if (res == null)
                return AllStopDataList;
            if (res.Result == null)
                return AllStopDataList;
            if (res.Result.ListResult.Count > 0) {
                ReaderHelper.AddRange(
                    res.Result.ListResult, AllStopDataList);
            }

            return AllStopDataList;
        }

        #endregion API

        #region NLB APISet V2

        /// <summary>
        /// Calls the NLB web API directly instead of using Selector.DoWork. DATA_BUS_STOP_NLB reads
        /// a route's stops, DATA_BUS_ROUTE reads the route list, and ETA_STOP_BUS reads a stop's
        /// arrivals. Each case creates a new BusResult with the request's type, company and
        /// direction and an empty ListResult, downloads the JSON, and maps each array element into
        /// NLB model objects.
        /// </summary>
        private async Task<TrafficDataLibs.BusLibs.BusResult> DoWorkNLB(
            TrafficDataLibs.BusLibs.BusResult param,
            string routeID,
            string stopID,
            EvroLio.Utils.UICultureFlags uICulture,
            bool existJsonFile, string jsonFile) {
            TrafficDataLibs.BusLibs.BusResult result = null;
            // Only the three listed data types are handled. Any other BusDataType makes the method
            // return null.
            switch (param.BusDataType) {
                case TrafficDataLibs.BusLibs.BusDataTypes.DATA_BUS_STOP_NLB: {
                        result = new TrafficDataLibs.BusLibs.BusResult(
                            param.BusDataType,
                            param.CompanyId,
                            param.Dir);
                        result.ListResult = new List<object>();


                        // Url_StopNLB builds the stop URL from routeID, which reaches it here with
                        // no blank check.
                        var apiUrl = Selector.Reader.Url_StopNLB(routeID);


                        var webUtilsBase = new EvroLio.Utils.Webs.WebUtils();
                        string jSon = await webUtilsBase.ReadStringAsync(apiUrl);
                        if (string.IsNullOrWhiteSpace(jSon)) {
                            // A blank response ends the case with a result whose ListResult is
                            // empty, not null.
                            break;
                        }

                        // JObject.Parse throws on text that is not a JSON object. Nothing here
                        // catches it, so the exception reaches the caller.
                        var jObject = Newtonsoft.Json.Linq.JObject.Parse(jSon);
                        if (jObject == null) {
                            return result;
                        }

                        // A missing or non-array stops property returns the result with its
                        // ListResult still empty.
                        var jArray = jObject["stops"] as Newtonsoft.Json.Linq.JArray;
                        if (jArray == null) {
                            return result;
                        }

                        foreach (var jToken in jArray) {
                            var stopID2 = jToken["stopId"];
                            var name_c = jToken["stopName_c"];
                            var name_s = jToken["stopName_s"];
                            var name_e = jToken["stopName_e"];
                            var Location_c = jToken["stopLocation_c"];
                            var Location_s = jToken["stopLocation_s"];
                            var Location_e = jToken["stopLocation_e"];
                            var latitude2 = jToken["latitude"];
                            var longitude2 = jToken["longitude"];
                            var fare = jToken["fare"];
                            var fareHoliday = jToken["fareHoliday"];
                            var someDepartureObserveOnly = jToken["someDepartureObserveOnly"];
                            // Every text field goes through ReaderHelper.Trim on its JToken.
                            // Latitude, longitude and both fares are stored as strings.
                            var stopData = new TrafficDataLibs.BusLibs.NLB.StopNLB {
                                StopId = ReaderHelper.Trim(stopID2),
                                Name_c = ReaderHelper.Trim(name_c),
                                Name_s = ReaderHelper.Trim(name_s),
                                Name_e = ReaderHelper.Trim(name_e),
                                Location_c = ReaderHelper.Trim(Location_c),
                                Location_s = ReaderHelper.Trim(Location_s),
                                Location_e = ReaderHelper.Trim(Location_e),
                                latitude = ReaderHelper.Trim(latitude2),
                                longitude = ReaderHelper.Trim(longitude2),
                                fare = ReaderHelper.Trim(fare),
                                fareHoliday = ReaderHelper.Trim(fareHoliday),
                            };
                            // someDepartureObserveOnly is converted in two steps: To on the token,
                            // then ToInt into mi.
                            var my = ReaderHelper.To(
                                someDepartureObserveOnly
                                );
                            // mi starts at 0, and that value is stored if ToInt does not set it.
                            var mi = 0;
                            ReaderHelper.ToInt(
                                my, ref mi);
                            stopData.someDepartureObserveOnly = mi;
                            result.ListResult.Add(stopData);
                        }

                        break;
                    }
                case TrafficDataLibs.BusLibs.BusDataTypes.DATA_BUS_ROUTE: {
                        result = new TrafficDataLibs.BusLibs.BusResult(
                            param.BusDataType,
                            param.CompanyId,
                            param.Dir);
                        result.ListResult = new List<object>();

                        var apiUrl = Selector.Reader.Url_RouteNLB();

                        var webUtilsBase = new EvroLio.Utils.Webs.WebUtils();
                        string jSon = await webUtilsBase.ReadStringAsync(apiUrl);
                        // JsonFile is stored before the emptiness check, so it can hold an empty
                        // or whitespace body.
                        result.JsonFile = jSon;
                        if (string.IsNullOrWhiteSpace(jSon)) {
                            break;
                        }

                        var jObject = Newtonsoft.Json.Linq.JObject.Parse(jSon);
                        if (jObject == null) {
                            return result;
                        }

                        var jArray = jObject["routes"] as Newtonsoft.Json.Linq.JArray;
                        if (jArray == null) {
                            break;
                        }

                        foreach (var jToken in jArray) {
                            var routeID2 = jToken["routeId"];
                            var routeNo = jToken["routeNo"];
                            var name_c = jToken["routeName_c"];
                            var name_s = jToken["routeName_s"];
                            var name_e = jToken["routeName_e"];
                            var overnight = jToken["overnightRoute"];
                            var special = jToken["specialRoute"];
                            // Both Chinese names have every Space constant character removed after
                            // trimming, while the English name keeps its inner spaces.
                            var routeData = new TrafficDataLibs.BusLibs.NLB.RouteNLB {
                                RouteId = ReaderHelper.Trim(routeID2),
                                RouteNo = ReaderHelper.Trim(routeNo),
                                Name_c = ReaderHelper.Trim(name_c)
                                    .Replace(TrafficDataLibs.BusLibs.BusConstants.Space.ToString(), string.Empty),
                                Name_s = ReaderHelper.Trim(name_s)
                                    .Replace(TrafficDataLibs.BusLibs.BusConstants.Space.ToString(), string.Empty),
                                Name_e = ReaderHelper.Trim(name_e),
                            };
                            var my = ReaderHelper.To(
                                overnight);
                            var my2 = ReaderHelper.To(
                                special);
                            // Both flags start at 0 and keep that value if ToInt does not set
                            // them.
                            int mi = 0, mi2 = 0;
                            ReaderHelper.ToInt(
                                my, ref mi);
                            routeData.Overnight = mi;
                            ReaderHelper.ToInt(
                                my2, ref mi2);
                            routeData.Special = mi2;
                            result.ListResult.Add(routeData);
                        }

                        break;
                    }
                case TrafficDataLibs.BusLibs.BusDataTypes.ETA_STOP_BUS: {
                        result = new TrafficDataLibs.BusLibs.BusResult(
                            param.BusDataType,
                            param.CompanyId,
                            param.Dir);
                        result.ListResult = new List<object>();

                        string
                            langVer = string.Empty;
                        // Zh_Hant and Zh_Hans choose their own language code. Every other culture
                        // falls back to English.
                        switch (uICulture) {
                            case EvroLio.Utils.UICultureFlags.zh_Hant:
                                langVer = Selector.Reader.Lang_Zh_NLB;
                                break;
                            case EvroLio.Utils.UICultureFlags.zh_Hans:
                                langVer = Selector.Reader.Lang_Cn_NLB;
                                break;
                            default:
                                langVer = Selector.Reader.Lang_En_NLB;
                                break;
                        }

                        // The ETA URL needs both the route id and the stop id, plus the language
                        // code chosen above.
                        var apiUrl = Selector.Reader.Url_EtaNLB(routeID, stopID, langVer);

                        var webUtilsBase = new EvroLio.Utils.Webs.WebUtils();
                        string jSon = await webUtilsBase.ReadStringAsync(apiUrl);
                        if (!string.IsNullOrWhiteSpace(jSon)) {
                            var jObject = Newtonsoft.Json.Linq.JObject.Parse(jSon);
                            if (jObject == null) {
                                return result;
                            }

                            var jArray = jObject["estimatedArrivals"] as Newtonsoft.Json.Linq.JArray;
                            if (jArray == null) {
                                return result;
                            }

                            // message is read once from the top-level object, not from each
                            // arrival.
                            var message = jObject["message"];
                            // All arrivals for the stop go into one EtaListNLB with the top-level
                            // message, so ListResult holds at most one element.
                            var etaData = new TrafficDataLibs.BusLibs.NLB.EtaListNLB();
                            etaData.Message.Message = ReaderHelper.Trim(message);
                            foreach (var jToken in jArray) {
                                var Etd = jToken["estimatedArrivalTime"];
                                var RouteName = jToken["routeVariantName"];
                                var GenerateTime = jToken["generateTime"];
                                var Departed = jToken["departed"];
                                var NoGPS = jToken["noGPS"];
                                var WheelChair = jToken["wheelChair"];
                                // Departed, NoGPS and WheelChair are read with GetInt, unlike the
                                // route flags, which use To followed by ToInt.
                                var mEta = new TrafficDataLibs.BusLibs.NLB.EtaNLB {
                                    Time = ReaderHelper.Trim(Etd),
                                    RouteName = ReaderHelper.Trim(RouteName),
                                    GenerateTime = ReaderHelper.Trim(GenerateTime),
                                    Departed = ReaderHelper.GetInt(Departed),
                                    NoGPS = ReaderHelper.GetInt(NoGPS),
                                    WheelChair = ReaderHelper.GetInt(WheelChair),
                                };
                                etaData.ListEta.Add(mEta);
                            }

                            // The EtaListNLB is added even when estimatedArrivals is an empty
                            // array, so ListResult can hold one entry that has a message and no
                            // arrivals.
                            result.ListResult.Add(etaData);
                        }

                        break;
                    }
            }

            // result is null only when the request type matched no case. Every handled type
            // returns a non-null result with a ListResult list.
            return result;
        }

        /// <summary>
        /// Same NLB API mapping as the six-argument overload, but each HTTP read is kept as a task,
        /// checked, and awaited with configAwait. The bool ReadRoutesOnlineNLB uses this overload.
        /// </summary>
        private async Task<TrafficDataLibs.BusLibs.BusResult> DoWorkNLB(
            TrafficDataLibs.BusLibs.BusResult param,
            string routeID,
            string stopID,
            EvroLio.Utils.UICultureFlags uICulture,
            bool existJsonFile,
            string jsonFile,
            bool configAwait) {
            TrafficDataLibs.BusLibs.BusResult result = null;

            // This local reader is not used below. URLs and language codes come from
            // Selector.Reader.
            var reader = new BusReader();
            switch (param.BusDataType) {
                case TrafficDataLibs.BusLibs.BusDataTypes.DATA_BUS_STOP_NLB: {
                        result = new TrafficDataLibs.BusLibs.BusResult(
                            param.BusDataType,
                            param.CompanyId,
                            param.Dir);
                        result.ListResult = new List<object>();


                        var apiUrl = Selector.Reader.Url_StopNLB(routeID);

                        var webUtilsBase = new EvroLio.Utils.Webs.WebUtils();
                        // The download task is stored and checked before awaiting, and its Result
                        // is read only after it has completed.
                        var jsonTask = webUtilsBase.ReadStringAsync(apiUrl);
                        if (jsonTask == null)
                            return result;

                        await jsonTask.ConfigureAwait(configAwait);
                        if (jsonTask == null)
                            return result;
                        if (string.IsNullOrWhiteSpace(jsonTask.Result)) {
                            break;
                        }

                        var jSon = jsonTask.Result;

                        var jObject = Newtonsoft.Json.Linq.JObject.Parse(jSon);
                        if (jObject == null) {
                            return result;
                        }

                        var jArray = jObject["stops"] as Newtonsoft.Json.Linq.JArray;
                        if (jArray == null) {
                            return result;
                        }

                        foreach (var jToken in jArray) {
                            var stopID2 = jToken["stopId"];
                            var name_c = jToken["stopName_c"];
                            var name_s = jToken["stopName_s"];
                            var name_e = jToken["stopName_e"];
                            var Location_c = jToken["stopLocation_c"];
                            var Location_s = jToken["stopLocation_s"];
                            var Location_e = jToken["stopLocation_e"];
                            var latitude2 = jToken["latitude"];
                            var longitude2 = jToken["longitude"];
                            var fare = jToken["fare"];
                            var fareHoliday = jToken["fareHoliday"];
                            var someDepartureObserveOnly = jToken["someDepartureObserveOnly"];
                            var stopData = new TrafficDataLibs.BusLibs.NLB.StopNLB {
                                StopId = ReaderHelper.Trim(stopID2),
                                Name_c = ReaderHelper.Trim(name_c),
                                Name_s = ReaderHelper.Trim(name_s),
                                Name_e = ReaderHelper.Trim(name_e),
                                Location_c = ReaderHelper.Trim(Location_c),
                                Location_s = ReaderHelper.Trim(Location_s),
                                Location_e = ReaderHelper.Trim(Location_e),
                                latitude = ReaderHelper.Trim(latitude2),
                                longitude = ReaderHelper.Trim(longitude2),
                                fare = ReaderHelper.Trim(fare),
                                fareHoliday = ReaderHelper.Trim(fareHoliday),
                            };
                            var my = ReaderHelper.To(
                                someDepartureObserveOnly
                                );
                            var mi = 0;
                            ReaderHelper.ToInt(
                                my, ref mi);
                            stopData.someDepartureObserveOnly = mi;
                            result.ListResult.Add(stopData);
                        }

                        break;
                    }
                case TrafficDataLibs.BusLibs.BusDataTypes.DATA_BUS_ROUTE: {
                        result = new TrafficDataLibs.BusLibs.BusResult(
                            param.BusDataType,
                            param.CompanyId,
                            param.Dir);
                        result.ListResult = new List<object>();

                        var apiUrl = Selector.Reader.Url_RouteNLB();

                        var webUtilsBase = new EvroLio.Utils.Webs.WebUtils();
                        // As in the stop case, the route download is held as a task and awaited
                        // with configAwait before its text is used.
                        var jsonTask = webUtilsBase.ReadStringAsync(apiUrl);
                        if (jsonTask == null)
                            return result;

                        await jsonTask.ConfigureAwait(configAwait);
                        if (jsonTask == null)
                            return result;
                        // This overload returns before storing JsonFile when the body is blank, so
                        // JsonFile stays unset in that case.
                        if (string.IsNullOrWhiteSpace(jsonTask.Result)) {
                            return result;
                        }

                        var jSon = jsonTask.Result;
                        result.JsonFile = jSon;
                        if (string.IsNullOrWhiteSpace(jSon)) {
                            break;
                        }

                        var jObject = Newtonsoft.Json.Linq.JObject.Parse(jSon);
                        if (jObject == null) {
                            return result;
                        }

                        var jArray = jObject["routes"] as Newtonsoft.Json.Linq.JArray;
                        if (jArray == null) {
                            break;
                        }

                        foreach (var jToken in jArray) {
                            var routeID2 = jToken["routeId"];
                            var routeNo = jToken["routeNo"];
                            var name_c = jToken["routeName_c"];
                            var name_s = jToken["routeName_s"];
                            var name_e = jToken["routeName_e"];
                            var overnight = jToken["overnightRoute"];
                            var special = jToken["specialRoute"];
                            var routeData = new TrafficDataLibs.BusLibs.NLB.RouteNLB {
                                RouteId = ReaderHelper.Trim(routeID2),
                                RouteNo = ReaderHelper.Trim(routeNo),
                                Name_c = ReaderHelper.Trim(name_c)
                                    .Replace(TrafficDataLibs.BusLibs.BusConstants.Space.ToString(), string.Empty),
                                Name_s = ReaderHelper.Trim(name_s)
                                    .Replace(TrafficDataLibs.BusLibs.BusConstants.Space.ToString(), string.Empty),
                                Name_e = ReaderHelper.Trim(name_e),
                            };
                            var my = ReaderHelper.To(
                                overnight);
                            var my2 = ReaderHelper.To(
                                special);
                            int mi = 0, mi2 = 0;
                            ReaderHelper.ToInt(
                                my, ref mi);
                            routeData.Overnight = mi;
                            ReaderHelper.ToInt(
                                my2, ref mi2);
                            routeData.Special = mi2;
                            result.ListResult.Add(routeData);
                        }

                        break;
                    }
                case TrafficDataLibs.BusLibs.BusDataTypes.ETA_STOP_BUS: {
                        result = new TrafficDataLibs.BusLibs.BusResult(
                            param.BusDataType,
                            param.CompanyId,
                            param.Dir);
                        result.ListResult = new List<object>();

                        string
                            langVer = string.Empty;
                        switch (uICulture) {
                            case EvroLio.Utils.UICultureFlags.zh_Hant:
                                langVer = Selector.Reader.Lang_Zh_NLB;
                                break;
                            case EvroLio.Utils.UICultureFlags.zh_Hans:
                                langVer = Selector.Reader.Lang_Cn_NLB;
                                break;
                            default:
                                langVer = Selector.Reader.Lang_En_NLB;
                                break;
                        }

                        var apiUrl = Selector.Reader.Url_EtaNLB(routeID, stopID, langVer);

                        var webUtilsBase = new EvroLio.Utils.Webs.WebUtils();
                        var jsonTask = webUtilsBase.ReadStringAsync(apiUrl);
                        if (jsonTask == null)
                            return result;

                        await jsonTask.ConfigureAwait(configAwait);
                        if (jsonTask == null)
                            return result;
                        if (!string.IsNullOrWhiteSpace(jsonTask.Result)) {
                            var jSon = jsonTask.Result;
                            var jObject = Newtonsoft.Json.Linq.JObject.Parse(jSon);
                            if (jObject == null) {
                                return result;
                            }

                            // Without an estimatedArrivals array, the result is returned with no
                            // EtaListNLB, so callers see an empty ListResult.
                            var jArray = jObject["estimatedArrivals"] as Newtonsoft.Json.Linq.JArray;
                            if (jArray == null) {
                                return result;
                            }

                            var message = jObject["message"];
                            var etaData = new TrafficDataLibs.BusLibs.NLB.EtaListNLB();
                            etaData.Message.Message = ReaderHelper.Trim(message);
                            foreach (var jToken in jArray) {
                                var Etd = jToken["estimatedArrivalTime"];
                                var RouteName = jToken["routeVariantName"];
                                var GenerateTime = jToken["generateTime"];
                                var Departed = jToken["departed"];
                                var NoGPS = jToken["noGPS"];
                                var WheelChair = jToken["wheelChair"];
                                var mEta = new TrafficDataLibs.BusLibs.NLB.EtaNLB {
                                    Time = ReaderHelper.Trim(Etd),
                                    RouteName = ReaderHelper.Trim(RouteName),
                                    GenerateTime = ReaderHelper.Trim(GenerateTime),
                                    Departed = ReaderHelper.GetInt(Departed),
                                    NoGPS = ReaderHelper.GetInt(NoGPS),
                                    WheelChair = ReaderHelper.GetInt(WheelChair),
                                };
                                etaData.ListEta.Add(mEta);
                            }

                            result.ListResult.Add(etaData);
                        }

                        break;
                    }
            }

            // Unknown data types leave result null. The bool ReadRoutesOnlineNLB treats a null
            // Result as failure and clears its list.
            return result;
        }
        #endregion NLB APISet V2

    }
}
