/*
 * Models the estimated-arrival response. Eta adds a data payload to the shared type, version and
 * timestamp header. EtaDefine describes one arrival entry: a sequence, a minute difference, a
 * timestamp and remarks in three languages. EtaDefine also acts as an equality comparer for its
 * own type, so an instance can be passed to LINQ set operations to treat entries with equal fields
 * as duplicates.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace STraffic.STrafficLibs.GmbLibs.Gmb
{
    [JsonObject]
    public class Eta : JsonResultBaseGmb
    {
        /// <summary>
        /// Starts as an empty payload, so a freshly constructed Eta does not expose null here.
        /// </summary>
        [JsonProperty("data")]
        public EtaDataDefine Data { get; set; } = new EtaDataDefine();
    }
}

namespace STraffic.STrafficLibs.GmbLibs
{
    /// <summary>
    /// GMB路綫車站預計到達時間定義類
    /// </summary>
    [JsonObject]
    public class EtaDefine : EvroLio.Utils.Classes.UICultureBase, IEqualityComparer<EtaDefine>
    {
        /// <summary>
        /// 序號
        /// </summary>
        [JsonProperty("eta_seq")]
        public int Seq { get; set; }

        /// <summary>
        /// 分鐘差異
        /// </summary>
        [JsonProperty("diff")]
        public int Diff { get; set; }

        /// <summary>
        /// 時間戳
        /// </summary>
        [JsonProperty("timestamp")]
        public string timestamp { get; set; }

        /// <summary>
        /// 中文版注釋
        /// </summary>
        [JsonProperty("remarks_tc")]
        public string remarks_tc { get; set; }

        /// <summary>
        /// 簡體中文版注釋
        /// </summary>
        [JsonProperty("remarks_sc")]
        public string remarks_sc { get; set; }

        /// <summary>
        /// 英文版注釋
        /// </summary>
        [JsonProperty("remarks_en")]
        public string remarks_en { get; set; }

        /// <summary>
        /// 按當前語言得到注釋
        /// </summary>
        [JsonIgnore]
        public string Remarks
        {
            get
            {
                // Passes the English, traditional and simplified variants in that order, and the
                // base method picks which to return. Swapping the arguments would show the wrong
                // language.
                return base.GetCulture(remarks_en, remarks_tc, remarks_sc);
            }
        }

        /// <summary>
        /// 比較兩個相等
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public bool Equals(EtaDefine x, EtaDefine y)
        {
            if (y == null && x == null)
            {
                return true;
            }

            if (x == null || y == null)
            {
                return false;
            }

            // Compares every serialized field by value. Strings use ordinal equality through ==,
            // so two null remarks match each other but do not match an empty string.
            if (x.Seq == y.Seq
                && x.Diff == y.Diff
                && x.timestamp == y.timestamp
                && x.remarks_tc == y.remarks_tc
                && x.remarks_sc == y.remarks_sc
                && x.remarks_en == y.remarks_en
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
        public int GetHashCode(EtaDefine obj)
        {
            if (obj == null)
            {
                return 0;
            }
            // Mixes the same six fields that Equals compares, so equal entries hash alike.
            // Example: Seq 2 and Diff 5, with string hashes summing to S, give (17 + 2 + S) * 23 ^
            // 5, because an int's hash is its own value.
            return (17 + obj.Seq.GetHashCode()
                + GetHash(obj.timestamp)
                + GetHash(obj.remarks_tc)
                + GetHash(obj.remarks_sc)
                + GetHash(obj.remarks_en))
            * 23
            ^ obj.Diff.GetHashCode();
        }
    }
}
