/*
 * Models for the NLB arrival-time reply and for a route paired with one stop. EtaListNLB starts
 * with a non-null message and a non-null empty list, so callers can read both before or without
 * deserialization filling them. EtaNLB and EtaNLBMessage build equality and ordering from the
 * Comma-joined text that ToString returns, so two entries with the same field text count as the
 * same arrival or message. GetHashCode hashes the same fields through ViewModelBase.GetHash.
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
    public class EtaListNLB
    {
        /// <summary>
        /// 沒有班次的時候，就會有。
        /// </summary>
        public EtaNLBMessage Message { get; set; }
        /// <summary>
        ///  有班次就見到。
        /// </summary>
        public List<EtaNLB> ListEta { get; set; }

        /// <summary>
        /// Both members start as fresh objects, so a reply that lacks either key still leaves a
        /// non-null value. Deserialization can then fill or replace them.
        /// </summary>
        public EtaListNLB()
        {
            this.Message = new EtaNLBMessage();
            this.ListEta = new List<EtaNLB>();
        }
    }
    [JsonObject]
    public class EtaNLB : ViewModelUICultureBase, IEquatable<EtaNLB>, IComparable<EtaNLB>
    {
        /// <summary>
        /// 時間結果。
        /// </summary>
        [JsonProperty("estimatedArrivalTime")]
        public string Time { get; set; }
        /// <summary>
        /// 巴士前往的目標地。
        /// </summary>
        [JsonProperty("routeVariantName")]
        public string RouteName { get; set; }
        [JsonProperty("generateTime")]
        public string GenerateTime { get; set; }
        /// <summary>
        /// 巴士的狀態。
        /// 1: 離開
        /// 0  ：未離開
        /// </summary>
        [JsonProperty("departed")]
        public int Departed { get; set; }
        [JsonProperty("noGPS")]
        public int NoGPS { get; set; }
        [JsonProperty("wheelChair")]
        public int WheelChair { get; set; }


        public EtaNLB()
        {

        }

        /// <summary>
        /// Joins route name, time, generate time, departed, noGPS and wheelChair in that order,
        /// separated by Comma. Null strings add empty text. For example, departed 1, noGPS 0 and
        /// wheelChair 1 end the text with 1, Comma, 0, Comma, 1.
        /// </summary>
        public override string ToString()
        {
            string comma = Comma.ToString();

            return string.Empty + RouteName + comma + this.Time + comma + this.GenerateTime +
                comma + Departed.ToString() + comma + this.NoGPS.ToString() + comma + this.WheelChair.ToString();
        }

        /// <summary>
        /// Two entries are equal when their ToString text matches, so all six fields must agree. A
        /// null other is never equal.
        /// </summary>
        public bool Equals(EtaNLB? other)
        {
            if (ReferenceEquals(other, null)) return false;

            return this.ToString().Equals(other.ToString());
        }

        /// <summary>
        /// Uses a culture-sensitive comparison of the ToString text. A null other returns 1, so
        /// null sorts before this entry.
        /// </summary>
        public int CompareTo(EtaNLB? other)
        {
            if (ReferenceEquals(other, null)) return 1;

            return this.ToString().CompareTo(other.ToString());
        }
        public int GetHashCode(EtaNLB obj)
        {
            if (ReferenceEquals(obj, null)) return 0;

            return ClassLibs.ClassLib.ViewModelBase.GetHash(this.RouteName, this.Time, this.GenerateTime,
                this.Departed, this.NoGPS, this.WheelChair);
        }

        public override bool Equals(object? obj)
        {
            return Equals(obj as EtaNLB);
        }
        /// <summary>
        /// Hashes the same six fields that ToString joins.
        /// </summary>
        public override int GetHashCode()
        {
            return ClassLibs.ClassLib.ViewModelBase.GetHash(this.RouteName, this.Time, this.GenerateTime,
                this.Departed, this.NoGPS, this.WheelChair);
        }
    }

    public class EtaNLBMessage : ViewModelUICultureBase, IEquatable<EtaNLBMessage>, IComparable<EtaNLBMessage>
    {
        /// <summary>
        /// 單純的時間字串。
        /// </summary>
        [JsonProperty("message")]
        public string Message { get; set; }

        public EtaNLBMessage() { }

        public override int GetHashCode()
        {
            return ClassLibs.ClassLib.ViewModelBase.GetHash(this.Message);
        }
        /// <summary>
        /// A null Message gives empty text, so a message with null text compares equal to one with
        /// empty text.
        /// </summary>
        public override string ToString()
        {
            return string.Empty + this.Message;
        }

        public bool Equals(EtaNLBMessage? other)
        {
            if (ReferenceEquals(other, null)) return false;

            return this.ToString().Equals(other.ToString());
        }

        public int CompareTo(EtaNLBMessage? other)
        {
            if (ReferenceEquals(other, null)) return 1;

            return this.ToString().CompareTo(other.ToString());
        }

        public override bool Equals(object? obj)
        {
            return Equals(obj as EtaNLBMessage);
        }
    }

    /// <summary>
    /// Groups one NLB stop with the route id, number and name it is served under. The constructor
    /// does not create Stop, so it stays null until set.
    /// </summary>
    public class RouteIdStopNLB
    {
        public string RouteId { get; set; }
        public string RouteNo { get; set; }
        public string RouteName { get; set; }

        public StopNLB Stop { get; set; }

        public RouteIdStopNLB()
        {

        }
    }
}
