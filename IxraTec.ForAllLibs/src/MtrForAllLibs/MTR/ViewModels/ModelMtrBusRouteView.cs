/*
 * Builds bindable lists of bus routes, stops and arriving buses for one travel direction,
 * combining two embedded text files with a live schedule fetched over HTTP. CreateRoutes2 fills
 * Routes from the route file, and GetTappedRouteNumber2 turns a tapped route into RouteNumber.
 * SetStopList(Direction) then posts that route name and the UI language as JSON, parses the reply
 * and fills Stops by matching the reply's stop ids against the stop file. SetBusesList lists the
 * buses of the stop whose display text it receives. Each fetch also updates FooterRemarks and
 * Status, and Direction.X makes every step that takes a direction return without changing
 * anything.
 */
using ClassLibs.ClassLib;
using GuiView.Libs.MtrForAllLibs.MTR.Models;
using HKTrafficFaceLibs.FaceLibs.Faces;
using Newtonsoft.Json.Linq;
using EvroLio.Utils;
using SRuntime.Runtimes;
using STraffic.STrafficLibs;
using STraffic.STrafficLibs.MtrLibs.MTR.MTRBus;
using System.Collections.ObjectModel;
using System.Net;
using System.Net.Http;
using System.Text;
using TrafficLibs;

namespace IxraTec.ForAllLibs.MtrForAllLibs.MTR.ViewModels
{
    /// <summary>
    /// View model whose three collections are filled in the order routes, then stops, then buses,
    /// each step relying on state left by the one before.
    /// </summary>
    public class ModelMtrBusRouteView : ViewModelBase
    {

        #region "Fields and Properties"

        #region "IXRunner"


        /// <summary>
        /// Supplies resource text through Res.Get and is passed on to RtsControl and to the
        /// embedded file reader.
        /// </summary>
        private IRtThisRunner rtThisRunner;
        private IRtThisRunner RtThisRunner
        {
            get { return rtThisRunner; }
            set
            {
                SetProperty(ref rtThisRunner, value);
            }
        }

        #endregion

        #region "ObservableCollection"

        /// <summary>
        /// Filled by CreateRoutes2; each item's Tag holds the RouteMtrBus behind its text, which
        /// GetRouteNumber2 reads back.
        /// </summary>
        private ObservableCollection<TextItem> routes = new ObservableCollection<TextItem>();

        /// <summary>
        /// Filled by SetStopList; each item's Tag holds the BusStop from the parsed reply, which
        /// SetBusesList reads back.
        /// </summary>
        private ObservableCollection<TextItem> stops = new ObservableCollection<TextItem>();

        /// <summary>
        /// Filled by SetBusesList; each header's Tag holds the BusContent it was built from.
        /// </summary>
        private ObservableCollection<ModelBusesHeader> buses = new ObservableCollection<ModelBusesHeader>();

        /// <summary>
        /// The two paths are handed to RTRunner.ReadEmbeddedFileToList later: the route file by
        /// CreateRoutes2 and the stop file by SetStopList.
        /// </summary>
        public ModelMtrBusRouteView(IRtThisRunner rtThisRunner, string fileRouteFullPath, string fileStopFullPath)
        {
            RtThisRunner = rtThisRunner;
            FilenameRoute = fileRouteFullPath;
            FilenameStop = fileStopFullPath;
            FooterRemarks = string.Empty;

            Routes.Clear();
        }

        public ObservableCollection<TextItem> Routes
        {
            get { return routes; }
            set { SetProperty(ref routes, value); }
        }

        public ObservableCollection<TextItem> Stops
        {
            get { return stops; }
            set { SetProperty(ref stops, value); }
        }

        public ObservableCollection<ModelBusesHeader> Buses
        {
            get { return buses; }
            set { SetProperty(ref buses, value); }
        }

        private string footerRemarks;
        public string FooterRemarks
        {
            get { return footerRemarks; }
            set { SetProperty(ref footerRemarks, value); }
        }

