/*
 * Models for the NLB route list reply, one route in it, and a route with its stops. RouteListNLB
 * wraps the list with type, version and timestamp text. Its Data list starts empty, so a reply
 * without data still yields a usable list. RouteNLB picks a display name through GetCulture and
 * builds equality, ordering and hashing from its seven stored fields, through the Comma-joined
 * ToString text.
 */
using ClassLibs.ClassLib;

using Newtonsoft.Json;

using EvroLio.Utils;

using System;
using static TrafficDataLibs.BusLibs.BusConstants;
using System.Collections.Generic;


namespace TrafficDataLibs.BusLibs.NLB
{
    [JsonObject]
    public class RouteListNLB
    {
        [JsonProperty("type")]
        public string type { get; set; }

        [JsonProperty("version")]
        public string Version { get; set; }

        [JsonProperty("generated_timestamp")]
        public string Generated_timestamp { get; set; }
        [JsonProperty("data")]
        public List<RouteNLB> Data { get; set; } = new List<RouteNLB>();

        public RouteListNLB()
        {

        }
    }
    [JsonObject]
    public class RouteNLB : ViewModelUICultureBase, IEquatable<RouteNLB>, IComparable<RouteNLB>
    {
        [JsonProperty("routeId")]
        public string RouteId { get; set; }
        [JsonProperty("routeNo")]
        public string RouteNo { get; set; }
        [JsonProperty("routeName_c")]
        public string Name_c { get; set; }
        [JsonProperty("routeName_s")]
        public string Name_s { get; set; }
        [JsonProperty("routeName_e")]
        public string Name_e { get; set; }

        /// <summary>
        /// 夜晚班次 0:false 1:true
        /// </summary>
        [JsonProperty("overnightRoute")]
        public int Overnight { get; set; }
        /// <summary>
        /// 特別班次 0:false 1:true
        /// </summary>
        [JsonProperty("specialRoute")]
        public int Special { get; set; }

        /// <summary>
        /// Takes the name chosen by GetCulture and replaces each exact " &gt; " with "&gt;". For
        /// example, "A &gt; B" becomes "A&gt;B", while "A&gt;B" is unchanged.
        /// </summary>
        [JsonIgnore]
        public string RouteName
        {
            get
            {
                return GetCulture(Name_e, Name_c, Name_s).Replace(" > ", ">");
            }
        }

        public RouteNLB() { }
        /// <summary>
        /// Copies the id, the number, the three names and both flags from other, which must not be
        /// null.
        /// </summary>
        public RouteNLB(RouteNLB other) : this()
        {
            this.RouteId = StrUtils.Copy(other.RouteId);
            this.RouteNo = StrUtils.Copy(other.RouteNo);

            this.Name_c = StrUtils.Copy(other.Name_c);
            this.Name_s = StrUtils.Copy(other.Name_s);
            this.Name_e = StrUtils.Copy(other.Name_e);

            this.Overnight = other.Overnight;
            this.Special = other.Special;
        }

        /// <summary>
        /// Joins the seven stored fields in this order, with Overnight and Special written as
        /// integers. Equals and CompareTo both compare this text, so a change to any field makes
        /// two routes unequal.
        /// </summary>
        public override string ToString()
        {
            string comma = Comma.ToString();

            return string.Empty + this.RouteId + comma + this.RouteNo +
                comma + this.Name_c + comma + this.Name_s + comma + this.Name_e +
                comma + this.Overnight.ToString() + comma + this.Special.ToString();
        }

        public override int GetHashCode()
        {
            return ClassLibs.ClassLib.ViewModelBase.GetHash(this.RouteId, this.RouteNo, this.Name_c, this.Name_s, this.Name_e,
                this.Overnight, this.Special);
        }

        public bool Equals(RouteNLB? other)
        {
            if (ReferenceEquals(other, null)) return false;

            return this.ToString().Equals(other.ToString());
        }

        public int CompareTo(RouteNLB? other)
        {
            if (ReferenceEquals(other, null)) return 1;

            return this.ToString().CompareTo(other.ToString());
        }

        public override bool Equals(object? obj)
        {
            return Equals(obj as RouteNLB);
        }
    }

    /// <summary>
    /// Pairs one route with its stop list. The list starts empty, while Route stays null until it
    /// is set or deserialized.
    /// </summary>
    [JsonObject]
    public class RouteStopNLB
    {
        [JsonProperty("Route")]
        public RouteNLB Route { get; set; }
        [JsonProperty("Stop")]
        public List<StopNLB> Stop { get; set; } = new List<StopNLB>();

        public RouteStopNLB()
        {

        }
    }
}
