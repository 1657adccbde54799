/*
 * Turns bus data requests into URLs, and JSON responses into BusResult contents. Instance methods
 * build the request addresses. Companies KMB, LWB and KMBnLWB get paths under the KMB host, and
 * any other company id gets a citybus path with the id as a segment. The NLB methods build
 * query-string addresses instead. The static Get and Gets methods take JSON text, deserialize it
 * into the wrapper type chosen by a BusDataTypes value, and append the result to a caller-owned
 * BusResult. The URL builders and the parsers share no state, so callers fetch the text themselves
 * between the two steps.
 */
using EvroLio.Utils;
using EvroLio.Utils.Webs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Newtonsoft.Json;
using TrafficDataLibs.BusLibs;

namespace TrafficLibs.BusLibs
{
    public class BusReader
    {
        #region Get Requests - Using Request

        /// <summary>
        /// Prefix for every non-KMB-group URL below; it ends in a slash, so segment names such as
        /// route or eta are appended by plain concatenation.
        /// </summary>
        private string UrlHeader { get; } = "https://rt.data.gov.hk/v2/transport/citybus/";
        /// <summary>
        /// Prefix used whenever the company id is KMB, LWB or KMBnLWB; the KMB-group paths carry no
        /// company segment except in Url_Company.
        /// </summary>
        private string UrlHeader_KMB { get; } = "https://data.etabus.gov.hk/v1/transport/kmb/";

        /// <summary>
        /// Literal path segment placed between the prefix and the company id in Url_Company; it is
        /// this text itself, not an id.
        /// </summary>
        private readonly string company = "company";

        /// <summary>
        /// Also the host of the NLB addresses, which are built from it when the reader is
        /// initialized.
        /// </summary>
        private const string BaseUrl = "https://rt.data.gov.hk/";
        private const string SubUrlCtbNwfb = "v2/transport/citybus/";

        private const string BaseUrl_KMB = "https://data.etabus.gov.hk/";
        private const string SubUrl_KMB = "v1/transport/kmb/";

        /// <summary>
        /// Complete KMB addresses exposed to callers; each equals UrlHeader_KMB followed by the
        /// segment name.
        /// </summary>
        public const string RouteStopUrlKMB = "https://data.etabus.gov.hk/v1/transport/kmb/route-stop";
        public const string StopUrlKMB = "https://data.etabus.gov.hk/v1/transport/kmb/stop";


        /// <summary>
        /// Marked obsolete with error set to true, so any call site fails to compile; the body only
        /// forwards to a new WebUtils instance.
        /// </summary>
        [Obsolete("改用 WebUtils", true)]
        public static async Task<string> PostJsonAsync(string url, string jsonContent = null)
        {
            return await new WebUtils().PostJsonAsync(url, jsonContent);
        }

        [Obsolete("改用 WebUtils", true)]
        public static async Task<string> ReadUrlAsStringAsync(string url)
        {
            return await new WebUtils().ReadStringAsync(url);
        }

        #endregion Get Requests - Using Request using HttpWebRequest ///////////////////////////////////

        #region Get Request - service_type : Route

        #region Get Request - service_type : Route/Single Behaviour

        /// <summary>
        /// Fills result from a JSON object whose shape dType names; null or blank text returns at
        /// once and leaves result untouched. Only dType, not the type argument, decides what is
        /// deserialized.
        /// </summary>
        public static void Get<T>(BusDataTypes dType, BusResult result, string json)
        {
            if(string.IsNullOrWhiteSpace(json))
            {
                return;
            }

            SetGetParam(dType, result, json);
        }

        /// <summary>
        /// Dispatches on the runtime type of the deserialized wrapper and appends its data member
        /// through BusBase.Append. A null wrapper, from the JSON text null or from a dType that
        /// ConvertTo has no case for, adds nothing.
        /// </summary>
        private static void SetGetParam(BusDataTypes dType, BusResult result, string json)
        {
            object d = ConvertTo(dType, json);

            if(d == null) return;

            if(d is Company)
            {
                Company company = d as Company;
                BusBase.Append(result, company.data);
            }

            if(d is RouteList)
            {
                RouteList routeList = d as RouteList;
                BusBase.Append(result, routeList.data);
            }

            if(d is Route)
            {
                Route route = d as Route;
                BusBase.Append(result, route.data);
            }

            if(d is Stop)
            {
                Stop stop = d as Stop;
                BusBase.Append(result, stop.data);
            }

            if(d is StopOne)
            {
                StopOne stopOne = d as StopOne;
                BusBase.Append(result, stopOne.data);
            }

            if(d is RouteStop)
            {
                RouteStop routeStop = d as RouteStop;
                BusBase.Append(result, routeStop.data);
            }

            if(d is ETA)
            {
                ETA eta = d as ETA;
                BusBase.Append(result, eta.data);
            }
        }

