/*
 * Model of one NLB stop as read from JSON, with names and locations in three scripts, coordinate
 * text, fares and a flag. The JsonIgnore properties pick the name and location through the
 * inherited GetCulture and turn the coordinate strings into nullable doubles; none of them is
 * written back on serialization. Equality, ordering and hashing all work from the twelve stored
 * fields, with Equals and CompareTo comparing the Comma-joined ToString text.
 */
using ClassLibs.ClassLib;

using Newtonsoft.Json;

using EvroLio.Utils;

using System;
using static TrafficDataLibs.BusLibs.BusConstants;

namespace TrafficDataLibs.BusLibs.NLB
{
    [JsonObject]
    public class StopNLB : ViewModelUICultureBase, IEquatable<StopNLB>, IComparable<StopNLB>
    {
        [JsonProperty("stopId")]
        public string StopId { get; set; }
        [JsonProperty("stopName_c")]
        public string Name_c { get; set; }
        [JsonProperty("stopName_s")]
        public string Name_s { get; set; }
        [JsonProperty("stopName_e")]
        public string Name_e { get; set; }
        [JsonProperty("stopLocation_c")]
        public string Location_c { get; set; }
        [JsonProperty("stopLocation_s")]
        public string Location_s { get; set; }
        [JsonProperty("stopLocation_e")]
        public string Location_e { get; set; }
        /// <summary>
        /// Raw coordinate text as received. The Latitude and Longitude properties give the parsed
        /// numbers.
        /// </summary>
        [JsonProperty("latitude")]
        public string latitude { get; set; }
        [JsonProperty("longitude")]
        public string longitude { get; set; }
        [JsonProperty("fare")]
        public string fare { get; set; }
        [JsonProperty("fareHoliday")]
        public string fareHoliday { get; set; }
        [JsonProperty("someDepartureObserveOnly")]
        public int someDepartureObserveOnly { get; set; }

        /// <summary>
        /// Passes the English, traditional and simplified names to GetCulture in that order.
        /// Location below uses the same order.
        /// </summary>
        [JsonIgnore]
        public string StopName
        {
            get
            {
                return GetCulture(this.Name_e, this.Name_c, this.Name_s);
            }   
        }
        [JsonIgnore]
        public string Location
        {
            get
            {
                return GetCulture(this.Location_e, this.Location_c, this.Location_s);
            }
        }
        [JsonIgnore]
        public double? Latitude
        {
            get
            {
                if (string.IsNullOrWhiteSpace(this.latitude))
                {
                    return null;
                }
                return StrUtils.ToDoubleTry((string.Empty + this.latitude).Trim());
            }
        }
        [JsonIgnore]
        public double? Longitude
        {
            get
            {
                if (string.IsNullOrWhiteSpace(this.longitude))
                {
                    return null;
                }
                return StrUtils.ToDoubleTry((string.Empty + this.longitude).Trim());
            }
        }

        public StopNLB()
        {

        }
        /// <summary>
        /// Copies each of the twelve fields from other, which must not be null. A new field must be
        /// added here too, or copies will drop it and no longer compare equal to their source.
        /// </summary>
        public StopNLB(StopNLB other) : this()
        {
            this.StopId = StrUtils.Copy(other.StopId);
            this.Name_c = StrUtils.Copy(other.Name_c);
            this.Name_s = StrUtils.Copy(other.Name_s);
            this.Name_e = StrUtils.Copy(other.Name_e);
            this.Location_c = StrUtils.Copy(other.Location_c);
            this.Location_s = StrUtils.Copy(other.Location_s);
            this.Location_e = StrUtils.Copy(other.Location_e);
            this.latitude = StrUtils.Copy(other.latitude);
            this.longitude = StrUtils.Copy(other.longitude);
            this.fare = StrUtils.Copy(other.fare);
            this.fareHoliday = StrUtils.Copy(other.fareHoliday);
            this.someDepartureObserveOnly = other.someDepartureObserveOnly;
        }

        public override int GetHashCode()
        {
            return ClassLibs.ClassLib.ViewModelBase.GetHash(this.StopId, this.Name_c, this.Name_s, this.Name_e,
                this.Location_c, this.Location_s, this.Location_e, this.latitude, this.longitude, this.fare, this.fareHoliday,
                this.someDepartureObserveOnly);
        }

        /// <summary>
        /// The field order here defines both equality and sort order. The flag comes last, so two
        /// stops that differ only in someDepartureObserveOnly differ only at the end of the text.
        /// </summary>
        public override string ToString()
        {
            string comma = Comma.ToString();

            return string.Empty + this.StopId + comma + this.Name_c + comma + this.Name_s + comma + this.Name_e +
                comma + this.Location_c + comma + this.Location_s + comma + this.Location_e +
                comma + this.latitude + comma + this.longitude + comma +
                this.fare + comma + this.fareHoliday + comma + this.someDepartureObserveOnly.ToString();
        }

        /// <summary>
        /// Equal only when the joined text of all twelve fields matches. A null other is never
        /// equal.
        /// </summary>
        public bool Equals(StopNLB? other)
        {
            if (ReferenceEquals(other, null)) return false;

            return this.ToString().Equals(other.ToString());
        }

        /// <summary>
        /// A null other returns 1, so this stop sorts after null.
        /// </summary>
        public int CompareTo(StopNLB? other)
        {
            if (ReferenceEquals(other, null)) return 1;

            return this.ToString().CompareTo(other.ToString());
        }

        public override bool Equals(object? obj)
        {
            return Equals(obj as StopNLB);
        }
    }
}
