/*
 * One flight row of a listing. Every field is kept as text, and the three lists start empty, so
 * rows with missing arrays still hold usable collections.
 */
using Newtonsoft.Json;

namespace STraffic.STrafficLibs.AirportLibs;

[JsonObject()]
public class ListDefine
{
    [JsonProperty("time")] public string time { get; set; }

    [JsonProperty("statusCode")] public string statusCode { get; set; }

    [JsonProperty("status")] public string status { get; set; }

    [JsonProperty("terminal")] public string terminal { get; set; }

    [JsonProperty("aisle")] public string aisle { get; set; }

    [JsonProperty("gate")] public string gate { get; set; }

    [JsonProperty("baggage")] public string baggage { get; set; }

    [JsonProperty("hall")] public string hall { get; set; }

    [JsonProperty("stand")] public string stand { get; set; }

    /// <summary>
    /// Destination and origin names are plain strings, while flights are Flight objects with a
    /// number and an airline.
    /// </summary>
    [JsonProperty("destination")] public List<string> destinations { get; set; } = new List<string>();

    [JsonProperty("flight")] public List<Flight> Flights { get; set; } = new List<Flight>();

    [JsonProperty("origin")] public List<string> origins { get; set; } = new List<string>();
}
