/*
 * Searches seven transit data sets (MTR, LRT, CTB, KMB, LWB, NLB and Gmb, always in that order)
 * for text typed in a search bar or for stops near a point, and turns every hit into
 * SearchAllDataItem rows. For CTB, KMB and LWB, company data is loaded into the shared
 * SearchSource when empty, then joined by ToRouteRouteStopStop into Station lists. The other four
 * types come from their own readers and helpers. Each Station list goes to the base class's
 * GetSearchResults or GetSearchResultNearbys, and AddItem appends the results as rows. Cleanup
 * sets the volatile IsSkip flag, which every loop checks and which empties the rows at the end.
 */
using GuiView.Libs;
using GuiView.Libs.Models;
using HKTrafficFaceLibs.FaceLibs;
using HKTrafficFaceLibs.FaceLibs.Faces;
using Microsoft.Maui.Controls;
using Newtonsoft.Json;
using EvroLio.Utils;
using SRuntime.Runtimes;
using STraffic.STrafficLibs;
using STraffic.STrafficLibs.BusLibs;
using STraffic.STrafficLibs.Controllers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using TrafficDataLibs.BusLibs;
using IxraTec.ForAllLibs.AllSearchForAllLibs.Classes;
using IxraTec.ForAllLibs.BusForAllLibs;
using IxraTec.ForAllLibs.GmbForAllLibs;
using IxraTec.ForAllLibs.MtrForAllLibs;

namespace IxraTec.ForAllLibs.AllSearchForAllLibs
{
    public class SSearchAll : SSearchAllStatic
    {
        /// <summary>
        /// Passed to ConfigureAwait on the awaits that use it, and down to the readers and helpers.
        /// False lets a continuation resume without the captured context; true resumes on it.
        /// Because the field is volatile, each await reads its current value.
        /// </summary>
        public volatile bool ConfigAwait;
        /// <summary>
        /// Stop flag for a running search, set by Cleanup. Each loop in this class reads it before
        /// every search type and every result, and each search method clears its items when the
        /// flag is set at the end. It is passed by value to Read, Search and GetSearchResults, so
        /// those calls only see the value it had when they started.
        /// </summary>
        public volatile bool IsSkip;
        public BusControllerBase Bus { get; set; }
        /// <summary>
        /// Fixed to true and passed to every CTB, KMB, LWB and NLB read.
        /// </summary>
        private bool UseOfflineFileData { get; } = true;
        /// <summary>
        /// Fixed to true and passed only to GetSearchResults in the text search, not to either
        /// nearby search.
        /// </summary>
        private bool IsSearchUpperCase { get; } = true;
        /// <summary>
        /// Fixed to false and passed as the second argument of every MtrHelper.Search call.
        /// </summary>
        private bool IsLogMtr => false;

