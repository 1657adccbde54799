/*
 * Turns raw bus data (JSON tokens, route and route-stop records) into filtered lists and display
 * entries for several bus operators, chosen by a company_id. Small parsers (Trim, To, ToInt,
 * GetInt) feed ParseRouteNLB and ParseStopNLB, which GetStopsJsonNLB and GetRoutesJsonNLB drive
 * over whole JSON replies. Direction codes "I" and "O" are read by StrToDir, and GetInOutBound can
 * swap them. The route and route-stop filters use those codes, or a list of route numbers, to
 * split records between KMB and LWB. The ParesRoutes* methods then turn each kept record into a
 * TextTag or a new RouteData in a caller's list. The class holds no state; every method works only
 * on its arguments.
 */
using ClassLibs.ClassLib;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using EvroLio;
using EvroLio.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using TrafficDataLibs.BusLibs;
using TrafficDataLibs.BusLibs.NLB;

namespace TrafficLibs.BusLibs
{
    public static class ReaderHelper
    {
        /// <summary>
        /// Returns s trimmed, or, when firstData is set, only the text before the first
        /// splitFirstData. Example: " 12A|x " with '|' gives "12A". A null s gives an empty string.
        /// </summary>
        public static string GetString(string s, bool firstData, char splitFirstData)
        {
            // Appending s to an empty string turns a null s into "" before Trim, so no null check
            // is needed.
            string str = string.Empty;

            str += s;

            str = str.Trim();

            if (!firstData)
            {
                return str;
            }

            // A blank string skips the split and is returned as the empty trimmed value.
            if (!string.IsNullOrWhiteSpace(str))
            {
                string[] parts = str.Split(splitFirstData);

                if (!CollectionHelper.IsNullOrEmpty(parts))
                {
                    // Keeps only the first piece; a string without the separator splits into one
                    // piece and comes back unchanged.
                    str = string.Empty;

                    str += parts[0];
                }
            }

            return str;
        }

        /// <summary>
        /// Maps a direction code to the enum, ignoring case and outer spaces: " i " gives inbound
        /// and "o" gives outbound. Anything else, including null, blank or longer text such as
        /// "IN", gives direction.NULL.
        /// </summary>
        public static direction StrToDir(string dir)
        {
            string str = string.Empty;

            str += dir;

            direction result = direction.NULL;

            str = str.Trim().ToUpper();

            if (string.IsNullOrWhiteSpace(str))
            {
                return result;
            }

            // Both tests run in turn; at most one can match, so the later line never overwrites a
            // hit from the earlier one.
            result = str == "I" ? direction.inbound : result;
            result = str == "O" ? direction.outbound : result;

            return result;
        }

        /// <summary>
        /// When sameDirection is true, this keeps records whose direction equals dir. When it is false,
        /// it keeps records whose direction is known but differs from dir. Records with a blank or
        /// unknown direction are always dropped. GMB and CTB read the dir field, KMB and LWB read bound.
        /// For any other operator routeStops stays null and nothing is added.
        /// </summary>
        static void ToPrivate(IList<RouteStopData> src, List<RouteStopData> result, company_id cid, direction dir, bool sameDirection)
        {
            // Stays null for an operator with no case below, and the IsNullOrEmpty guard then adds
            // nothing.
            IEnumerable<RouteStopData> routeStops = null;

            if (sameDirection)
            {
                switch (cid)
                {
                    case company_id.GMB:
                    case company_id.CTB:

                        // ToArray runs the filter here, once, so StrToDir is evaluated per record
                        // before AddRange.
                        routeStops = src.Where(x => StrToDir(x.dir) != direction.NULL && StrToDir(x.dir) == dir).ToArray();

                        break;

                    case company_id.KMB:

                        routeStops = src.Where(x => StrToDir(x.bound) != direction.NULL && StrToDir(x.bound) == dir).ToArray();

                        break;

                    case company_id.LWB:

                        routeStops = src.Where(x => StrToDir(x.bound) != direction.NULL && StrToDir(x.bound) == dir).ToArray();

                        break;
                }

                // result is the caller's list; matches are appended to whatever it already holds.
                if (!CollectionHelper.IsNullOrEmpty(routeStops))
                {
                    result.AddRange(routeStops);
                }

                return;
            }

            // Opposite-direction branch; these queries stay lazy, so the filter runs again each
            // time the sequence is enumerated, first by the emptiness check and then by AddRange.
            switch (cid)
            {
                case company_id.GMB:
                case company_id.CTB:

                    routeStops = src.Where(x => StrToDir(x.dir) != direction.NULL && StrToDir(x.dir) != dir);

                    break;

                case company_id.KMB:

                    routeStops = src.Where(x => StrToDir(x.bound) != direction.NULL && StrToDir(x.bound) != dir);

                    break;

                case company_id.LWB:

                    routeStops = src.Where(x => StrToDir(x.bound) != direction.NULL && StrToDir(x.bound) != dir);

                    break;
            }

            if (!CollectionHelper.IsNullOrEmpty(routeStops))
            {
                result.AddRange(routeStops);
            }
        }

