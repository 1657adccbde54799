/*
 * One day's flight listing: date text, the arrival and cargo flags, and its rows. The JSON names
 * match the keys that Reader reads.
 */
using Newtonsoft.Json;

namespace STraffic.STrafficLibs.AirportLibs;

[JsonObject()]
public class DataDefine
{
    [JsonProperty("date")] public string date { get; set; }

    [JsonProperty("arrival")] public bool arrival { get; set; }

    [JsonProperty("cargo")] public bool cargo { get; set; }

    /// <summary>
    /// Starts empty, so a record with no rows has an empty list rather than null.
    /// </summary>
    [JsonProperty("list")] public List<ListDefine> Lists { get; set; } = new List<ListDefine>();
}