        /// <summary>
        /// Set from the StatusEnum of each parsed reply; it is read only through IsStatusError.
        /// </summary>
        private StatusMtrBusEnum status;

        private StatusMtrBusEnum Status
        {
            get { return status; }
            set { SetProperty(ref status, value); }
        }

        public bool IsStatusError
        {
            get
            {
                return Status == StatusMtrBusEnum.error;
            }
        }

        #endregion

        #endregion

        #region "Array count for format in JSON"

        /// <summary>
        /// Minimum field counts per row: route rows split on ',' need 8 fields (route, three origin
        /// and destination pairs, circular flag), and stop rows split on '&gt;' need 7 because
        /// indices 0 to 6 are read.
        /// </summary>
        const int RouteFormatLineCount = 8;
        const int StopFormatLineCount = 7;

        #endregion

        /// <summary>
        /// Rows beginning with this hyphen are skipped in both the route file and the stop file.
        /// </summary>
        private static string StopStartWith
        {
            get
            {
                return "-";
            }
        }

        #region "Message Footer and UI text"

        /// <summary>
        /// Prefix placed before the reply's footer remark, joined from two resource strings and the
        /// separator from RtsControl; it is rebuilt on every read.
        /// </summary>
        private string MtrBusMessage
        {
            get
            {
                RtsControl ctrl = new RtsControl(RtThisRunner);
                return string.Empty + RtThisRunner.Res.Get("MtrBus") + RtThisRunner.Res.Get("Message") + ctrl.ColonSpace;
            }
        }

        #endregion

        #region "string properties to be saved in files in this class (e.g. Routes, Stops, Buses, ...)"



        private string filenameRoute;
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

        private string filenameStop;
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



        /// <summary>
        /// Set by GetRouteNumber2 and read by SetStopList(Direction); an empty value means no
        /// usable route has been chosen, and SetStopList then returns false.
        /// </summary>
        private string routeNumber;

        private string RouteNumber
        {
            get { return routeNumber; }
            set
            {
                SetProperty(ref routeNumber, value);
            }
        }

        #endregion

        #region "string Properties for view"

        private string message;

        public string Message
        {
            get { return message; }
            set
            {
                SetProperty(ref message, value);
            }
        }

        private string messageBusLocation;

        public string MessageBusLocation
        {
            get { return messageBusLocation; }
            set
            {
                SetProperty(ref messageBusLocation, value);
            }
        }

        #endregion







        #region "Public Method - Get TextItem Route or Stop and return text."

        /// <summary>
        /// Resolves the list item behind a tap event and stores its route number as RouteNumber
        /// before returning it.
        /// </summary>
        public string GetTappedRouteNumber2(object sender)
        {
            TextItem tryGetTextItem = RtsControl.GetListViewTapped<TextItem>(sender);
            return GetRouteNumber2(tryGetTextItem);
        }

        /// <summary>
        /// A null item, or one whose Tag is not a RouteMtrBus, clears RouteNumber to empty rather
        /// than leaving the previous route selected.
        /// </summary>
        private string GetRouteNumber2(TextItem src)
        {
            if (src == null)
            {
                return RouteNumber = string.Empty;
            }

            var route = src.Tag as RouteMtrBus;
            if (route == null)
            {
                return RouteNumber = string.Empty;
            }

            RouteNumber = StrUtils.Trim(route.Route);

            return RouteNumber;
        }

        #endregion

        #region "ClearAndUpdate footer remarks"

        /// <summary>
        /// Sets the footer to empty and then back to the saved text, so the property passes through
        /// a different value before the original is restored, even when the text itself is
        /// unchanged.
        /// </summary>
        public void ResetFooterRemarks()
        {
            var footerRemarksBackup = FooterRemarks;
            FooterRemarks = string.Empty;
            FooterRemarks = footerRemarksBackup;
        }