        /// <summary>
        /// Maps dType to a wrapper type and deserializes v into it; Stop and Stops both give a
        /// Stop, so single-stop responses can be appended one after another to the same result.
        /// Types without a case, such as StopOne or StopsAdvance, return null. Malformed JSON makes
        /// JsonConvert throw, and nothing here or in Get catches it.
        /// </summary>
        private static object ConvertTo(BusDataTypes dType, string v)
        {

            object d = null;


            switch (dType)
            {

                case BusDataTypes.Companies:
                    d = JsonConvert.DeserializeObject<Company>(v);
                    break;

                case BusDataTypes.RoutesList:
                    d = JsonConvert.DeserializeObject<RouteList>(v);
                    break;

                case BusDataTypes.Route:
                    d = JsonConvert.DeserializeObject<Route>(v);
                    break;

                case BusDataTypes.Stop:
                    d = JsonConvert.DeserializeObject<Stop>(v);
                    break;

                case BusDataTypes.Stops:
                    d = JsonConvert.DeserializeObject<Stop>(v);
                    break;

                case BusDataTypes.RouteStops:
                    d = JsonConvert.DeserializeObject<RouteStop>(v);
                    break;

                case BusDataTypes.ETAS:
                    d = JsonConvert.DeserializeObject<ETA>(v);
                    break;
            }

            return d;
        }

        #endregion Get Request - service_type : Route/Single Behaviour

        #region Get Request - service_type : Route/List Behaviour

        /// <summary>
        /// List counterpart of Get: expects a top-level JSON array and, like Get, ignores null or
        /// blank text.
        /// </summary>
        public static void Gets<T>(BusDataTypes dType, BusResult result, string json)
        {
            if(string.IsNullOrWhiteSpace(json))
            {
                return;
            }

            SetGetParams(dType, result, json);
        }

        /// <summary>
        /// Adds the deserialized wrapper objects themselves through BusResult.AddRange, whereas
        /// SetGetParam appends each wrapper's data member.
        /// </summary>
        private static void SetGetParams(BusDataTypes dType, BusResult result, string json)
        {
            object d = ConvertTos(dType, json);

            if(d == null) return;

            if(d is List<Company> companies)
            {
                BusResult.AddRange(result, companies);
            }

            if(d is List<RouteList> routeLists)
            {
                BusResult.AddRange(result, routeLists);
            }

            if(d is List<Route> routes)
            {
                BusResult.AddRange(result, routes);
            }

            if(d is List<Stop> stops)
            {
                BusResult.AddRange(result, stops);
            }

            if(d is List<StopOne> stopOnes)
            {
                BusResult.AddRange(result, stopOnes);
            }

            if(d is List<RouteStop> routeStops)
            {
                BusResult.AddRange(result, routeStops);
            }

            if(d is List<ETA> etas)
            {
                BusResult.AddRange(result, etas);
            }
        }

        /// <summary>
        /// Same mapping as ConvertTo but into a List of the wrapper; a JSON object instead of an
        /// array makes the deserializer throw.
        /// </summary>
        private static object ConvertTos(BusDataTypes dType, string v)
        {
            object d = null;

            switch(dType)
            {

                case BusDataTypes.Companies:
                    d = JsonConvert.DeserializeObject<List<Company>>(v);
                    break;

                case BusDataTypes.RoutesList:
                    d = JsonConvert.DeserializeObject<List<RouteList>>(v);
                    break;

                case BusDataTypes.Route:
                    d = JsonConvert.DeserializeObject<List<Route>>(v);
                    break;

                case BusDataTypes.Stop:
                    d = JsonConvert.DeserializeObject<List<Stop>>(v);
                    break;

                case BusDataTypes.Stops:
                    d = JsonConvert.DeserializeObject<List<Stop>>(v);
                    break;

                case BusDataTypes.RouteStops:
                    d = JsonConvert.DeserializeObject<List<RouteStop>>(v);
                    break;

                case BusDataTypes.ETAS:
                    d = JsonConvert.DeserializeObject<List<ETA>>(v);
                    break;
            }

