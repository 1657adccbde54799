/*
 * Produces a new BusResult for the data type, company and direction carried in a param BusResult.
 * It gets the data either by downloading JSON from an address built by the Reader instance, or by
 * parsing JSON the caller already holds. The text goes to BusReader.Get, or, in the DoWorkAll
 * methods, is deserialized here and appended with BusBase.Append. A missing download task or body
 * makes the whole call return null, and a data type a method does not handle also yields null. The
 * static UseThreadSleep and ThreadSleepMills settings are shared by every instance and only affect
 * the Stops download loop.
 */
using EvroLio.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using TrafficDataLibs.BusLibs;
using System.Threading;
using EvroLio.Utils.Webs;

namespace TrafficLibs.BusLibs
{
    public class BusSelectorV2
    {
        
        /// <summary>
        /// Builds every download address; the reader holds no per-request state, so one instance
        /// serves all calls.
        /// </summary>
        public BusReader Reader { get; } = new BusReader();

        private string ERROR { get; } = "ERROR.";

        /// <summary>
        /// Static, so enabling it changes Stops downloads for every selector in the process.
        /// </summary>
        public static bool UseThreadSleep { get; set; } = false;
        /// <summary>
        /// Pause in milliseconds after each stop download when UseThreadSleep is true.
        /// </summary>
        public static int ThreadSleepMills { get; set; } = 100;


        public static int Millis { get; set; } = 100;
        public static int MillisMidie { get; set; } = 20;
        public static int MillisLite { get; set; } = 2;

        #region From JsonFile

        #region GetRouteList_JsonFile

        /// <summary>
        /// Synchronous path: parses jsonFile without any download. The raw text is kept on the
        /// result even when it is blank, in which case the item list stays empty.
        /// </summary>
        private static BusResult GetRouteList(BusResult param,string jsonFile)
        {
            // Starts from an empty list so the parsers have somewhere to append; only type,
            // company and direction are copied from param.
            BusResult result = new BusResult(param.BusDataType, param.CompanyId) { Dir = param.Dir, ListResult = new List<object>(), JsonFile = jsonFile };

            BusReader.Get<RouteList>(param.BusDataType, result, jsonFile);

            return result;
        }

        #endregion GetRouteList_JsonFile

        #endregion From JsonFile /////////////////////////////////////////////////////////////

        #region From Urls

        #region GetRouteList_From_Url

        /// <summary>
        /// Downloads the route list for param.CompanyId and parses it into a fresh result.
        /// </summary>
        private async Task<BusResult> GetRouteList(BusResult param)
        {
            BusResult result = new BusResult(param.BusDataType, param.CompanyId) { Dir = param.Dir, ListResult = new List<object>() };

            string url = Reader.Url_RouteList(param.CompanyId);

            var webReq = new WebUtils();
            var task = webReq.ReadStringAsync(url);
            // Awaiting a null task would throw, so a null task from WebUtils is turned into a null
            // result first.
            if(task == null) return null;

            await task;
            if(task == null) return null;
            // A null body also gives null rather than an empty result, so callers must handle both
            // outcomes.
            if(task.Result == null) return null;

            // The raw response is kept alongside the parsed items.
            result.JsonFile = task.Result;
            BusReader.Get<RouteList>(param.BusDataType, result, task.Result);

            return result;
        }

        #endregion GetRouteList_From_Url

        #region GetRouteList_From_Url - Any

        /// <summary>
        /// Parses caller-supplied JSON on a thread-pool thread via Task.Run; no request is sent.
        /// </summary>
        private async Task<BusResult> GetRouteListAll(BusResult param,string json)
        {
            BusResult result = new BusResult(param.BusDataType, param.CompanyId) { Dir = param.Dir, ListResult = new List<object>() };

            await Task.Run(() =>
            {
                var url = Reader.Url_RouteList(param.CompanyId);

                result.JsonFile = json;
                BusReader.Get<RouteList>(param.BusDataType, result, json);
            });

            return result;
        }

        #endregion GetRouteList_From_Url - Any

        #endregion From Urls ///////////////////////////////////////////////////////////

        #region For Client - Using Json

        #region ""   (from jsonFile)

        /// <summary>
        /// Only RoutesList is handled, and any other data type returns null. existJsonFile chooses
        /// between downloading and parsing jsonFile.
        /// </summary>
        public async Task<BusResult> ReadTypeRouteList(BusResult param, bool existJsonFile, string jsonFile)
        {
            BusResult result = null;

            switch (param.BusDataType)
            {
                case BusDataTypes.RoutesList:
                    if (!existJsonFile)
                    {
                        result = await GetRouteList(param);
                    }
                    else
                    {
                        result = GetRouteList(param, jsonFile);
                    }
                    break;
                
            }

            return result;
        }