        #endregion

        #region "Get JSON delegate method and async method"

        /// <summary>
        /// Fetches one route's schedule and converts the reply into an MtrBusJsonResult; it returns
        /// null for Direction.X, a blank route name, an empty reply or a reply without a busStop
        /// array. The direction is not part of the request.
        /// </summary>
        private async Task<MtrBusJsonResult> GetMtrBusJson(string routeName, Direction dir)
        {
            if (dir == Direction.X)
            {
                return null;
            }

            // Cleared before the route name check, so a blank name still removes the previous
            // remark, while Direction.X above leaves it in place.
            FooterRemarks = string.Empty;

            if (string.IsNullOrWhiteSpace(routeName))
            {
                return null;
            }

            string url = "https://rt.data.gov.hk/v1/transport/mtr/bus/getSchedule";

            // Both Chinese UI cultures request "zh"; every other culture requests "en".
            string lang;
            var uiCulture = RTRunner.Ins.GetUICulture();
            if (uiCulture == UICultureFlags.cht || uiCulture == UICultureFlags.chs)
            {
                lang = "zh";
            }
            else
            {
                lang = "en";
            }

            var mtrBusParam = new MTRBusParam()
            {
                routeName = StrUtils.Trim(routeName),
                language = lang
            };

            // Indented formatting only adds whitespace to the request body; the two checks below
            // return null if serialization yields nothing or an empty object.
            var schedulesJsonParam = Newtonsoft.Json.JsonConvert.SerializeObject(mtrBusParam, Newtonsoft.Json.Formatting.Indented);

            if (string.IsNullOrWhiteSpace(schedulesJsonParam))
            {
                return null;
            }

            if (schedulesJsonParam == "{}")
            {
                return null;
            }

            // An empty string here covers both a non-200 reply and an exception inside
            // PostJsonAsync.
            var jString = await PostJsonAsync(url, schedulesJsonParam);

            if (string.IsNullOrWhiteSpace(jString))
            {
                return null;
            }

            JObject json = default;

            // Text that is not valid JSON makes Parse throw; no handler in this method catches it.
            json = JObject.Parse(jString);
            if (json == null)
            {
                return null;
            }

            var pAppRefreshTimeInSecond = json["appRefreshTimeInSecond"]; //int -1 <integer ($int32)> Retry request time in second
            var pFooterRemarks = json["footerRemarks"]; //string //Footer message
            var pRouteName = json["routeName"]; //string <string> Bus route
            var pRouteStatusTime = json["routeStatusTime"]; //string <date-time> Last update time
            var pStatus = json["status"]; //int <integer ($int32)> Bus route status
            var pBusStop = json["busStop"]; //array(busStopId,bus,...) [ busStop{...} ] Estimate Time

            var result = new MtrBusJsonResult();

            JsonHelper jHelper = new JsonHelper();

            result.AppRefreshTimeInSecond = JsonHelper.Trim(pAppRefreshTimeInSecond);
            result.FooterRemarks = JsonHelper.Trim(pFooterRemarks);
            result.RouteName = JsonHelper.Trim(pRouteName);
            result.RouteStatusTime = JsonHelper.Trim(pRouteStatusTime);
            result.Status = JsonHelper.Trim(pStatus);

            // Footer and status are set before the busStop array is checked, so a reply without
            // that array still updates them even though the method returns null.
            FooterRemarks = MtrBusMessage + result.FooterRemarks;
            Status = result.StatusEnum;

            // The pattern match also binds the array used by the loop below.
            if (!(pBusStop is JArray array))
            {
                return null;
            }

            foreach (var jItem in array)
            {
                var item = new BusStop();

                var pStopId = jItem["busStopId"]; //string
                var pIsSuspended = jItem["isSuspended"]; //boolean

                item.StopId = JsonHelper.Trim(pStopId);
                item.IsSuspended = JsonHelper.Trim(pIsSuspended);

                var jNext = jItem["bus"];
                // A stop is added to BusStopList only inside this branch, so a stop whose "bus"
                // entry is missing or not an array never reaches the result or the Stops list.
                if (jNext is JArray busArray)
                {
                    foreach (var bicItem in busArray)
                    {

                        var content = new BusContent();

                        var pArrivalTimeInSecond = bicItem["arrivalTimeInSecond"]; //integer ($int32) //50
                        var pArrivalTimeText = bicItem["arrivalTimeText"]; //string or null //"13:12"
                        var pBusId = bicItem["busId"]; //string //MO3546
                        var pDepartureTimeInSecond = bicItem["departureTimeInSecond"]; //integer ($int32) //50
                        var pDepartureTimeText = bicItem["departureTimeText"]; //string //13:12
                        var pIsScheduled = bicItem["isScheduled"]; //boolean //1
                        var pLineRef = bicItem["lineRef"]; //string //3000

                        content.ArrivalTimeInSecond = JsonHelper.Trim(pArrivalTimeInSecond);
                        content.ArrivalTimeText = JsonHelper.Trim(pArrivalTimeText);
                        content.Id = JsonHelper.Trim(pBusId);
                        content.DepartureTimeInSecond = JsonHelper.Trim(pDepartureTimeInSecond);
                        content.DepartureTimeText = JsonHelper.Trim(pDepartureTimeText);
                        content.IsScheduled = JsonHelper.Trim(pIsScheduled);
                        content.LineRef = JsonHelper.Trim(pLineRef);

                        var pBusLocation = bicItem["busLocation"]; //object

                        // Coordinates are assigned only when busLocation is present and not JSON
                        // null and both latitude and longitude convert to doubles; otherwise
                        // Coordinates is left unassigned.
                        if (pBusLocation != null && pBusLocation.Type != JTokenType.Null)
                        {
                            var pLatitude = pBusLocation["latitude"]; //number <float>
                            var pLongitude = pBusLocation["longitude"]; //number <float>

                            var d1 = JsonHelper.ToDouble(pLatitude); //number <float>
                            var d2 = JsonHelper.ToDouble(pLongitude); //number <float>
                            if (d1.HasValue == true && d2.HasValue == true)
                            {
                                content.Coordinates = new BusLocation()
                                {
                                    Latitude = d1.GetValueOrDefault(),
                                    Longitude = d2.GetValueOrDefault()
                                };
                            }

                        }

                        item.BusList.Add(content);
                    }

                    result.BusStopList.Add(item);
                }
            }

            return result;
        }