        /// <summary>
        /// Extension entry point for ToPrivate: always returns a new list, empty when src is null
        /// or empty, so callers need no null check.
        /// </summary>
        internal static List<RouteStopData> To(this IList<RouteStopData> src, company_id cid, direction dir, bool sameDirection)
        {
            List<RouteStopData> result = new();

            if (!CollectionHelper.IsNullOrEmpty(src))
            {
                ToPrivate(src, result, cid, dir, sameDirection);
            }

            return result;
        }

        /// <summary>
        /// Empties a caller-owned list in place, guarding the Clear call with
        /// CollectionHelper.IsNullOrEmpty.
        /// </summary>
        internal static void ClearList<T>(IList<T> src)
        {
            if (!CollectionHelper.IsNullOrEmpty(src))
            {
                src.Clear();
            }
        }

        /// <summary>
        /// Builds the code pair used by the ParesRoutesKmbLwb CHS, CHT and ENG methods. With
        /// reverseInOutBound true, a bound of "O" counts as inbound and "I" as outbound.
        /// </summary>
        internal static InOutBound GetInOutBound(bool reverseInOutBound)
        {
            InOutBound result = new();

            if (reverseInOutBound)
            {
                result.InBound = "O";
                result.OutBound = "I";
            }
            else
            {
                result.InBound = "I";
                result.OutBound = "O";
            }

            return result;
        }

        /// <summary>
        /// Returns the token's text form, trimmed; a null token, as from a missing JSON property,
        /// gives "".
        /// </summary>
        internal static string Trim(JToken src)
        {
            if (src == null)
            {
                return string.Empty;
            }

            string str = string.Empty;

            str += src;

            str = str.Trim();

            return str;
        }

        /// <summary>
        /// Returns an empty dictionary when the trimmed text is not numeric, otherwise one entry
        /// keyed true holding the parsed value. ToInt reads this shape.
        /// </summary>
        internal static Dictionary<bool, int> To(JToken src)
        {
            string str = Trim(src);

            Dictionary<bool, int> result = new();

            if (str.IsNumeric())
            {
                result.Add(true, str.ToInt32());
            }

            return result;
        }

