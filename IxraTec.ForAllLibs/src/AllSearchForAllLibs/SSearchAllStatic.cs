/*
 * Static helpers that turn in-memory station lists into SearchAllResultStations hits. A hit comes
 * either from matching a query string against route numbers, origins, destinations, addresses or
 * tag names, or from a station lying within a radius of a point. GetSearchResults checks the
 * input, picks upper- or lower-case matching and hands off to AdvanceSearchUseFor. That method
 * dispatches on the transport type and feeds each candidate field through the AddUpper/AddLower
 * Route and Stop helpers, which all append to one shared result list. The nearby path runs
 * GetSearchResultNearbys into AdvanceSearchNearby, which filters stations with the
 * spherical-law-of-cosines CalcDistance in kilometres. Other members map search types to bus
 * companies, turn result types into localized labels and back, and load a bus company's route,
 * route-stop and stop data, caching route lists in BusRecorder.
 */
using GuiView.Libs;
using GuiView.Libs.Models;
using HKTrafficFaceLibs.FaceLibs;
using HKTrafficFaceLibs.FaceLibs.BusLibs;
using HKTrafficFaceLibs.FaceLibs.Faces;
using HKTrafficFaceLibs.FaceLibs.MtrLibs.MTR;
using EvroLio.Utils;
using SRuntime.Runtimes;
using STraffic;
using STraffic.STrafficLibs;
using STraffic.STrafficLibs.BusLibs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TrafficDataLibs.BusLibs;
using TrafficLibs.BusLibs;
using IxraTec.ForAllLibs.AllSearchForAllLibs.Classes;
using IxraTec.ForAllLibs.GmbForAllLibs;
using IxraTec.ForAllLibs.MtrForAllLibs;
using IxraTec.ForAllLibs.RunTimes;

namespace IxraTec.ForAllLibs.AllSearchForAllLibs
{
    /// <summary>
    /// Holds no fields; each member works only on its arguments, the BusRecorder cache or shared
    /// helpers. The protected members are visible only to this class and types derived from it.
    /// </summary>
    public class SSearchAllStatic
    {
        /// <summary>
        /// 轉換 搜尋類型 至 巴士公司
        /// </summary>
        protected static company_id SearchDataTypeToBusCompanyId(SearchDataTypeFlags type)
        {
            // Only the five bus operators and the combined all-bus source have a company; MTR,
            // LRT, Gmb and any other flag fall through to company_id.NULL.
            switch (type)
            {
                case SearchDataTypeFlags.KMB:
                    return company_id.KMB;
                case SearchDataTypeFlags.NWFB:
                    return company_id.NWFB;
                case SearchDataTypeFlags.CTB:
                    return company_id.CTB;
                case SearchDataTypeFlags.LWB:
                    return company_id.LWB;
                case SearchDataTypeFlags.NLB:
                    return company_id.NLB;
                // The combined all-bus source maps to its own company id rather than to one of the
                // single operators above.
                case SearchDataTypeFlags.AllBus_OthersGravity:
                    return company_id.OTHERS_GRAVITAS_DATA_ALL_BUSES;
                default:
                    break;
            }
            return company_id.NULL;
        }

        #region GetSearchResults
        /// <summary>
        /// Returns the localized label for a result type, read from the runner's resources with
        /// Res.Get under the enum member's name ("Route", "StartingPoint" or "EndPoint"). Stop, All
        /// and any other type give an empty string.
        /// </summary>
        protected static string To(SearchResultType type, IRtThisRunner rtThisRunner)
        {
            switch (type)
            {
                case SearchResultType.Route:
                    return rtThisRunner.Res.Get(SearchResultType.Route.ToString());
                case SearchResultType.StartingPoint:
                    return rtThisRunner.Res.Get(SearchResultType.StartingPoint.ToString());
                case SearchResultType.EndPoint:
                    return rtThisRunner.Res.Get(SearchResultType.EndPoint.ToString());
                default:
                    break;
            }
            // Types without a label end here, so callers get an empty string rather than null.
            return string.Empty;
        }

        /// <summary>
        /// Same labels as the SearchResultType overload, keyed the same way, so a bus route hit and
        /// a general result of the same kind show the same text.
        /// </summary>
        protected static string To(BusSearchResultRouteType type, IRtThisRunner rtThisRunner)
        {
            switch (type)
            {
                case BusSearchResultRouteType.Route:
                    return rtThisRunner.Res.Get(nameof(BusSearchResultRouteType.Route));
                case BusSearchResultRouteType.StartPoint:
                    // StartPoint has no key of its own: it reuses the "StartingPoint" key of
                    // SearchResultType, so both overloads return the same text for a start point.
                    return rtThisRunner.Res.Get(nameof(SearchResultType.StartingPoint));
                case BusSearchResultRouteType.EndPoint:
                    return rtThisRunner.Res.Get(nameof(BusSearchResultRouteType.EndPoint));
                default:
                    break;
            }
            return string.Empty;
        }

