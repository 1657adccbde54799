/*
 * Model of one bus stop as read from JSON, with names in three scripts, coordinates and a
 * timestamp, plus an Index that is not serialized. Read-only properties expose the id, the
 * culture-chosen name, the coordinates and the timestamp under other names. ToString joins the
 * stored fields for equality, ordering and hashing, while ToLabelString and ToTag pick the name by
 * UICulture for display and tagging.
 */
using ClassLibs.ClassLib;

using Newtonsoft.Json;

using EvroLio.Utils;

using System;

namespace TrafficDataLibs.BusLibs
{
    [JsonObject]
    public class StopData : SubBusBase, IEquatable<StopData>, IComparable<StopData>
    {
        [JsonProperty("stop")]
        public string stop { get; set; }
        [JsonProperty("lat")]
        public double lat { get; set; }
        /// <summary>
        /// Reads the JSON key long. The property cannot be named long without escaping, because
        /// long is a C# keyword.
        /// </summary>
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

        public StopData()
        {

        }

        /// <summary>
        /// Ignored by JSON and left out of ToString, so it plays no part in equality or hashing.
        /// The copy constructor still carries it over.
        /// </summary>
        [JsonIgnore]
        public int Index { get; set; } = 0;
        /// <summary>
        /// A null other leaves every field at its default, with Index 0, instead of throwing.
        /// </summary>
        public StopData(StopData other) : this()
        {
            if (ReferenceEquals(other, null))
            {
                return;
            }

            this.stop = StrUtils.Copy(other.stop);
            this.name_tc = StrUtils.Copy(other.name_tc);
            this.name_en = StrUtils.Copy(other.name_en);
            this.name_sc = StrUtils.Copy(other.name_sc);
            this.data_timestamp = StrUtils.Copy(other.data_timestamp);

            this.lat = other.lat;
            this.longs = other.longs;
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
        /// The timestamp goes through ToDateTimeString, so it is compared in its formatted form.
        /// lat and longs use double.ToString, which follows the current culture's decimal
        /// separator.
        /// </summary>
        public override string ToString()
        {
            string comma = Comma;
            return string.Empty + this.stop +
                comma + this.name_tc + comma + this.name_en + comma + this.lat.ToString() +
                comma + this.longs.ToString() + comma + this.name_sc + comma + ToDateTimeString(this.data_timestamp);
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
        /// TWN gives the traditional name, CHN the simplified name, and any other culture the
        /// English name. A null name gives empty text.
        /// </summary>
        public override string ToLabelString()
        {
            string text = string.Empty;
            switch (this.UICulture)
            {
                case UICultureFlags.TWN:
                    text = string.Empty + this.name_tc;
                    break;
                case UICultureFlags.CHN:
                    text = string.Empty + this.name_sc;
                    break;
                default:
                    text = string.Empty + this.name_en;
                    break;
            }
            return text;
        }
        /// <summary>
        /// The tag is the stop id, Comma, the culture-chosen name, Comma, then the latitude and
        /// longitude joined by Hiven. For example, stop S named N at 22.3 and 114.1 gives S, N,
        /// then 22.3 Hiven 114.1 in that order.
        /// </summary>
        public override string ToTag()
        {
            string text = string.Empty;
            switch (this.UICulture)
            {
                case UICultureFlags.TWN:
                    text = string.Empty + this.stop + Comma + this.name_tc + Comma + this.lat.ToString() + Hiven.ToString() + this.longs.ToString();
                    break;
                case UICultureFlags.CHN:
                    text = string.Empty + this.stop + Comma + this.name_sc + Comma + this.lat.ToString() + Hiven.ToString() + this.longs.ToString();
                    break;
                default:
                    text = string.Empty + this.stop + Comma + this.name_en + Comma + this.lat.ToString() + Hiven.ToString() + this.longs.ToString();
                    break;
            }
            return text;
        }
        /// <summary>
        /// Hashes the same ToString text that Equals compares, so stops that are equal always share
        /// a hash.
        /// </summary>
        public override int GetHashCode()
        {
            return this.ToString().GetHashCode();
        }

        public bool Equals(StopData? other)
        {
            if (ReferenceEquals(other, null)) return false;

            return this.ToString().Equals(other.ToString());
        }

        /// <summary>
        /// A null other returns 1, so this stop sorts after null.
        /// </summary>
        public int CompareTo(StopData? other)
        {
            if (ReferenceEquals(other, null)) return 1;

            return this.ToString().CompareTo(other.ToString());
        }

        public override bool Equals(object? obj)
        {
            return Equals(obj as StopData);
        }
    }
}
