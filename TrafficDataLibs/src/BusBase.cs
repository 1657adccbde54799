/*
 * Models the JSON envelopes returned by a bus data feed. Each response carries type, version and
 * generated_timestamp from BusBase, plus a data payload that is either one record or a list of
 * records. After deserializing, callers move the payload records into a BusResult through the
 * static Append helpers, which gather typed records into one untyped ListResult tagged with
 * company, data type and direction. AppendBase writes the shared header fields as text lines, and
 * BusConstants holds the separators the record classes use to build and split delimited strings.
 */
using Newtonsoft.Json;
using EvroLio.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace TrafficDataLibs.BusLibs
{
    [JsonObject]
    public class BusBase
    {
        [JsonProperty("type")]
        public string? type { get; set; }

        [JsonProperty("version")]
        public string? version { get; set; }

        [JsonProperty("generated_timestamp")]
        public string? generated_timestamp { get; set; }

        /// <summary>
        /// Appends three key:value lines to the caller's builder without clearing it; a null field
        /// leaves nothing after the colon, but the line is still written.
        /// </summary>
        public void AppendBase(StringBuilder sb)
        { 
            sb.Append("type:" + type + BusConstants.NewLine);
            sb.Append("version:" + version + BusConstants.NewLine);
            sb.Append("generated_timestamp:" + generated_timestamp + BusConstants.NewLine);
        }

        /// <summary>
        /// Adds one record as a single element and skips null. A List&lt;T&gt;-typed argument binds
        /// here rather than to the IList&lt;T&gt; overload, because an identity conversion wins
        /// overload resolution, so the whole list would become one element; pass lists typed as
        /// IList&lt;T&gt;, as the data properties below are.
        /// </summary>
        public static void Append<T>(BusResult result, T? data)
        {
            if (data != null) 
                result.ListResult.Add(data);
        }

        public static void Append<T>(BusResult result, IList<T>? data)
        {
            if (data != null)
            {
                // Cast<object> lets records of any type join the shared object list; an empty list
                // adds nothing.
                IEnumerable<object>? items = data.Cast<object>();
                if (!items.IsNullOrEmpty<object>())
                    result.ListResult.AddRange(items);
            }
        }
    }
    public class BusConstants
    {
        /// <summary>
        /// Static, so one flag is shared by every caller in the process, with no locking around
        /// reads or writes.
        /// </summary>
        public static bool IsWindowBusCreated
        {
            get => isWindowBusCreated;
            set => isWindowBusCreated = value;
        }

        private static bool isWindowBusCreated = false;

        public static readonly char Comma = ',';
        public static readonly char Hiven = '-';
        public static readonly char Question = '?';
        public static readonly char Colon = ':';
        public static readonly char Space = ' ';
        public static readonly string NewLine = Environment.NewLine;
    }

    [JsonObject]
    public class Company: BusBase
    {
        [JsonProperty("data")]
        public CompanyData? data { get; set; }
    }

    [JsonObject]
    public class Route : BusBase
    {
        [JsonProperty("data")]
        public RouteData? data { get; set; }
    }

    [JsonObject]
    public class Stop : BusBase
    {
        [JsonProperty("data")]
        public StopData? data { get; set; }
    }
    [JsonObject]
    public class StopOne : BusBase
    {
        [JsonProperty("data")]
        public IList<StopData> data { get; set; } = new List<StopData>();
    }
    [JsonObject]
    public class RouteList : BusBase
    {
        /// <summary>
        /// List payloads start as an empty list, so a response without a data key still yields an
        /// empty collection.
        /// </summary>
        [JsonProperty("data")]
        public IList<RouteData>? data { get; set; } = new List<RouteData>();
    }

    [JsonObject]
    public class RouteStop : BusBase
    {
        [JsonProperty("data")]
        public IList<RouteStopData>? data { get; set; } = new List<RouteStopData>();
    }

    [JsonObject]
    public class ETA : BusBase
    {
        [JsonProperty("data")]
        public IList<ETAData>? data { get; set; } = new List<ETAData>();
    }

    [JsonObject]
    public class StopDataAdvanceList : BusBase
    {
        [JsonProperty("data")]
        public IList<StopDataAdvance>? data { get; set; } = new List<StopDataAdvance>();
    }

    public class BusResult
    {
        public company_id CompanyId { get; set; }
        public BusDataTypes BusDataType { get; set; }
        public direction Dir { get; set; }
        public string JsonFile { get; set; } = string.Empty;
        public string Tag { get; set; }
        /// <summary>
        /// Holds records as object, so consumers must cast each element back to its record type.
        /// </summary>
        public List<object> ListResult { get; set; }

        public string? BusStop { get; set; }
        public string? BusNumber { get; set; }

        public BusResult()
        {
            this.Tag = string.Empty;
            this.BusStop = string.Empty;
            this.BusNumber = string.Empty;
            this.ListResult = new List<object>();
        }
        /// <summary>
        /// Both richer constructors chain to the parameterless one, so ListResult and the string
        /// tags start non-null; Dir keeps its default value unless the three-argument form is used.
        /// </summary>
        public BusResult(BusDataTypes busFuncType, company_id companyId) : this()
        {
            this.BusDataType = busFuncType;
            this.CompanyId = companyId;
        }
        public BusResult(BusDataTypes busFuncType, company_id companyId, direction dir)
            : this(busFuncType, companyId)
        {
            this.Dir = dir;
        }

        /// <summary>
        /// Unlike Append, takes any sequence of items already typed as object and skips only a null
        /// sequence.
        /// </summary>
        public static void AddRange(BusResult result, IEnumerable<object> data)
        {
            if (data != null)
                result.ListResult.AddRange(data);
        }
    }
}