        /// <summary>
        /// Dispatches on param.BusDataType. stops is read only for Stops, service_type only for
        /// Route and RouteStops, and existJsonFile with jsonFile only for RoutesList and
        /// RouteStops. Types without a case, such as StopOne or StopsAdvance, return null.
        /// </summary>
        public async Task<BusResult> DoWork(BusResult param, IList<string> stops, string service_type, bool existJsonFile, string jsonFile)
        {
            BusResult result = null;

            var msgERROR = string.IsNullOrEmpty(this.ERROR);

            switch (param.BusDataType)
            {
                case BusDataTypes.RoutesList:
                    if (!existJsonFile)
                    {
                        result = await GetRouteList(param);
                    }
                    else
                    {
                        result = GetRouteList(param,jsonFile);
                    }
                    break;

                case BusDataTypes.Route:
                    // Route, Stop, Stops and ETAS results do not keep the raw JSON, unlike
                    // RoutesList and RouteStops.
                    result = new BusResult(param.BusDataType, param.CompanyId) { Dir = param.Dir, ListResult = new List<object>() };
                    string url3 = Reader.Url_Route(param.CompanyId, param.BusNumber, param.Dir, service_type);
                    var webReq3 = new WebUtils();
                    var task3 = webReq3.ReadStringAsync(url3);
                    if (task3 == null) return null;

                    await task3;
                    if (task3 == null) return null;
                    if (task3.Result == null) return null;

                    BusReader.Get<Route>(param.BusDataType, result, task3.Result);
                    break;

                case BusDataTypes.RouteStops:
                    result = new BusResult(param.BusDataType, param.CompanyId) { Dir = param.Dir, ListResult = new List<object>() };
                    // The address is built before the existJsonFile check but is only used when
                    // downloading.
                    string url5 = Reader.Url_RouteStop(param.CompanyId, param.BusNumber, param.Dir, service_type);

                    if (!existJsonFile)
                    {
                        var webReq5 = new WebUtils();
                        var task5 = webReq5.ReadStringAsync(url5);
                        if (task5 == null) return null;

                        await task5;
                        if (task5 == null) return null;
                        if (task5.Result == null) return null;
                        result.JsonFile = task5.Result;
                    } else
                    {
                        result.JsonFile = jsonFile;
                    }

                    // Both branches leave the text in result.JsonFile, so parsing reads it from
                    // there.
                    BusReader.Get<RouteStop>(param.BusDataType, result, result.JsonFile);
                    break;

                case BusDataTypes.Stop:
                    // This constructor overload takes the direction directly instead of through
                    // the Dir initializer.
                    result = new BusResult(param.BusDataType, param.CompanyId, param.Dir) { ListResult = new List<object>() };

                    string url4 = Reader.Url_Stop(param.CompanyId, param.BusStop);
                    var webReq4 = new WebUtils();
                    var task4 = webReq4.ReadStringAsync(url4);
                    if (task4 == null) return null;

                    await task4;
                    if (task4 == null) return null;
                    if (task4.Result == null) return null;

                    BusReader.Get<Stop>(param.BusDataType, result, task4.Result);
                    break;

                case BusDataTypes.Stops:
                    result = new BusResult(param.BusDataType, param.CompanyId, param.Dir) { ListResult = new List<object>() };
                    // A null or empty stops list sends no requests and returns a result with an
                    // empty list.
                    if (!CollectionHelper.IsNullOrEmpty(stops))
                    {

                        if (UseThreadSleep)
                        {
                            // Stops are fetched one after another, each id trimmed of surrounding
                            // spaces, and each response is appended to the same result. A null
                            // task or body for any stop returns null and drops the stops already
                            // gathered.
                            for (int i = 0; i < stops.Count; i++)
                            {
                                string url = Reader.Url_Stop(param.CompanyId, stops[i].Trim());
                                var webReq = new WebUtils();
                                var task = webReq.ReadStringAsync(url);
                                if (task == null) return null;

                                await task;
                                if (task == null) return null;
                                if (task.Result == null) return null;

                                BusReader.Get<Stop>(param.BusDataType, result, task.Result);
                                // Thread.Sleep blocks the thread running this method after every
                                // stop, including the last; 10 stops at 100 ms add at least one
                                // second.
                                Thread.Sleep(ThreadSleepMills);
                            }
                        }
                        else
                        {
                            // Same loop without the pause.
                            for (int i = 0; i < stops.Count; i++)
                            {
                                string url = Reader.Url_Stop(param.CompanyId, stops[i].Trim());
                                var webReq = new WebUtils();
                                var task = webReq.ReadStringAsync(url);
                                if (task == null) return null;

                                await task;
                                if (task == null) return null;
                                if (task.Result == null) return null;

                                BusReader.Get<Stop>(param.BusDataType, result, task.Result);
                            }
                        }
                    }
                    break;

                case BusDataTypes.ETAS:
                    result = new BusResult(param.BusDataType, param.CompanyId, param.Dir) { ListResult = new List<object>() };
                    // Uses the stop-level ETA address: for the KMB group only the stop id is sent,
                    // for other companies both stop and route.
                    string url13 = Reader.Url_StopETA(param.CompanyId, param.BusStop, param.BusNumber);
                    var webReq13 = new WebUtils();
                    var task13 = webReq13.ReadStringAsync(url13);
                    if(task13 == null) return null;

                    await task13;
                    if(task13 == null) return null;
                    if(task13.Result == null) return null;

                    BusReader.Get<ETA>(param.BusDataType, result, task13.Result);
                    break;
            }

            return result;
        }
        #endregion ""   (from jsonFile) ////////////////////////////////////////////


