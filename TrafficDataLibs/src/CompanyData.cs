/*
 * Holds one bus company record read from JSON and renders it as a single comma-separated line: co,
 * the three names, url, then the data timestamp. The label and tag forms return that same line.
 */
using Newtonsoft.Json;

namespace TrafficDataLibs.BusLibs
{
    [JsonObject]
    public class CompanyData : SubBusBase
    {
        [JsonProperty("co")]
        public string? co { get; set; }

        [JsonProperty("name_en")]
        public string? name_en { get; set; }

        [JsonProperty("name_tc")]
        public string? name_tc { get; set; }

        [JsonProperty("name_sc")]
        public string? name_sc { get; set; }

        [JsonProperty("url")]
        public string? url { get; set; }

        [JsonProperty("data_timestamp")]
        public string? data_timestamp { get; set; }

        public override string ToString()
        {
            // Null fields concatenate as empty text, so the line always keeps its six columns.
            return (string.Empty + co + Comma
                 + name_en + Comma
                 + name_tc + Comma
                 + name_sc + Comma
                 + url + Comma
                 + ToDateTimeString(data_timestamp));
        }

        public override string ToLabelString()
        {
            return this.ToString();
        }

        public override string ToTag()
        {
            return ToLabelString();
        }
    }
}
