/*
 * Holds route, stop and language strings, which Newtonsoft.Json writes under the keys routeId,
 * stopId and language.
 */
using Newtonsoft.Json;

namespace TrafficLibs.BusLibs;

[JsonObject]
internal class EtaNlbJsonParam {
    [JsonProperty("routeId")]
    public string routeId { get; set; }

    [JsonProperty("stopId")]
    public string stopId { get; set; }

    [JsonProperty("language")]
    public string language { get; set; }
}
