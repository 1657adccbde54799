/*
 * Json.NET request parameters sent under the keys "language" and "routeName"; the JsonProperty
 * attributes let it serialize these internal properties.
 */
using Newtonsoft.Json;

namespace IxraTec.ForAllLibs.MtrForAllLibs.MTR.ViewModels
{
    [JsonObject]
    class MTRBusParam
    {
        [JsonProperty("language")]
        internal string language { get; set; }
        [JsonProperty("routeName")]
        internal string routeName { get; set; }
    }
}
