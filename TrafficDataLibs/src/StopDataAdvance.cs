/*
 * Model of a bus stop tied to one route and direction, as read from JSON, with names in three
 * scripts, coordinates and a timestamp. It can be built from another StopDataAdvance or from a
 * plain StopData; in the second case Route and Direction stay null. The read-only properties and
 * the label and tag methods mirror StopData, choosing names by UICulture. Equals and CompareTo
 * compare ToString text that includes route and direction, while GetHashCode hashes only the stop
 * fields.
 */
using ClassLibs.ClassLib;

using Newtonsoft.Json;

using EvroLio.Utils;

using System;

namespace TrafficDataLibs.BusLibs
{
    [JsonObject]
    public class StopDataAdvance : SubBusBase, IEquatable<StopDataAdvance>, IComparable<StopDataAdvance>
    {
        [JsonProperty("route")]
        public string Route { get; set; }
        /// <summary>
        /// Raw direction text from the dir key. Unlike RouteStopData, this class does not map it to
        /// the direction enum.
        /// </summary>
        [JsonProperty("dir")]
        public string Direction { get; set; }

        [JsonProperty("stop")]
        public string stop { get; set; }
        [JsonProperty("lat")]
        public double lat { get; set; }
        [JsonProperty("long")]
        public double longs { get; set; }
        [JsonProperty("name_tc")]
        public string name_tc { get; set; }
        [JsonProperty("name_en")]
        public string name_en { get; set; }
        [JsonProperty("name_sc")]
        public string name_sc { get; set; }
        [JsonProperty("data_timestamp")]
        public string data_timestamp { get; set; }

        public StopDataAdvance()
        {

        }
        /// <summary>
        /// Left out of JSON and ToString, so it does not affect equality or hashing. Both copy
        /// constructors carry it over.
        /// </summary>
        [JsonIgnore]
        public int Index { get; set; } = 0;
        /// <summary>
        /// A null other leaves all fields at their defaults. Otherwise every field is taken from
        /// other, including Route, Direction and Index.
        /// </summary>
        public StopDataAdvance(StopDataAdvance other) : this()
        {
            if (ReferenceEquals(other, null))
            {
                return;
            }

            this.stop = other.stop;

            this.lat = other.lat;
            this.longs = other.longs;
            this.name_tc = other.name_tc;
            this.name_en = other.name_en;
            this.name_sc = other.name_sc;
            this.data_timestamp = other.data_timestamp;
            this.Index = other.Index;

            this.Route = other.Route;
            this.Direction = other.Direction;
        }
        /// <summary>
        /// Converts a StopData, which has no route or direction, so Route and Direction stay null.
        /// ToString then starts with two empty fields, and the result is not equal to an otherwise
        /// identical stop that has a route set.
        /// </summary>
        public StopDataAdvance(StopData other) : this()
        {
            if (ReferenceEquals(other, null))
            {
                return;
            }

            this.stop = other.stop;

            this.lat = other.lat;
            this.longs = other.longs;
            this.name_tc = other.name_tc;
            this.name_en = other.name_en;
            this.name_sc = other.name_sc;
            this.data_timestamp = other.data_timestamp;
            this.Index = other.Index;
        }
        [JsonIgnore]
        public string StopId
        {
            get
            {
                return this.stop;
            }
        }
        [JsonIgnore]
        public string StopName
        {
            get
            {
                return GetCulture(name_en, name_tc, name_sc);
            }
        }
        [JsonIgnore]
        public double Lat
        {
            get
            {
                return this.lat;
            }
        }
        [JsonIgnore]
        public double Lon
        {
            get
            {
                return this.longs;
            }
        }
        [JsonIgnore]
        public string TimeStamp
        {
            get
            {
                return this.data_timestamp;
            }
        }
        /// <summary>
        /// Route and Direction lead the text, so equality needs the same route and direction as
        /// well as the same stop. The names are written here in the order tc, sc, en, unlike
        /// StopData.
        /// </summary>
        public override string ToString()
        {
            string comma = Comma;
            return string.Empty + this.Route + comma + string.Empty + this.Direction + comma + this.stop +
                comma + this.name_tc + comma + this.name_sc + comma + this.name_en + comma + this.lat.ToString() +
                comma + this.longs.ToString() + comma + ToDateTimeString(this.data_timestamp);
        }
        public string ToLabelStringCHS()
        {
            return string.Empty + this.name_sc;
        }
        public string ToLabelStringCHT()
        {
            return string.Empty + this.name_tc;
        }
        public string ToLabelStringENG()
        {
            return string.Empty + this.name_en;
        }
        /// <summary>
        /// TWN gives name_tc, CHN gives name_sc, and any other culture gives name_en. A null name
        /// becomes empty text.
        /// </summary>
        public override string ToLabelString()
        {
            string text = string.Empty;
            switch (this.UICulture)
            {
                case UICultureFlags.TWN:
                    text = string.Empty + name_tc;
                    break;
                case UICultureFlags.CHN:
                    text = string.Empty + name_sc;
                    break;
                default:
                    text = string.Empty + name_en;
                    break;
            }
            return text;
        }
        /// <summary>
        /// Same layout as StopData.ToTag: stop id, Comma, the culture-chosen name, Comma, then
        /// latitude, Hiven and longitude. Route and Direction are not included, so the same stop on
        /// two routes gets the same tag.
        /// </summary>
        public override string ToTag()
        {
            string text = string.Empty;
            string comma = Comma;
            string hiven = Hiven;
            switch (this.UICulture)
            {
                case UICultureFlags.TWN:
                    text = string.Empty + stop + comma + name_tc + comma + lat.ToString() + hiven + longs.ToString();
                    break;
                case UICultureFlags.CHN:
                    text = string.Empty + stop + comma + name_sc + comma + lat.ToString() + hiven + longs.ToString();
                    break;
                default:
                    text = string.Empty + stop + comma + name_en + comma + lat.ToString() + hiven + longs.ToString();
                    break;
            }
            return text;
        }
        /// <summary>
        /// Hashes the stop fields but not Route, Direction or Index. The same stop on different
        /// routes therefore shares a hash yet compares unequal.
        /// </summary>
        public override int GetHashCode()
        {
            return ClassLibs.ClassLib.ViewModelBase.GetHash(this.stop, this.name_tc, this.name_en, this.lat, this.longs, this.name_sc, ToDateTimeString(this.data_timestamp));
        }

        public bool Equals(StopDataAdvance? other)
        {
            if (ReferenceEquals(other, null)) return false;

            return this.ToString().Equals(other.ToString());
        }

        public int CompareTo(StopDataAdvance? other)
        {
            if (ReferenceEquals(other, null)) return 1;

            return this.ToString().CompareTo(other.ToString());
        }

        /// <summary>
        /// Returns true for the same reference and false for null or another type. Anything else
        /// goes to the typed Equals, which compares the ToString text.
        /// </summary>
        public override bool Equals(object? obj)
        {
            if (ReferenceEquals(this, obj)) return true;
            if (ReferenceEquals(obj, null)) return false;

            if (ReferenceEquals(obj as StopDataAdvance, null)) return false;

            StopDataAdvance temp = (StopDataAdvance)obj;

            return Equals(temp);
        }
    }
}
