/*
 * Holds one bus route record that Newtonsoft.Json reads from snake_case keys, and renders it as
 * text in the language chosen by the base class's UICulture. The _tc, _sc and _en field pairs are
 * picked by UICulture: CHT_HK, CHS_CN, or any other value. ToString builds a culture-independent
 * comma-joined record of all eleven fields, and Equals and CompareTo both work through that
 * record. GetHashCode hashes the same values as an array. The label methods build "route, Colon,
 * origin, Hiven, destination" strings, and some variants can swap the two ends.
 */
using Newtonsoft.Json;
using EvroLio.Utils;
using System;

namespace TrafficDataLibs.BusLibs
{
    /// <summary>
    /// One route in one direction and service type; equality and ordering use the full comma-joined
    /// record, timestamp included.
    /// </summary>
    [JsonObject]
    public class RouteData : SubBusBase, IEquatable<RouteData>, IComparable<RouteData>
    {
        /// <summary>
        /// Every JSON field is a nullable string. The renderers below start each concatenation with
        /// string.Empty, so a null field becomes empty text rather than throwing.
        /// </summary>
        [JsonProperty("co")]
        public string? co { get; set; }

        [JsonProperty("route")]
        public string? route { get; set; }

        [JsonProperty("bound")]
        public string? bound { get; set; }

        [JsonProperty("service_type")]
        public string? service_type { get; set; }

        [JsonProperty("orig_tc")]
        public string? orig_tc { get; set; }

        [JsonProperty("dest_tc")]
        public string? dest_tc { get; set; }

        [JsonProperty("orig_sc")]
        public string? orig_sc { get; set; }

        [JsonProperty("dest_sc")]
        public string? dest_sc { get; set; }

        [JsonProperty("orig_en")]
        public string? orig_en { get; set; }

        [JsonProperty("dest_en")]
        public string? dest_en { get; set; }

        [JsonProperty("data_timestamp")]
        public string? data_timestamp { get; set; }

        /// <summary>
        /// Newtonsoft.Json uses this public parameterless constructor when deserializing, not the
        /// copy constructor.
        /// </summary>
        public RouteData() : base() { }

        /// <summary>
        /// Copy constructor; takes every JSON field but not the culture or other base state.
        /// </summary>
        public RouteData(RouteData other) : this()
        {
            // other is dereferenced directly, so passing null throws a NullReferenceException
            // before any field is set.
            this.co = other.co.Copy();
            this.route = other.route.Copy();
            this.bound = other.bound.Copy();
            this.service_type = other.service_type.Copy();
            this.orig_tc = other.orig_tc.Copy();
            this.dest_tc = other.dest_tc.Copy();
            this.orig_sc = other.orig_sc.Copy();
            this.dest_sc = other.dest_sc.Copy();
            this.orig_en = other.orig_en.Copy();
            this.dest_en = other.dest_en.Copy();
            this.data_timestamp = other.data_timestamp.Copy();
        }

        /// <summary>
        /// TimeStamp, Co and Route return the raw field unchanged, so they can still be null
        /// despite their non-nullable declared type.
        /// </summary>
        [JsonIgnore]
        public string TimeStamp { get { return data_timestamp; } }

        [JsonIgnore]
        public string Co { get { return co; } }

        [JsonIgnore]
        public string Route { get { return route; } }

        /// <summary>
        /// Maps bound "I"/"O", case-insensitive and trimmed, to inbound/outbound; anything else,
        /// including empty, is None.
        /// </summary>
        [JsonIgnore]
        public direction Direction
        {
            get
            {
                // Null, empty and whitespace-only values leave here, before the trim and
                // upper-case step.
                if (string.IsNullOrWhiteSpace(bound))
                    return direction.None;

                // Example: " o " trims and upper-cases to "O", which gives outbound. "IN" gives
                // None because only exact single letters match.
                string str = (string.Empty + bound).Trim().ToUpper();
                if (str == "I")
                    return direction.inbound;
                else if (str == "O")
                    return direction.outbound;

                return direction.None;
            }
        }