        /// <summary>
        /// Can be set from outside but is read only inside this class. It goes to every CTB, KMB,
        /// LWB and NLB Read and to every ReadRouteList call.
        /// </summary>
        public BusDatasReaderV5 Reader { private get; set; }
        /// <summary>
        /// Every search dereferences this for Res, and the bus joins also use its Sort and Dup, so
        /// it must be set before any search runs or a NullReferenceException follows.
        /// </summary>
        public IRtThisRunner RtThisRunner { private get; set; }
        /// <summary>
        /// Only IsAdvanceSearch is read, and only in SearchVer11. If this is null, that search
        /// throws as soon as a type reaches GetSearchResults.
        /// </summary>
        public IPrefers Prefers { private get; set; }
        public Type TypeofMainPage { private get; set; }
        /// <summary>
        /// Shared by the MTR and LRT reads: it is paired with Mtr_Filename for the MTR coordinates
        /// and with Lrt_Filename for the LRT search.
        /// </summary>
        public string MtrLrt_FileNameSpace { private get; set; }
        public string Mtr_Filename { private get; set; }
        public string Lrt_Filename { private get; set; }
        /// <summary>
        /// Both NLB file names go to SourceNLB.Read together on every NLB search, text or nearby.
        /// </summary>
        public string NLB_AllRouteList_FileName { private get; set; }
        public string NLB_AllStopList_FileName { private get; set; }
        /// <summary>
        /// Used for the Gmb branch of every search. The boolean it receives is false for the text
        /// search and true for both nearby searches.
        /// </summary>
        public GmbHelper GmbHpr { private get; set; }
        public Assembly MainPageAssembly { private get; set; }
        /// <summary>
        /// Joins each route-stop row to its stop by stop id and to a route from routeDatas1 then
        /// routeDatas2, and builds one Station for each route-stop where both are found. The result
        /// is an empty list, never null, when any of the three inputs is null or empty or when
        /// nothing matches. Example: a KMB route-stop with route "1" and stop "A", a stop with
        /// StopId "A", and a route "1" with the same bound and service_type give one Station. That
        /// Station has Num "1", Id "A", the stop's name and coordinates, and the route's culture
        /// origin and destination.
        /// </summary>
        private List<Station> ToRouteRouteStopStop(company_id cid, IRtThisRunner rtThisRunner, List<RouteStopData> RouteStopDatas, List<StopDataAdvance> StopDatas, List<RouteData> routeDatas1, List<RouteData> routeDatas2)
        {
            // sourceList is the result. sourceList2 holds the joined route, route-stop and stop
            // triples between the two passes.
            List<Station> sourceList = new List<Station>() { };
            List<RouteRouteStopStop> sourceList2 = new List<RouteRouteStopStop>() { };

            List<RouteData> combineRouteDatas = new List<RouteData>();

            // routeDatas1 entries go in before routeDatas2, so when more than one route matches,
            // FirstOrDefault below returns the one from routeDatas1.
            if (!CollectionHelper.IsNullOrEmpty(routeDatas1))
            {
                combineRouteDatas.AddRange(routeDatas1);
            }

            if (!CollectionHelper.IsNullOrEmpty(routeDatas2))
            {
                combineRouteDatas.AddRange(routeDatas2);
            }

            // All three inputs are needed. If any of them is null or empty, the empty list is
            // returned without calling rtThisRunner.
            if (!CollectionHelper.IsNullOrEmpty(StopDatas) &&
                !CollectionHelper.IsNullOrEmpty(RouteStopDatas) &&
                !CollectionHelper.IsNullOrEmpty(combineRouteDatas))
            {
                // Only KMB routes pass through rtThisRunner.Dup, and the list it returns replaces
                // the combined one for all matching below.
                if (cid == company_id.KMB)
                {
                    combineRouteDatas = rtThisRunner.Dup(combineRouteDatas);
                }

                // Each route-stop scans the stop list and the route list up to the first match, so
                // the join costs up to route-stops times (stops plus routes) comparisons.
                foreach (var routeStop in RouteStopDatas)
                {
                    if (routeStop != null)
                    {
                        RouteData cloneRoute = null;
                        StopDataAdvance cloneStop = null;

                        // The first stop whose StopId equals the route-stop's stop wins. A
                        // route-stop with no such stop produces no row.
                        var stop = StopDatas.FirstOrDefault(s => s.StopId == routeStop.stop);
                        if (stop != null)
                        {
                            // The Station is built from this new StopDataAdvance rather than from
                            // the entry held in StopDatas.
                            cloneStop = new StopDataAdvance(stop);
                        }

                        RouteRouteStopStop route;

                        switch (cid)
                        {
                            case company_id.CTB:
                                // CTB matches on route number alone, ignoring bound and service
                                // type. Every CTB route-stop of route "1" therefore gets the first
                                // route "1" in the combined list, and direction is handled later
                                // by the Orig/Dest swap.
                                var route2 = combineRouteDatas.FirstOrDefault(r =>
                                    r.route == routeStop.route);
                                if (route2 != null)
                                {
                                    cloneRoute = new RouteData(route2);
                                }
                                break;

                            case company_id.KMB:
                            case company_id.LWB:
                            case company_id.SunFerry_:
                                // KMB, LWB and SunFerry need route, bound and service_type to all
                                // match. A route-stop with no such route is silently skipped.
                                var route3 = combineRouteDatas.FirstOrDefault(r =>
                                    r.route == routeStop.route && r.bound == routeStop.bound && r.service_type == routeStop.service_type);
                                if (route3 != null)
                                {
                                    cloneRoute = new RouteData(route3);
                                }
                                break;
                        }

                        // A row is produced only when both the route and the stop were found. For
                        // any company other than CTB, KMB, LWB or SunFerry, cloneRoute stays null, so
                        // no rows are produced from RouteStopDatas at all.
                        if (cloneRoute != null && cloneStop != null)
                        {
                            route = new RouteRouteStopStop()
                            {
                                Route = cloneRoute,
                                RouteStop = routeStop,
                                Stop = cloneStop
                            };

                            sourceList2.Add(route);
                        }
                    }
                }

                // Second pass: each joined triple becomes one Station. Triples were only added
                // above when all three parts were present.
                foreach (var rt in sourceList2)
                {
                    if (rt.Route != null && rt.RouteStop != null && rt.Stop != null)
                    {
                        // Num comes from the route-stop; the name, coordinates and Id come from
                        // the stop; Provider is Res.Get on the company; Orig and Dest start from
                        // the route's Culture fields.
                        var r = new Station()
                        {
                            Num = rt.RouteStop.route,

                            Address = rt.Stop.StopName,
                            Latitude = rt.Stop.Lat,
                            Longitude = rt.Stop.Lon,

                            Id = rt.Stop.StopId,

                            Provider = rtThisRunner.Res.Get(cid),

                            Orig = rt.Route.CultureOrig,
                            Dest = rt.Route.CultureDest
                        };

                        // Stays empty for any company not listed below, so those Stations get an
                        // empty Direction.
                        var dir = string.Empty;

                        switch (cid)
                        {
                            case company_id.CTB:
                                dir = rtThisRunner.Res.Get(rt.RouteStop.Dir);
                                // For CTB the displayed ends are swapped on Inbound and kept
                                // as-is on Outbound, as the route picker shows them. The comparison
                                // uses the localized resource strings, so both sides must come from
                                // the same Res and culture. Any other direction value keeps Orig
                                // and Dest from the initializer above, which match the Outbound case.
                                if (dir == rtThisRunner.Res.Get(TrafficDataLibs.BusLibs.direction.inbound))
                                {
                                    r.Dest = rt.Route.CultureOrig;
                                    r.Orig = rt.Route.CultureDest;
                                }
                                else if (dir == rtThisRunner.Res.Get(TrafficDataLibs.BusLibs.direction.outbound))
                                {
                                    r.Orig = rt.Route.CultureOrig;
                                    r.Dest = rt.Route.CultureDest;
                                }
                                break;
                            case company_id.KMB:
                            case company_id.LWB:
                            case company_id.SunFerry_:
                                // KMB, LWB and SunFerry take their direction text from Bound, while CTB
                                // and SevenBus use Dir. Orig and Dest are never swapped for these
                                // companies.
                                dir = rtThisRunner.Res.Get(rt.RouteStop.Bound);
                                break;

                            case company_id.SevenBus_:
                                dir = rtThisRunner.Res.Get(rt.RouteStop.Dir);
                                break;

                            default:
                                break;
                        }

                        // Direction holds what Res.Get returned, not the raw Dir or Bound value.
                        r.Direction = dir;
                        sourceList.Add(r);
                    }
                }

                // Sorting runs once, after every Station is built, and only on a non-empty list.
                if (!CollectionHelper.IsNullOrEmpty(sourceList))
                {
                    rtThisRunner.Sort(sourceList);
                }
            }

            return sourceList;
        }
        /// <summary>
        /// Feeds a loaded company source into the join above: RouteStops, Stops, RouteDatas1 and
        /// RouteDatas2, in that order.
        /// </summary>
        private List<Station> ToRouteRouteStopStop(company_id cid, IRtThisRunner rtThisRunner, SourceList sourceList)
        {
            return ToRouteRouteStopStop(cid, rtThisRunner, sourceList.RouteStops, sourceList.Stops, sourceList.RouteDatas1, sourceList.RouteDatas2);
        }

