/*
 * Backs a Hong Kong MTR bus schedule screen with three lists: the routes for a chosen direction,
 * the stops of the chosen route, and the buses due at the chosen stop. Routes come from a
 * comma-separated embedded file. Stops come from posting the route name to the public data.gov.hk
 * MTR bus schedule endpoint, then matching each returned stop id against a '>'-separated embedded
 * stop file. The calls must run in order: a route tap sets RouteNumber, SetStopList(Direction)
 * reads it to fill Stops, and SetBusesList picks a stop by its display text to fill Buses. Footer
 * remarks, status and titles are bindable properties that are updated along the way.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using HKTrafficFaceLibs.FaceLibs;
using HKTrafficFaceLibs.FaceLibs.Faces;
using ClassLibs.ClassLib;
using EvroLio.Utils;
using SRuntime.Runtimes;
using STraffic.STrafficLibs;
using STraffic.STrafficLibs.MtrLibs.MTR.MTRBus;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


namespace IxraTec.ForAllLibs.MtrForAllLibs.MTR.ViewModels
{
    /// <summary>
    /// View model for the three-level route, stop and bus selection. Each bindable list is replaced
    /// as a whole through SetProperty and is never changed in place, so setting it to null clears
    /// the bound view.
    /// </summary>
    public class MtrBusViewModel : ViewModelBase
    {
        #region Fields
        /// <summary>
        /// Runner that supplies localized strings through Res.Get. It is passed to RtsControl and
        /// to the embedded-file reader.
        /// </summary>
        private IRtThisRunner rtThisRunner;
        private IList<TextItem> dirs;
        private IList<TextItem> routes;
        private IList<TextItem> stops;
        /// <summary>
        /// Rows for the bus grid, built by SetBusesList from the selected stop's BusContent
        /// entries.
        /// </summary>
        private IList<GuiView.Libs.MtrForAllLibs.MTR.Models.ModelBusesHeader> buses;
        private string footerRemarks;
        /// <summary>
        /// Route chosen by the last tap. GetRouteNumber2 writes it and SetStopList(Direction) reads
        /// it, so it links the route and stop steps.
        /// </summary>
        private string routeNumber;
        private string message;
        private string messageBusLocation;
        /// <summary>
        /// Parsed status of the last API response. IsStatusError exposes it.
        /// </summary>
        private StatusMtrBusEnum status;
        /// <summary>
        /// Minimum number of comma-separated fields a route line needs, since indexes 0 to 7 are
        /// read.
        /// </summary>
        private const int RouteFormatLineCount = 8;
        /// <summary>
        /// Minimum number of '&gt;'-separated fields a stop line needs, since indexes 0 to 6 are
        /// read.
        /// </summary>
        private const int StopFormatLineCount = 7;

        private string messageNet = string.Empty;

        private string title1 = string.Empty;
        private string title2 = string.Empty;
        private string title3 = string.Empty;
        private string title4 = string.Empty;
        private string time = string.Empty;
        /// <summary>
        /// Embedded route file path given to the constructor and read by both CreateRoutes2
        /// variants.
        /// </summary>
        private string filenameRoute;
        /// <summary>
        /// Embedded stop file path given to the constructor and read by the private SetStopList.
        /// </summary>
        private string filenameStop;
        private bool isRunning;
        #endregion

        /// <summary>
        /// Stores the runner and both embedded file paths. It starts with empty footer remarks and
        /// no routes; nothing is loaded until CreateRoutes2 or CreateRoutes2Async runs.
        /// </summary>
        public MtrBusViewModel(IRtThisRunner rtThisRunner, string fileRouteFullPath, string fileStopFullPath)
        {
            // Removing the handler before adding it keeps it attached only once.
            PropertyChanged -= RunTimeViewModelBase_PropertyChanged;
            PropertyChanged += RunTimeViewModelBase_PropertyChanged;
            this.RtThisRunner = rtThisRunner;
            this.FilenameRoute = fileRouteFullPath;
            this.FilenameStop = fileStopFullPath;
            this.FooterRemarks = string.Empty;
            // Routes starts as null rather than as an empty list, so the route view starts with
            // nothing bound.
            this.Routes = null;
        }

        #region event
        private void RunTimeViewModelBase_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
        }
        public IList<TextItem> Dirs
        {
            get
            {
                return dirs;
            }
            set
            {
                SetProperty(ref dirs, value);
            }
        }
        public IList<TextItem> Routes
        {
            get
            {
                return routes;
            }
            set
            {
                SetProperty(ref routes, value);
            }
        }
        public IList<TextItem> Stops
        {
            get
            {
                return stops;
            }
            set
            {
                SetProperty(ref stops, value);
            }
        }
        public IList<GuiView.Libs.MtrForAllLibs.MTR.Models.ModelBusesHeader> Buses
        {
            get
            {
                return buses;
            }
            set
            {
                SetProperty(ref buses, value);
            }
        }
        public string FooterRemarks
        {
            get
            {
                return footerRemarks;
            }
            set
            {
                SetProperty(ref footerRemarks, value);
            }
        }
        /// <summary>
        /// Has no access modifier, so it is private; outside code sees it only through
        /// IsStatusError.
        /// </summary>
        StatusMtrBusEnum Status
        {
            get
            {
                return status;
            }
            set
            {
                SetProperty(ref status, value);
            }
        }
        /// <summary>
        /// True only when the last parsed response status maps to StatusMtrBusEnum.Error. It stays
        /// false before any request has set Status.
        /// </summary>
        public bool IsStatusError
        {
            get
            {
                return Status == StatusMtrBusEnum.Error;
            }
        }
        #endregion

        #region Property

        /// <summary>
        /// Any line that starts with this marker is skipped in both embedded files, the route file
        /// as well as the stop file.
        /// </summary>
        private static string StopStartWith
        {
            get
            {
                return "-";
            }
        }
        /// <summary>
        /// Builds the prefix placed in front of the API footer remarks: two localized strings
        /// followed by RtsControl's colon-and-space separator. A new RtsControl is created each
        /// time this is read.
        /// </summary>
        private string MtrBusMessage
        {
            get
            {
                RtsControl c = new RtsControl(RtThisRunner);
                return string.Empty 
                    + RtThisRunner.Res.Get("MtrBus") 
                    + RtThisRunner.Res.Get("Message")
                    + c.ColonSpace;
            }
        }
        private string FilenameRoute
        {
            get
            {
                return filenameRoute;
            }
            set
            {
                SetProperty(ref filenameRoute, value);
            }
        }
        private string FilenameStop
        {
            get
            {
                return filenameStop;
            }
            set
            {
                SetProperty(ref filenameStop, value);
            }
        }
        private IRtThisRunner RtThisRunner
        {
            get
            {
                return rtThisRunner;
            }
            set
            {
                SetProperty(ref rtThisRunner, value);
            }
        }

        /// <summary>
        /// Trimmed route number from the RouteMtrBus tag of the tapped route item. It is set to an
        /// empty string whenever the tap cannot be resolved.
        /// </summary>
        private string RouteNumber
        {
            get
            {
                return routeNumber;
            }
            set
            {
                SetProperty(ref routeNumber, value);
            }
        }
        public string Message
        {
            get
            {
                return message;
            }
            set
            {
                SetProperty(ref message, value);
            }
        }
        public string MessageBusLocation
        {
            get
            {
                return messageBusLocation;
            }
            set
            {
                SetProperty(ref messageBusLocation, value);
            }
        }
        #endregion

        #region  method
        /// <summary>
        /// Resolves a tap on a label whose Tag holds a route TextItem. A null label or a
        /// non-TextItem tag returns an empty string without touching RouteNumber.
        /// </summary>
        public string GetTappedRouteNumber2(GuiView.Libs.Views.TextItemLabelTapped til)
        {
            if (til == null)
            {
                return string.Empty;
            }
            TextItem ti = til.Tag as TextItem;
            if (ti == null)
            {
                return string.Empty;
            }
            return GetRouteNumber2(ti);
        }
        /// <summary>
        /// Overload for taps coming from a list view: RtsControl pulls the TextItem out of the
        /// sender. A null item is passed on, which clears RouteNumber.
        /// </summary>
        public string GetTappedRouteNumber2(object sender)
        {
            TextItem ti = RtsControl.GetListViewTapped<TextItem>(sender);
            return GetRouteNumber2(ti);
        }
        /// <summary>
        /// Overload that takes the TextItem from the event arguments, then follows the same path as
        /// the other overloads.
        /// </summary>
        public string GetTappedRouteNumber(EventArgs e)
        {
            TextItem ti = RtsControl.GetTapped<TextItem>(e);
            return GetRouteNumber2(ti);
        }

        /// <summary>
        /// Shared by all three tap overloads. It reads the RouteMtrBus that CreateRoutes2 stored in
        /// the item's Tag, saves its trimmed Route as RouteNumber and returns it. Both failure
        /// paths set RouteNumber to empty, so a bad tap also clears the previous route and
        /// SetStopList then returns false.
        /// </summary>
        string GetRouteNumber2(TextItem src)
        {
            if (src == null)
            {
                return RouteNumber = string.Empty;
            }
            RouteMtrBus rb = src.Tag as RouteMtrBus;
            if (rb == null)
            {
                return RouteNumber = string.Empty;
            }
            RouteNumber = StrUtils.Trim(rb.Route);
            return RouteNumber;
        }

        #region MTR bus Json
        /// <summary>
        /// Posts the route name and language to the schedule endpoint and maps the JSON into an
        /// MtrBusJsonResult. It returns null on NoSelection, on a blank route, on an empty or
        /// failed response, or when busStop is not an array. Here dir is only checked against
        /// NoSelection; the request body carries just the route name and language. As a side effect
        /// it clears FooterRemarks and then sets FooterRemarks and Status once a response is
        /// parsed.
        /// </summary>
        private async Task<MtrBusJsonResult> GetMtrBusJson(string routeName, Direction dir)
        {
            if (dir == Direction.NoSelection)
            {
                return null;
            }
            // Cleared before the request so that remarks from an earlier route do not stay on
            // screen when this call returns null.
            FooterRemarks = string.Empty;
            if (string.IsNullOrWhiteSpace(routeName))
            {
                return null;
            }
            //req
            string url = "https://rt.data.gov.hk/v1/transport/mtr/bus/getSchedule";
            // Both Chinese UI cultures ask the API for "zh"; every other culture asks for "en".
            string language = string.Empty;
            switch (RTRunner.Ins.GetUICulture())
            {
                case UICultureFlags.ZhChtHK:
                case UICultureFlags.ZhChsCN:
                    language = "zh";
                    break;
                default:
                    language = "en";
                    break;

            }
            MTRBusParam par = new MTRBusParam()
            {
                routeName = StrUtils.Trim(routeName),
                language = language
            };

            // Guards below drop the request when serialization yields nothing or only an empty
            // object.
            string jsonContent = Newtonsoft.Json.JsonConvert.SerializeObject(par, Formatting.Indented);
            if (string.IsNullOrWhiteSpace(jsonContent))
            {
                return null;
            }
            if (jsonContent == "{}")
            {
                return null;
            }
            //resp
            string responseContent = await PostJsonAsync(url, jsonContent);
            if (string.IsNullOrWhiteSpace(responseContent))
            {
                return null;
            }
            // JObject.Parse throws on a body that is not a JSON object, and no catch exists here,
            // so the exception reaches the caller's awaited task.
            JObject obj = JObject.Parse(responseContent);
            if (obj == null)
            {
                return null;
            }
            // Missing keys give null tokens, and JsonHelper.Trim turns each token into the string
            // stored on the result.
            JToken appRefreshTimeInSeconds = obj["appRefreshTimeInSecond"];
            JToken footerRemarks = obj["footerRemarks"];
            JToken routeName2 = obj["routeName"];
            JToken routeStatusTime = obj["routeStatusTime"];
            JToken status = obj["status"];

            JToken busStop = obj["busStop"];
            MtrBusJsonResult result = new MtrBusJsonResult
            {
                AppRefreshTimeInSecond = JsonHelper.Trim(appRefreshTimeInSeconds),
                FooterRemarks = JsonHelper.Trim(footerRemarks),
                RouteName = JsonHelper.Trim(routeName2),
                RouteStatusTime = JsonHelper.Trim(routeStatusTime),
                Status = JsonHelper.Trim(status)
            };
            // Set as soon as the top-level fields are read. A response whose busStop is not an
            // array still updates the footer and status even though the method returns null.
            FooterRemarks = MtrBusMessage + result.FooterRemarks;
            Status = result.StatusEnum;

            // The stop list must be a JSON array. Anything else, including a missing key, makes
            // the whole result null.
            JArray jArray = busStop as JArray;
            if (jArray == null)
            {
                return null;
            }

            // Builds one BusStop per array element, reading its id and suspended flag as strings,
            // then one BusContent per element of its "bus" array.
            foreach (JToken jToken in jArray)
            {
                BusStop bs = new BusStop();
                JToken busStopId = jToken["busStopId"];
                JToken isSuspend = jToken["isSuspended"];
                bs.StopId = JsonHelper.Trim(busStopId);
                bs.IsSuspended = JsonHelper.Trim(isSuspend);

                // A stop without a "bus" array is not added to BusStopList at all, so only stops
                // that carry a bus array reach the stop list.
                JArray bus = jToken["bus"] as JArray;
                if (bus != null)
                {
                    foreach (JToken jb in bus)
                    {
                        BusContent bc = new BusContent();
                        JToken arrivalTimeInSeconds = jb["arrivalTimeInSecond"];
                        JToken arrivalTimeText = jb["arrivalTimeText"];
                        JToken bId = jb["busId"];
                        JToken departureTimeInSeconds = jb["departureTimeInSecond"];
                        JToken departureTimeText = jb["departureTimeText"];
                        JToken isScheduled = jb["isScheduled"];
                        JToken lineRef = jb["lineRef"];
                        bc.ArrivalTimeInSecond = JsonHelper.Trim(arrivalTimeInSeconds);
                        bc.ArrivalTimeText = JsonHelper.Trim(arrivalTimeText);
                        bc.Id = JsonHelper.Trim(bId);
                        bc.DepartureTimeInSecond = JsonHelper.Trim(departureTimeInSeconds);
                        bc.DepartureTimeText = JsonHelper.Trim(departureTimeText);
                        bc.IsScheduled = JsonHelper.Trim(isScheduled);
                        bc.LineRef = JsonHelper.Trim(lineRef);

                        JToken busLocation = jb["busLocation"];
                        // A missing or JSON-null busLocation leaves Coordinates unset, and so does
                        // a location where either latitude or longitude fails to parse as a
                        // double.
                        if (busLocation != null && busLocation.Type != JTokenType.Null)
                        {
                            JToken lat = busLocation["latitude"];
                            JToken lon = busLocation["longitude"];
                            double? dlat = JsonHelper.ToDouble(lat);
                            double? dlon = JsonHelper.ToDouble(lon);
                            if (dlat.HasValue)
                            {
                                if (dlon.HasValue)
                                {
                                    bc.Coordinates = new BusLocation
                                    {
                                        Latitude = dlat.Value,
                                        Longitude = dlon.Value
                                    };
                                }
                            }

                        }
                        bs.BusList.Add(bc);
                    }
                    result.BusStopList.Add(bs);
                }

            }
            CollectionHelper.IsNullOrEmpty(result.BusStopList);
            // BusStopList keeps the API's stop order. The private SetStopList later uses that
            // order for Stops.
            return result;
        }

        /// <summary>
        /// Turns the API stops into display items. For each stop with an id it scans the stop file
        /// for the first line whose field 0 equals the id and whose field 6 equals dir.ToString(),
        /// then takes the name for the UI culture. Stops with no matching line, or with a blank
        /// name, are left out.
        /// </summary>
        private async Task SetStopList(List<BusStop> src, Direction dir)
        {
            if (dir == Direction.NoSelection)
            {
                return;
            }
            // Both lists are cleared first, so the previous route's stops and buses vanish even
            // when nothing matches and Stops ends up null.
            Stops = null;
            Buses = null;

            if (!CollectionHelper.IsNullOrEmpty(src))
            {
                // The stop file is read once per call and then scanned again for each API stop.
                List<string> list = await RTRunner.ReadEmbeddedFileToList(FilenameStop, RtThisRunner, true);
                if (!CollectionHelper.IsNullOrEmpty(list))
                {
                    List<TextItem> l = new List<TextItem>();
                    foreach (BusStop bs in src)
                    {
                        if (!string.IsNullOrWhiteSpace(bs.StopId))
                        {
                            string stopId = StrUtils.Trim(bs.StopId);

                            TextItem ti = null;
                            foreach (string s in list)
                            {
                                if (!s.StartsWith(StopStartWith))
                                {
                                    // Expected stop line layout: id, two unused fields,
                                    // Traditional Chinese name, Simplified Chinese name, English
                                    // name, direction. For example
                                    // "S1>a>b>ChtName>ChsName>EngName>O" matches stop id "S1" when
                                    // dir is Direction.O.
                                    string[] ss = s.Split('>');
                                    if (!CollectionHelper.IsNullOrEmpty(ss) && ss.Length >= StopFormatLineCount)
                                    {
                                        string n = StrUtils.Trim(ss[0]);
                                        if (!string.IsNullOrWhiteSpace(n))
                                        {
                                            string dirInt = StrUtils.Trim(ss[6]);
                                            if (!string.IsNullOrWhiteSpace(dirInt))
                                            {
                                                // Compares with the enum member's name, so the file
                                                // must hold the literal "O" or "I" for the matching
                                                // Direction value.
                                                if (dirInt == dir.ToString())
                                                {
                                                    if (stopId == n)
                                                    {
                                                        string text = string.Empty;
                                                        switch (RTRunner.Ins.GetUICulture())
                                                        {
                                                            case EvroLio.Utils.UICultureFlags.ZhChtHK:
                                                                text = StrUtils.Trim(ss[3]);
                                                                break;
                                                            case EvroLio.Utils.UICultureFlags.ZhChsCN:
                                                                text = StrUtils.Trim(ss[4]);
                                                                break;
                                                            default:
                                                                text = StrUtils.Trim(ss[5]);
                                                                break;
                                                        }
                                                        if (!string.IsNullOrWhiteSpace(text))
                                                        {
                                                            // The Tag keeps the API BusStop, so SetBusesList can
                                                            // later read its BusList from the selected item.
                                                            ti = new TextItem 
                                                            {
                                                                Text = text,
                                                                Tag = bs
                                                            };
                                                            // Only the first matching file line is used for a
                                                            // stop; later duplicates are ignored.
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                            }
                            if (ti != null)
                            {
                                l.Add(ti);
                            }
                        }

                    }

                    // An empty match list leaves Stops null, as set above, rather than assigning
                    // an empty list.
                    if (!CollectionHelper.IsNullOrEmpty(l))
                    {
                        Stops = l;
                    }
                }
            }




        }
        /// <summary>
        /// Posts the JSON with a new HttpClient per call and a 100-second timeout. The body comes
        /// back only on HTTP 200; any other status, or any exception including a timeout, gives an
        /// empty string. A null jsonContent becomes an empty body because of the string.Empty
        /// concatenation before Trim.
        /// </summary>
        private static async Task<string> PostJsonAsync(string url, string jsonContent = null)
        {
            string result = string.Empty;
            try
            {
                using (var clientHandler = new System.Net.Http.HttpClientHandler())
                {
                    using (var client = new System.Net.Http.HttpClient(clientHandler))
                    {
                        client.Timeout = TimeSpan.FromSeconds(100.0);//seconds

                        var httpContent = new System.Net.Http.StringContent((string.Empty + jsonContent).Trim(), Encoding.UTF8, "application/json");
                        // The URL goes through WebUtilsBase.MapOpenDataUrl before posting, so the
                        // request is sent to whatever that method returns for this URL.
                        using (var ResponseMessage = await client.PostAsync(EvroLio.Utils.Webs.WebUtilsBase.MapOpenDataUrl(url), httpContent))
                        {
                            if (ResponseMessage.StatusCode == System.Net.HttpStatusCode.OK)
                            {
                                using (var Content = ResponseMessage.Content)
                                {
                                    result = await Content.ReadAsStringAsync();
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                result = string.Empty;
            }
            return result;

        }
        /// <summary>
        /// Writes a result out as multi-line text, one "Name: value" line per field, with banner
        /// lines between stops and buses. The result must not be null, because its fields are read
        /// with no check.
        /// </summary>
        public static string GetMtrBusJsonResultString(MtrBusJsonResult result)
        {
            string msg = "StatusEnum: " + result.Status + Environment.NewLine;
            msg += "RouteName: " + result.RouteName + Environment.NewLine;
            msg += "AppRefreshTimeInSecond: " + result.AppRefreshTimeInSecond + Environment.NewLine;
            msg += "FooterRemarks: " + result.FooterRemarks + Environment.NewLine;
            msg += "RouteStatusTime: " + result.RouteStatusTime + Environment.NewLine;
            if (!CollectionHelper.IsNullOrEmpty(result.BusStopList))
            {
                foreach (BusStop bs in result.BusStopList)
                {
                    msg += "BusStopList:==============================" + Environment.NewLine;
                    msg += "StopId: " + bs.StopId + Environment.NewLine;
                    msg += "IsSuspended: " + bs.IsSuspended.ToString() + Environment.NewLine;
                    if (!CollectionHelper.IsNullOrEmpty(bs.BusList))
                    {

                        foreach (BusContent bc in bs.BusList)
                        {
                            msg += "BusList:--------------------" + Environment.NewLine;
                            msg += "Id: " + bc.Id + Environment.NewLine;
                            msg += "ArrivalTimeInSecond: " + bc.ArrivalTimeInSecond + Environment.NewLine;
                            msg += "ArrivalTimeText: " + bc.ArrivalTimeText + Environment.NewLine;
                            msg += "DepartureTimeInSecond: " + bc.DepartureTimeInSecond + Environment.NewLine;
                            msg += "DepartureTimeText: " + bc.DepartureTimeText + Environment.NewLine;
                            msg += "IsScheduled: " + bc.IsScheduled + Environment.NewLine;
                            msg += "LineRef: " + bc.LineRef + Environment.NewLine;
                            BusLocation bl = bc.Coordinates;
                            if (bl != null)
                            {
                                msg += "BusList.Location:**********" + Environment.NewLine;
                                msg += "Latitude: " + bl.Latitude.ToString() + Environment.NewLine;
                                msg += "Longitude: " + bl.Longitude.ToString() + Environment.NewLine;
                            }

                        }
                    }
                }
            }

            return msg;
        }

        #endregion
        #region route
        /// <summary>
        /// Clears one of the three lists. Any other index value clears all three, buses first, then
        /// stops, then routes.
        /// </summary>
        public void ClearRouteStopBusesList(RouteStopBusesIndex routeStopBuses)
        {
            switch (routeStopBuses)
            {
                case RouteStopBusesIndex.Routes:
                    Routes = null;
                    break;
                case RouteStopBusesIndex.Stops:
                    Stops = null;
                    break;
                case RouteStopBusesIndex.Buses:
                    Buses = null;
                    break;
                default:
                    Buses = null;
                    Stops = null;
                    Routes = null;
                    break;
            }
        }
        /// <summary>
        /// Same parsing as CreateRoutes2Async, but async void: callers cannot await it, and Routes
        /// is assigned whenever the file read finishes. Every exception is swallowed, which leaves
        /// Routes at null.
        /// </summary>
        public async void CreateRoutes2(Direction dir)
        {
            try
            {
                // Routes is cleared before the direction check, so picking NoSelection also
                // empties the route list.
                ClearRouteStopBusesList(RouteStopBusesIndex.Routes);
                if (dir == Direction.NoSelection)
                {
                    return;
                }
                FooterRemarks = string.Empty;
                List<string> list = await RTRunner.ReadEmbeddedFileToList(FilenameRoute, RtThisRunner, true);
                if (CollectionHelper.IsNullOrEmpty(list))
                {
                    return;
                }
                List<TextItem> l = new List<TextItem>();
                foreach (string s in list)
                {
                    if (!s.StartsWith(StopStartWith))
                    {
                        // Route line layout: route, two English endpoints, two Traditional Chinese
                        // endpoints, two Simplified Chinese endpoints, circular flag. A line with
                        // fewer than eight fields is skipped.
                        string[] ss = s.Split(',');
                        if (!CollectionHelper.IsNullOrEmpty(ss) && ss.Length >= RouteFormatLineCount)
                        {
                            string r = StrUtils.Trim(ss[0]);
                            string engOrig = string.Empty;
                            string engDest = string.Empty;
                            string chtOrig = string.Empty;
                            string chtDest = string.Empty;
                            string chsOrig = string.Empty;
                            string chsDest = string.Empty;
                            // For inbound, each language pair is swapped, so the second endpoint
                            // becomes the origin. For example, fields A,B give "A to B" outbound
                            // and "B to A" inbound.
                            if (dir == Direction.I)
                            {
                                engOrig = StrUtils.Trim(ss[2]);
                                engDest = StrUtils.Trim(ss[1]);
                                chtOrig = StrUtils.Trim(ss[4]);
                                chtDest = StrUtils.Trim(ss[3]);
                                chsOrig = StrUtils.Trim(ss[6]);
                                chsDest = StrUtils.Trim(ss[5]);
                            }
                            else
                            {
                                engOrig = StrUtils.Trim(ss[1]);
                                engDest = StrUtils.Trim(ss[2]);
                                chtOrig = StrUtils.Trim(ss[3]);
                                chtDest = StrUtils.Trim(ss[4]);
                                chsOrig = StrUtils.Trim(ss[5]);
                                chsDest = StrUtils.Trim(ss[6]);
                            }
                            string circular = StrUtils.Trim(ss[7]);

                            // A line is kept only when all eight fields are non-blank after
                            // trimming. One missing name in any language drops the route from
                            // every language's list.
                            if (!string.IsNullOrWhiteSpace(r) &&
                                !string.IsNullOrWhiteSpace(engOrig) &&
                                !string.IsNullOrWhiteSpace(engDest) &&
                                !string.IsNullOrWhiteSpace(chtOrig) &&
                                !string.IsNullOrWhiteSpace(chtDest) &&
                                !string.IsNullOrWhiteSpace(chsOrig) &&
                                !string.IsNullOrWhiteSpace(chsDest) &&
                                !string.IsNullOrWhiteSpace(circular))
                            {
                                RouteMtrBus rb = new RouteMtrBus
                                {
                                    Route = r,
                                    EngOrig = engOrig,
                                    EngDest = engDest,
                                    ChtOrig = chtOrig,
                                    ChtDest = chtDest,
                                    ChsOrig = chsOrig,
                                    ChsDest = chsDest,
                                    Circular = circular
                                };
                                // Routes whose CircularTo, derived from the Circular text, is NA
                                // are left out of the list.
                                if (rb.CircularTo != CircularLineInOutBound.NA)
                                {
                                    TextItem ti = new TextItem { Tag = rb };
                                    string space = " ";
                                    string cs = ":" + " ";
                                    string to = RtThisRunner.Res.Get("To");
                                    string cline = RtThisRunner.Res.Get("CircularLine");
                                    // Uses RTRunner.Ins.UICulture here, while GetMtrBusJson and
                                    // the stop lookup call GetUICulture(). Chinese cultures pick
                                    // their own endpoint names and every other culture gets
                                    // English.
                                    switch (RTRunner.Ins.UICulture)
                                    {
                                        case UICultureFlags.ZhChtHK:
                                            ti.Text = FormatRouteText(rb.CircularTo, rb.Route, rb.ChtOrig, rb.ChtDest, cs, space, to, cline);
                                            break;
                                        case UICultureFlags.ZhChsCN:
                                            ti.Text = FormatRouteText(rb.CircularTo, rb.Route, rb.ChsOrig, rb.ChsDest, cs, space, to, cline);
                                            break;
                                        default:
                                            ti.Text = FormatRouteText(rb.CircularTo, rb.Route, rb.EngOrig, rb.EngDest, cs, space, to, cline);
                                            break;
                                    }
                                    l.Add(ti);
                                }
                            }
                        }
                    }
                }

                // If no line qualifies, Routes stays null from the earlier clear and no empty list
                // is assigned.
                if (!CollectionHelper.IsNullOrEmpty(l))
                {
                    Routes = l;
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Awaitable version of CreateRoutes2 with the same body. Exceptions are still swallowed,
        /// so completion does not mean Routes was filled; check Routes afterwards.
        /// </summary>
        public async Task CreateRoutes2Async(Direction dir)
        {
            try
            {
                ClearRouteStopBusesList(RouteStopBusesIndex.Routes);
                if (dir == Direction.NoSelection)
                {
                    return;
                }
                FooterRemarks = string.Empty;
                List<string> list = await RTRunner.ReadEmbeddedFileToList(FilenameRoute, RtThisRunner, true);
                if (CollectionHelper.IsNullOrEmpty(list))
                {
                    return;
                }
                List<TextItem> l = new List<TextItem>();
                foreach (string s in list)
                {
                    if (!s.StartsWith(StopStartWith))
                    {
                        string[] ss = s.Split(',');
                        if (!CollectionHelper.IsNullOrEmpty(ss) && ss.Length >= RouteFormatLineCount)
                        {
                            string r = StrUtils.Trim(ss[0]);
                            string engOrig = string.Empty;
                            string engDest = string.Empty;
                            string chtOrig = string.Empty;
                            string chtDest = string.Empty;
                            string chsOrig = string.Empty;
                            string chsDest = string.Empty;
                            // Inbound swaps origin and destination in each language pair, exactly
                            // as in CreateRoutes2.
                            if (dir == Direction.I)
                            {
                                engOrig = StrUtils.Trim(ss[2]);
                                engDest = StrUtils.Trim(ss[1]);
                                chtOrig = StrUtils.Trim(ss[4]);
                                chtDest = StrUtils.Trim(ss[3]);
                                chsOrig = StrUtils.Trim(ss[6]);
                                chsDest = StrUtils.Trim(ss[5]);
                            }
                            else
                            {
                                engOrig = StrUtils.Trim(ss[1]);
                                engDest = StrUtils.Trim(ss[2]);
                                chtOrig = StrUtils.Trim(ss[3]);
                                chtDest = StrUtils.Trim(ss[4]);
                                chsOrig = StrUtils.Trim(ss[5]);
                                chsDest = StrUtils.Trim(ss[6]);
                            }
                            string circular = StrUtils.Trim(ss[7]);


                            // All eight trimmed fields must be non-blank for the route to be
                            // listed.
                            if (!string.IsNullOrWhiteSpace(r) &&
                                !string.IsNullOrWhiteSpace(engOrig) &&
                                !string.IsNullOrWhiteSpace(engDest) &&
                                !string.IsNullOrWhiteSpace(chtOrig) &&
                                !string.IsNullOrWhiteSpace(chtDest) &&
                                !string.IsNullOrWhiteSpace(chsOrig) &&
                                !string.IsNullOrWhiteSpace(chsDest) &&
                                !string.IsNullOrWhiteSpace(circular))
                            {
                                RouteMtrBus rb = new RouteMtrBus
                                {
                                    Route = r,
                                    EngOrig = engOrig,
                                    EngDest = engDest,
                                    ChtOrig = chtOrig,
                                    ChtDest = chtDest,
                                    ChsOrig = chsOrig,
                                    ChsDest = chsDest,
                                    Circular = circular
                                };
                                // NA routes are skipped, the same filter as in CreateRoutes2.
                                if (rb.CircularTo != CircularLineInOutBound.NA)
                                {
                                    TextItem ti = new TextItem { Tag = rb };
                                    string space = " ";
                                    string cs = ":" + " ";
                                    string to = RtThisRunner.Res.Get("To");
                                    string cline = RtThisRunner.Res.Get("CircularLine");
                                    switch (RTRunner.Ins.UICulture)
                                    {
                                        case UICultureFlags.ZhChtHK:
                                            ti.Text = FormatRouteText(rb.CircularTo, rb.Route, rb.ChtOrig, rb.ChtDest, cs, space, to, cline);
                                            break;
                                        case UICultureFlags.ZhChsCN:
                                            ti.Text = FormatRouteText(rb.CircularTo, rb.Route, rb.ChsOrig, rb.ChsDest, cs, space, to, cline);
                                            break;
                                        default:
                                            ti.Text = FormatRouteText(rb.CircularTo, rb.Route, rb.EngOrig, rb.EngDest, cs, space, to, cline);
                                            break;
                                    }
                                    l.Add(ti);
                                }
                            }
                        }
                    }
                }

                if (!CollectionHelper.IsNullOrEmpty(l))
                {
                    Routes = l;
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Builds "route: orig to dest", adding " (cline)" for circular routes. For example, route
        /// "K12", orig "A", dest "B", a To text of "to" and a cline of "Circular" give "K12: A to B
        /// (Circular)" when circular is C, and "K12: A to B" otherwise.
        /// </summary>
        private static string FormatRouteText(CircularLineInOutBound circular, string route, string orig, string dest, string cs, string space, string to, string cline)
        {
            if (circular == CircularLineInOutBound.C)
            {
                return route + cs + orig + space + to + space + dest + space + "(" + cline + ")";
            }
            else
            {
                return route + cs + orig + space + to + space + dest;
            }
        }

        /// <summary>
        /// Fetches the live schedule for RouteNumber and fills Stops. It returns true only when the
        /// response had at least one stop with a bus array. Even then Stops may end up null if no
        /// stop matched the stop file, so callers must check Stops as well. A false return after a
        /// parsed response still leaves FooterRemarks and Status updated.
        /// </summary>
        public async Task<bool> SetStopList(Direction dir)
        {
            if (string.IsNullOrWhiteSpace(RouteNumber))
            {
                return false;
            }
            string route = StrUtils.Trim(RouteNumber);
            if (string.IsNullOrWhiteSpace(route))
            {
                return false;
            }

            // The direction is passed through so that NoSelection short-circuits inside
            // GetMtrBusJson and the stop lookup can match the file's direction column.
            Task<MtrBusJsonResult> rest = GetMtrBusJson(route, dir);
            if (rest == null)
            {
                return false;
            }
            // WhenAny completes without throwing even when the task faults. Reading Result below
            // then rethrows any fault from GetMtrBusJson, such as a parse error, wrapped in an
            // AggregateException.
            await Task.WhenAny(rest);
            if (rest == null)
            {
                return false;
            }
            if (rest.Result == null)
            {
                return false;
            }

            MtrBusJsonResult result = rest.Result;
            if (result != null)
            {
                if (!CollectionHelper.IsNullOrEmpty(result.BusStopList))
                {
                    // Only reached with a non-empty stop list; the private overload clears and
                    // refills Stops and Buses.
                    await SetStopList(result.BusStopList, dir);
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        #endregion

        /// <summary>
        /// Finds the stop item whose display text equals view3Text and turns its buses into grid
        /// rows, numbered from 1. It returns the stop text on success. On an unknown text, a
        /// missing BusStop tag or an empty bus list it returns an empty string and leaves Buses
        /// unchanged.
        /// </summary>
        public string SetBusesList(string view3Text)
        {
            TextItem ti = FindStopItem(view3Text);
            if (ti == null)
            {
                return string.Empty;
            }
            BusStop stop = ti.Tag as BusStop;
            if (stop == null)
            {
                return string.Empty;
            }
            if (CollectionHelper.IsNullOrEmpty(stop.BusList))
            {
                return string.Empty;
            }
            List<GuiView.Libs.MtrForAllLibs.MTR.Models.ModelBusesHeader> l = new List<GuiView.Libs.MtrForAllLibs.MTR.Models.ModelBusesHeader>();
            // Row numbers are 1-based strings: three buses give "1", "2" and "3".
            int index = 1;
            foreach (BusContent bc in stop.BusList)
            {
                // IsScheduled shows the localized text whose resource key is the name of the bus's
                // ScheduledEnum value.
                l.Add(new GuiView.Libs.MtrForAllLibs.MTR.Models.ModelBusesHeader
                {
                    Index = index.ToString(),
                    ArrivalTime = bc.ArrivalTimeText,
                    DepartureTime = bc.DepartureTimeText,
                    IsScheduled = RtThisRunner.Res.Get(bc.ScheduledEnum.ToString()),

                    Tag = bc//BusContent
                });
                index++;
            }
            if (!CollectionHelper.IsNullOrEmpty(l))
            {
                Buses = l;
                return ti.Text;
            }
            return string.Empty;
        }
        /// <summary>
        /// Plain text match against the current Stops. When two stops share a name, the first one
        /// wins.
        /// </summary>
        private TextItem FindStopItem(string uiText)
        {
            if (CollectionHelper.IsNullOrEmpty(Stops))
            {
                return null;
            }
            foreach (TextItem ti in Stops)
            {
                if (ti.Text == uiText)
                {
                    return ti;
                }
            }
            return null;

        }

        /// <summary>
        /// Outbound first, then inbound. Each Tag holds the Direction that callers pass to
        /// CreateRoutes2 and SetStopList.
        /// </summary>
        public List<TextItem> CreateDirections()
        {
            return new List<TextItem>
                {
                        new TextItem{ Text = RtThisRunner.Res.Get(TrafficDataLibs.BusLibs.direction.outbound), Tag = Direction.O },
                        new TextItem{ Text = RtThisRunner.Res.Get(TrafficDataLibs.BusLibs.direction.inbound), Tag = Direction.I }

                    };
        }
        #endregion

        #region Response
        /// <summary>
        /// Network error text. Any non-blank value makes IsNetError return true.
        /// </summary>
        public string MessageNet
        {
            get
            {
                return messageNet;
            }
            set
            {
                SetProperty(ref messageNet, value);
            }
        }

        /// <summary>
        /// Treats any non-whitespace MessageNet as a network error. Null, empty and whitespace all
        /// count as no error.
        /// </summary>
        public bool IsNetError()
        {
            if (!string.IsNullOrWhiteSpace(MessageNet))
            {
                return true;
            }
            return false;
        }
        #endregion

        #region title

        public string Title1
        {
            get
            {
                return title1;
            }
            set
            {
                SetProperty(ref title1, value);
            }
        }
        public string Title2
        {
            get
            {
                return title2;
            }
            set
            {
                SetProperty(ref title2, value);
            }
        }
        public string Title3
        {
            get
            {
                return title3;
            }
            set
            {
                SetProperty(ref title3, value);
            }
        }
        public string Title4
        {
            get
            {
                return title4;
            }
            set
            {
                SetProperty(ref title4, value);
            }
        }
        /// <summary>
        /// The text of the stop whose buses are listed.
        /// </summary>
        public string Time
        {
            get
            {
                return time;
            }
            set
            {
                SetProperty(ref time, value);
            }
        }
        /// <summary>
        /// Returns src whenever it differs from Title1. When src equals Title1 and title is not
        /// blank, title is kept.
        /// </summary>
        protected string SetTitle(string title, string src)
        {
            string result = title;
            if (string.IsNullOrWhiteSpace(title))
            {
                result = src;
            }
            if (src != Title1)
            {
                result =  src;
            }
            return result;
        }
        /// <summary>
        /// Since SetTitle returns src whether or not it differs from Title1, Title1 always ends up
        /// as the localized text plus ":".
        /// </summary>
        public void TitleDefault1()
        {
            Title1 = SetTitle(Title1, RtThisRunner.Res.Get(BusLang.mtrbus3) + ":");
        }
        /// <summary>
        /// Title2 becomes the localized text plus ":" unless that text equals Title1 and Title2 is
        /// not blank. For example, with Title1 "Route:" and src "Stop:", Title2 becomes "Stop:".
        /// </summary>
        public void TitleDefault2()
        {
            Title2 = SetTitle(Title2, RtThisRunner.Res.Get(BusLang.mtrbus2) + ":");
        }
        /// <summary>
        /// Same rule as TitleDefault2, using the third resource key.
        /// </summary>
        public void TitleDefault3()
        {
            Title3 = SetTitle(Title3, RtThisRunner.Res.Get(BusLang.mtrbus4) + ":");

        }
        /// <summary>
        /// Same rule as TitleDefault2, using the message resource key.
        /// </summary>
        public void TitleDefault4()
        {
            Title4 = SetTitle(Title4, RtThisRunner.Res.Get(BusLang.message) + ":");
        }
        #endregion

        #region status
        /// <summary>
        /// Bindable busy flag. Nothing in this class sets it, so whatever drives a fetch must raise
        /// and clear it.
        /// </summary>
        public bool IsRunning
        {
            get
            {
                return isRunning;
            }
            set
            {
                SetProperty(ref isRunning, value);
            }
        }
        #endregion
    }
}