            return d;
        }

        #endregion Get Request - service_type : Route/List Behaviour

        #region Combine Urls

        protected readonly string S = "/";

        /// <summary>
        ///     <example>
        ///         For example:
        ///         <code> Combine("http://example.com/myApp/admin/index.php", "products", "5", "edit")</code>
        ///     </example>
        /// </summary>
        /// <param name="uri">string</param>
        /// <param name="segments">params string[]</param>
        /// <returns>
        ///     <code>
        ///         Produces: "http://example.com/myApp/admin/index.php/products/5/edit"
        ///     </code>
        /// </returns>
        public static string Combine(string uri, params string[] segments)
        {
            // A blank base yields null, which the Url_ methods pass straight back to their
            // callers.
            if(string.IsNullOrWhiteSpace(uri))
            {
                return null;
            }

            // No segments returns the base unchanged, trailing slash included.
            if(segments == null || segments.Length == 0)
            {
                return uri;
            }

            // Each step trims trailing slashes from what has been built and leading slashes from
            // the segment, then joins them with one slash. Example: base a/ with segments /b and c
            // gives a/b, then a/b/c. An empty segment leaves a trailing slash, and a null segment
            // throws when TrimStart is called on it.
            return segments.Aggregate(uri, (current, segment) => current.TrimEnd('/') + "/" + segment.TrimStart('/'));
        }

        /// <summary>
        /// Returns the company-information address; the enum id is written as its member name,
        /// which forms the last path segment.
        /// </summary>
        public string Url_Company(company_id id)
        {
            string url;

            // KMB, LWB and KMBnLWB take the KMB host; every other id builds a citybus address.
            if(id == company_id.KMBnLWB || id == company_id.KMB || id == company_id.LWB)
            {
                url = UrlHeader_KMB + company + "/" + id;
            }
            else
            {
                url = UrlHeader + company + "/" + id;
            }

            return url;
        }

        /// <summary>
        /// KMB-group ids share one route-list address with no company segment; other ids append the
        /// id after route.
        /// </summary>
        public string Url_RouteList(company_id id)
        {
            string url;
            if(id == company_id.KMBnLWB || id == company_id.KMB || id == company_id.LWB)
            {
                url = UrlHeader_KMB + "route";
            }
            else
            {
                url = Combine(UrlHeader + "route", "" + id);
            }

            return url;
        }

        /// <summary>
        /// The KMB-group path is route, number, direction name, service type; the other path is
        /// route, company id, number, so dir and service_type only matter for the KMB group.
        /// </summary>
        public string Url_Route(company_id id, string busRouteNumber, direction dir, string service_type)
        {
            string url;
            if(id == company_id.KMBnLWB || id == company_id.KMB || id == company_id.LWB)
            {
                url = Combine(UrlHeader_KMB + "route", busRouteNumber, dir.ToString(), service_type);
            }
            else
            {
                url = Combine(UrlHeader + "route", "" + id, busRouteNumber);
            }

            return url;
        }

        /// <summary>
        /// Both branches build stop followed by the stop number and differ only in host; calling
        /// ToString on a null stopNumber throws.
        /// </summary>
        public string Url_Stop(company_id id, string stopNumber)
        {
            string url;
            if(id == company_id.KMBnLWB || id == company_id.KMB || id == company_id.LWB)
            {
                url = Combine(UrlHeader_KMB + "stop", stopNumber.ToString());
            }
            else
            {
                url = Combine(UrlHeader + "stop", stopNumber.ToString());
            }

            return url;
        }

        /// <summary>
        /// KMB-group order is route-stop, route, direction, service type; other companies get
        /// route-stop, company id, route, direction, with no service type.
        /// </summary>
        public string Url_RouteStop(company_id id, string busNumber, direction dir, string service_type)
        {
            string url;
            if(id == company_id.KMBnLWB || id == company_id.KMB || id == company_id.LWB)
            {
                url = Combine(UrlHeader_KMB + "route-stop", busNumber.ToString(), dir.ToString(), service_type);
            }
            else
            {
                url = Combine(UrlHeader + "route-stop", "" + id, busNumber.ToString(), dir.ToString());
            }

            return url;
        }