        /// <summary>
        /// Appends one SearchAllDataItem per usable result to items, without clearing it, and picks
        /// the fields by search type and result type. CTB, KMB, LWB and NLB keep Route and Stop
        /// results. MTR and LRT keep only Stop results. Gmb keeps Route and Stop results whose
        /// StationResult.Tag is the matching Gmb type. Null entries, null StationResult values and
        /// any other result type are dropped. The method returns as soon as IsSkip is seen, leaving
        /// the rows already added for the caller to clear.
        /// </summary>
        private void AddItem(SearchDataTypeFlags searchType, List<SearchAllResultStations> searchResultList, company_id cid, List<SearchAllDataItem> items)
        {
            switch (searchType)
            {
                case SearchDataTypeFlags.CTB:
                case SearchDataTypeFlags.KMB:
                case SearchDataTypeFlags.LWB:
                case SearchDataTypeFlags.NLB:
                    {
                        foreach (var r in searchResultList)
                        {
                            // Checked before each result, so Cleanup can stop a long result list
                            // midway.
                            if (IsSkip)
                            {
                                return;
                            }

                            if (r != null)
                            {
                                switch (r.TypeResult)
                                {
                                    case SearchResultType.Route:
                                        if (r.StationResult != null)
                                        {
                                            // Route rows take Company straight from the trimmed
                                            // Provider, while Stop rows below look it up through
                                            // Res.Get with a fallback. Every row keeps the whole
                                            // result in Tag.
                                            SearchAllDataItem s = new SearchAllDataItem()
                                            {
                                                TypeResult = StrUtils.Copy(To(r.TypeResult, RtThisRunner)),

                                                RouteType = StrUtils.Copy(To(r.RouteType, RtThisRunner)),
                                                Direction = StrUtils.Trim(r.StationResult.Direction),

                                                Route = StrUtils.Trim(r.StationResult.Num),
                                                Orig = StrUtils.Trim(r.StationResult.Orig),
                                                Dest = StrUtils.Trim(r.StationResult.Dest),

                                                Company = StrUtils.Trim(r.StationResult.Provider),
                                                Tag = r
                                            };

                                            // Bus rows get their search type from cid through
                                            // SetSearchDataType, while MTR, LRT and Gmb rows set
                                            // SearchDataType directly from searchType.
                                            s.SetSearchDataType(cid);

                                            items.Add(s);
                                        }
                                        break;

                                    case SearchResultType.Stop:
                                        {
                                            if (r.StationResult != null)
                                            {
                                                SearchAllDataItem s = new SearchAllDataItem()
                                                {
                                                    TypeResult = StrUtils.Copy(To(r.TypeResult, RtThisRunner)),

                                                    StopId = StrUtils.Trim(r.StationResult.Id),
                                                    StopName = StrUtils.Trim(r.StationResult.Address),

                                                    Direction = StrUtils.Trim(r.StationResult.Direction),

                                                    Route = StrUtils.Trim(r.StationResult.Num),

                                                    Orig = StrUtils.Trim(r.StationResult.Orig),
                                                    Dest = StrUtils.Trim(r.StationResult.Dest),

                                                    Tag = r
                                                };

                                                s.SetSearchDataType(cid);

                                                // Company comes from Res.Get on the Provider when
                                                // there is one. If Provider is blank, or its lookup
                                                // gives a blank string, Res.Get on cid fills it
                                                // instead.
                                                if (!string.IsNullOrWhiteSpace(r.StationResult.Provider))
                                                {
                                                    s.Company = RtThisRunner.Res.Get(r.StationResult.Provider);
                                                }

                                                if (string.IsNullOrWhiteSpace(s.Company))
                                                {
                                                    s.Company = RtThisRunner.Res.Get(cid);
                                                }

                                                items.Add(s);
                                            }
                                        }
                                        break;

                                    default:
                                        break;
                                }
                            }
                        }
                    }
                    break;

                // Only Stop results make MTR rows; Route results fall to the default case and are
                // dropped.
                case SearchDataTypeFlags.MTR:
                    {
                        foreach (var r in searchResultList)
                        {
                            if (IsSkip)
                            {
                                return;
                            }

                            if (r != null)
                            {
                                switch (r.TypeResult)
                                {
                                    case SearchResultType.Stop:
                                        {
                                            if (r.StationResult != null)
                                            {
                                                var s = new SearchAllDataItem()
                                                {
                                                    TypeResult = StrUtils.Copy(To(r.TypeResult, RtThisRunner)),

                                                    StopId = StrUtils.Trim(r.StationResult.Id),
                                                    StopName = StrUtils.Trim(r.StationResult.Address),

                                                    Direction = StrUtils.Trim(r.StationResult.Direction),

                                                    Route = StrUtils.Trim(r.StationResult.Num),

                                                    Orig = StrUtils.Trim(r.StationResult.Orig),
                                                    Dest = StrUtils.Trim(r.StationResult.Dest),

                                                    Tag = r,
                                                    SearchDataType = searchType
                                                };

                                                // The fallback below looks up the enum name of
                                                // SearchDataType rather than cid, for example "MTR"
                                                // for SearchDataTypeFlags.MTR.
                                                if (!string.IsNullOrWhiteSpace(r.StationResult.Provider))
                                                {
                                                    s.Company = RtThisRunner.Res.Get(r.StationResult.Provider);
                                                }

                                                if (string.IsNullOrWhiteSpace(s.Company))
                                                {
                                                    s.Company = RtThisRunner.Res.Get(s.SearchDataType.ToString());
                                                }
                                                items.Add(s);
                                            }
                                        }
                                        break;

                                    default:
                                        break;
                                }
                            }
                        }
                    }
                    break;

                // Uses the same field mapping and Company fallback as the MTR branch, with
                // SearchDataType set to LRT, so the fallback looks up "LRT".
                case SearchDataTypeFlags.LRT:
                    {
                        foreach (var r in searchResultList)
                        {
                            if (IsSkip)
                            {
                                return;
                            }

                            if (r != null)
                            {
                                switch (r.TypeResult)
                                {
                                    case SearchResultType.Stop:
                                        {
                                            if (r.StationResult != null)
                                            {
                                                var s = new SearchAllDataItem()
                                                {
                                                    TypeResult = StrUtils.Copy(To(r.TypeResult, RtThisRunner)),

                                                    StopId = StrUtils.Trim(r.StationResult.Id),
                                                    StopName = StrUtils.Trim(r.StationResult.Address),

                                                    Direction = StrUtils.Trim(r.StationResult.Direction),

                                                    Route = StrUtils.Trim(r.StationResult.Num),

                                                    Orig = StrUtils.Trim(r.StationResult.Orig),
                                                    Dest = StrUtils.Trim(r.StationResult.Dest),

                                                    Tag = r,
                                                    SearchDataType = searchType
                                                };

                                                if (!string.IsNullOrWhiteSpace(r.StationResult.Provider))
                                                {
                                                    s.Company = RtThisRunner.Res.Get(r.StationResult.Provider);
                                                }

                                                if (string.IsNullOrWhiteSpace(s.Company))
                                                {
                                                    s.Company = RtThisRunner.Res.Get(s.SearchDataType.ToString());
                                                }
                                                items.Add(s);
                                            }
                                        }
                                        break;

                                    default:
                                        break;
                                }
                            }
                        }
                    }
                    break;

                // Gmb rows read their route fields from the GmbSearchRoute or GmbSearchRouteStop
                // held in StationResult.Tag, not from the Station itself.
                case SearchDataTypeFlags.Gmb:
                    {
                        foreach (var r in searchResultList)
                        {
                            if (IsSkip)
                            {
                                return;
                            }

                            if (r != null)
                            {
                                switch (r.TypeResult)
                                {
                                    case SearchResultType.Route:
                                        if (r.StationResult != null)
                                        {
                                            // A Route result whose Tag is not a GmbSearchRoute is
                                            // skipped without a row.
                                            if (r.StationResult.Tag is GmbSearchRoute r2)
                                            {
                                                // Direction here holds the district text for
                                                // r2.Region from GmbHelper, not a travel direction.
                                                // Company is fixed to the Gmb resource string.
                                                SearchAllDataItem s = new SearchAllDataItem()
                                                {
                                                    TypeResult = StrUtils.Copy(To(r.TypeResult, RtThisRunner)),

                                                    RouteType = StrUtils.Copy(To(r.RouteType, RtThisRunner)),
                                                    Direction = StrUtils.Copy(GmbHelper.ToResourceDistrictTypeString(r2.Region, RtThisRunner.Res)),

                                                    Route = StrUtils.Trim(r2.StopNumber),
                                                    Orig = StrUtils.Trim(r2.Orig),
                                                    Dest = StrUtils.Trim(r2.Dest),

                                                    Company = RtThisRunner.Res.Get(ResMenuTraffices.Gmb),
                                                    Tag = r,
                                                    SearchDataType = searchType
                                                };

                                                items.Add(s);
                                            }
                                        }
                                        break;

                                    case SearchResultType.Stop:
                                        {
                                            if (r.StationResult != null)
                                            {
                                                if (r.StationResult.Tag is GmbSearchRouteStop r2)
                                                {
                                                    // These writes change the shared StationResult. The
                                                    // WGS84 coordinates from the GmbSearchRouteStop are
                                                    // then seen through the row's Tag and by anything
                                                    // else holding that result.
                                                    r.StationResult.Latitude = r2.Wgs84Latitude;
                                                    r.StationResult.Longitude = r2.Wgs84Longitude;

                                                    // Stop id, name, region and StopNumber come from the
                                                    // GmbSearchRouteStop, while Orig and Dest still come
                                                    // from the Station.
                                                    SearchAllDataItem s = new SearchAllDataItem()
                                                    {
                                                        TypeResult = StrUtils.Copy(To(r.TypeResult, RtThisRunner)),

                                                        StopId = StrUtils.Trim(r2.StopId.ToString()),
                                                        StopName = StrUtils.Trim(r2.Name),

                                                        Direction = StrUtils.Copy(GmbHelper.ToResourceDistrictTypeString(r2.Region, RtThisRunner.Res)),

                                                        Route = StrUtils.Trim(r2.StopNumber),

                                                        Orig = StrUtils.Trim(r.StationResult.Orig),
                                                        Dest = StrUtils.Trim(r.StationResult.Dest),

                                                        Tag = r,
                                                        SearchDataType = searchType
                                                    };

                                                    // Company is not set in the initializer above, so
                                                    // whenever it is blank it is filled from Res.Get on
                                                    // the enum name of SearchDataType, for example
                                                    // "Gmb".
                                                    if (string.IsNullOrWhiteSpace(s.Company))
                                                    {
                                                        s.Company = RtThisRunner.Res.Get(s.SearchDataType.ToString());
                                                    }

                                                    items.Add(s);
                                                }
                                            }
                                        }
                                        break;

                                    default:
                                        break;
                                }
                            }
                        }
                    }
                    break;

                // Any other search type adds no rows.
                default:

                    break;
            }
        }
        /// <summary>
        /// Stops the running search and every later one on this instance. Nothing in this class
        /// sets IsSkip back to false, so afterwards each search method breaks before its first type
        /// and ends with items cleared, unless outside code resets the field.
        /// </summary>
        public void Cleanup()
        {
            IsSkip = true;
        }

