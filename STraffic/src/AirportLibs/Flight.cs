/*
 * Flight number and airline pair, with JSON names "no" and "airline".
 */
using Newtonsoft.Json;

namespace STraffic.STrafficLibs.AirportLibs;

[JsonObject()]
public class Flight
{
    [JsonProperty("no")]public string no {get;set;}

    [JsonProperty("airline")]public string airline { get; set; }
    /// <summary>
    /// The result is trimmed only at its ends, so a null number with airline X gives ", X".
    /// </summary>
    public override string ToString() => ("" + no+", "+airline).Trim();
}