        [JsonIgnore]
        public string CultureOrig
        {
            get
            {
                // Example: with CHS_CN this returns orig_sc. Any flag other than CHT_HK or CHS_CN
                // falls back to orig_en. A null field yields "".
                return this.UICulture switch
                {
                    UICultureFlags.CHT_HK => string.Empty + orig_tc,
                    UICultureFlags.CHS_CN => string.Empty + orig_sc,
                    _ => string.Empty + orig_en,
                };
            }
        }


        [JsonIgnore]
        public string CultureDest
        {
            get
            {
                // Mirrors CultureOrig for the destination fields, so the two always use the same
                // language.
                return this.UICulture switch
                {
                    UICultureFlags.CHT_HK => string.Empty + dest_tc,
                    UICultureFlags.CHS_CN => string.Empty + dest_sc,
                    _ => string.Empty + dest_en,
                };
            }
        }

        /// <summary>
        /// Field order here defines both Equals and CompareTo, so reordering changes sort order and
        /// equality.
        /// </summary>
        public override string ToString()
        {
            // The base Comma separator is read once into a local and reused for every join.
            string _Comma = Comma;
            // The names in all three languages sit in the record regardless of UICulture. Two
            // records that differ only in an unshown language therefore still compare unequal. The
            // timestamp is passed through ToDateTimeString, so equality sees its formatted form,
            // not the raw JSON text.
            return string.Empty + co + _Comma +
                        route + _Comma +
                        orig_tc + _Comma +
                        dest_tc + _Comma +
                        orig_sc + _Comma +
                        dest_sc + _Comma +
                        orig_en + _Comma +
                        dest_en + _Comma +
                        bound + _Comma +
                        service_type + _Comma +
                        ToDateTimeString(data_timestamp);
        }

        /// <summary>
        /// v2 ToString...
        /// </summary>
        public string Tostring()
        {
            string label;
            // Builds route, Colon, co, Comma, formatted timestamp, Comma, then origin Hiven
            // destination in the selected language. Only the name pair changes between cases.
            switch (UICulture) { 
                case UICultureFlags.CHT_HK:
                    label = string.Empty + route + Colon
                            + co + Comma
                            + ToDateTimeString(data_timestamp) + Comma
                            + orig_tc + Hiven + dest_tc;
                    break;

                case UICultureFlags.CHS_CN:
                    label = string.Empty + route + Colon
                            + co + Comma
                            + ToDateTimeString(data_timestamp) + Comma
                            + orig_sc + Hiven + dest_sc;
                    break;

                default:
                    label = string.Empty + route + Colon
                             + co + Comma
                             + ToDateTimeString(data_timestamp) + Comma
                             + orig_en + Hiven + dest_en;
                    break;
            }
            return label;
        }

        /// <summary>
        /// These fixed-language variants ignore UICulture, so callers get the same language
        /// whatever the current culture is.
        /// </summary>
        public string ToLabelStringCHS()
        {
            return string.Empty + route + Colon
                    + orig_sc + Hiven + dest_sc;
        }

        public string ToLabelStringCHT()
        {
            return string.Empty + route + Colon
                    + orig_tc + Hiven + dest_tc;
        }

        public string ToLabelStringENG()
        {
            return string.Empty + route + Colon
                    + orig_en + Hiven + dest_en;
        }

        /// <summary>
        /// "route:orig-dest" in the current culture, e.g. "1:A-B". The same string RouteLabel.To
        /// parses back, so a colon or hyphen inside a name breaks that parse.
        /// </summary>
        public override string ToLabelString()
        {
            // For CHT_HK this gives route, Colon, orig_tc, Hiven, dest_tc. Unknown cultures use
            // the English names.
            string label;
            switch (UICulture)
            {
                case UICultureFlags.CHT_HK:
                    label = string.Empty + route + Colon
                         + orig_tc + Hiven
                         + dest_tc;
                    break;

                case UICultureFlags.CHS_CN:
                    label = string.Empty + route + Colon
                         + orig_sc + Hiven
                         + dest_sc;
                    break;
                default:
                    label = string.Empty + route + Colon
                        + orig_en + Hiven
                        + dest_en;
                    break;
            }

            return label;
        }