        /// <summary>
        /// Loads CTB, KMB or LWB data into the shared SearchSource and returns the joined Stations
        /// for that company. The full Read runs only while the company's source is empty, so the
        /// first search loads it and later searches reuse it, while ReadRouteList runs on every
        /// call. Returns null when the Read task is null or reports false, or when the join is
        /// empty. Any other search type passes through both switches untouched and also gets null.
        /// </summary>
        private async Task<List<Station>> ReadGetBusSources(SearchDataTypeFlags searchType, SearchSource searchSrc, company_id cid)
        {
            switch (searchType)
            {
                case SearchDataTypeFlags.CTB:
                    if (searchSrc.SourceCTB.IsEmpty())
                    {
                        // IsSkip is passed by value, so the read sees only the value the flag has
                        // at this moment.
                        var tRead = searchSrc.SourceCTB.Read(searchType, cid, IsSkip, Reader, UseOfflineFileData, ConfigAwait);
                        if (tRead == null)
                        {
                            return null;
                        }

                        // Task.WhenAny on a single task waits for it to finish without rethrowing
                        // its exception. Reading tRead.Result below then throws an
                        // AggregateException if the read faulted.
                        await Task.WhenAny(tRead).ConfigureAwait(ConfigAwait);

                        if (tRead == null)
                        {
                            return null;
                        }

                        // A false result means the read found no data; null is returned before any
                        // route list is read.
                        if (!tRead.Result)
                        {
                            return null;
                        }
                    }

                    // Runs after a successful read and also when the data was already loaded; its
                    // outcome is not checked.
                    await searchSrc.SourceCTB.ReadRouteList(Reader, cid, ConfigAwait);
                    break;

                case SearchDataTypeFlags.KMB:
                    if (searchSrc.SourceKMB.IsEmpty())
                    {
                        var tRead = searchSrc.SourceKMB.Read(searchType, cid, IsSkip, Reader, UseOfflineFileData, ConfigAwait);
                        if (tRead == null)
                        {
                            return null;
                        }

                        await Task.WhenAny(tRead).ConfigureAwait(ConfigAwait);

                        if (tRead == null)
                        {
                            return null;
                        }

                        if (!tRead.Result)
                        {
                            return null;
                        }
                    }

                    // Same steps as CTB, applied to SourceKMB.
                    await searchSrc.SourceKMB.ReadRouteList(Reader, cid, ConfigAwait);

                    break;

                case SearchDataTypeFlags.LWB:
                    if (searchSrc.SourceLWB.IsEmpty())
                    {
                        var tRead = searchSrc.SourceLWB.Read(searchType, cid, IsSkip, Reader, UseOfflineFileData, ConfigAwait);
                        if (tRead == null)
                        {
                            return null;
                        }

                        await Task.WhenAny(tRead).ConfigureAwait(ConfigAwait);

                        if (tRead == null)
                        {
                            return null;
                        }

                        if (!tRead.Result)
                        {
                            return null;
                        }
                    }

                    // Same steps as CTB, applied to SourceLWB.
                    await searchSrc.SourceLWB.ReadRouteList(Reader, cid, ConfigAwait);
                    break;
            }

            // Stays null for any search type other than CTB, KMB or LWB, and that null is
            // returned.
            List<Station> sourceList = null;

            switch (searchType)
            {
                case SearchDataTypeFlags.CTB:
                    // The join sees whatever SourceCTB holds after the reads above, including data
                    // loaded by an earlier search.
                    sourceList = ToRouteRouteStopStop(cid, RtThisRunner, searchSrc.SourceCTB);
                    if (CollectionHelper.IsNullOrEmpty(sourceList))
                    {
                        return null;
                    }
                    break;

                case SearchDataTypeFlags.KMB:
                    sourceList = ToRouteRouteStopStop(cid, RtThisRunner, searchSrc.SourceKMB);
                    if (CollectionHelper.IsNullOrEmpty(sourceList))
                    {
                        return null;
                    }
                    break;

                case SearchDataTypeFlags.LWB:
                    sourceList = ToRouteRouteStopStop(cid, RtThisRunner, searchSrc.SourceLWB);
                    if (CollectionHelper.IsNullOrEmpty(sourceList))
                    {
                        return null;
                    }
                    break;
            }

            return sourceList;
        }