        /// <summary>
        /// Rebuilds Stops from the reply's stops, naming each one from the stop file row whose
        /// sequence field equals its stop id and whose direction field equals the direction's name.
        /// </summary>
        private async Task SetStopList(List<BusStop> src, Direction dir)
        {
            if (dir == Direction.X)
            {
                return;
            }

            if (!CollectionHelper.IsNullOrEmpty(src))
            {
                // Clearing happens only for a non-empty source and before the file is read, so an
                // empty stop file leaves both Stops and Buses empty.
                Stops.Clear();
                Buses.Clear();

                var list = await RTRunner.ReadEmbeddedFileToList(FilenameStop, RtThisRunner, true);
                if (!CollectionHelper.IsNullOrEmpty(list))
                {
                    foreach (var item in src)
                    {
                        if (!string.IsNullOrWhiteSpace(item.StopId))
                        {
                            var tryStopId = StrUtils.Trim(item.StopId);
                            TextItem tryOrigItem = null;

                            //Find Orig Stop Name from File
                            foreach (var row in list)
                            {
                                // The scan restarts from the first row for every stop in the
                                // reply, so the work grows with stops times rows.
                                if (row.StartsWith(StopStartWith))
                                {
                                    continue;
                                }

                                else
                                {
                                    // Field layout used below: 0 is the sequence matched against
                                    // the stop id, 3, 4 and 5 are the traditional Chinese,
                                    // simplified Chinese and English names, and 6 is the
                                    // direction.
                                    var rowList = row.Split('>');

                                    if (!CollectionHelper.IsNullOrEmpty(rowList))
                                    {
                                        if (rowList.Length >= StopFormatLineCount)
                                        {
                                            var trySequence = StrUtils.Trim(rowList[0]);

                                            if (string.IsNullOrWhiteSpace(trySequence))
                                            {
                                                continue;
                                            }

                                            var tryBusRouteNumber = StrUtils.Trim(rowList[6]);

                                            if (string.IsNullOrWhiteSpace(tryBusRouteNumber))
                                            {
                                                continue;
                                            }

                                            // The direction field must equal the enum member's
                                            // name, e.g. Direction.I only keeps rows whose field 6
                                            // is "I".
                                            if (tryBusRouteNumber != dir.ToString())
                                            {
                                                continue;
                                            }

                                            // For example, a reply stop with id "5" matches a row
                                            // whose field 0 trims to "5" and whose field 6 equals
                                            // the direction's name.
                                            if (tryStopId == trySequence)
                                            {
                                                var trySeqText = string.Empty;

                                                var selectedLang = RTRunner.Ins.GetUICulture();

                                                // The name column follows the UI culture, with
                                                // English as the fallback for any culture other than
                                                // the two Chinese ones.
                                                switch(selectedLang)
                                                {
                                                    case UICultureFlags.cht:
                                                        trySeqText = StrUtils.Trim(rowList[3]);
                                                        break;

                                                    case UICultureFlags.chs:
                                                        trySeqText = StrUtils.Trim(rowList[4]);
                                                        break;

                                                    default:
                                                        trySeqText = StrUtils.Trim(rowList[5]);
                                                        break;
                                                }

                                                if (!string.IsNullOrWhiteSpace(trySeqText))
                                                {
                                                    tryOrigItem = new TextItem()
                                                    {
                                                        Text = trySeqText,
                                                        Tag = item
                                                    };

                                                    // Scanning ends at the first matching row with a
                                                    // non-blank name; a matching row with a blank name
                                                    // lets the scan continue to later rows.
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }


                            }

                            // A stop with no usable row is not shown, and shown stops keep the
                            // order of the reply.
                            if (tryOrigItem != null)
                            {
                                Stops.Add(tryOrigItem);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Posts the JSON body to the mapped address and returns the response text, or an empty
        /// string for a non-200 status or any exception.
        /// </summary>
        private static async Task<string> PostJsonAsync(string url, string jsonContent = null)
        {
            string responseText = string.Empty;

            try
            {
                using (var handler = new HttpClientHandler())
                using (var httpClient = new HttpClient(handler))
                {
                    // A request that runs past 100 seconds throws and is turned into an empty
                    // result by the catch below.
                    httpClient.Timeout = TimeSpan.FromSeconds(100);

                    // Joining with an empty string turns a null body into an empty one before
                    // trimming.
                    var body = new StringContent((string.Empty + jsonContent).Trim(), Encoding.UTF8, "application/json");

                    using (var response = await httpClient.PostAsync(EvroLio.Utils.Webs.WebUtilsBase.MapOpenDataUrl(url), body))
                    {
                        if (response.StatusCode == HttpStatusCode.OK)
                        {
                            using (var responseContent = response.Content)
                            {
                                responseText = await responseContent.ReadAsStringAsync();
                            }
                        }
                    }
                }
            }
            catch
            {
                responseText = string.Empty;
            }

            return responseText;
        }

        /// <summary>
        /// Produces a readable dump of a parsed reply: header fields first, then a separator line
        /// and fields for each stop, and for each bus its timing fields plus a location block only
        /// when coordinates were set.
        /// </summary>
        public string GetMtrBusJsonResultString(MtrBusJsonResult result)
        {
            var newLine = Environment.NewLine;

            string text = "StatusEnum: " + result.Status + newLine;
            text += "RouteName: " + result.RouteName + newLine;
            text += "AppRefreshTimeInSecond: " + result.AppRefreshTimeInSecond + newLine;
            text += "FooterRemarks: " + result.FooterRemarks + newLine;
            text += "RouteStatusTime: " + result.RouteStatusTime + newLine;

            // A result without stops ends after the header fields; a stop without buses below
            // still prints its own lines.
            if (CollectionHelper.IsNullOrEmpty(result.BusStopList))
            {
                return text;
            }

            foreach (var busStop in result.BusStopList)
            {
                text += "BusStopList:==============================" + newLine;
                text += "StopId: " + busStop.StopId + newLine;
                text += "IsSuspended: " + busStop.IsSuspended.ToString() + newLine;

                if (CollectionHelper.IsNullOrEmpty(busStop.BusList))
                {
                    continue;
                }

                foreach (var bus in busStop.BusList)
                {
                    text += "BusList:--------------------" + newLine;
                    text += "Id: " + bus.Id + newLine;
                    text += "ArrivalTimeInSecond: " + bus.ArrivalTimeInSecond + newLine;
                    text += "ArrivalTimeText: " + bus.ArrivalTimeText + newLine;
                    text += "DepartureTimeInSecond: " + bus.DepartureTimeInSecond + newLine;
                    text += "DepartureTimeText: " + bus.DepartureTimeText + newLine;
                    text += "IsScheduled: " + bus.IsScheduled + newLine;
                    text += "LineRef: " + bus.LineRef + newLine;

                    var location = bus.Coordinates;
                    if (location != null)
                    {
                        text += "BusList.Location:**********" + newLine;
                        text += "Latitude: " + location.Latitude.ToString() + newLine;
                        text += "Longitude: " + location.Longitude.ToString() + newLine;
                    }
                }
            }

            return text;
        }

        /// <summary>
        /// The Routes, Stops and Buses values clear only their own list; any other value clears all
        /// three.
        /// </summary>
        public void ClearRouteStopBusesList(RouteStopBusesIndex routeStopBuses)
        {
            switch (routeStopBuses)
            {
                case RouteStopBusesIndex.Routes:
                    Routes.Clear();
                    break;

                case RouteStopBusesIndex.Stops:
                    Stops.Clear();
                    break;

                case RouteStopBusesIndex.Buses:
                    Buses.Clear();
                    break;

                default:
                    Buses.Clear();
                    Stops.Clear();
                    Routes.Clear();
                    break;
            }
        }

        /// <summary>
        /// Rebuilds Routes from the route file for one direction, formatting each entry's text in
        /// the current UI language; any exception is swallowed, leaving Routes as far as it was
        /// filled.
        /// </summary>
        public async Task CreateRoutes2(Direction dir)
        {
            try
            {
                if (dir == Direction.X)
                {
                    return;
                }

                FooterRemarks = string.Empty;

                var list = await RTRunner.ReadEmbeddedFileToList(FilenameRoute, RtThisRunner, true);
                // An unreadable or empty file returns before Routes is cleared, so the previous
                // routes stay listed.
                if (CollectionHelper.IsNullOrEmpty(list))
                {
                    return;
                }

                Routes.Clear();

                foreach (var row in list)
                {
                    if (row.StartsWith(StopStartWith))
                    {
                        continue;
                    }

                    var rowList = row.Split(',');

                    if (CollectionHelper.IsNullOrEmpty(rowList) || rowList.Length < RouteFormatLineCount)
                    {
                        continue;
                    }

                    var route = StrUtils.Trim(rowList[0]);
                    string engOrig, engDest, chtOrig, chtDest, chsOrig, chsDest;

                    // Inbound swaps each origin and destination pair; e.g. a row "R,A,B,..." read
                    // inbound gives origin B and destination A.
                    if (dir == Direction.I)
                    {
                        engOrig = StrUtils.Trim(rowList[2]);
                        engDest = StrUtils.Trim(rowList[1]);
                        chtOrig = StrUtils.Trim(rowList[4]);
                        chtDest = StrUtils.Trim(rowList[3]);
                        chsOrig = StrUtils.Trim(rowList[6]);
                        chsDest = StrUtils.Trim(rowList[5]);
                    }
                    else
                    {
                        engOrig = StrUtils.Trim(rowList[1]);
                        engDest = StrUtils.Trim(rowList[2]);
                        chtOrig = StrUtils.Trim(rowList[3]);
                        chtDest = StrUtils.Trim(rowList[4]);
                        chsOrig = StrUtils.Trim(rowList[5]);
                        chsDest = StrUtils.Trim(rowList[6]);
                    }

                    // Field 7 is the circular flag, from which RouteMtrBus derives CircularTo.
                    var circular = StrUtils.Trim(rowList[7]);

                    // A row with any blank field is skipped completely rather than shown with
                    // gaps.
                    if (string.IsNullOrWhiteSpace(route)
                        || string.IsNullOrWhiteSpace(engOrig)
                        || string.IsNullOrWhiteSpace(engDest)
                        || string.IsNullOrWhiteSpace(chtOrig)
                        || string.IsNullOrWhiteSpace(chtDest)
                        || string.IsNullOrWhiteSpace(chsOrig)
                        || string.IsNullOrWhiteSpace(chsDest)
                        || string.IsNullOrWhiteSpace(circular))
                    {
                        continue;
                    }

                    var routeItem = new RouteMtrBus()
                    {
                        Route = route,
                        EngOrig = engOrig,
                        EngDest = engDest,
                        ChtOrig = chtOrig,
                        ChtDest = chtDest,
                        ChsOrig = chsOrig,
                        ChsDest = chsDest,
                        Circular = circular
                    };

                    // Routes whose CircularTo is X are left out; for S the names are reset to the
                    // file's order below, whatever the direction.
                    if (routeItem.CircularTo == CircularLineInOutBound.X)
                    {
                        continue;
                    }

                    if (routeItem.CircularTo == CircularLineInOutBound.S)
                    {
                        routeItem.EngOrig = StrUtils.Trim(rowList[1]);
                        routeItem.EngDest = StrUtils.Trim(rowList[2]);
                        routeItem.ChtOrig = StrUtils.Trim(rowList[3]);
                        routeItem.ChtDest = StrUtils.Trim(rowList[4]);
                        routeItem.ChsOrig = StrUtils.Trim(rowList[5]);
                        routeItem.ChsDest = StrUtils.Trim(rowList[6]);
                    }

                    var textItem = new TextItem()
                    {
                        Tag = routeItem
                    };

                    // Separators passed to FormatRouteText; "To" and "CircularLine" are resource
                    // keys looked up per row.
                    var space = ' '.ToString();
                    var colonSpace = ':'.ToString() + ' '.ToString();
                    var toText = RtThisRunner.Res.Get("To");
                    var circularLineText = RtThisRunner.Res.Get("CircularLine");

                    // The names for the current UI culture are used, with English for any culture
                    // other than the two Chinese ones.
                    switch (RTRunner.Ins.UICulture)
                    {
                        case UICultureFlags.cht:
                            textItem.Text = FormatRouteText(routeItem.CircularTo, routeItem.Route, routeItem.ChtOrig, routeItem.ChtDest, colonSpace, space, toText, circularLineText);
                            break;

                        case UICultureFlags.chs:
                            textItem.Text = FormatRouteText(routeItem.CircularTo, routeItem.Route, routeItem.ChsOrig, routeItem.ChsDest, colonSpace, space, toText, circularLineText);
                            break;

                        default:
                            textItem.Text = FormatRouteText(routeItem.CircularTo, routeItem.Route, routeItem.EngOrig, routeItem.EngDest, colonSpace, space, toText, circularLineText);
                            break;
                    }

                    Routes.Add(textItem);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Joins the parts as route, separator, origin, "to" text and destination; e.g. route "R",
        /// origin "A", destination "B" and "to" text "to" give "R: A to B", followed by " (" plus
        /// the circular line text and ")" only when circular is C.
        /// </summary>
        private static string FormatRouteText(CircularLineInOutBound circular, string route, string orig, string dest, string cs, string space, string to, string cline)
        {
            var text = route + cs + orig + space + to + space + dest;

            if (circular == CircularLineInOutBound.C)
            {
                text += space + "(" + cline + ")";
            }

            return text;
        }

        /// <summary>
        /// Needs RouteNumber set by GetTappedRouteNumber2; fetches that route's schedule and fills
        /// Stops, returning true once a reply with at least one stop was handed on, even if none of
        /// those stops matched the stop file.
        /// </summary>
        public async Task<bool> SetStopList(Direction dir)
        {
            if (string.IsNullOrWhiteSpace(RouteNumber))
            {
                return false;
            }

            var routeNumber = StrUtils.Trim(RouteNumber);

            if (string.IsNullOrWhiteSpace(routeNumber))
            {
                return false;
            }

            var task = GetMtrBusJson(routeNumber, dir);

            if (task == null)
            {
                return false;
            }

            // WhenAny completes when the fetch ends without rethrowing its exception; reading
            // Result below then rethrows a failure wrapped in an AggregateException.
            await Task.WhenAny(task);

            if (task == null)
            {
                return false;
            }

            if (task.Result == null)
            {
                return false;
            }

            var result = task.Result;

            if (result != null)
            {
                if (!CollectionHelper.IsNullOrEmpty(result.BusStopList))
                {
                    await SetStopList(result.BusStopList, dir);

                    return true;
                }

                return false;

            }

            return false;
        }

        #endregion

        #region "Return Routes string from Stops and generate Buses"

        /// <summary>
        /// Fills Buses for the stop whose display text equals the given text and returns that text,
        /// or returns an empty string when the stop is not found, has no buses or nothing was
        /// added.
        /// </summary>
        public string SetBusesList(string view3Text)
        {
            var findStopItem = FindStopItem(view3Text);

            if (findStopItem == null)
            {
                return string.Empty;
            }

            var stop = findStopItem.Tag as BusStop;

            if (stop == null)
            {
                return string.Empty;
            }

            if (CollectionHelper.IsNullOrEmpty(stop.BusList))
            {
                return string.Empty;
            }

            // Buses are numbered from 1 in reply order, and the scheduled label is the resource
            // text found under the name of ScheduledEnum. Items are appended, since Buses is
            // cleared by SetStopList or ClearRouteStopBusesList, not here.
            int cnt = 1;

            foreach (var item in stop.BusList)
            {
                Buses.Add(new ModelBusesHeader()
                {
                    Index = cnt.ToString(),
                    ArrivalTime = item.ArrivalTimeText,
                    DepartureTime = item.DepartureTimeText,
                    IsScheduled = RtThisRunner.Res.Get(item.ScheduledEnum.ToString()),
                    Tag = item
                });

                cnt++;
            }

            if (!CollectionHelper.IsNullOrEmpty(Buses))
            {
                return findStopItem.Text;
            }

            return string.Empty;
        }

        #endregion

        #region "Other methods"

        /// <summary>
        /// Exact, case-sensitive text match; when two stops share a name, the first one listed is
        /// returned.
        /// </summary>
        private TextItem FindStopItem(string uiText)
        {
            foreach (var t in Stops)
            {
                if (t.Text == uiText)
                {
                    return t;
                }
            }

            return null;
        }

        #endregion
    }
}
