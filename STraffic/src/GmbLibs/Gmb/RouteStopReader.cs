/*
 * Declares the response wrappers for regional route lists, route details, a route's stop sequence
 * and a single stop. Each adds one data payload to the shared type, version and timestamp header,
 * and that payload is already an empty object or list on a freshly constructed wrapper.
 */
using System.Collections.Generic;

namespace STraffic.STrafficLibs.GmbLibs.Gmb
{
    [Newtonsoft.Json.JsonObject]
    public class RoutesRegional : JsonResultBaseGmb
    {
        [Newtonsoft.Json.JsonProperty("data")]
        public RoutesRegionalDefine Data { get; set; } = new RoutesRegionalDefine();
    }

    [Newtonsoft.Json.JsonObject]
    public class Route : JsonResultBaseGmb
    {
        [Newtonsoft.Json.JsonProperty("data")]
        public List<RouteDefine> Data { get; set; } = new List<RouteDefine>();
    }

    /// <summary>
    /// 车站分布
    /// </summary>
    [Newtonsoft.Json.JsonObject]
    public class RouteStop : JsonResultBaseGmb
    {
        [Newtonsoft.Json.JsonProperty("data")]
        public List<RouteStopDefine> Data { get; set; } = new List<RouteStopDefine>();
    }

    [Newtonsoft.Json.JsonObject]
    public class Stop : JsonResultBaseGmb
    {
        [Newtonsoft.Json.JsonProperty("data")]
        public StopDefine Data { get; set; } = new StopDefine();
    }
}