        /// <summary>
        /// Text search into the caller's items. For each enabled type in the fixed order, it loads
        /// that type's Stations, matches them against searchBarText through GetSearchResults and
        /// appends rows through AddItem. Rows therefore come out grouped as MTR, LRT, CTB, KMB,
        /// LWB, NLB, Gmb. A type whose flag is false, whose data fails to load or which yields no
        /// matches is skipped with continue and adds nothing. searchSrc keeps loaded data between
        /// calls. If IsSkip is set by the end, items is left empty.
        /// </summary>
        public async Task SearchVer11(ILrt lrt, bool isUseContinue, List<SearchAllDataItem> items, bool bMTR, bool bLRT, bool bKMB, bool bLWB, bool bCTB, bool bNLB, bool bGmb, string searchBarText, SearchSource searchSrc, string fn)
        {
            SearchDataTypeFlags[] arrsSearchType = new SearchDataTypeFlags[]
            {
                SearchDataTypeFlags.MTR,
                SearchDataTypeFlags.LRT,
                SearchDataTypeFlags.CTB,
                SearchDataTypeFlags.KMB,
                SearchDataTypeFlags.LWB,
                SearchDataTypeFlags.NLB,
                SearchDataTypeFlags.Gmb
            };

            // items is the caller's list and is filled in place, starting empty.
            items.Clear();

            int i = 0;

            for (int loopA = 0; loopA < arrsSearchType.Length; loopA++)
            {
                // Checked before each type, so a Cleanup during one type's awaits stops the loop
                // before the next type.
                if (IsSkip)
                {
                    break;
                }

                var searchResultList = new List<SearchAllResultStations>();

                // cid is worked out for every type, including those skipped just below, and is
                // used by ReadGetBusSources and AddItem.
                var cid = SearchDataTypeToBusCompanyId(arrsSearchType[loopA]);

                // Pairs each type with its flag. For example, with bMTR false and bKMB true, MTR
                // is skipped and KMB runs. Any type not listed is skipped.
                switch (arrsSearchType[loopA])
                {
                    case SearchDataTypeFlags.CTB:
                        if (!bCTB)
                        {
                            continue;
                        }
                        break;

                    case SearchDataTypeFlags.KMB:
                        if (!bKMB)
                        {
                            continue;
                        }
                        break;

                    case SearchDataTypeFlags.LWB:
                        if (!bLWB)
                        {
                            continue;
                        }
                        break;

                    case SearchDataTypeFlags.NLB:
                        if (!bNLB)
                        {
                            continue;
                        }
                        break;

                    case SearchDataTypeFlags.MTR:
                        if (!bMTR)
                        {
                            continue;
                        }
                        break;

                    case SearchDataTypeFlags.LRT:
                        if (!bLRT)
                        {
                            continue;
                        }
                        break;

                    case SearchDataTypeFlags.Gmb:
                        if (!bGmb)
                        {
                            continue;
                        }
                        break;

                    default:
                        continue;
                }

                List<Station> sourceList = null,
                    sourceList2 = null;

                // The three bus companies share one loader. A failed load or an empty join skips
                // the type before any matching.
                if (arrsSearchType[loopA] == SearchDataTypeFlags.CTB || arrsSearchType[loopA] == SearchDataTypeFlags.KMB || arrsSearchType[loopA] == SearchDataTypeFlags.LWB)
                {
                    sourceList2 = await ReadGetBusSources(arrsSearchType[loopA], searchSrc, cid);
                    if (CollectionHelper.IsNullOrEmpty(sourceList2))
                    {
                        continue;
                    }
                }

                switch (arrsSearchType[loopA])
                {
                    case SearchDataTypeFlags.CTB:
                    case SearchDataTypeFlags.KMB:
                    case SearchDataTypeFlags.LWB:
                        // The culture comes from the static RTRunner.Ins rather than from
                        // RtThisRunner. Prefers.IsAdvanceSearch, IsSearchUpperCase and
                        // isUseContinue go along with the search text.
                        searchResultList = GetSearchResults(arrsSearchType[loopA], IsSkip, searchBarText, sourceList2, STraffic.STrafficLibs.RTRunner.Ins.UICulture, Prefers.IsAdvanceSearch, IsSearchUpperCase, isUseContinue);
                        if (CollectionHelper.IsNullOrEmpty(searchResultList))
                        {
                            continue;
                        }
                        break;

                    case SearchDataTypeFlags.NLB:
                        {
                            // NLB data is requested through SourceNLB on each search with both NLB
                            // file names. A null task, a task that IsOK rejects, or an empty
                            // result skips NLB.
                            var listStationNLB = searchSrc.SourceNLB.Read(RtThisRunner, IsSkip, NLB_AllRouteList_FileName, NLB_AllStopList_FileName, Reader, UseOfflineFileData, ConfigAwait);
                            if (listStationNLB == null)
                            {
                                continue;
                            }

                            // WhenAny waits without rethrowing, and IsOK then decides whether the
                            // result may be used.
                            await Task.WhenAny(listStationNLB).ConfigureAwait(ConfigAwait);

                            if (!listStationNLB.IsOK())
                            {
                                continue;
                            }
                            else if (CollectionHelper.IsNullOrEmpty(listStationNLB.Result))
                            {
                                continue;
                            }

                            searchResultList = GetSearchResults(arrsSearchType[loopA], IsSkip, searchBarText, listStationNLB.Result, STraffic.STrafficLibs.RTRunner.Ins.UICulture, Prefers.IsAdvanceSearch, IsSearchUpperCase, isUseContinue);

                            if (CollectionHelper.IsNullOrEmpty(searchResultList))
                            {
                                continue;
                            }
                        }
                        break;

                    case SearchDataTypeFlags.MTR:
                        {
                            // MTR lines are read once into searchSrc, and coordinates are read
                            // only if lines were found. A line read that finds nothing leaves both
                            // empty, so the next search tries again.
                            if (searchSrc.SourceMTR.IsEmptyAllLines())
                            {
                                searchSrc.SourceMTR.ReadAllLines(RtThisRunner.Res);
                                if (!searchSrc.SourceMTR.IsEmptyAllLines())
                                {
                                    await searchSrc.SourceMTR.ReadLatLons(RtThisRunner, MtrLrt_FileNameSpace, Mtr_Filename);
                                }
                            }

                            // A new MtrHelper is made for each search and given the cached lines
                            // and coordinates.
                            var mtrHpr = new MtrHelper();
                            var tMtr = mtrHpr.Search(IsSkip, IsLogMtr, RtThisRunner.Res, searchSrc.SourceMTR.AllLines, searchSrc.SourceMTR.LatLons, ConfigAwait);
                            if (tMtr == null)
                            {
                                continue;
                            }

                            await Task.WhenAny(tMtr).ConfigureAwait(ConfigAwait);

                            // A null or empty MTR station list skips MTR, as does an empty match
                            // list below.
                            if (tMtr == null || CollectionHelper.IsNullOrEmpty(tMtr.Result))
                            {
                                continue;
                            }

                            var listStation1 = tMtr.Result;
                            sourceList = listStation1;

                            // The whole MTR station list is matched first; duplicates by address
                            // are removed only after matching.
                            searchResultList = GetSearchResults(arrsSearchType[loopA], IsSkip, searchBarText, sourceList, STraffic.STrafficLibs.RTRunner.Ins.UICulture, Prefers.IsAdvanceSearch, IsSearchUpperCase, isUseContinue);
                            if (CollectionHelper.IsNullOrEmpty(searchResultList))
                            {
                                continue;
                            }

                            await Task.WhenAny(RtThisRunner.UIAsync(() =>
                            {
                                // Stations are grouped by address and only the first of each group
                                // is kept, so a station served by several lines appears once. The
                                // grouping key wraps the address in Tuple<string> rather than using
                                // the raw string. This runs through RtThisRunner.UIAsync, and
                                // searchResultList is reassigned inside the callback, so AddItem
                                // below only sees the grouped list once that task has completed.
                                searchResultList = searchResultList.GroupBy(x => new Tuple<string>(x.StationResult.Address), y => y).Select(x => x.First()).ToList();
                            })).ConfigureAwait(ConfigAwait);
                        }
                        break;

                    case SearchDataTypeFlags.LRT:
                        {
                            var lrtHpr = new LrtHelper();
                            // The LRT search takes the caller's lrt together with the shared
                            // namespace and the LRT file name.
                            var tLrt = lrtHpr.Search(IsSkip, lrt, RtThisRunner, MtrLrt_FileNameSpace, Lrt_Filename, ConfigAwait);
                            if (tLrt == null)
                            {
                                continue;
                            }

                            // Awaited without ConfigureAwait, so this continuation resumes on the
                            // captured context whatever ConfigAwait says.
                            await Task.WhenAny(tLrt);

                            if (tLrt == null || CollectionHelper.IsNullOrEmpty(tLrt.Result))
                            {
                                continue;
                            }

                            var listStation1 = tLrt.Result;
                            sourceList = listStation1;

                            searchResultList = GetSearchResults(arrsSearchType[loopA], IsSkip, searchBarText, sourceList, STraffic.STrafficLibs.RTRunner.Ins.UICulture, Prefers.IsAdvanceSearch, IsSearchUpperCase, isUseContinue);
                            if (CollectionHelper.IsNullOrEmpty(searchResultList))
                            {
                                continue;
                            }
                        }
                        break;

                    case SearchDataTypeFlags.Gmb:
                        {
                            // The third argument is false here and true in both nearby searches.
                            var tGmb = GmbHpr.Search(IsSkip, RtThisRunner, false, ConfigAwait);
                            if (tGmb == null)
                            {
                                continue;
                            }

                            await Task.WhenAny(tGmb).ConfigureAwait(ConfigAwait);

                            if (tGmb == null || CollectionHelper.IsNullOrEmpty(tGmb.Result))
                            {
                                continue;
                            }

                            var listStation1 = tGmb.Result;
                            sourceList = listStation1;

                            // An empty match list skips Gmb, so no Gmb rows are added.
                            searchResultList = GetSearchResults(arrsSearchType[loopA], IsSkip, searchBarText, sourceList, STraffic.STrafficLibs.RTRunner.Ins.UICulture, Prefers.IsAdvanceSearch, IsSearchUpperCase, isUseContinue);
                            if (CollectionHelper.IsNullOrEmpty(searchResultList))
                            {
                                continue;
                            }
                        }
                        break;
                }

                // Reached only when the type produced a non-empty result list. The rows are
                // appended after those of earlier types.
                AddItem(arrsSearchType[loopA], searchResultList, cid, items);

                i += 1;
            }

            // Rows added before Cleanup are removed, so a stopped search leaves items empty rather
            // than partial.
            if (IsSkip)
            {
                items.Clear();
            }
        }
        /// <summary>
        /// Nearby search into the caller's items. It has no enable flags and tries all seven types,
        /// passing latLon and maxDistance to GetSearchResultNearbys. Bus data is loaded inline with
        /// the same steps as ReadGetBusSources. A failed load or an empty join skips that type with
        /// continue. As in the text search, items is cleared first and emptied again if IsSkip is
        /// set by the end.
        /// </summary>
        public async Task SearchNearbyLatLon(ILrt lrt, List<SearchAllDataItem> items, SearchSource searchSrc, LatLon latLon, double maxDistance)
        {
            SearchDataTypeFlags[] arrsSearchType = new SearchDataTypeFlags[]
            {
                SearchDataTypeFlags.MTR,
                SearchDataTypeFlags.LRT,
                SearchDataTypeFlags.CTB,
                SearchDataTypeFlags.KMB,
                SearchDataTypeFlags.LWB,
                SearchDataTypeFlags.NLB,
                SearchDataTypeFlags.Gmb
            };

            items.Clear();

            for (int loopA = 0; loopA < arrsSearchType.Length; loopA++)
            {
                if (IsSkip)
                {
                    break;
                }

                var searchResultList = new List<SearchAllResultStations>();
                var searchType = arrsSearchType[loopA];
                var cid = SearchDataTypeToBusCompanyId(searchType);

                List<Station> sourceList = null,
                    sourceList2 = null;

                // Shared by the three bus branches; stays null for the other types.
                Task<bool> tRead = null;

                switch (searchType)
                {
                    case SearchDataTypeFlags.CTB:
                        if (searchSrc.SourceCTB.IsEmpty())
                        {
                            tRead = searchSrc.SourceCTB.Read(searchType, cid, IsSkip, Reader, UseOfflineFileData, ConfigAwait);
                            if (tRead == null)
                            {
                                continue;
                            }

                            await Task.WhenAny(tRead).ConfigureAwait(ConfigAwait);

                            // A faulted read throws from tRead.Result here, since WhenAny itself
                            // does not rethrow.
                            if (tRead == null || !tRead.Result)
                            {
                                continue;
                            }
                        }

                        // Runs even when the source was already loaded, as in ReadGetBusSources.
                        await searchSrc.SourceCTB.ReadRouteList(Reader, cid, ConfigAwait);
                        break;

                    case SearchDataTypeFlags.KMB:
                        if (searchSrc.SourceKMB.IsEmpty())
                        {
                            tRead = searchSrc.SourceKMB.Read(searchType, cid, IsSkip, Reader, UseOfflineFileData, ConfigAwait);
                            if (tRead == null)
                            {
                                continue;
                            }

                            await Task.WhenAny(tRead).ConfigureAwait(ConfigAwait);

                            if (tRead == null || !tRead.Result)
                            {
                                continue;
                            }
                        }

                        await searchSrc.SourceKMB.ReadRouteList(Reader, cid, ConfigAwait);
                        break;

                    case SearchDataTypeFlags.LWB:
                        if (searchSrc.SourceLWB.IsEmpty())
                        {
                            tRead = searchSrc.SourceLWB.Read(searchType, cid, IsSkip, Reader, UseOfflineFileData, ConfigAwait);
                            if (tRead == null)
                            {
                                continue;
                            }

                            await Task.WhenAny(tRead).ConfigureAwait(ConfigAwait);

                            if (tRead == null || !tRead.Result)
                            {
                                continue;
                            }
                        }

                        await searchSrc.SourceLWB.ReadRouteList(Reader, cid, ConfigAwait);
                        break;
                }

                // Only CTB, KMB and LWB build Stations here. For other types sourceList2 stays
                // null and is not used.
                switch (searchType)
                {
                    case SearchDataTypeFlags.CTB:
                        sourceList2 = ToRouteRouteStopStop(cid, RtThisRunner, searchSrc.SourceCTB);
                        if (CollectionHelper.IsNullOrEmpty(sourceList2))
                        {
                            continue;
                        }
                        break;

                    case SearchDataTypeFlags.KMB:
                        sourceList2 = ToRouteRouteStopStop(cid, RtThisRunner, searchSrc.SourceKMB);
                        if (CollectionHelper.IsNullOrEmpty(sourceList2))
                        {
                            continue;
                        }
                        break;

                    case SearchDataTypeFlags.LWB:
                        sourceList2 = ToRouteRouteStopStop(cid, RtThisRunner, searchSrc.SourceLWB);
                        if (CollectionHelper.IsNullOrEmpty(sourceList2))
                        {
                            continue;
                        }
                        break;
                }

                switch (searchType)
                {
                    case SearchDataTypeFlags.CTB:
                    case SearchDataTypeFlags.KMB:
                    case SearchDataTypeFlags.LWB:
                        // The bus Stations built above are the only input to the distance match
                        // for these three types.
                        searchResultList = GetSearchResultNearbys(searchType, IsSkip, sourceList2, latLon, maxDistance);
                        if (CollectionHelper.IsNullOrEmpty(searchResultList))
                        {
                            continue;
                        }
                        break;

                    case SearchDataTypeFlags.NLB:
                        {
                            var listStationNLB = searchSrc.SourceNLB.Read(RtThisRunner, IsSkip, NLB_AllRouteList_FileName, NLB_AllStopList_FileName, Reader, UseOfflineFileData, ConfigAwait);
                            if (listStationNLB == null)
                            {
                                continue;
                            }

                            await Task.WhenAny(listStationNLB).ConfigureAwait(ConfigAwait);

                            if (!listStationNLB.IsOK())
                            {
                                continue;
                            }
                            else if (CollectionHelper.IsNullOrEmpty(listStationNLB.Result))
                            {
                                continue;
                            }

                            // NLB Stations come straight from SourceNLB.Read, with no join step.
                            searchResultList = GetSearchResultNearbys(searchType, IsSkip, listStationNLB.Result, latLon, maxDistance);
                            if (CollectionHelper.IsNullOrEmpty(searchResultList))
                            {
                                continue;
                            }
                        }
                        break;

                    case SearchDataTypeFlags.MTR:
                        {
                            if (searchSrc.SourceMTR.IsEmptyAllLines())
                            {
                                searchSrc.SourceMTR.ReadAllLines(RtThisRunner.Res);
                                if (!searchSrc.SourceMTR.IsEmptyAllLines())
                                {
                                    await searchSrc.SourceMTR.ReadLatLons(RtThisRunner, MtrLrt_FileNameSpace, Mtr_Filename);
                                }
                            }

                            var mtrHpr = new MtrHelper();
                            var tMtr = mtrHpr.Search(IsSkip, IsLogMtr, RtThisRunner.Res, searchSrc.SourceMTR.AllLines, searchSrc.SourceMTR.LatLons, ConfigAwait);
                            if (tMtr == null)
                            {
                                continue;
                            }

                            await Task.WhenAny(tMtr).ConfigureAwait(ConfigAwait);

                            if (tMtr == null || CollectionHelper.IsNullOrEmpty(tMtr.Result))
                            {
                                continue;
                            }

                            var listStation1 = tMtr.Result;
                            sourceList = listStation1;

                            // Distance matching runs on the full MTR list before duplicates by
                            // address are removed.
                            searchResultList = GetSearchResultNearbys(searchType, IsSkip, sourceList, latLon, maxDistance);
                            if (CollectionHelper.IsNullOrEmpty(searchResultList))
                            {
                                continue;
                            }

                            // Same address dedup as the text search, but run on the thread pool
                            // through Task.Run instead of RtThisRunner.UIAsync. The await makes
                            // AddItem see the grouped list.
                            await Task.WhenAny(Task.Run(() =>
                            {
                                searchResultList = searchResultList.GroupBy(x => new Tuple<string>(x.StationResult.Address), y => y).Select(x => x.First()).ToList();
                            })).ConfigureAwait(ConfigAwait);
                        }
                        break;

                    case SearchDataTypeFlags.LRT:
                        {
                            var lrtHpr = new LrtHelper();
                            var tLrt = lrtHpr.Search(IsSkip, lrt, RtThisRunner, MtrLrt_FileNameSpace, Lrt_Filename, ConfigAwait);
                            if (tLrt == null)
                            {
                                continue;
                            }

                            // Awaited without ConfigureAwait, so this continuation resumes on the
                            // captured context.
                            await Task.WhenAny(tLrt);

                            if (tLrt == null || CollectionHelper.IsNullOrEmpty(tLrt.Result))
                            {
                                continue;
                            }

                            var listStation1 = tLrt.Result;
                            sourceList = listStation1;

                            searchResultList = GetSearchResultNearbys(searchType, IsSkip, sourceList, latLon, maxDistance);
                            if (CollectionHelper.IsNullOrEmpty(searchResultList))
                            {
                                continue;
                            }
                        }
                        break;

                    case SearchDataTypeFlags.Gmb:
                        {
                            // The third argument is true here, against false in the text search.
                            var tGmb = GmbHpr.Search(IsSkip, RtThisRunner, true, ConfigAwait);
                            if (tGmb == null)
                            {
                                continue;
                            }

                            await Task.WhenAny(tGmb).ConfigureAwait(ConfigAwait);

                            if (tGmb == null || CollectionHelper.IsNullOrEmpty(tGmb.Result))
                            {
                                continue;
                            }

                            var listStation1 = tGmb.Result;
                            sourceList = listStation1;

                            searchResultList = GetSearchResultNearbys(searchType, IsSkip, sourceList, latLon, maxDistance);
                            if (CollectionHelper.IsNullOrEmpty(searchResultList))
                            {
                                continue;
                            }
                        }
                        break;
                }

                // Appends this type's rows after those of earlier types in the fixed order.
                AddItem(searchType, searchResultList, cid, items);
            }

            // A stopped nearby search leaves items empty rather than partial.
            if (IsSkip)
            {
                items.Clear();
            }
        }