        /// <summary>
        /// KMB-group ETA path is eta, stop, route, service type; the other path is eta, company id,
        /// stop, route.
        /// </summary>
        public string Url_ETA(company_id id, string busStop, string busNumber, string service_type)
        {
            string url;
            if(id == company_id.KMBnLWB || id == company_id.KMB || id == company_id.LWB)
            {
                url = Combine(UrlHeader_KMB + "eta", busStop, busNumber, service_type);
            }
            else
            {
                url = Combine(UrlHeader + "eta", "" + id, busStop, busNumber);
            }

            return url;
        }

        /// <summary>
        /// The KMB-group stop-eta address uses only the stop id; for other companies the result
        /// equals the non-KMB path of Url_ETA.
        /// </summary>
        public string Url_StopETA(company_id id, string busStopID, string busNumber)
        {
            string url;
            if(id == company_id.KMBnLWB || id == company_id.KMB || id == company_id.LWB)
            {
                url = Combine(UrlHeader_KMB + "stop-eta", busStopID);
            }
            else
            {
                url = Combine(UrlHeader + "eta", "" + id, busStopID, busNumber);
            }

            return url;
        }
                
        /// <summary>
        /// The KMB-group address uses the route and service type and drops the stop id, while other
        /// companies again get the eta path with stop and route.
        /// </summary>
        public string Url_RouteETA(company_id id, string busStopID, string busNumber, string service_type)
        {
            string url;
            if(id == company_id.KMBnLWB || id == company_id.KMB || id == company_id.LWB)
            {
                url = Combine(UrlHeader_KMB + "route-eta", busNumber, service_type);
            }
            else
            {
                url = Combine(UrlHeader + "eta", "" + id, busStopID, busNumber);
            }

            return url;
        }

        #endregion Combine Urls

        #endregion Get Request - service_type : Route /////////////////////////////////////////////

        #region NWFBDoubleDecker - Get Request

        /// <summary>
        /// Returns the fixed NLB route-list address; it takes no parameters.
        /// </summary>
        public string Url_RouteNLB()
        {
            return RouteUrl_NLB;
        }

        public string Url_StopNLB(string routeId)
        {
            // StopUrl_NLB already holds a query string, so the route id is appended after an
            // ampersand, giving stop.php?action=list&routeId= followed by the id. Values are
            // concatenated as given, with no URL encoding.
            return StopUrl_NLB + And + "routeId=" + routeId;
        }

        public string Url_EtaNLB(string routeId, string stopId, string language)
        {
            // Appends three pairs in the order routeId, stopId, language; route 7, stop 12 and en
            // give action=estimatedArrivals&routeId=7&stopId=12&language=en. The Lang_ properties
            // supply codes for the language argument.
            return EtaUrl_NLB + And + RouteId_NLB + '=' + routeId + And + StopId_NLB + '=' + stopId + And + Language_NLB + '=' + language;
        }

        public string Lang_En_NLB { get; } = "en";
        public string Lang_Zh_NLB { get; } = "zh";
        public string Lang_Cn_NLB { get; } = "cn";

        public string And { get; } = "&";
        public string RouteId_NLB { get; } = "routeId";
        public string StopId_NLB { get; } = "stopId";
        public string Language_NLB { get; } = "language";

        /// <summary>
        /// NLB paths live under BaseUrl, the same host as the citybus paths.
        /// </summary>
        const string SubUrl_NLB = "v2/transport/nlb/";

        /// <summary>
        /// These initializers can read BaseUrl and SubUrl_NLB because both are constants.
        /// </summary>
        string RouteUrl_NLB { get; } = BaseUrl + SubUrl_NLB + "route.php?action=list";
        string StopUrl_NLB { get; } = BaseUrl + SubUrl_NLB + "stop.php?action=list";
        string EtaUrl_NLB { get; } = BaseUrl + SubUrl_NLB + "stop.php?action=estimatedArrivals";

        #endregion NWFBDoubleDecker - Get Request //////////////////////////////////////////////
    }
}
