/*
 * Defines the JSON data models for the feed: route details with direction lists, regional route
 * lists, the ordered stops of a route, stop details with coordinates, service headways, and the
 * common response header the wrappers inherit. Models with text in three languages keep the raw
 * tc, sc and en fields for Json.NET. They also expose a JsonIgnore property that asks the culture
 * base class for the variant to show. RouteStopDefine doubles as its own equality comparer.
 * StopDefine carries two extra UI-only fields that raise change notifications and are not
 * serialized.
 */
using HKTrafficFaceLibs.FaceLibs;
using EvroLio.Utils.Classes;
using System;
using System.Collections.Generic;

namespace STraffic.STrafficLibs.GmbLibs
{
    /// <summary>
    ///班次频率
    /// </summary>
    [Newtonsoft.Json.JsonObject]
    public class Headway
    {
        /// <summary>
        /// 公眾假期
        /// </summary>
        [Newtonsoft.Json.JsonProperty("public_holiday")]
        public bool Public_holiday { get; set; }

        /// <summary>
        /// 序號
        /// </summary>
        [Newtonsoft.Json.JsonProperty("headway_seq")]
        public int Headway_seq { get; set; }

        /// <summary>
        /// 开始时间
        /// </summary>
        [Newtonsoft.Json.JsonProperty("start_time")]
        public string Start_time { get; set; }

        /// <summary>
        /// 结束时间
        /// </summary>
        [Newtonsoft.Json.JsonProperty("end_time")]
        public string End_time { get; set; }

        /// <summary>
        /// 下限频率
        /// </summary>
        [Newtonsoft.Json.JsonProperty("frequency")]
        public int? Frequency { get; set; }

        /// <summary>
        /// 上限频率
        /// </summary>
        [Newtonsoft.Json.JsonProperty("frequency_upper")]
        public int? Frequency_upper { get; set; }

        /// <summary>
        /// 星期
        /// </summary>
        [Newtonsoft.Json.JsonProperty("weekdays")]
        public List<bool> Weekdays { get; set; } = new List<bool>();
    }

    /// <summary>
    /// 相关返回値的JSON
    /// </summary>
    [Newtonsoft.Json.JsonObject]
    public class JsonResultBaseGmb
    {
        /// <summary>
        /// type
        /// </summary>
        [Newtonsoft.Json.JsonProperty("type")]
        public string TypeJson { get; set; }

        /// <summary>
        /// 版本号
        /// </summary>
        [Newtonsoft.Json.JsonProperty("version")]
        public string Version { get; set; }

        /// <summary>
        /// 生成时间戳
        /// </summary>
        [Newtonsoft.Json.JsonProperty("generated_timestamp")]
        public string Generated_timestamp { get; set; }
    }

    /// <summary>
    /// 路綫細節定義
    /// </summary>
    [Newtonsoft.Json.JsonObject]
    public class RouteDefine : DataTimestampBase
    {
        /// <summary>
        /// 路綫ID
        /// </summary>
        [Newtonsoft.Json.JsonProperty("route_id")]
        public int RouteId { get; set; }

        /// <summary>
        /// 中文版描述
        /// </summary>
        [Newtonsoft.Json.JsonProperty("description_tc")]
        public string description_tc { get; set; }

        /// <summary>
        /// 简体中文版描述
        /// </summary>
        [Newtonsoft.Json.JsonProperty("description_sc")]
        public string description_sc { get; set; }

        /// <summary>
        /// 英文版描述
        /// </summary>
        [Newtonsoft.Json.JsonProperty("description_en")]
        public string description_en { get; set; }

        /// <summary>
        /// 按当前語言得到描述
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public string Description
        {
            get
            {
                // Arguments go in English, traditional, simplified order, matching the other
                // culture-aware properties. The base method chooses among them.
                return base.GetCulture(description_en, description_tc, description_sc);
            }
        }

        /// <summary>
        /// 路綫方向
        /// </summary>
        [Newtonsoft.Json.JsonProperty("directions")]
        public List<Direction> Directions { get; set; } = new List<Direction>();

    }

    /// <summary>
    /// 地區路綫清單定義(v2)
    /// </summary>
    [Obsolete(@"change to use RoutesRegionalDefineV2", true)]
    [Newtonsoft.Json.JsonObject]
    public class RoutesRegionalDefineV2
    {
        /// <summary>
        /// 数据时间戳
        /// </summary>
        [Newtonsoft.Json.JsonProperty("data_timestamp")]
        public string Data_timestamp { get; set; }

        /// <summary>
        /// 路綫清單
        /// </summary>
        [Newtonsoft.Json.JsonProperty("routes")]
        public List<string> Routes { get; set; } = new List<string>();
    }

    /// <summary>
    /// 地區路綫清單定義
    /// </summary>
    [Newtonsoft.Json.JsonObject]
    public class RoutesRegionalDefine
    {
        /// <summary>
        /// 数据时间戳
        /// </summary>
        [Newtonsoft.Json.JsonProperty("data_timestamp")]
        public string Data_timestamp { get; set; }

        /// <summary>
        /// 香港島路綫清單
        /// </summary>
        public List<string> HKIRoutes { get; set; } = new List<string>();

        /// <summary>
        /// kowloon九龍路綫清單
        /// </summary>
        public List<string> KLNRoutes { get; set; } = new List<string>();

        /// <summary>
        /// New Terrators新界路綫清單
        /// </summary>
        public List<string> NTRoutes { get; set; } = new List<string>();
    }

    /// <summary>
    /// 路綫車站序列定義
    /// </summary>
    [Newtonsoft.Json.JsonObject]
    public class RouteStopDefine : UICultureBase, IEqualityComparer<RouteStopDefine>
    {
        /// <summary>
        /// 序號
        /// </summary>
        [Newtonsoft.Json.JsonProperty("stop_seq")]
        public int Seq { get; set; }