        /// <summary>
        /// Adds a route hit for station v when the upper-cased field src contains requestString,
        /// and returns whether it did so the loops can stop testing that station's other fields.
        /// String.Contains compares ordinally, so requestString must already be upper-case;
        /// GetSearchResults upper-cases the query once for this path. Example: src "Tai Po Market"
        /// becomes "TAI PO MARKET", which contains "PO", so one entry with TypeResult Route and the
        /// given routeType is appended.
        /// </summary>
        protected static bool AddUpperRoute(List<SearchAllResultStations> result, Station v, string requestString, string src, BusSearchResultRouteType routeType)
        {
            // ToUpper uses the current culture. src must be non-null; callers in this class test
            // it with IsNullOrWhiteSpace first or pass a ToString() result.
            if (src.ToUpper().Contains(requestString))
            {
                var nt = new SearchAllResultStations()
                {
                    TypeResult = SearchResultType.Route,
                    RouteType = routeType,
                    StationResult = v,
                };
                // Each successful call appends exactly one entry, so a station matching on several
                // fields gets one entry per matching call.
                result.Add(nt);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Lower-case twin of AddUpperRoute: requestString must already be lower-case, so a query
        /// "po" finds "Tai Po Market" through "tai po market". The return value has the same
        /// meaning.
        /// </summary>
        protected static bool AddLowerRoute(List<SearchAllResultStations> result, Station v, string requestString, string src, BusSearchResultRouteType routeType)
        {
            if (src.ToLower().Contains(requestString))
            {
                var nt = new SearchAllResultStations()
                {
                    TypeResult = SearchResultType.Route,
                    RouteType = routeType,
                    StationResult = v,
                };
                result.Add(nt);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Records a stop hit rather than a route hit: the entry has TypeResult Stop and leaves
        /// RouteType at its default. It is used for addresses, minibus stop names and rail enum
        /// names, with the same upper-case precondition on requestString.
        /// </summary>
        protected static bool AddUpperStop(List<SearchAllResultStations> result, Station v, string requestString, string src)
        {
            if (src.ToUpper().Contains(requestString))
            {
                result.Add(new SearchAllResultStations() { TypeResult = SearchResultType.Stop, StationResult = v });
                return true;
            }

            return false;
        }

        /// <summary>
        /// Lower-case version of AddUpperStop; for src containing letters, only a lower-case
        /// requestString can match.
        /// </summary>
        protected static bool AddLowerStop(List<SearchAllResultStations> result, Station v, string requestString, string src)
        {
            if (src.ToLower().Contains(requestString))
            {
                result.Add(new SearchAllResultStations() { TypeResult = SearchResultType.Stop, StationResult = v });
                return true;
            }
            return false;
        }

        /// <summary>
        /// Entry point for text search over one list of stations; it always returns a new list. The
        /// list is empty when src is null or empty, or when the query is null, empty or whitespace.
        /// Otherwise the query is brought to the case chosen by searchCase and AdvanceSearchUseFor
        /// fills the list. With AllUpperCase, "da" becomes "DA" and is compared only with
        /// upper-cased fields.
        /// </summary>
        protected static List<SearchAllResultStations> GetSearchResults(SearchDataTypeFlags type, bool skip, string queryString
            , List<Station> src, UICultureFlags uICulture, SearchCase searchCase, bool advanceSearch, bool isUseContinue)
        {
            var result1 = new List<SearchAllResultStations>();
            // A null source is answered with the empty list instead of an exception.
            if (src == null)
                return result1;

            // null has already returned above, so this test only filters out an empty list.
            if (!CollectionHelper.IsNullOrEmpty(src))
            {
                // ==================
                // 搜尋 (用戶輸入) 的站點名稱(上/英)
                // 例如: 搜尋 大 返回 大埔墟站, 大澤站
                // ==================
                if (searchCase == SearchCase.AllUpperCase)
                {
                    // A null query becomes the empty string, which the whitespace test rejects, so
                    // AdvanceSearchUseFor never sees a null or blank request.
                    string requestString = (queryString?.ToUpper()) ?? "";
                    if (string.IsNullOrWhiteSpace(requestString))
                        return result1;

                    // upper: true makes AdvanceSearchUseFor use the AddUpper helpers, matching the
                    // case of requestString.
                    AdvanceSearchUseFor(type, skip, src, result1, uICulture, requestString, true, advanceSearch, isUseContinue);
                }
                // ==================
                // 搜尋 (用戶輸入) 的站點名稱(下/英)
                // 例如: 搜 da 返回 大埔墟站, 大澤站
                // ==================
                else
                {
                    // Any searchCase other than AllUpperCase lands here and is matched in lower
                    // case.
                    string requestString = (queryString?.ToLower()) ?? "";
                    if (string.IsNullOrWhiteSpace(requestString))
                        return result1;

                    AdvanceSearchUseFor(type, skip, src, result1, uICulture, requestString, false, advanceSearch, isUseContinue);
                }

            }

            return result1;
        }

        /// <summary>
        /// Matches a rail station against the names of a station enum. The Tag's runtime type is
        /// compared with six enum types. For the one that matches, every member of that enum is
        /// converted with ToString and tested against requestString, and each match appends v as a
        /// stop. A Tag of type TungChungSta is therefore tested against all TungChungSta names, not
        /// only its own value, and v can be added once per matching name. A null Tag or any other
        /// Tag type adds nothing.
        /// </summary>
        protected static void AddMtr(bool skip, Station v, List<SearchAllResultStations> result1, string requestString, bool upper)
        {
            if (v.Tag != null)
            {
                // GetType returns the exact runtime type, so the == tests below only succeed for
                // Tags whose type is one of the listed enum types.
                var typ = v.Tag.GetType();
                if (upper)
                {
                    if (typ == typeof(AirportExpressSta))
                    {
                        // EnumHelper.GetEnums supplies the members to test, and RTRunner.IsError
                        // decides whether that result can be used; if it cannot, this enum adds
                        // nothing.
                        var ares = EnumHelper.GetEnums(typeof(AirportExpressSta));
                        if (!RTRunner.IsError(ares))
                        {
                            foreach (var x in ares)
                            {
                                // skip is a value parameter and keeps the same value on every
                                // pass, so true ends the loop before any name is tested.
                                if (skip)
                                    break;

                                // The pattern match filters out anything that is not a member of
                                // this enum and gives h, whose name is the text searched.
                                if (x is AirportExpressSta h)
                                {
                                    AddUpperStop(result1, v, requestString, h.ToString());
                                }
                            }
                        }
                    }

                    if (typ == typeof(TungChungSta))
                    {
                        var ares = EnumHelper.GetEnums(typeof(TungChungSta));
                        if (!RTRunner.IsError(ares))
                        {
                            foreach (var x in ares)
                            {
                                if (skip)
                                    break;

                                if (x is TungChungSta h)
                                {
                                    AddUpperStop(result1, v, requestString, h.ToString());
                                }
                            }
                        }
                    }

                    if (typ == typeof(WestRailSta))
                    {
                        var ares = EnumHelper.GetEnums(typeof(WestRailSta));
                        if (!RTRunner.IsError(ares))
                        {
                            foreach (var x in ares)
                            {
                                if (skip)
                                    break;

                                if (x is WestRailSta h)
                                {
                                    AddUpperStop(result1, v, requestString, h.ToString());
                                }
                            }
                        }
                    }

                    if (typ == typeof(TseungKwanOSta))
                    {
                        var ares = EnumHelper.GetEnums(typeof(TseungKwanOSta));
                        if (!RTRunner.IsError(ares))
                        {
                            foreach (var x in ares)
                            {
                                if (skip)
                                    break;

                                if (x is TseungKwanOSta h)
                                {
                                    AddUpperStop(result1, v, requestString, h.ToString());
                                }
                            }
                        }
                    }

                    if (typ == typeof(TuenMaLineSta))
                    {
                        var ares = EnumHelper.GetEnums(typeof(TuenMaLineSta));
                        if (!RTRunner.IsError(ares))
                        {
                            foreach (var x in ares)
                            {
                                if (skip)
                                    break;

                                if (x is TuenMaLineSta h)
                                {
                                    AddUpperStop(result1, v, requestString, h.ToString());
                                }
                            }
                        }
                    }

                    if (typ == typeof(EastRailSta))
                    {
                        var ares = EnumHelper.GetEnums(typeof(EastRailSta));
                        if (!RTRunner.IsError(ares))
                        {
                            foreach (var x in ares)
                            {
                                if (skip)
                                    break;

                                if (x is EastRailSta h)
                                {
                                    AddUpperStop(result1, v, requestString, h.ToString());
                                }
                            }
                        }
                    }
                }
                else
                {
                    // The lower-case branch repeats the same six enum checks with AddLowerStop, so
                    // requestString must be lower-case here.
                    if (typ == typeof(AirportExpressSta))
                    {
                        var ares = EnumHelper.GetEnums(typeof(AirportExpressSta));
                        if (!RTRunner.IsError(ares))
                        {
                            foreach (var x in ares)
                            {
                                if (skip)
                                    break;

                                if (x is AirportExpressSta h)
                                {
                                    AddLowerStop(result1, v, requestString, h.ToString());
                                }
                            }
                        }
                    }

                    if (typ == typeof(TungChungSta))
                    {
                        var ares = EnumHelper.GetEnums(typeof(TungChungSta));
                        if (!RTRunner.IsError(ares))
                        {
                            foreach (var x in ares)
                            {
                                if (skip)
                                    break;

                                if (x is TungChungSta h)
                                {
                                    AddLowerStop(result1, v, requestString, h.ToString());
                                }
                            }
                        }
                    }

                    if (typ == typeof(WestRailSta))
                    {
                        var ares = EnumHelper.GetEnums(typeof(WestRailSta));
                        if (!RTRunner.IsError(ares))
                        {
                            foreach (var x in ares)
                            {
                                if (skip)
                                    break;

                                if (x is WestRailSta h)
                                {
                                    AddLowerStop(result1, v, requestString, h.ToString());
                                }
                            }
                        }
                    }

                    if (typ == typeof(TseungKwanOSta))
                    {
                        var ares = EnumHelper.GetEnums(typeof(TseungKwanOSta));
                        if (!RTRunner.IsError(ares))
                        {
                            foreach (var x in ares)
                            {
                                if (skip)
                                    break;

                                if (x is TseungKwanOSta h)
                                {
                                    AddLowerStop(result1, v, requestString, h.ToString());
                                }
                            }
                        }
                    }

                    if (typ == typeof(TuenMaLineSta))
                    {
                        var ares = EnumHelper.GetEnums(typeof(TuenMaLineSta));
                        if (!RTRunner.IsError(ares))
                        {
                            foreach (var x in ares)
                            {
                                if (skip)
                                    break;

                                if (x is TuenMaLineSta h)
                                {
                                    AddLowerStop(result1, v, requestString, h.ToString());
                                }
                            }
                        }
                    }

                    if (typ == typeof(EastRailSta))
                    {
                        var ares = EnumHelper.GetEnums(typeof(EastRailSta));
                        if (!RTRunner.IsError(ares))
                        {
                            foreach (var x in ares)
                            {
                                // Returning ends the method, which here has the same effect as
                                // break because this is the last enum check.
                                if (skip)
                                    return;

                                if (x is EastRailSta h)
                                {
                                    AddLowerStop(result1, v, requestString, h.ToString());
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Overload taking the case as a bool: true maps to SearchCase.AllUpperCase and false to
        /// SearchCase.AllLowerCase, then the other overload does all the work.
        /// </summary>
        protected static List<SearchAllResultStations> GetSearchResults(SearchDataTypeFlags type, bool skip, string queryString
            , List<Station> src, UICultureFlags uICulture, bool advanceSearch, bool IsSearchUpperCase, bool isUseContinue)
        {
            if (IsSearchUpperCase)
                return GetSearchResults(type, skip, queryString, src, uICulture, SearchCase.AllUpperCase, advanceSearch, isUseContinue);

            return GetSearchResults(type, skip, queryString, src, uICulture, SearchCase.AllLowerCase, advanceSearch, isUseContinue);
        }

        /// <summary>
        /// Appends matches for every station in src to result1, choosing the fields by transport
        /// type. Bus stations are tested on route number, origin and destination as route hits, and
        /// with advanceSearch also on the address as a stop hit. MTR and LRT stations are matched
        /// on Address as stops, and minibus stations through their Tag. upper picks the AddUpper or
        /// AddLower helpers and must match the case of requestString. When isUseContinue is true,
        /// the first matching field ends work on a bus, MTR or LRT station; otherwise every
        /// matching field adds its own entry.
        /// </summary>
        private static void AdvanceSearchUseFor(SearchDataTypeFlags type, bool skip, List<Station> src, List<SearchAllResultStations> result1, UICultureFlags uICulture, string requestString
            , bool upper, bool advanceSearch, bool isUseContinue)
        {
            bool add_Mtr_Res = false;
            bool add_Lrt_Res = false;

            if (upper)
            {
                // The six bus source types share one branch; MTR, LRT and Gmb have their own, and
                // any other flag falls to default and adds nothing.
                switch (type)
                {
                    case SearchDataTypeFlags.KMB:
                    case SearchDataTypeFlags.NWFB:
                    case SearchDataTypeFlags.CTB:
                    case SearchDataTypeFlags.LWB:
                    case SearchDataTypeFlags.NLB:
                    case SearchDataTypeFlags.AllBus_OthersGravity:
                        // advanceSearch only decides whether the address is searched as well; the
                        // route number, origin and destination tests are the same in both loops.
                        if (advanceSearch)
                        {
                            for (int i = 0; i < src.Count; i++)
                            {
                                // skip does not change inside the loop, so true leaves result1
                                // untouched rather than stopping partway.
                                if (skip)
                                    break;

                                // Null entries are passed over, so one empty slot does not end the
                                // search.
                                if (src[i] != null)
                                {
                                    // Field order matters under isUseContinue: route number, then
                                    // origin, then destination, then address. Example: Num "74X",
                                    // Orig "Kwun Tong" and query "7" give one Route entry and the
                                    // origin is never tested. With isUseContinue false, a query
                                    // "O" against Orig "Kwun Tong" and Dest "Kowloon Tong" gives
                                    // both a StartPoint and an EndPoint entry for the same
                                    // station.
                                    if (!string.IsNullOrWhiteSpace(src[i].Num))
                                        if (AddUpperRoute(result1, src[i], requestString, src[i].Num, BusSearchResultRouteType.Route))
                                            if (isUseContinue)
                                                continue;

                                    if (!string.IsNullOrWhiteSpace(src[i].Orig))
                                        if (AddUpperRoute(result1, src[i], requestString, src[i].Orig, BusSearchResultRouteType.StartPoint))
                                            if (isUseContinue)
                                                continue;

                                    if (!string.IsNullOrWhiteSpace(src[i].Dest))
                                        if (AddUpperRoute(result1, src[i], requestString, src[i].Dest, BusSearchResultRouteType.EndPoint))
                                            if (isUseContinue)
                                                continue;

                                    // The address is tested last and has no continue after it.
                                    // With isUseContinue true it is reached only when no route
                                    // field matched; then it adds at most one Stop entry.
                                    if (!string.IsNullOrWhiteSpace(src[i].Address))
                                    {
                                        AddUpperStop(result1, src[i], requestString, src[i].Address);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Without advanceSearch the address is never tested, so bus results
                            // here are route hits only.
                            for (int i = 0; i < src.Count; i++)
                            {
                                if (skip)
                                    break;

                                if (src[i] != null)
                                {
                                    if (!string.IsNullOrWhiteSpace(src[i].Num))
                                        if (AddUpperRoute(result1, src[i], requestString, src[i].Num, BusSearchResultRouteType.Route))
                                            if (isUseContinue)
                                                continue;

                                    if (!string.IsNullOrWhiteSpace(src[i].Orig))
                                        if (AddUpperRoute(result1, src[i], requestString, src[i].Orig, BusSearchResultRouteType.StartPoint))
                                            if (isUseContinue)
                                                continue;

                                    if (!string.IsNullOrWhiteSpace(src[i].Dest))
                                        if (AddUpperRoute(result1, src[i], requestString, src[i].Dest, BusSearchResultRouteType.EndPoint))
                                            if (isUseContinue)
                                                continue;
                                }
                            }
                        }
                        break;
                    case SearchDataTypeFlags.MTR:
                        // For MTR both loops test only Address, so advanceSearch makes no
                        // difference to what is matched.
                        if (advanceSearch)
                        {
                            for (int i = 0; i < src.Count; i++)
                            {
                                if (skip)
                                    break;

                                if (src[i] != null)
                                {
                                    if (!string.IsNullOrWhiteSpace(src[i].Address))
                                    {
                                        // An address match makes a Stop entry; with isUseContinue
                                        // the station is finished at that point.
                                        var result_2 = AddUpperStop(result1, src[i], requestString, src[i].Address);
                                        if (result_2)
                                            if (isUseContinue)
                                                continue;
                                    }

                                    if (add_Mtr_Res)
                                        AddMtr(skip, src[i], result1, requestString, upper: true);
                                }
                            }
                        }
                        else
                        {
                            for (int i = 0; i < src.Count; i++)
                            {
                                if (skip)
                                    break;

                                if (src[i] != null)
                                {
                                    if (!string.IsNullOrWhiteSpace(src[i].Address))
                                    {
                                        var result_2 = AddUpperStop(result1, src[i], requestString, src[i].Address);
                                        if (result_2)
                                            if (isUseContinue)
                                                continue;
                                    }

                                    if (add_Mtr_Res)
                                        AddMtr(skip, src[i], result1, requestString, upper: true);
                                }
                            }
                        }
                        break;
                    // LRT stations are matched like MTR stations, on Address, as Stop entries.
                    case SearchDataTypeFlags.LRT:
                        if (advanceSearch)
                        {
                            for (int i = 0; i < src.Count; i++)
                            {
                                if (skip)
                                    break;

                                if (src[i] != null)
                                {
                                    if (!string.IsNullOrWhiteSpace(src[i].Address))
                                    {
                                        var result_2 = AddUpperStop(result1, src[i], requestString, src[i].Address);
                                        if (result_2)
                                            if (isUseContinue)
                                                continue;
                                    }

                                    if (add_Lrt_Res)
                                    {
                                        if (src[i].Tag is ResMenuLRTs lrt)
                                        {
                                            if (AddUpperStop(result1, src[i], requestString, lrt.ToString()))
                                                if (isUseContinue)
                                                    continue;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            for (int i = 0; i < src.Count; i++)
                            {
                                if (skip)
                                    break;

                                if (src[i] != null)
                                {
                                    if (!string.IsNullOrWhiteSpace(src[i].Address))
                                    {
                                        var result_2 = AddUpperStop(result1, src[i], requestString, src[i].Address);
                                        if (result_2)
                                            if (isUseContinue)
                                                continue;
                                    }

                                    if (add_Lrt_Res)
                                    {
                                        if (src[i].Tag is ResMenuLRTs lrt)
                                        {
                                            if (AddUpperStop(result1, src[i], requestString, lrt.ToString()))
                                                if (isUseContinue)
                                                    continue;
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    // Minibus stations are matched through Tag rather than the Station fields.
                    case SearchDataTypeFlags.Gmb:
                        if (advanceSearch)
                        {
                            for (int i = 0; i < src.Count; i++)
                            {
                                if (skip)
                                    break;

                                if (src[i] != null)
                                {
                                    // For minibuses the text comes from the Tag, not from the
                                    // Station fields. A route tag is matched on StopNumber, Orig
                                    // and Dest, which are recorded as route hits.
                                    // Minibus matches never use continue. A route matching on
                                    // several fields gives one result per field, whatever
                                    // isUseContinue says.
                                    if (src[i].Tag is GmbSearchRoute gmbRoute)
                                    {
                                        if (!string.IsNullOrWhiteSpace(gmbRoute.StopNumber))
                                            AddUpperRoute(result1, src[i], requestString, gmbRoute.StopNumber, BusSearchResultRouteType.Route);

                                        if (!string.IsNullOrWhiteSpace(gmbRoute.Orig))
                                            AddUpperRoute(result1, src[i], requestString, gmbRoute.Orig, BusSearchResultRouteType.StartPoint);

                                        if (!string.IsNullOrWhiteSpace(gmbRoute.Dest))
                                            AddUpperRoute(result1, src[i], requestString, gmbRoute.Dest, BusSearchResultRouteType.EndPoint);
                                    }

                                    // Only the advanced loop tests the Name of a
                                    // GmbSearchRouteStop tag, and a match there is recorded as a
                                    // Stop entry.
                                    if (src[i].Tag is GmbSearchRouteStop gmbRouteStop && !string.IsNullOrWhiteSpace(gmbRouteStop.Name))
                                    {
                                        AddUpperStop(result1, src[i], requestString, gmbRouteStop.Name);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Without advanceSearch, minibus stop tags are ignored and only route
                            // tags can produce results.
                            for (int i = 0; i < src.Count; i++)
                            {
                                if (skip)
                                    break;

                                if (src[i] != null)
                                {
                                    if (src[i].Tag is GmbSearchRoute gmbRoute)
                                    {
                                        if (!string.IsNullOrWhiteSpace(gmbRoute.StopNumber))
                                            AddUpperRoute(result1, src[i], requestString, gmbRoute.StopNumber, BusSearchResultRouteType.Route);

                                        if (!string.IsNullOrWhiteSpace(gmbRoute.Orig))
                                            AddUpperRoute(result1, src[i], requestString, gmbRoute.Orig, BusSearchResultRouteType.StartPoint);

                                        if (!string.IsNullOrWhiteSpace(gmbRoute.Dest))
                                            AddUpperRoute(result1, src[i], requestString, gmbRoute.Dest, BusSearchResultRouteType.EndPoint);
                                    }
                                }
                            }
                        }
                        break;
                    default: break;
                }
            }
            else
            {
                // The lower-case branch mirrors the upper-case one field for field, using the
                // AddLower helpers with a lower-cased requestString.
                switch (type)
                {
                    case SearchDataTypeFlags.KMB:
                    case SearchDataTypeFlags.NWFB:
                    case SearchDataTypeFlags.CTB:
                    case SearchDataTypeFlags.LWB:
                    case SearchDataTypeFlags.NLB:
                    case SearchDataTypeFlags.AllBus_OthersGravity:
                        // As in the upper-case branch, advanceSearch only adds the address test
                        // after the three route fields.
                        if (advanceSearch)
                        {
                            for (int i = 0; i < src.Count; i++)
                            {
                                if (skip)
                                    break;

                                if (src[i] != null)
                                {
                                    if (!string.IsNullOrWhiteSpace(src[i].Num))
                                        if (AddLowerRoute(result1, src[i], requestString, src[i].Num, BusSearchResultRouteType.Route))
                                            if (isUseContinue)
                                                continue;

                                    if (!string.IsNullOrWhiteSpace(src[i].Orig))
                                        if (AddLowerRoute(result1, src[i], requestString, src[i].Orig, BusSearchResultRouteType.StartPoint))
                                            if (isUseContinue)
                                                continue;

                                    if (!string.IsNullOrWhiteSpace(src[i].Dest))
                                        if (AddLowerRoute(result1, src[i], requestString, src[i].Dest, BusSearchResultRouteType.EndPoint))
                                            if (isUseContinue)
                                                continue;

                                    if (!string.IsNullOrWhiteSpace(src[i].Address))
                                    {
                                        AddLowerStop(result1, src[i], requestString, src[i].Address);
                                    }
                                }
                            }
                        }
                        else
                        {
                            for (int i = 0; i < src.Count; i++)
                            {
                                if (skip)
                                    break;

                                if (src[i] != null)
                                {
                                    if (!string.IsNullOrWhiteSpace(src[i].Num))
                                        if (AddLowerRoute(result1, src[i], requestString, src[i].Num, BusSearchResultRouteType.Route))
                                            if (isUseContinue)
                                                continue;

                                    if (!string.IsNullOrWhiteSpace(src[i].Orig))
                                        if (AddLowerRoute(result1, src[i], requestString, src[i].Orig, BusSearchResultRouteType.StartPoint))
                                            if (isUseContinue)
                                                continue;

                                    // Destination is the last field in this loop, so nothing
                                    // follows that a continue would skip.
                                    if (!string.IsNullOrWhiteSpace(src[i].Dest))
                                        AddLowerRoute(result1, src[i], requestString, src[i].Dest, BusSearchResultRouteType.EndPoint);
                                }
                            }
                        }
                        break;
                    case SearchDataTypeFlags.MTR:
                        if (advanceSearch)
                        {
                            for (int i = 0; i < src.Count; i++)
                            {
                                if (skip)
                                    break;

                                if (src[i] != null)
                                {
                                    if (!string.IsNullOrWhiteSpace(src[i].Address))
                                    {
                                        // Same rule as the upper-case MTR loop: an address match
                                        // ends the station's checks when isUseContinue is true.
                                        var result_2 = AddLowerStop(result1, src[i], requestString, src[i].Address);
                                        if (result_2)
                                            if (isUseContinue)
                                                continue;
                                    }

                                    if (add_Mtr_Res)
                                        AddMtr(skip, src[i], result1, requestString, upper: false);
                                }
                            }
                        }
                        else
                        {
                            for (int i = 0; i < src.Count; i++)
                            {
                                if (skip)
                                    break;

                                if (src[i] != null)
                                {
                                    if (!string.IsNullOrWhiteSpace(src[i].Address))
                                    {
                                        var result_2 = AddLowerStop(result1, src[i], requestString, src[i].Address);
                                        if (result_2)
                                            if (isUseContinue)
                                                continue;
                                    }

                                    if (add_Mtr_Res)
                                        AddMtr(skip, src[i], result1, requestString, upper: false);
                                }
                            }
                        }
                        break;
                    // Lower-case LRT matching mirrors the upper-case branch, on Address as Stop
                    // entries.
                    case SearchDataTypeFlags.LRT:
                        if (advanceSearch)
                        {
                            for (int i = 0; i < src.Count; i++)
                            {
                                if (skip)
                                    break;

                                if (src[i] != null)
                                {
                                    if (!string.IsNullOrWhiteSpace(src[i].Address))
                                    {
                                        var result_2 = AddLowerStop(result1, src[i], requestString, src[i].Address);
                                        if (result_2)
                                            if (isUseContinue)
                                                continue;
                                    }

                                    if (add_Lrt_Res)
                                    {
                                        if (src[i].Tag is ResMenuLRTs lrt)
                                        {
                                            if (AddLowerStop(result1, src[i], requestString, lrt.ToString()))
                                                if (isUseContinue)
                                                    continue;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            for (int i = 0; i < src.Count; i++)
                            {
                                if (skip)
                                    break;

                                if (src[i] != null)
                                {
                                    if (!string.IsNullOrWhiteSpace(src[i].Address))
                                    {
                                        var result_2 = AddLowerStop(result1, src[i], requestString, src[i].Address);
                                        if (result_2)
                                            if (isUseContinue)
                                                continue;
                                    }

                                    if (add_Lrt_Res)
                                    {
                                        if (src[i].Tag is ResMenuLRTs lrt)
                                        {
                                            if (AddLowerStop(result1, src[i], requestString, lrt.ToString()))
                                                if (isUseContinue)
                                                    continue;
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    // Lower-case minibus matching tests StopNumber, Orig and Dest of a route tag,
                    // and in the advanced loop also the Name of a stop tag. Like the upper-case
                    // branch, it never uses continue.
                    case SearchDataTypeFlags.Gmb:
                        if (advanceSearch)
                        {
                            for (int i = 0; i < src.Count; i++)
                            {
                                if (skip)
                                    break;

                                if (src[i] != null)
                                {
                                    if (src[i].Tag is GmbSearchRoute gmbRoute)
                                    {
                                        if (!string.IsNullOrWhiteSpace(gmbRoute.StopNumber))
                                            AddLowerRoute(result1, src[i], requestString, gmbRoute.StopNumber, BusSearchResultRouteType.Route);

                                        if (!string.IsNullOrWhiteSpace(gmbRoute.Orig))
                                            AddLowerRoute(result1, src[i], requestString, gmbRoute.Orig, BusSearchResultRouteType.StartPoint);

                                        if (!string.IsNullOrWhiteSpace(gmbRoute.Dest))
                                            AddLowerRoute(result1, src[i], requestString, gmbRoute.Dest, BusSearchResultRouteType.EndPoint);
                                    }

                                    if (src[i].Tag is GmbSearchRouteStop gmbRouteStop && !string.IsNullOrWhiteSpace(gmbRouteStop.Name))
                                    {
                                        AddLowerStop(result1, src[i], requestString, gmbRouteStop.Name);
                                    }
                                }
                            }
                        }
                        else
                        {
                            for (int i = 0; i < src.Count; i++)
                            {
                                if (skip)
                                    break;

                                if (src[i] != null)
                                {
                                    if (src[i].Tag is GmbSearchRoute gmbRoute)
                                    {
                                        if (!string.IsNullOrWhiteSpace(gmbRoute.StopNumber))
                                            AddLowerRoute(result1, src[i], requestString, gmbRoute.StopNumber, BusSearchResultRouteType.Route);

                                        if (!string.IsNullOrWhiteSpace(gmbRoute.Orig))
                                            AddLowerRoute(result1, src[i], requestString, gmbRoute.Orig, BusSearchResultRouteType.StartPoint);

                                        if (!string.IsNullOrWhiteSpace(gmbRoute.Dest))
                                            AddLowerRoute(result1, src[i], requestString, gmbRoute.Dest, BusSearchResultRouteType.EndPoint);
                                    }
                                }
                            }
                        }
                        break;
                    default: break;
                }
            }
        }
        #endregion

        #region GetNearby
        /// <summary>
        /// Entry point for distance search; it returns a new list. The list is empty when src or
        /// latLon is null, or src is empty. Otherwise AdvanceSearchNearby adds every station within
        /// maxDistance kilometres of latLon as a Stop entry, in src order.
        /// </summary>
        protected static List<SearchAllResultStations> GetSearchResultNearbys(SearchDataTypeFlags type, bool skip, List<Station> src, LatLon latLon, double maxDistance)
        {
            var result1 = new List<SearchAllResultStations>();
            if (src == null)
                return result1;

            // latLon is dereferenced inside the distance filter, so a null point is rejected here
            // first.
            if (latLon == null)
                return result1;

            if (!CollectionHelper.IsNullOrEmpty(src))
            {
                AdvanceSearchNearby(type, skip, src, result1, latLon, maxDistance);
            }

            return result1;
        }

        /// <summary>
        /// Filters src by great-circle distance from latLon. Every listed transport type uses the
        /// same rule, so the type only decides whether anything is searched; unlisted types add
        /// nothing. maxDistance is in kilometres because CalcDistance is called with 'K'.
        /// </summary>
        protected static void AdvanceSearchNearby(SearchDataTypeFlags type, bool skip, List<Station> src, List<SearchAllResultStations> result1, LatLon latLon, double maxDistance)
        {
            // A NaN or non-positive radius returns without adding anything.
            if (double.IsNaN(maxDistance) || maxDistance <= 0)
                return;

            switch (type)
            {
                case SearchDataTypeFlags.KMB:
                case SearchDataTypeFlags.LWB:
                case SearchDataTypeFlags.NLB:
                case SearchDataTypeFlags.NWFB:
                case SearchDataTypeFlags.CTB:
                case SearchDataTypeFlags.AllBus_OthersGravity:
                case SearchDataTypeFlags.MTR:
                case SearchDataTypeFlags.LRT:
                case SearchDataTypeFlags.Gmb:
                    {
                        // Stations whose latitude or longitude is exactly 0 or NaN count as having
                        // no position and are dropped before the distance test. Example: with
                        // latLon at 22.30, 114.17 and maxDistance 1, a station at 22.305, 114.17
                        // is about 0.56 km away and kept. The query is lazy, so distances are
                        // computed only as the foreach below enumerates it.
                        var data = src.Where(c => c.Latitude != 0).Where(c => double.IsNaN(c.Latitude) == false).Where(c => c.Longitude != 0)
                            .Where(c => double.IsNaN(c.Longitude) == false).Where(c =>
                            {
                                var dt_0 = CalcDistance(latLon.Latitude, latLon.Longitude, c.Latitude, c.Longitude, 'K');
                                // The bound is inclusive, and a NaN distance fails the comparison,
                                // so such a station is not added.
                                return dt_0 <= maxDistance;
                            });

                        if (data != null)
                        {
                            foreach (var v in data)
                            {
                                // Nearby hits are always Stop entries, even when the station came
                                // from a bus route list.
                                var ntr = new SearchAllResultStations()
                                {
                                    TypeResult = SearchResultType.Stop,
                                    StationResult = v,
                                };
                                result1.Add(ntr);
                            }
                        }
                    }
                    break;
                default: break;
            }
        }

        /// <summary>
        /// distance between two points on the earth.
        /// </summary>
        /// <param name="unit">'N' - nautical miles, 'M' - miles, 'K' - kilometers</param>
        protected static double CalcDistance(double lat1, double lon1, double lat2, double lon2, char unit = 'K')
        {
            // Spherical law of cosines: both latitudes and the longitude difference are turned
            // into radians, the cosine of the central angle is sin φ1·sin φ2 + cos φ1·cos φ2·cos
            // Δλ, and Acos gives the angle.
            double p1i = System.Math.PI * lat1 / 180;
            double p2i = System.Math.PI * lat2 / 180;
            double dlon = lon1 - lon2;
            double dloni = System.Math.PI * dlon / 180;
            double dist = System.Math.Sin(p1i) * System.Math.Sin(p2i) + System.Math.Cos(p1i) * System.Math.Cos(p2i) * System.Math.Cos(dloni);
            dist = System.Math.Acos(dist);
            // The angle goes back to degrees, then one arc minute counts as a nautical mile (×60),
            // and 1.1515 statute miles per nautical mile gives miles. Example: points 1° of
            // latitude apart on the same meridian give 60 × 1.1515 = 69.09 miles.
            dist = (dist * 180) / System.Math.PI;
            dist = dist * 60 * 1.1515;
            // Miles are the base unit. 'K' multiplies by 1.609344, so the 69.09 miles above become
            // about 111.19 km, and 'N' multiplies by 0.8684, giving about 60.0 nautical miles. Any
            // other unit character is returned as miles, like 'M'.
            switch (unit)
            {
                case 'K':
                    return dist = dist * 1.609344;
                case 'N':
                    return dist = dist * 0.8684;
                case 'M':
                    return dist;
            }

            return dist;
        }

        /// <summary>
        /// distance between two points on the earth.
        /// </summary>
        /// <param name="unit">'N' - nautical miles, 'M' - miles, 'K' - kilometers</param>
        public static double CalcDistance(LatLon latLon1, LatLon latLon2, char unit = 'K')
        {
            // Checked overload for LatLon pairs. A null point, or one that
            // SSearchHelper.Ins.IsLatLonOK rejects, gives NaN instead of a distance, so the result
            // needs a double.IsNaN test before it is compared.
            if (latLon1 == null)
                return double.NaN;
            if (latLon2 == null)
                return double.NaN;

            // IsLatLonOK takes longitude first and latitude second, the reverse of CalcDistance's
            // order.
            if (!SSearchHelper.Ins.IsLatLonOK(latLon1.Longitude, latLon1.Latitude) || !SSearchHelper.Ins.IsLatLonOK(latLon2.Longitude, latLon2.Latitude))
                return double.NaN;

            // Arguments are passed in CalcDistance's own order, latitude first.
            return CalcDistance(latLon1.Latitude, latLon1.Longitude, latLon2.Latitude, latLon2.Longitude, unit);
        }

        /// <summary>
        /// Single-station form of the nearby filter. It applies the same zero and NaN position
        /// checks and the same kilometre radius as AdvanceSearchNearby, appends one Stop entry when
        /// the station is close enough, and returns whether it did. Both v and latLon are
        /// dereferenced, so neither may be null. With maxDistance 0.5, the station 0.56 km away in
        /// the earlier example is not added and false is returned.
        /// </summary>
        protected static bool AddNearbyStation(List<SearchAllResultStations> result, Station v, LatLon latLon, double maxDistance)
        {
            if (v.Latitude != 0 && v.Longitude != 0 && double.IsNaN(v.Latitude) == false && double.IsNaN(v.Longitude) == false)
            {
                var dt_0 = CalcDistance(latLon.Latitude, latLon.Longitude, v.Latitude, v.Longitude, 'K');
                // Inclusive bound: a station exactly maxDistance away is added.
                if (dt_0 <= maxDistance)
                {
                    var ntr = new SearchAllResultStations()
                    {
                        TypeResult = SearchResultType.Stop,
                        StationResult = v,
                    };
                    result.Add(ntr);

                    return true;
                }
            }

            return false;
        }
        #endregion

        #region ToTypeResult
        /// <summary>
        /// Turns a user-visible result-type label back into SearchResultType. The input, trimmed
        /// and upper-cased, is compared with the localized labels for Route, StartingPoint and
        /// EndPoint from Res; a blank input or no match gives All. Example: if Res holds "Start"
        /// for StartingPoint, the input " start " becomes "START" and returns StartingPoint.
        /// </summary>
        public static SearchResultType ToTypeResult(string typeResult, HKTrafficFaceLibs.FaceLibs.RTRes Res)
        {
            // Outer spaces and letter case are removed before comparing, so an input of only
            // whitespace ends as All below.
            var tr = StrUtils.Trim(typeResult).ToUpper();
            if (string.IsNullOrWhiteSpace(tr))
                return SearchResultType.All;

            // The labels are fetched under the enum member names, the same keys To uses, so for
            // these three types this reverses To(SearchResultType, ...).
            var r1 = StrUtils.Trim(Res.Get(SearchResultType.Route.ToString())).ToUpper();
            var r2 = StrUtils.Trim(Res.Get(SearchResultType.StartingPoint.ToString())).ToUpper();
            var r3 = StrUtils.Trim(Res.Get(SearchResultType.EndPoint.ToString())).ToUpper();

            // The comparison is exact after trimming and upper-casing, so inner spacing must
            // match. If two labels had the same text, the earlier check would win.
            if (tr == r1)
                return SearchResultType.Route;
            else if (tr == r2)
                return SearchResultType.StartingPoint;
            else if (tr == r3)
                return SearchResultType.EndPoint;

            return SearchResultType.All;
        }
        #endregion

        /// <summary>
        /// Loads bus data for one company into the three lists passed in; this method itself only
        /// appends to them. Route lists go through BusRecorder: a cached list for the company and
        /// direction is copied, and only on a cache miss is Reader asked, with a non-empty result
        /// then cached. Route stops and stops are always read through Reader, which adds to
        /// routeStopDatas and stopDatas itself. Each JustInbound flag, when true, limits its list
        /// to direction.outbound; when false both directions are loaded, outbound first.
        /// </summary>
        public static async Task ReadFileOffline(
            company_id cid,
            bool allRouteList_JustInbound,
            bool allStopList_JustInbound,
            bool routeStopList_JustInbound,

            List<RouteData> routeDatas,
            List<RouteStopData> routeStopDatas,
            List<StopDataAdvance> stopDatas,
            BusDatasReaderV5 Reader,
            bool ConfigAwait)
        {
            // When set, only the outbound route list is loaded.
            if (allRouteList_JustInbound)
            {
                var ddt = direction.outbound;

                // A cached, non-empty list for this company and direction is used as it is, and
                // Reader is not called.
                if (!BusRecorder.IsNullOrEmptyRoutes(cid, ddt))
                {
                    routeDatas.AddRange(BusRecorder.GetRoutes(cid, ddt));
                }
                else
                {
                    // Task.WhenAny on a single task completes when that task does and returns it.
                    // Awaiting it never rethrows the task's exception, but reading rl1.Result
                    // does, wrapped in an AggregateException.
                    var rl1 = await Task.WhenAny(Reader.ReadRoutes(TrafficLibs.BusLibs.DataFileType.Routes, cid, ddt, ConfigAwait)).ConfigureAwait(ConfigAwait);
                    if (rl1 != null && !CollectionHelper.IsNullOrEmpty(rl1.Result))
                    {
                        routeDatas.AddRange(rl1.Result);
                        // Only a non-empty result is cached, so an empty read is tried again on
                        // the next call.
                        BusRecorder.SetRoutes(cid, ddt, rl1.Result);
                    }
                }
            }
            else
            {
                bool useOutbound = true;
                var ddt = direction.outbound;
                if (!BusRecorder.IsNullOrEmptyRoutes(cid, ddt))
                {
                    routeDatas.AddRange(BusRecorder.GetRoutes(cid, ddt));
                }
                else
                {
                    var rl1 = await Task.WhenAny(Reader.ReadRoutes(TrafficLibs.BusLibs.DataFileType.Routes, cid, ddt, ConfigAwait)).ConfigureAwait(ConfigAwait);
                    if (rl1 != null && !CollectionHelper.IsNullOrEmpty(rl1.Result))
                    {
                        routeDatas.AddRange(rl1.Result);
                        BusRecorder.SetRoutes(cid, ddt, rl1.Result);
                    }
                }

                if (useOutbound)
                {
                    // The inbound list is appended after the outbound one, so routeDatas holds
                    // outbound routes first.
                    ddt = direction.inbound;
                    if (!BusRecorder.IsNullOrEmptyRoutes(cid, ddt))
                    {
                        routeDatas.AddRange(BusRecorder.GetRoutes(cid, ddt));
                    }
                    else
                    {
                        // Same cache-miss read as for outbound, keyed by the inbound direction.
                        var rl1 = await Task.WhenAny(Reader.ReadRoutes(TrafficLibs.BusLibs.DataFileType.Routes, cid, ddt, ConfigAwait)).ConfigureAwait(ConfigAwait);
                        if (rl1 != null && !CollectionHelper.IsNullOrEmpty(rl1.Result))
                        {
                            routeDatas.AddRange(rl1.Result);
                            BusRecorder.SetRoutes(cid, ddt, rl1.Result);
                        }
                    }
                }
            }

            // Reader adds route stops to routeStopDatas. The flag limits this to the outbound
            // direction; otherwise outbound and then inbound are read.
            if (routeStopList_JustInbound)
            {
                // Only the WhenAny task is awaited, so a failure inside ReadRouteStopsFile is not
                // rethrown here; the list keeps whatever the reader added.
                await Task.WhenAny(Reader.ReadRouteStopsFile(
                    TrafficLibs.BusLibs.DataFileType.RouteStops,
                    cid, direction.outbound, routeStopDatas, ConfigAwait)).ConfigureAwait(ConfigAwait);
            }
            else
            {
                await Task.WhenAny(Reader.ReadRouteStopsFile(
                    TrafficLibs.BusLibs.DataFileType.RouteStops,
                    cid, direction.outbound, routeStopDatas, ConfigAwait)).ConfigureAwait(ConfigAwait);
                // The inbound read starts only after the outbound one has finished, so the two
                // never add to routeStopDatas at the same time.
                await Task.WhenAny(Reader.ReadRouteStopsFile(
                    TrafficLibs.BusLibs.DataFileType.RouteStops,
                    cid, direction.inbound, routeStopDatas, ConfigAwait)).ConfigureAwait(ConfigAwait);
            }

            // Stops are read from the StopsAdvance data file into stopDatas, by the same one- or
            // two-direction rule.
            if (allStopList_JustInbound)
            {
                await Task.WhenAny(Reader.SearchStops(
                    TrafficLibs.BusLibs.DataFileType.StopsAdvance,
                    cid, direction.outbound, stopDatas, ConfigAwait)).ConfigureAwait(ConfigAwait);
            }
            else
            {
                await Task.WhenAny(Reader.SearchStops(
                    TrafficLibs.BusLibs.DataFileType.StopsAdvance,
                    cid, direction.outbound, stopDatas, ConfigAwait)).ConfigureAwait(ConfigAwait);
                // As with route stops, the inbound read waits for the outbound one, so stopDatas
                // is filled one direction at a time.
                await Task.WhenAny(Reader.SearchStops(
                    TrafficLibs.BusLibs.DataFileType.StopsAdvance,
                    cid, direction.inbound, stopDatas, ConfigAwait)).ConfigureAwait(ConfigAwait);
            }
        }
    }
}