        /// <summary>
        /// Writes the value under key true into result; an empty dictionary leaves result as the
        /// caller set it, which is how a default survives.
        /// </summary>
        internal static void ToInt(Dictionary<bool, int> src, ref int result)
        {
            if (src.Count > 0)
            {
                foreach (var kvp in src)
                {
                    if (kvp.Key)
                    {
                        result = kvp.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Example: a token "3" gives 3; a missing token or "abc" leaves the default 0.
        /// </summary>
        internal static int GetInt(JToken src)
        {
            var x = To(src);

            int result = 0;

            ToInt(x, ref result);

            return result;
        }

        /// <summary>
        /// Builds a RouteNLB from one route object; missing properties become "" and non-numeric
        /// flags become 0.
        /// </summary>
        internal static RouteNLB ParseRouteNLB(JToken v)
        {
            JToken routeId = v["routeId"];
            JToken routeNo = v["routeNo"];
            JToken routeName_c = v["routeName_c"];
            JToken routeName_s = v["routeName_s"];
            JToken routeName_e = v["routeName_e"];
            JToken overnightRoute = v["overnightRoute"];
            JToken specialRoute = v["specialRoute"];

            // The spaces given by BusConstants.Space are removed from the Chinese names (_c and
            // _s) only; the English name keeps its spaces.
            var route = new RouteNLB()
            {
                RouteId = Trim(routeId),
                RouteNo = Trim(routeNo),
                Name_c = Trim(routeName_c).Replace(BusConstants.Space.ToString(), string.Empty),
                Name_s = Trim(routeName_s).Replace(BusConstants.Space.ToString(), string.Empty),
                Name_e = Trim(routeName_e)
            };

            var x = To(overnightRoute);
            var y = To(specialRoute);

            int temp = 0;

            ToInt(x, ref temp);

            route.Overnight = temp;

            // Reset so a non-numeric specialRoute gives 0 instead of keeping the overnight value.
            temp = 0;

            ToInt(y, ref temp);

            route.Special = temp;

            return route;
        }

        /// <summary>
        /// Builds a StopNLB from one stop object; coordinates and fares are kept as trimmed text,
        /// not parsed.
        /// </summary>
        internal static StopNLB ParseStopNLB(JToken v)
        {
            JToken stopId = v["stopId"];
            JToken stopName_c = v["stopName_c"];
            JToken stopName_s = v["stopName_s"];
            JToken stopName_e = v["stopName_e"];
            JToken stopLocation_c = v["stopLocation_c"];
            JToken stopLocation_s = v["stopLocation_s"];
            JToken stopLocation_e = v["stopLocation_e"];
            JToken latitude = v["latitude"];
            JToken longitude = v["longitude"];
            JToken fare = v["fare"];
            JToken fareHoliday = v["fareHoliday"];
            JToken someDepartureObserveOnly = v["someDepartureObserveOnly"];

            var stop = new StopNLB()
            {
                StopId = Trim(stopId),
                Name_c = Trim(stopName_c),
                Name_s = Trim(stopName_s),
                Name_e = Trim(stopName_e),
                Location_c = Trim(stopLocation_c),
                Location_s = Trim(stopLocation_s),
                Location_e = Trim(stopLocation_e),
                latitude = Trim(latitude),
                longitude = Trim(longitude),
                fare = Trim(fare),
                fareHoliday = Trim(fareHoliday)
            };

            // someDepartureObserveOnly is the only numeric field here and falls back to 0 when
            // missing or not numeric.
            var x = To(someDepartureObserveOnly);

            int temp = 0;

            ToInt(x, ref temp);

            stop.someDepartureObserveOnly = temp;

            return stop;
        }

        /// <summary>
        /// s only gates the add: a blank label adds nothing and returns false, otherwise a new
        /// RouteData built from d is appended.
        /// </summary>
        internal static bool ParseRoutes(List<RouteData> result, RouteData d, string s)
        {
            if (string.IsNullOrWhiteSpace(s))
            {
                return false;
            }

            result.Add(new RouteData(d));

            return true;
        }

        /// <summary>
        /// Appends d to result when its bound matches dir, using the built label only as a gate. A
        /// record with a blank bound, or v not a RouteData, is skipped and gives true. A non-blank
        /// bound on the other side leaves str null, so ParseRoutes fails and this returns false.
        /// </summary>
        internal static bool ParesRoutesKmbLwb(List<RouteData> result, company_id cid, direction dir, object v, bool reverseInOutBound)
        {
            if (v is RouteData d)
            {
                string str = null;

                string dirInSymbol;
                string dirOutSymbol;

                // reverseInOutBound swaps which code counts as inbound, the same pair
                // GetInOutBound builds.
                if (reverseInOutBound)
                {
                    dirInSymbol = "O";
                    dirOutSymbol = "I";
                }
                else
                {
                    dirInSymbol = "I";
                    dirOutSymbol = "O";
                }

                // Any dir other than inbound, including direction.NULL, takes the outbound branch.
                if (dir == direction.inbound)
                {
                    if (!string.IsNullOrWhiteSpace(d.bound))
                    {
                        if (d.bound.ToUpper().Trim() == dirInSymbol)
                        {
                            // KMB gets the V2 label with an inbound flag; every other operator
                            // gets the plain label.
                            if (cid == company_id.KMB)
                            {
                                str = d.ToLabelStringV2(true);
                            }
                            else
                            {
                                str = d.ToLabelString();
                            }
                        }

                        // Runs even when the bound did not match, so a mismatched record makes the
                        // whole call return false.
                        if (!ParseRoutes(result, d, str))
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    if (!string.IsNullOrWhiteSpace(d.bound))
                    {
                        if (d.bound.ToUpper().Trim() == dirOutSymbol)
                        {
                            if (cid == company_id.KMB)
                            {
                                str = d.ToLabelStringV2(false);
                            }
                            else
                            {
                                str = d.ToLabelString();
                            }
                        }

                        if (!ParseRoutes(result, d, str))
                        {
                            return false;
                        }
                    }
                }
            }

            // Reached for non-RouteData input and for every record that was added or skipped
            // without failure.
            return true;
        }

        /// <summary>
        /// True when cid is not among noNeeds. Calling with no extra arguments passes an empty
        /// array and gives true; an explicit null array gives false.
        /// </summary>
        internal static bool IsCompanyIdOK(company_id cid, params company_id[] noNeeds)
        {
            if (noNeeds == null)
            {
                return false;
            }

            return !noNeeds.Contains(cid);
        }

        /// <summary>
        /// Appends the records whose bound is "I" (for inbound) or "O" (for any other dir),
        /// ignoring case and outer spaces. Null entries are skipped, and no reverse mapping applies
        /// here.
        /// </summary>
        internal static void CastRouteStopDatasKmbLwb(direction dir, IList<RouteStopData> src, List<RouteStopData> result)
        {
            IEnumerable<RouteStopData> y;
            if (dir == direction.inbound)
            {
                // Prefixing string.Empty makes a null bound compare as "" so it never matches.
                y = src.Where(x => (x is not null) && (string.Empty + x.bound).Trim().ToUpper() == "I").Cast<RouteStopData>();
            }
            else
            {
                y = src.Where(x => (x is not null) && (string.Empty + x.bound).Trim().ToUpper() == "O").Cast<RouteStopData>();
            }

            if (!CollectionHelper.IsNullOrEmpty(y))
            {
                result.AddRange(y);
            }
        }

        /// <summary>
        /// Splits routes between KMB and LWB by route number: KMB keeps routes not in
        /// RouteNumbersLWB and LWB keeps only routes in it. Any other cid gets an empty list.
        /// </summary>
        internal static IList<RouteData> ExceptRoutesKmbLwb(company_id cid, IList<RouteData> src, string[] RouteNumbersLWB)
        {
            List<RouteData> result = new();

            if (cid == company_id.KMB)
            {
                // routes is a lazy projection and never null; its Any() is true whenever src has
                // an element, so the filter below comes down to list membership.
                var routes = src.Select(x => src.Any() && !string.IsNullOrWhiteSpace(x.route));

                if (routes is not null)
                {
                    IEnumerable<RouteData> routeDatas = src.Where(x => routes.Any() && !RouteNumbersLWB.Contains(x.route));

                    if (!CollectionHelper.IsNullOrEmpty(routeDatas))
                    {
                        result.AddRange(routeDatas);
                    }
                }
            }
            else if (cid == company_id.LWB)
            {
                var routes = src.Select(x => src.Any() && !string.IsNullOrWhiteSpace(x.route));

                if (routes is not null)
                {
                    // Same membership test as the KMB branch, inverted to keep only listed route
                    // numbers.
                    IEnumerable<RouteData> routeDatas = src.Where(x => routes.Any() && RouteNumbersLWB.Contains(x.route));

                    if (!CollectionHelper.IsNullOrEmpty(routeDatas))
                    {
                        result.AddRange(routeDatas);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Route-stop counterpart of ExceptRoutesKmbLwb over an object list: KMB keeps stops whose
        /// route is not in RouteNumbersLWB and LWB keeps those whose route is. Cast throws
        /// InvalidCastException if an element is not a RouteStopData.
        /// </summary>
        internal static IList<RouteStopData> ExceptRouteStopsKmbLwb(company_id cid, IList<object> src, string[] RouteNumbersLWB)
        {
            List<RouteStopData> result = new();

            if (cid == company_id.KMB)
            {
                IEnumerable<RouteStopData> routeStopDatas = src.Cast<RouteStopData>().Where(x => src.Any() && !RouteNumbersLWB.Contains(x.route));

                if (!CollectionHelper.IsNullOrEmpty(routeStopDatas))
                {
                    result.AddRange(routeStopDatas);
                }
            }
            else if (cid == company_id.LWB)
            {
                IEnumerable<RouteStopData> routeStopDatas = src.Cast<RouteStopData>().Where(x => src.Any() && RouteNumbersLWB.Contains(x.route));

                if (!CollectionHelper.IsNullOrEmpty(routeStopDatas))
                {
                    result.AddRange(routeStopDatas);
                }
            }

            return result;
        }

        /// <summary>
        /// Picks the direction to use for a route stop: KMB and LWB fall back to Bound when Dir is
        /// direction.NULL, while GMB and every other operator use Dir alone, even when it is NULL.
        /// </summary>
        public static direction CorrectDirection(company_id cid, RouteStopData routeStop)
        {
            direction dir;

            switch (cid)
            {
                case company_id.GMB:

                    dir = routeStop.Dir;

                    break;

                case company_id.KMB:

                    dir = routeStop.Dir;

                    if (dir is direction.NULL)
                    {
                        dir = routeStop.Bound;
                    }

                    break;

                case company_id.LWB:

                    dir = routeStop.Dir;

                    if (dir is direction.NULL)
                    {
                        dir = routeStop.Bound;
                    }

                    break;

                default:

                    dir = routeStop.Dir;

                    break;
            }

            return dir;
        }

        /// <summary>
        /// Builds the BUS_ETA request for one stop, keyed by its trimmed stop id; a null stop
        /// becomes "".
        /// </summary>
        static BusResult MakeBusEtaBusResult(company_id cid, direction dir, StopDataAdvance src)
        {
            BusResult t2 = new(BusDataTypes.BUS_ETA, cid, dir)
            {
                BusStop = (string.Empty + src.stop).Trim()
            };

            return t2;
        }

        /// <summary>
        /// Builds one numbered display entry per stop in the language of uiCulture, with English as
        /// the fallback. It also sets each stop's Index in place, so the caller's list is changed.
        /// </summary>
        public static IList<TextTag> ToStopsAdvanceTextTag(UICultureFlags uiCulture, company_id cid, direction dir, IList<StopDataAdvance> stops)
        {
            List<TextTag> result = new();

            int x;
            TextTag y;

            switch (uiCulture)
            {
                case UICultureFlags.zh_CHS:

                    for (x = 0; x < stops.Count; x++)
                    {
                        // Index is 1-based: the third stop (x = 2) gets Index 3 and text "3" +
                        // BusConstants.Colon + its label.
                        stops[x].Index = x + 1;

                        // Tag carries the ETA request for this stop and Tag2 the stop record
                        // itself, so a selection can reach both.
                        TextTag t1 = new()
                        {
                            Text = string.Empty + stops[x].Index + BusConstants.Colon + stops[x].ToLabelStringCHS(),
                            Tag = MakeBusEtaBusResult(cid, dir, stops[x]),
                            Tag2 = stops[x]
                        };

                        y = t1;

                        result.Add(y);
                    }

                    break;

                case UICultureFlags.zh_CHT:

                    for (x = 0; x < stops.Count; x++)
                    {
                        stops[x].Index = x + 1;

                        TextTag t1 = new()
                        {
                            Text = string.Empty + stops[x].Index + BusConstants.Colon + stops[x].ToLabelStringCHT(),
                            Tag = MakeBusEtaBusResult(cid, dir, stops[x]),
                            Tag2 = stops[x]
                        };

                        y = t1;

                        result.Add(y);
                    }

                    break;

                default:

                    for (x = 0; x < stops.Count; x++)
                    {
                        stops[x].Index = x + 1;

                        TextTag t1 = new()
                        {
                            Text = string.Empty + stops[x].Index + BusConstants.Colon + stops[x].ToLabelStringENG(),
                            Tag = MakeBusEtaBusResult(cid, dir, stops[x]),
                            Tag2 = stops[x]
                        };

                        y = t1;

                        result.Add(y);
                    }

                    break;
            }

            return result;
        }

        /// <summary>
        /// Casts every element of src to T and appends them; Cast throws InvalidCastException on
        /// the first element that is not a T.
        /// </summary>
        internal static void AddRange<T>(IEnumerable<object> src, List<T> result)
        {
            var z = src.Cast<T>();

            if (!CollectionHelper.IsNullOrEmpty(z))
            {
                result.AddRange(z);
            }
        }

        /// <summary>
        /// As AddRange above, but when distinct is set, duplicates under T's default equality are
        /// dropped within src. Items already in result are not compared.
        /// </summary>
        internal static void AddRange<T>(IEnumerable<object> src, List<T> result, bool distinct)
        {
            IEnumerable<T> z;

            if (distinct)
            {
                z = src.Cast<T>().Distinct();
            }
            else
            {
                z = src.Cast<T>();
            }

            if (!CollectionHelper.IsNullOrEmpty(z))
            {
                result.AddRange(z);
            }
        }

        /// <summary>
        /// Appends a TextTag showing s, tagged with a TRAFFIC_NEWS BusResult whose Tag is s, and
        /// carrying d. A blank s adds nothing and returns false.
        /// </summary>
        internal static bool AddTextTagLast(IList<TextTag> result, company_id cid, direction dir, RouteData d, string s)
        {
            if (string.IsNullOrWhiteSpace(s))
            {
                return false;
            }

            BusResult tag = new(BusDataTypes.TRAFFIC_NEWS, cid, dir)
            {
                Tag = s
            };

            result.Add(new TextTag(s, tag, d));

            return true;
        }

        /// <summary>
        /// Like ParseRoutes: a blank s returns false; otherwise a new RouteData built from d is
        /// appended. cid and dir are not read.
        /// </summary>
        internal static bool AddRoutesLast(List<RouteData> result, company_id cid, direction dir, RouteData d, string s)
        {
            if (string.IsNullOrWhiteSpace(s))
            {
                return false;
            }

            result.Add(new RouteData(d));

            return true;
        }

        /// <summary>
        /// Parses the route list reply into RouteNLB objects held in ListResult, building each one
        /// the same way ParseRouteNLB does. The result keeps the raw json in JsonFile and always
        /// comes back with a list, empty when json is blank or has no "routes" array.
        /// </summary>
        internal static BusResult GetRoutesJsonNLB(BusResult param, string json)
        {
            var dataType = param.BusDataType;
            company_id cid = param.CompanyId;

            BusResult result = null;

            result = new(dataType, cid, param.Dir)
            {
                ListResult = new List<object>(),
                JsonFile = json
            };

            if (!string.IsNullOrWhiteSpace(json))
            {
                // JObject.Parse throws JsonReaderException when the text is not valid JSON or its
                // root is not an object; nothing here catches it.
                JObject jObject_res = JObject.Parse(json);

                if (jObject_res is null)
                {
                    return result;
                }

                // A missing "routes" property, or one that is not an array, returns the empty
                // result instead of failing.
                JArray jArray_data = jObject_res["routes"] as JArray;

                if (jArray_data is null)
                {
                    return result;
                }

                foreach (JToken v in jArray_data)
                {
                    JToken routeId = v["routeId"];
                    JToken routeNo = v["routeNo"];
                    JToken routeName_c = v["routeName_c"];
                    JToken routeName_s = v["routeName_s"];
                    JToken routeName_e = v["routeName_e"];
                    JToken overnightRoute = v["overnightRoute"];
                    JToken specialRoute = v["specialRoute"];

                    var route = new RouteNLB()
                    {
                        RouteId = Trim(routeId),
                        RouteNo = Trim(routeNo),
                        Name_c = Trim(routeName_c).Replace(BusConstants.Space.ToString(), string.Empty),
                        Name_s = Trim(routeName_s).Replace(BusConstants.Space.ToString(), string.Empty),
                        Name_e = Trim(routeName_e)
                    };

                    var x = To(overnightRoute);
                    var y = To(specialRoute);

                    int temp = 0;

                    ToInt(x, ref temp);

                    route.Overnight = temp;

                    temp = 0;

                    ToInt(y, ref temp);

                    route.Special = temp;

                    // Appended as object, since ListResult is a List<object>; readers must cast
                    // back to RouteNLB.
                    result.ListResult.Add(route);
                }
            }

            return result;
        }

        /// <summary>
        /// Parses a reply whose "data" array holds entries with a "Route" object and a "Stop"
        /// array, giving one RouteStopNLB per entry. Blank json or a missing "data" array gives an
        /// empty list; invalid JSON throws from JObject.Parse.
        /// </summary>
        internal static List<RouteStopNLB> GetStopsJsonNLB(string json)
        {
            List<RouteStopNLB> result = new();

            if (!string.IsNullOrWhiteSpace(json))
            {
                JObject jObject_res = JObject.Parse(json);

                if (jObject_res is null)
                {
                    return result;
                }

                JArray jArray_data = jObject_res["data"] as JArray;

                if (jArray_data is null)
                {
                    return result;
                }

                foreach (JToken jToken in jArray_data)
                {
                    JToken jToken_Route = jToken["Route"];
                    JToken jToken_Stop = jToken["Stop"];

                    // Entries without a Route are dropped, along with any stops they hold.
                    if (jToken_Route != null)
                    {
                        RouteStopNLB routeStop = new();
                        routeStop.Route = ParseRouteNLB(jToken_Route);

                        // A missing or non-array Stop still keeps the route, with no stops added.
                        if (jToken_Stop is JArray jArray_Stop)
                        {
                            foreach (JToken v in jArray_Stop)
                            {
                                StopNLB stop = ParseStopNLB(v);
                                routeStop.Stop.Add(stop);
                            }
                        }

                        result.Add(routeStop);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Like ExceptRoutesKmbLwb, but routes with a blank number are never kept by the filter,
        /// and an empty filter result falls back to all of src. Example: LWB with none of src's
        /// routes in RouteNumbersLWB returns every route. A cid other than KMB or LWB gives an
        /// empty list.
        /// </summary>
        internal static IList<RouteData> ExceptRoutesKmbLwbNew(company_id cid, IList<RouteData> src, string[] RouteNumbersLWB)
        {
            List<RouteData> result = new();

            if (CollectionHelper.IsNullOrEmpty(src))
            {
                return result;
            }

            if (cid == company_id.KMB)
            {
                IEnumerable<RouteData> routeDatas = src.Where(x => src.Any() && !string.IsNullOrWhiteSpace(x.route) && !RouteNumbersLWB.Contains(x.route));

                if (!CollectionHelper.IsNullOrEmpty(routeDatas))
                {
                    if (!CollectionHelper.IsNullOrEmpty(routeDatas))
                    {
                        result.AddRange(routeDatas);
                    }
                }
                else
                {
                    // Fallback: when nothing passes the KMB filter, every input route is returned,
                    // blanks included.
                    result.AddRange(src);
                }
            }
            else if (cid == company_id.LWB)
            {
                IEnumerable<RouteData> routeDatas = src.Where(x => src.Any() && !string.IsNullOrWhiteSpace(x.route) && RouteNumbersLWB.Contains(x.route));

                if (!CollectionHelper.IsNullOrEmpty(routeDatas))
                {
                    if (!CollectionHelper.IsNullOrEmpty(routeDatas))
                    {
                        result.AddRange(routeDatas);
                    }
                }
                else
                {
                    // Same fallback for LWB: an empty match keeps the whole input.
                    result.AddRange(src);
                }
            }

            return result;
        }

        /// <summary>
        /// Same behaviour as AddTextTagLast: a blank s returns false, otherwise a TRAFFIC_NEWS
        /// TextTag showing s is appended. The ParesRoutesKmbLwb CHS, CHT and ENG methods use it.
        /// </summary>
        internal static bool ParseRoutesLast(IList<TextTag> result, company_id cid, direction dir, RouteData d, string s)
        {
            if (string.IsNullOrWhiteSpace(s))
            {
                return false;
            }

            BusResult tag = new(BusDataTypes.TRAFFIC_NEWS, cid, dir)
            {
                Tag = s
            };

            result.Add(new TextTag(s, tag, d));

            return true;
        }

        /// <summary>
        /// Simplified Chinese variant: appends a TextTag labelled for d when its bound matches dir
        /// under inOutBound, which comes from GetInOutBound. A blank bound is skipped with true; a
        /// bound on the other side leaves str null and returns false.
        /// </summary>
        internal static bool ParesRoutesKmbLwbCHS(IList<TextTag> result, company_id cid, direction dir, object v, InOutBound inOutBound)
        {
            if (v is RouteData d)
            {
                string str = null;

                if (dir == direction.inbound)
                {
                    if (!string.IsNullOrWhiteSpace(d.bound))
                    {
                        if (d.bound.ToUpper().Trim() == inOutBound.InBound)
                        {
                            // KMB and LWB get the plain CHS label; only other operators get the V2
                            // label with an inbound flag.
                            if (cid == company_id.KMB || cid == company_id.LWB)
                            {
                                str = d.ToLabelStringCHS();
                            }
                            else
                            {
                                str = d.ToLabelStringV2CHS(true);
                            }
                        }

                        // Called whether or not the bound matched, so a mismatched record fails
                        // the call.
                        if (!ParseRoutesLast(result, cid, dir, d, str))
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    if (!string.IsNullOrWhiteSpace(d.bound))
                    {
                        if (d.bound.ToUpper().Trim() == inOutBound.OutBound)
                        {
                            if (cid == company_id.KMB || cid == company_id.LWB)
                            {
                                str = d.ToLabelStringCHS();
                            }
                            else
                            {
                                str = d.ToLabelStringV2CHS(false);
                            }
                        }

                        if (!ParseRoutesLast(result, cid, dir, d, str))
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Traditional Chinese twin of ParesRoutesKmbLwbCHS, with the same matching, labels chosen
        /// by operator, and return values.
        /// </summary>
        internal static bool ParesRoutesKmbLwbCHT(IList<TextTag> result, company_id cid, direction dir, object v, InOutBound inOutBound)
        {
            if (v is RouteData d)
            {
                string str = null;

                if (dir == direction.inbound)
                {
                    if (!string.IsNullOrWhiteSpace(d.bound))
                    {
                        if (d.bound.ToUpper().Trim() == inOutBound.InBound)
                        {
                            if (cid == company_id.KMB || cid == company_id.LWB)
                            {
                                str = d.ToLabelStringCHT();
                            }
                            else
                            {
                                str = d.ToLabelStringV2CHT(true);
                            }
                        }

                        if (!ParseRoutesLast(result, cid, dir, d, str))
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    if (!string.IsNullOrWhiteSpace(d.bound))
                    {
                        if (d.bound.ToUpper().Trim() == inOutBound.OutBound)
                        {
                            if (cid == company_id.KMB || cid == company_id.LWB)
                            {
                                str = d.ToLabelStringCHT();
                            }
                            else
                            {
                                str = d.ToLabelStringV2CHT(false);
                            }
                        }

                        if (!ParseRoutesLast(result, cid, dir, d, str))
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// English twin of ParesRoutesKmbLwbCHS, using the ENG labels under the same rules.
        /// </summary>
        internal static bool ParesRoutesKmbLwbENG(IList<TextTag> result, company_id cid, direction dir, object v, InOutBound inOutBound)
        {
            if (v is RouteData d)
            {
                string str = null;

                if (dir == direction.inbound)
                {
                    if (!string.IsNullOrWhiteSpace(d.bound))
                    {
                        if (d.bound.ToUpper().Trim() == inOutBound.InBound)
                        {
                            if (cid == company_id.KMB || cid == company_id.LWB)
                            {
                                str = d.ToLabelStringENG();
                            }
                            else
                            {
                                str = d.ToLabelStringV2ENG(true);
                            }
                        }

                        if (!ParseRoutesLast(result, cid, dir, d, str))
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    if (!string.IsNullOrWhiteSpace(d.bound))
                    {
                        if (d.bound.ToUpper().Trim() == inOutBound.OutBound)
                        {
                            if (cid == company_id.KMB || cid == company_id.LWB)
                            {
                                str = d.ToLabelStringENG();
                            }
                            else
                            {
                                str = d.ToLabelStringV2ENG(false);
                            }
                        }

                        if (!ParseRoutesLast(result, cid, dir, d, str))
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }
    }
}