        /// <summary>
        /// With destToOrig true the ends swap, so a route "1" from A to B gives "1:B-A" instead of
        /// "1:A-B".
        /// </summary>
        public string ToLabelStringV2CHS(bool destToOrig)
        { 
            string label;
            if (destToOrig)
                label = string.Empty + route + Colon + dest_sc + Hiven + orig_sc;
            else
                label = string.Empty + route + Colon + orig_sc + Hiven + dest_sc;
            return label;
        }

        public string ToLabelStringV2CHT(bool destToOrig)
        {
            string label;
            if (destToOrig)
                label = string.Empty + route + Colon + dest_tc + Hiven + orig_tc;
            else
                label = string.Empty + route + Colon + orig_tc + Hiven + dest_tc;
            return label;
        }

        public string ToLabelStringV2ENG(bool destToOrig)
        {
            string label;
            if (destToOrig)
                label = string.Empty + route + Colon + dest_en + Hiven + orig_en;
            else
                label = string.Empty + route + Colon + orig_en + Hiven + dest_en;
            return label;
        }

        /// <summary>
        /// 反方向
        /// </summary>
        /// <param name="destToOrig"></param>
        public string ToLabelStringV2(bool destToOrig)
        {
            string label;
            // Combines the three V2 variants by choosing the language from UICulture. The false
            // branch matches ToLabelString exactly.
            if(destToOrig)
                label = UICulture switch
                {
                    UICultureFlags.CHT_HK => string.Empty + route + Colon + dest_tc + Hiven + orig_tc,
                    UICultureFlags.CHS_CN => string.Empty + route + Colon + dest_sc + Hiven + orig_sc,
                    _ => string.Empty + route + Colon + dest_en + Hiven + orig_en,
                };
            else
                label = UICulture switch
                {
                    UICultureFlags.CHT_HK => string.Empty + route + Colon + orig_tc + Hiven + dest_tc,
                    UICultureFlags.CHS_CN => string.Empty + route + Colon + orig_sc + Hiven + dest_sc,
                    _ => string.Empty + route + Colon + orig_en + Hiven + dest_en,
                };

            return label;
        }

        /// <summary>
        /// The dir argument is ignored; output is the same as ToLabelString().
        /// </summary>
        public string ToLabelString(direction dir)
        {
            return ToLabelString();
        }

        public override string ToTag()
        {   
            // Builds the same string as ToLabelString for every culture, so a record's tag and
            // label always match.
            string label;
            switch (UICulture)
            {
                case UICultureFlags.CHT_HK:
                    label = string.Empty + route + Colon
                         + orig_tc + Hiven
                         + dest_tc;
                    break;

                case UICultureFlags.CHS_CN:
                    label = string.Empty + route + Colon
                         + orig_sc + Hiven
                         + dest_sc;
                    break;
                default:
                    label = string.Empty + route + Colon
                        + orig_en + Hiven
                        + dest_en;
                    break;
            }

            return label;
        }

        /// <summary>
        /// Hashes all JSON fields separately while Equals compares ToString output; both cover the
        /// same fields, the timestamp in its ToString form, so equal records hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return ClassLibs.ClassLib.ViewModelBase.GetHash(new object[] { co,
                    route, bound, service_type, orig_tc, dest_tc,
                    orig_sc, dest_sc, orig_en, dest_en, ToDateTimeString(data_timestamp)
             });
        }

        public bool Equals(RouteData? other)
        {
            // A null other is never equal. Otherwise two records are equal exactly when their full
            // ToString records are identical.
            if (other == null)
                return false;
            return this.ToString().Equals(other.ToString());
        }

        /// <summary>
        /// A null other sorts before this one; otherwise ordinal-culture string comparison of the
        /// full records.
        /// </summary>
        public int CompareTo(RouteData? other)
        {
            if (other == null)
                return 1;
            // co comes first in the record, so records sort by operator and then by route as text,
            // not by number. For example, route "10" sorts before "2" because '1' precedes '2'.
            return this.ToString().CompareTo(other.ToString());
        }

        public override bool Equals(object? obj)
        {
            // An object that is not a RouteData becomes null through the as cast, and the typed
            // Equals then returns false.
            return Equals(obj as RouteData);
        }
    }
}
