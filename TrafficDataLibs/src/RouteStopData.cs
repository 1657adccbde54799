/*
 * Model of one stop on a bus route as read from JSON, keyed by company, route, direction text,
 * sequence and stop id. JsonIgnore properties map the "I"/"O" codes in dir and bound to the
 * direction enum and give a trimmed route number. ToString, ToLabelString and ToTag build
 * separator-joined text from the fields with the timestamp reformatted. Equals and CompareTo
 * compare the ToString text.
 */
using ClassLibs.ClassLib;

using Newtonsoft.Json;

using EvroLio.Utils;

using System;

namespace TrafficDataLibs.BusLibs
{
    [JsonObject]
    public class RouteStopData : SubBusBase, IEquatable<RouteStopData>, IComparable<RouteStopData>
    {

        [JsonProperty("co")]
        public string co { get; set; }

        [JsonProperty("route")]
        public string route { get; set; }
        [JsonProperty("dir")]
        public string dir { get; set; }
        /// <summary>
        /// Typed as object, so Json.NET stores whatever JSON value it finds, such as a long for a
        /// whole number or a string for text. ToString writes it through the object overload of
        /// ReplaceEmpty, so a null sequence becomes empty text, not Question.
        /// </summary>
        [JsonProperty("seq")]
        public object seq { get; set; }
        [JsonProperty("stop")]
        public string stop { get; set; }
        [JsonProperty("data_timestamp")]
        public string data_timestamp { get; set; }

        [JsonProperty("bound")]
        public string bound { get; set; }

        [JsonProperty("service_type")]
        public string service_type { get; set; }

        public RouteStopData() : base() 
        {
            
        }
        /// <summary>
        /// Copies every field from other, which must not be null. seq is assigned as is rather than
        /// passed through StrUtils.Copy.
        /// </summary>
        public RouteStopData(RouteStopData other) : this() 
        {
            this.co = co = StrUtils.Copy(other.co);
            this.route = route = StrUtils.Copy(other.route);
            this.dir = dir = StrUtils.Copy(other.dir);
            this.stop = stop = StrUtils.Copy(other.stop);
            this.data_timestamp = data_timestamp = StrUtils.Copy(other.data_timestamp);
            this.bound = bound = StrUtils.Copy(other.bound);
            this.service_type = service_type = StrUtils.Copy(other.service_type);
            this.seq = other.seq; 
        }

        [JsonIgnore]
        public virtual direction Dir
        {
            get
            {
                if(string.IsNullOrWhiteSpace(this.dir))
                {
                    return direction.None;
                }
                string Dir = this.dir.ToUpper().Trim();
                if (Dir == "I")
                {
                    return direction.inbound;
                }
                else if (Dir == "O")
                {
                    return direction.outbound;
                }

                return direction.None;
            }
        }
        [JsonIgnore]
        public direction Bound
        {
            get
            {
                if (string.IsNullOrWhiteSpace(this.bound))
                {
                    return direction.None;
                }
                string Dir = this.bound.ToUpper().Trim();
                if (Dir == "I")
                {
                    return direction.inbound;
                }
                else if (Dir == "O")
                {
                    return direction.outbound;
                }

                return direction.None;
            }
        }
        [JsonIgnore]
        public string Route
        {
            get
            {
                string value = (string.Empty + this.route).Trim();
                if (string.IsNullOrWhiteSpace(value))
                {
                    return string.Empty;
                }
                return value;
            }
        }

        public override string ToString()
        {
            string comma = Comma;
            // The timestamp is reformatted by ToDateTimeString, so two timestamps that parse to
            // the same short date and time compare equal here, and GetHashCode hashes the same
            // formatted value.
            return string.Empty + this.stop +
                comma + this.route + comma + this.dir + comma + ReplaceEmpty(this.seq) +
                comma + this.co + comma + this.bound + comma + this.service_type +
                comma + ToDateTimeString(this.data_timestamp);
        }
        /// <summary>
        /// Leaves out bound and service_type, so two records that differ only in those fields share
        /// the same label and, through ToTag, the same tag.
        /// </summary>
        public override string ToLabelString()
        {
            string comma = Comma;
            return string.Empty + this.stop +
                comma + this.route + comma + this.dir + comma + ReplaceEmpty(this.seq) +
                comma + this.co + comma + ToDateTimeString(this.data_timestamp);
        }
        public override string ToTag()
        {
            return ToLabelString();
        }
        public override int GetHashCode()
        {
            return ClassLibs.ClassLib.ViewModelBase.GetHash(this.stop, this.route, this.dir, this.seq, this.co, this.bound, this.service_type, ToDateTimeString(this.data_timestamp));
        }

        public bool Equals(RouteStopData? other)
        {
            if (ReferenceEquals(other, null)) return false;

            return this.ToString().Equals(other.ToString());
        }

        /// <summary>
        /// The stop id leads the joined text, so it weighs most in this culture-sensitive
        /// comparison. A null other returns 1.
        /// </summary>
        public int CompareTo(RouteStopData? other)
        {
            if (ReferenceEquals(other, null)) return 1;

            return this.ToString().CompareTo(other.ToString());
        }

        /// <summary>
        /// Returns true for the same reference and false for null or an object of another type.
        /// Anything else goes to the typed Equals, which compares the ToString text.
        /// </summary>
        public override bool Equals(object? obj)
        {
            if (ReferenceEquals(this, obj)) return true;
            if (ReferenceEquals(obj, null)) return false;

            if (ReferenceEquals(obj as RouteStopData, null)) return false;

            RouteStopData temp = (RouteStopData)obj;

            return Equals(temp);
        }
    }
}