        /// <summary>
        /// 車站ID
        /// </summary>
        [Newtonsoft.Json.JsonProperty("stop_id")]
        public int Id { get; set; }

        /// <summary>
        /// 中文名称
        /// </summary>
        [Newtonsoft.Json.JsonProperty("name_tc")]
        public string name_tc { get; set; }

        /// <summary>
        /// 简体中文名称
        /// </summary>
        [Newtonsoft.Json.JsonProperty("name_sc")]
        public string name_sc { get; set; }

        /// <summary>
        /// 英文名称
        /// </summary>
        [Newtonsoft.Json.JsonProperty("name_en")]
        public string name_en { get; set; }

        /// <summary>
        /// 按当前语言得到名称
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public string Name
        {
            get
            {
                // Same English, traditional, simplified argument order as the other culture-aware
                // properties, so the base picks the stop name in the current language.
                return base.GetCulture(name_en, name_tc, name_sc);
            }
        }

        /// <summary>
        /// 比较两个相等
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public bool Equals(RouteStopDefine x, RouteStopDefine y)
        {
            // Null handling comes first: two nulls count as equal and a single null as unequal, so
            // the field checks below never dereference null.
            if (y == null && x == null)
            {
                return true;
            }

            if (x == null || y == null)
            {
                return false;
            }

            // Equal only when sequence, stop id and all three names match. Because Seq is
            // included, the same stop appearing at two positions in a route stays two distinct
            // entries.
            if (x.Seq == y.Seq
                && x.Id == y.Id
                && x.name_tc == y.name_tc
                && x.name_sc == y.name_sc
                && x.name_en == y.name_en
                )
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 求得HashCode
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public int GetHashCode(RouteStopDefine obj)
        {
            // A null entry hashes to 0, in line with Equals treating two nulls as equal.
            if (obj == null)
            {
                return 0;
            }
            // Combines the fields Equals compares, so equal entries share a hash. Example: Seq 3
            // and Id 1001, with name hashes summing to N, give (17 + 3 + N) * 23 ^ 1001. Seq sits
            // inside the sum, while Id is folded in by XOR after the multiply.
            return (17 + obj.Seq.GetHashCode()
                + GetHash(obj.name_tc)
                + GetHash(obj.name_sc)
                + GetHash(obj.name_en))
            * 23
            ^ obj.Id.GetHashCode();
        }
    }

    /// <summary>
    /// 车站经纬度（WGS84）
    /// </summary>
    [Newtonsoft.Json.JsonObject]
    public class Wgs84 : LatLonBase
    {

    }

    /// <summary>
    /// 车站经纬度（HK80）
    /// </summary>
    [Newtonsoft.Json.JsonObject]
    public class HK80 : LatLonBase
    {

    }

    /// <summary>
    /// 车站经纬度
    /// </summary>
    [Newtonsoft.Json.JsonObject]
    public class Coordinates
    {
        /// <summary>
        /// 经纬度（WGS84）
        /// </summary>
        [Newtonsoft.Json.JsonProperty("wgs84")]
        public Wgs84 Wgs84 { get; set; }

        /// <summary>
        /// 经纬度（HK80）
        /// </summary>
        [Newtonsoft.Json.JsonProperty("hk80")]
        public HK80 HK80 { get; set; }
    }

    /// <summary>
    /// 车站信息定义
    /// </summary>
    [Newtonsoft.Json.JsonObject]
    public class StopDefine : UICultureBase
    {
        /// <summary>
        /// 是否启用
        /// </summary>
        [Newtonsoft.Json.JsonProperty("enabled")]
        public bool Enabled { get; set; }

        /// <summary>
        /// 中文版注釋
        /// </summary>
        [Newtonsoft.Json.JsonProperty("remarks_tc")]
        public string remarks_tc { get; set; }

        /// <summary>
        /// 簡體中文版注釋
        /// </summary>
        [Newtonsoft.Json.JsonProperty("remarks_sc")]
        public string remarks_sc { get; set; }

        /// <summary>
        /// 英文版注釋
        /// </summary>
        [Newtonsoft.Json.JsonProperty("remarks_en")]
        public string remarks_en { get; set; }

        /// <summary>
        /// 数据时间
        /// </summary>
        [Newtonsoft.Json.JsonProperty("data_timestamp")]
        public string Data_timestamp { get; set; }

        /// <summary>
        /// 车站经纬度
        /// </summary>
        [Newtonsoft.Json.JsonProperty("coordinates")]
        public Coordinates Coordinates { get; set; }

        /// <summary>
        /// 按當前語言得到注釋
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public string Remarks
        {
            get
            {
                // Same English, traditional, simplified order as the other remark and name
                // properties; the base class makes the language choice.
                return base.GetCulture(remarks_en, remarks_tc, remarks_sc);
            }
        }

        /// <summary>
        /// Backing field for Name. It is not read from JSON, so it stays null until code assigns
        /// it.
        /// </summary>
        string name;
        /// <summary>
        /// 名稱
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                // Notification is raised after the value is stored and on every assignment, even
                // when the value is unchanged. Listeners reading Name in response therefore see
                // the new text.
                OnPropertyChanged(nameof(Name));
            }
        }

        /// <summary>
        /// Backing field for Index, held as text rather than a number. It is ignored by JSON, so it
        /// stays null until assigned.
        /// </summary>
        string index;
        /// <summary>
        /// 車站序號
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public string Index
        {
            get
            {
                return index;
            }
            set
            {
                index = value;
                // Raised after storing, on every set, in the same way as Name.
                OnPropertyChanged(nameof(Index));
            }
        }
    }
}