        /// <summary>
        /// Same nearby search as SearchNearbyLatLon, but it builds and returns its own list and
        /// loads bus data through ReadGetBusSources. The returned list is empty when IsSkip was set
        /// before or during the call. Otherwise it holds rows grouped in the fixed type order.
        /// </summary>
        public async Task<List<SearchAllDataItem>> SearchNearbyLatLonToList(ILrt lrt, SearchSource searchSrc, LatLon latLon, double maxDistance)
        {
            List<SearchAllDataItem> items = new List<SearchAllDataItem>();

            SearchDataTypeFlags[] arrsSearchType = new SearchDataTypeFlags[]
            {
                SearchDataTypeFlags.MTR,
                SearchDataTypeFlags.LRT,
                SearchDataTypeFlags.CTB,
                SearchDataTypeFlags.KMB,
                SearchDataTypeFlags.LWB,
                SearchDataTypeFlags.NLB,
                SearchDataTypeFlags.Gmb
            };

            items.Clear();

            for (int loopA = 0; loopA < arrsSearchType.Length; loopA++)
            {
                if (IsSkip)
                {
                    break;
                }

                var searchResultList = new List<SearchAllResultStations>();
                var searchType = arrsSearchType[loopA];
                var cid = SearchDataTypeToBusCompanyId(searchType);

                List<Station> sourceList1 = null,
                    sourceList2 = null;

                if (searchType == SearchDataTypeFlags.CTB || searchType == SearchDataTypeFlags.KMB || searchType == SearchDataTypeFlags.LWB)
                {
                    // A null from ReadGetBusSources, whether from a failed load or an empty join,
                    // skips the type.
                    sourceList2 = await ReadGetBusSources(searchType, searchSrc, cid);
                    if (CollectionHelper.IsNullOrEmpty(sourceList2))
                    {
                        continue;
                    }
                }

                switch (searchType)
                {
                    case SearchDataTypeFlags.CTB:
                    case SearchDataTypeFlags.KMB:
                    case SearchDataTypeFlags.LWB:
                        searchResultList = GetSearchResultNearbys(searchType, IsSkip, sourceList2, latLon, maxDistance);
                        if (CollectionHelper.IsNullOrEmpty(searchResultList))
                        {
                            continue;
                        }
                        break;

                    case SearchDataTypeFlags.NLB:
                        {
                            var listStationNLB = searchSrc.SourceNLB.Read(RtThisRunner, IsSkip, NLB_AllRouteList_FileName, NLB_AllStopList_FileName, Reader, UseOfflineFileData, ConfigAwait);
                            if (listStationNLB == null)
                            {
                                continue;
                            }

                            await Task.WhenAny(listStationNLB).ConfigureAwait(ConfigAwait);

                            if (!listStationNLB.IsOK())
                            {
                                continue;
                            }
                            else if (CollectionHelper.IsNullOrEmpty(listStationNLB.Result))
                            {
                                continue;
                            }

                            // NLB goes straight from its reader to distance matching, with no
                            // join.
                            searchResultList = GetSearchResultNearbys(searchType, IsSkip, listStationNLB.Result, latLon, maxDistance);
                            if (CollectionHelper.IsNullOrEmpty(searchResultList))
                            {
                                continue;
                            }
                        }
                        break;

                    case SearchDataTypeFlags.MTR:
                        {
                            if (searchSrc.SourceMTR.IsEmptyAllLines())
                            {
                                searchSrc.SourceMTR.ReadAllLines(RtThisRunner.Res);
                                if (!searchSrc.SourceMTR.IsEmptyAllLines())
                                {
                                    await searchSrc.SourceMTR.ReadLatLons(RtThisRunner, MtrLrt_FileNameSpace, Mtr_Filename);
                                }
                            }

                            var mtrHpr = new MtrHelper();
                            // The MTR lines and coordinates cached in searchSrc by any earlier
                            // search are reused here.
                            var tMtr = mtrHpr.Search(IsSkip, IsLogMtr, RtThisRunner.Res, searchSrc.SourceMTR.AllLines, searchSrc.SourceMTR.LatLons, ConfigAwait);
                            if (tMtr == null)
                            {
                                continue;
                            }

                            await Task.WhenAny(tMtr).ConfigureAwait(ConfigAwait);

                            if (tMtr == null || CollectionHelper.IsNullOrEmpty(tMtr.Result))
                            {
                                continue;
                            }

                            var listStation1 = tMtr.Result;
                            sourceList1 = listStation1;

                            searchResultList = GetSearchResultNearbys(searchType, IsSkip, sourceList1, latLon, maxDistance);
                            if (CollectionHelper.IsNullOrEmpty(searchResultList))
                            {
                                continue;
                            }

                            // Runs the address dedup on the thread pool and waits for it to finish
                            // before AddItem reads searchResultList.
                            await Task.WhenAny(Task.Run(() =>
                            {
                                searchResultList = searchResultList.GroupBy(x => new Tuple<string>(x.StationResult.Address), y => y).Select(x => x.First()).ToList();
                            })).ConfigureAwait(ConfigAwait);
                        }
                        break;

                    case SearchDataTypeFlags.LRT:
                        {
                            var lrtHpr = new LrtHelper();
                            var tLrt = lrtHpr.Search(IsSkip, lrt, RtThisRunner, MtrLrt_FileNameSpace, Lrt_Filename, ConfigAwait);
                            if (tLrt == null)
                            {
                                continue;
                            }

                            // Awaited without ConfigureAwait, so this continuation resumes on the
                            // captured context.
                            await Task.WhenAny(tLrt);

                            if (tLrt == null || CollectionHelper.IsNullOrEmpty(tLrt.Result))
                            {
                                continue;
                            }

                            var listStation1 = tLrt.Result;
                            sourceList1 = listStation1;

                            searchResultList = GetSearchResultNearbys(searchType, IsSkip, sourceList1, latLon, maxDistance);
                            if (CollectionHelper.IsNullOrEmpty(searchResultList))
                            {
                                continue;
                            }
                        }
                        break;

                    case SearchDataTypeFlags.Gmb:
                        {
                            var tGmb = GmbHpr.Search(IsSkip, RtThisRunner, true, ConfigAwait);
                            if (tGmb == null)
                            {
                                continue;
                            }

                            await Task.WhenAny(tGmb).ConfigureAwait(ConfigAwait);

                            if (tGmb == null || CollectionHelper.IsNullOrEmpty(tGmb.Result))
                            {
                                continue;
                            }

                            var listStation1 = tGmb.Result;
                            sourceList1 = listStation1;

                            // Gmb Stations from the search with true are matched by distance like
                            // the other types.
                            searchResultList = GetSearchResultNearbys(searchType, IsSkip, sourceList1, latLon, maxDistance);
                            if (CollectionHelper.IsNullOrEmpty(searchResultList))
                            {
                                continue;
                            }
                        }
                        break;
                }

                AddItem(searchType, searchResultList, cid, items);
            }

            // If Cleanup ran, the partial list is emptied before it is returned.
            if (IsSkip)
            {
                items.Clear();
            }

            // A new list on each call, so two calls never share rows.
            return items;
        }
    }
}