        #region Any

        /// <summary>
        /// Parses JSON the caller already holds, with no downloads. Stops, ETAS and types without a
        /// case return null.
        /// </summary>
        public async Task<BusResult> DoWorkAll(BusResult param,string json)
        {
            BusResult result = null;

            var msgERROR = string.IsNullOrEmpty(this.ERROR);

            switch (param.BusDataType)
            {
                case BusDataTypes.RoutesList:
                    result = await GetRouteListAll(param, json);
                    break;

                case BusDataTypes.StopOne:
                    result = new BusResult(param.BusDataType, param.CompanyId, param.Dir) { ListResult = new List<object>(), JsonFile = json };
                    // The JSON text null deserializes to null, so the type check fails and the
                    // result keeps an empty list.
                    var sd = JsonConvert.DeserializeObject<StopOne>(json);
                    if (sd is StopOne)
                    {
                       BusBase.Append<StopData>(result, sd.data);
                    }
                    break;

                case BusDataTypes.RouteStops:
                    result = new BusResult(param.BusDataType, param.CompanyId, param.Dir) { ListResult = new List<object>(), JsonFile = json};
                    var rs = JsonConvert.DeserializeObject<RouteStop>(json);
                    if (rs is RouteStop)
                    {
                        BusBase.Append<RouteStopData>(result, rs.data);
                    }
                    break;

                case BusDataTypes.StopsAdvance:
                    result = new BusResult(param.BusDataType, param.CompanyId, param.Dir) { ListResult = new List<object>(), JsonFile = json};
                    // StopsAdvance is accepted only here, not by DoWork or DoWorkAllWhenAny.
                    var ss = JsonConvert.DeserializeObject<StopDataAdvanceList>(json);
                    if (ss is StopDataAdvanceList)
                    {
                        BusBase.Append<StopDataAdvance>(result, ss.data);
                    }
                    break;

                case BusDataTypes.Stops:
                    break;

                case BusDataTypes.ETAS:
                    break;
            }

            return result;
        }


        // Any
        private async Task<BusResult> GetRouteListAllWhenAny(BusResult param, string json)
        {
            // Builds the result the same way GetRouteListAll does, then fills it on a thread-pool
            // thread.
            BusResult result = new BusResult(param.BusDataType, param.CompanyId) { Dir = param.Dir, ListResult = new List<object>() };

            await Task.Run(() =>
            {
                Reader.Url_RouteList(param.CompanyId);

                result.JsonFile = json;
                BusReader.Get<RouteList>(param.BusDataType, result, json);
            });

            return result;
        }

        /// <summary>
        /// Same as DoWorkAll minus the StopsAdvance case, so StopsAdvance, Stops, ETAS and other
        /// unlisted types return null here.
        /// </summary>
        public async Task<BusResult> DoWorkAllWhenAny(BusResult param,string json)
        {

            BusResult result = null;

            var msgERROR = string.IsNullOrEmpty(this.ERROR);

            switch (param.BusDataType)
            {
                case BusDataTypes.RoutesList:
                    result = await GetRouteListAllWhenAny(param,json);
                    break;

                case BusDataTypes.StopOne:
                    result = new BusResult(param.BusDataType, param.CompanyId,param.Dir) { ListResult = new List<object>() , JsonFile = json};
                    var ss = JsonConvert.DeserializeObject<StopOne>(json);
                    if (ss is StopOne)
                    {
                       BusBase.Append<StopData>(result, ss.data);
                    }
                    break;

                case BusDataTypes.RouteStops:
                    result = new BusResult(param.BusDataType, param.CompanyId, param.Dir) { ListResult = new List<object>(), JsonFile = json };
                    var rs = JsonConvert.DeserializeObject<RouteStop>(json);
                    if (rs is RouteStop)
                    {
                        BusBase.Append<RouteStopData>(result, rs.data);
                    }
                    break;
            }

            return result;
        }

        #endregion Any




        #endregion For Client - Using Json
    }
}
