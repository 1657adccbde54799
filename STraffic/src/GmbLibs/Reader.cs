/*
 * Builds request addresses by joining a fixed base with path segments, downloads the text with a
 * new WebUtils per call, and turns it into the Gmb response wrappers. Route details, arrival times
 * and stops are deserialized directly by Json.NET, while stop sequences and the regional route
 * list are assembled by walking a JObject. The regional list mixes sources: the header and data
 * timestamp come from the online reply, but the route codes come from the first three lines of an
 * embedded file. Every public read returns null when the downloaded text is empty or whitespace.
 */
using HKTrafficFaceLibs.FaceLibs.Faces;
using Newtonsoft.Json.Linq;
using EvroLio.Utils;
using EvroLio.Utils.Webs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace STraffic.STrafficLibs.GmbLibs
{
    public class Reader
    {
        /// <summary>
        /// 请求Uri头
        /// </summary>
        private string Url_Base { get; } = "https://data.etagmb.gov.hk/";

        /// <summary>
        /// Separator placed between the segments of the built addresses.
        /// </summary>
        private string PS { get; } = "/";

        /// <summary>
        /// 问号
        /// </summary>
        private string QM { get; } = "?";

        /// <summary>
        /// JSON编码方式
        /// </summary>
        protected Encoding JsonEncode { get; } = Encoding.UTF8;

        public Reader()
        {

        }

        /// <summary>
        /// 是否记录日志
        /// </summary>
        public bool IsLog { get; set; } = false;

        /// <summary>
        /// Lowercases the enum member name to form a path segment; for example GmbRequest.Route
        /// becomes route.
        /// </summary>
        private static string ToLower(GmbRequest src)
        {
            return src.ToString().ToLower();
        }


        /// <summary>
        /// 生成请求Uri，如以問號結尾
        /// </summary>
        /// <param name="request"></param>
        /// <param name="t"></param>
        /// <returns></returns>
        private string RequestUrlQm(GmbRequest request, string t)
        {
            // The result ends with a question mark. Example: Route with t set to HKI gives base +
            // route/HKI?. The text t is used as given, not lowercased.
            return Url_Base + ToLower(request) + PS + t + QM;
        }

        /// <summary>
        /// 生成路綫查詢请求Uri
        /// </summary>
        /// <param name="reqCodeOrID"></param>
        /// <param name="region"></param>
        /// <param name="codeOrID"></param>
        /// <returns></returns>
        private string MakeRouteUrl(RouteRequestType reqCodeOrID, GmbRoutesRegionalType region, string codeOrID)
        {
            //https://data.etagmb.gov.hk/route/
            //https://data.etagmb.gov.hk/route/29419e8ee77e64ddff08b40b1cc7999f
            /*
            未知	https://data.etagmb.gov.hk/route/{地區代碼}/{路線號碼}
            代碼	https://data.etagmb.gov.hk/route/{地區代碼}/{路線代碼}
            ID	https://data.etagmb.gov.hk/route/{routeId}
            */
            string r = Url_Base + ToLower(GmbRequest.Route) + PS;
            string u;
            // Code requests put the region before the code, giving route/{region}/{code} after the
            // base. Any other request type ignores region and gives route/{id}. The region is the
            // enum name as written, not lowercased.
            if (reqCodeOrID == RouteRequestType.Code)
            {
                u = r + region.ToString() + PS + codeOrID;
            }
            else
            {
                u = r + codeOrID;
            }
            return u;
        }

        /// <summary>
        /// 生成路綫停靠站序列请求Uri
        /// </summary>
        /// <param name="routeId"></param>
        /// <param name="routeSeq"></param>
        /// <returns></returns>
        private string MakeRouteStopUrl(string routeId, string routeSeq)
        {
            //https://data.etagmb.gov.hk/route-stop
            //https://data.etagmb.gov.hk/route-stop/29419e8ee77e64ddff08b40b1cc7999f/1
            return Url_Base + "route-stop" + PS + routeId + PS + routeSeq;
        }

        private string MakeEtaUrl(string routeId, string routeSeq, string stopSeq)
        {
            string r = Url_Base + "eta" + PS + "route-stop" + PS;
            // Produces eta/route-stop/{routeId}/{routeSeq}/{stopSeq} after the base, inserting the
            // three values as given.
            return r + routeId + PS + routeSeq + PS + stopSeq;
        }

        /// <summary>
        /// 生成路綫車站預計到達時間请求Uri
        /// </summary>
        /// <param name="routeId"></param>
        /// <param name="stopId"></param>
        /// <returns></returns>
        [Obsolete("not used private to protected", true)]
        protected string MakeEtaUrl(string routeId, string stopId)
        {
            //https://data.etagmb.gov.hk/eta
            //https://data.etagmb.gov.hk/eta/route-stop/29419e8ee77e64ddff08b40b1cc7999f/29419e8ee77e64ddff08b40b1cc7999f
            return Url_Base + "eta" + PS + "route-stop" + PS + routeId + PS + stopId;
        }

        /// <summary>
        /// 生成车站请求Uri
        /// </summary>
        /// <param name="stopId"></param>
        /// <returns></returns>
        private string MakeStopUrl(string stopId)
        {
            // Produces stop/{stopId} after the base.
            return Url_Base + "stop" + PS + stopId;
        }

        /// <summary>
        /// （离线文件来分析时，必须用这种方法，不能使用网路架构）
        /// 取得路綫清單
        /// </summary>
        /// <param name="regionalType"></param>
        /// <param name="nullIsOffline"></param>
        /// <param name="offlineFileFullPath"></param>
        /// <returns></returns>
        public async Task<Gmb.RoutesRegional> ReadRoutes_Regional(
            GmbRoutesRegionalType regionalType, IRtThisRunner nullIsOffline, string offlineFileFullPath)
        {
            //https://data.etagmb.gov.hk/route
            //https://data.etagmb.gov.hk/route/HKI => HKIRoutes
            //https://data.etagmb.gov.hk/route/KLN	=> KLNRoutes
            //https://data.etagmb.gov.hk/route/NT	=> NTRoutes

            if (nullIsOffline == null)
            {
                // A null runner yields null before any download, because the offline file can only
                // be read through it.
                return null;
            }

            // The online request is made even though the route codes come from the file. It
            // supplies the header and data timestamp, and an empty reply makes the whole method
            // return null.
            var u = RequestUrlQm(GmbRequest.Route, regionalType.ToString());
            var web = new WebUtils();
            string strOnline = await web.ReadStringAsync(u);
            // Concatenating with string.Empty turns a null reply into an empty string, so the
            // whitespace check below covers both.
            strOnline = string.Empty + strOnline;

            string strOffline = await nullIsOffline.GetEmbeddedFileText(offlineFileFullPath);

            if (string.IsNullOrWhiteSpace(strOnline))
            {
                return null;
            }

            if (string.IsNullOrWhiteSpace(strOffline))
            {
                return null;
            }

            // Splits the offline text into lines and removes lines with no text, so blank lines do
            // not shift the regions.
            List<string> lines = StrUtils.ToListRemoveNoTextLine(strOffline, true);
            if (lines.IsNullOrEmpty())
            {
                return null;
            }

            // Needs at least three lines. They feed HKIRoutes, KLNRoutes and NTRoutes in that
            // order, each comma separated, and any further lines are ignored.
            if (lines.Count < 3)
            {
                return null;
            }

            string[] hkiRoutes = lines[0].Split(',');
            string[] klnRoutes = lines[1].Split(',');
            string[] NTRoutes = lines[2].Split(',');

            if (hkiRoutes.IsNullOrEmpty() || klnRoutes.IsNullOrEmpty() || NTRoutes.IsNullOrEmpty())
            {
                return null;
            }

            // JObject.Parse throws on text that is not a JSON object rather than returning null,
            // so a malformed reply surfaces as an exception from this method.
            var routesJo = JObject.Parse(strOnline);
            if (routesJo == null)
            {
                return null;
            }

            var rGmb = new Gmb.RoutesRegional();
            JToken type = routesJo["type"];
            JToken version = routesJo["version"];
            JToken timestamp = routesJo["generated_timestamp"];

            // Header fields are copied before the data checks, so the early returns below still
            // give a result carrying type, version and timestamp.
            rGmb.TypeJson = type.Trim();
            rGmb.Version = version.Trim();
            rGmb.Generated_timestamp = timestamp.Trim();


            var data_origin = routesJo["data"];
            if (data_origin == null)
            {
                // Without a data node the result keeps the wrapper's default empty payload.
                return rGmb;
            }

            JToken route = data_origin["data_timestamp"];
            // The online routes node is only checked for presence. Its contents are never read,
            // because the lists below come from the offline lines.
            if (data_origin["routes"] == null)
            {
                return rGmb;
            }

            rGmb.Data = new RoutesRegionalDefine
            {
                Data_timestamp = route.Trim(),
                HKIRoutes = new List<string>(),
                KLNRoutes = new List<string>(),
                NTRoutes = new List<string>(),
            };

            rGmb.Data.HKIRoutes.AddRange(hkiRoutes);
            rGmb.Data.KLNRoutes.AddRange(klnRoutes);
            rGmb.Data.NTRoutes.AddRange(NTRoutes);

            rGmb.Data.HKIRoutes = rGmb.Data.HKIRoutes.Distinct().ToList();
            rGmb.Data.KLNRoutes = rGmb.Data.KLNRoutes.Distinct().ToList();
            rGmb.Data.NTRoutes = rGmb.Data.NTRoutes.Distinct().ToList();
            return rGmb;
        }


        /// <summary>
        /// 取得路綫清單
        /// </summary>
        /// <param name="reqCodeOrID"></param>
        /// <param name="region"></param>
        /// <param name="codeOrID"></param>
        /// <returns></returns>
        public async Task<Gmb.Route> ReadRoutes(
            RouteRequestType reqCodeOrID, GmbRoutesRegionalType region, string codeOrID)
        {
            //https://data.etagmb.gov.hk/route
            //https://data.etagmb.gov.hk/route/HKI
            //https://data.etagmb.gov.hk/route/KLN
            //https://data.etagmb.gov.hk/route/NT

            var u = MakeRouteUrl(reqCodeOrID, region, codeOrID);
            // A fresh WebUtils is created per call, so no connection state is shared between
            // reads.
            var web = new WebUtils();
            string str = await web.ReadStringAsync(u);

            if (string.IsNullOrWhiteSpace(str))
            {
                return null;
            }

            // Json.NET maps the data array onto RouteDefine objects through their JsonProperty
            // names, including the nested directions.
            var routes = Newtonsoft.Json.JsonConvert.DeserializeObject<Gmb.Route>(str);
            return routes;
        }

        /// <summary>
        /// 取得路綫停靠站序列
        /// </summary>
        /// <param name="routeId"></param>
        /// <param name="routeSeq"></param>
        /// <returns></returns>
        public async Task<Gmb.RouteStop> ReadRouteStop(string routeId, string routeSeq)
        {
            var u = MakeRouteStopUrl(routeId, routeSeq);
            var web = new WebUtils();
            string str = await web.ReadStringAsync(u);
            if (string.IsNullOrWhiteSpace(str))
            {
                return null;
            }

            var data = JObject.Parse(str);
            if (data == null)
            {
                return null;
            }

            var gmb = new Gmb.RouteStop();
            JToken type = data["type"];
            JToken version = data["version"];
            JToken timestamp = data["generated_timestamp"];
            // Header copied first, so a reply with no data or no stop list still returns a wrapper
            // with the header set.
            gmb.TypeJson = type.Trim();
            gmb.Version = version.Trim();
            gmb.Generated_timestamp = timestamp.Trim();

            //解析数据json
            var dataInfo = data["data"];
            if (dataInfo == null)
            {
                return gmb;
            }

            //路線停站列表
            var routeStopList = dataInfo["route_stops"] as JArray;
            // A missing or non-array route_stops leaves Data as the wrapper's empty list.
            if (routeStopList == null)
            {
                return gmb;
            }

            foreach (var stop in routeStopList)
            {
                // Null entries are skipped, so Data can be shorter than the array.
                if (stop == null)
                {
                    continue;
                }
                var stopSeq = stop["stop_seq"];
                var stopId = stop["stop_id"];
                var name_tc = stop["name_tc"];
                var name_sc = stop["name_sc"];
                var name_en = stop["name_en"];

                // Names are trimmed and converted to text before storing. Seq and Id are filled
                // separately below because they need numeric conversion.
                var define = new RouteStopDefine
                {
                    name_tc = name_tc.Trim(),
                    name_sc = name_sc.Trim(),
                    name_en = name_en.Trim(),
                };

                int k;
                // When ToInt32 yields null, Seq or Id keeps its default 0, and the stop is still
                // added.
                int? v = stopSeq.ToInt32();
                if (v != null)
                {
                    k = (int)v;
                    define.Seq = k;
                }
                v = stopId.ToInt32();
                if (v != null)
                {
                    k = (int)v;
                    define.Id = k;
                }
                // Entries are appended in the order the array lists them.
                gmb.Data.Add(define);
            }
            return gmb;
        }


        /// <summary>
        /// 获得路綫车站预计到达时间
        /// </summary>
        /// <param name="routeId"></param>
        /// <param name="routeSeq"></param>
        /// <param name="stopSeq"></param>
        /// <returns></returns>
        public async Task<Gmb.Eta> ReadEta(string routeId, string routeSeq, string stopSeq)
        {
            //https://data.etagmb.gov.hk/eta/route-stop/{routeId}/{routeSeq}/{stopSeq}
            var u = MakeEtaUrl(routeId, routeSeq, stopSeq);
            var web = new WebUtils();
            string str = await web.ReadStringAsync(u);
            if (string.IsNullOrWhiteSpace(str))
            {
                return null;
            }

            // Deserialized directly, so field mapping follows the JsonProperty names on Eta and
            // its payload.
            var defineJObj = Newtonsoft.Json.JsonConvert.DeserializeObject<Gmb.Eta>(str);
            return defineJObj;
        }

        /// <summary>
        /// 读取车站信息
        /// </summary>
        /// <param name="stopId"></param>
        /// <returns></returns>
        public async Task<Gmb.Stop> ReadStop(string stopId)
        {
            var u = MakeStopUrl(stopId);
            var web = new WebUtils();
            string str = await web.ReadStringAsync(u);
            if (string.IsNullOrWhiteSpace(str))
            {
                return null;
            }
            // Deserialized directly onto Stop; coordinates and remarks map through StopDefine's
            // JsonProperty names, while Name and Index stay unset.
            var define = Newtonsoft.Json.JsonConvert.DeserializeObject<Gmb.Stop>(str);
            return define;
        }
    }
}
