/*
 * Represents one estimated bus arrival at a stop, adding to the route-stop fields an arrival time,
 * its sequence number, and destination and remark text in three scripts. ToString writes every
 * field as one fixed comma-separated line, while ToLabelString and ToTag pick the script from
 * UICulture. ToLabelString stays short while simple is true; ToTag always writes the full form.
 * toETAData and ToETADatas go the other way, turning comma-separated text lines back into records
 * by reading only their first three columns, which follow the label and tag order of sequence,
 * destination and arrival time.
 */
using Newtonsoft.Json;
using EvroLio.Utils;
using System;
using System.Collections.Generic;

namespace TrafficDataLibs.BusLibs
{
    [JsonObject]
    public class ETAData : RouteStopData
    {
        [JsonProperty("eta")]
        public string? eta { get; set; }

        /// <summary>
        /// A missing eta_seq in JSON leaves 0, the same value toETAData uses for a non-numeric
        /// first column.
        /// </summary>
        [JsonProperty("eta_seq")]
        public int eta_seq { get; set; }

        [JsonProperty("dest_tc")]
        public string? dest_tc { get; set; }

        [JsonProperty("rmk_tc")]
        public string? rmk_tc { get; set; }

        [JsonProperty("dest_sc")]
        public string? dest_sc { get; set; }

        [JsonProperty("rmk_sc")]
        public string? rmk_sc { get; set; }

        [JsonProperty("dest_en")]
        public string? dest_en { get; set; }

        [JsonProperty("rmk_en")]
        public string? rmk_en { get; set; }

        /// <summary>
        /// Has no JSON name attribute, so Newtonsoft binds it by property name; toETAData fills
        /// this one and leaves the dest_* fields null.
        /// </summary>
        public string? dest { get; set; }

        public override string ToString()
        {
            // Uses one fixed 14-column order for every culture, with seq ahead of eta_seq. Since
            // toETAData expects eta_seq, destination and eta as the first three columns, this line
            // does not parse back into the same record.
            String _Comma = BusConstants.Comma.ToString();
            return string.Empty + 
                ReplaceEmpty(co) + _Comma +
                ReplaceEmpty(route) + _Comma +
                ReplaceEmpty(dir) + _Comma +
                ReplaceEmpty(seq)+ _Comma +
                ReplaceString(eta_seq) + _Comma +
                ReplaceEmpty(stop) + _Comma +
                ReplaceEmpty(ToDateTimeString(eta)) + _Comma +
                ReplaceEmpty(dest_tc) + _Comma +
                ReplaceEmpty(rmk_tc) + _Comma +
                ReplaceEmpty(dest_sc) + _Comma +
                ReplaceEmpty(rmk_sc) + _Comma +
                ReplaceEmpty(dest_en) + _Comma +
                ReplaceEmpty(rmk_en) + _Comma +
                ReplaceEmpty(ToDateTimeString(data_timestamp));
        }

        /// <summary>
        /// JsonIgnore keeps these culture-picked values out of serialized JSON, so they never
        /// appear beside the dest_* and rmk_* keys.
        /// </summary>
        [JsonIgnore]
        public string Dest { get { return GetCulture(dest_en, dest_tc, dest_sc); } }
        [JsonIgnore]
        public string Rmk { get { return GetCulture(rmk_en, rmk_tc, rmk_sc); } }

        public override string ToLabelString()
        {
            string label;
            String _Comma = BusConstants.Comma.ToString();
            // CHT_HK reads the _tc fields, CHS_CN the _sc fields, and every other culture falls to
            // the _en fields. With simple true the label has three columns, for example
            // 3,Central,<eta>; with simple false it grows to nine, ending in route, dir, stop,
            // seq, remark and co.
            switch (this.UICulture)  
            {
                case UICultureFlags.CHT_HK:
                    label = string.Empty;
                    label += ReplaceString(eta_seq) + _Comma;
                    label += ReplaceEmpty(dest_tc) + _Comma;
                    if (this.simple)
                    {
                        label += ReplaceEmpty(ToDateTimeString(eta));
                    }
                    else
                    {
                        label += ReplaceEmpty(ToDateTimeString(eta)) + _Comma;
                        label += ReplaceEmpty(route) + _Comma;
                        label += ReplaceEmpty(dir) + _Comma;
                        label += ReplaceEmpty(stop) + _Comma;
                        label += ReplaceEmpty(seq) + _Comma;
                        label += ReplaceEmpty(rmk_tc) + _Comma;
                        label += ReplaceEmpty(co);
                    }
                    break;

                case UICultureFlags.CHS_CN:
                    label = string.Empty;
                    label += ReplaceString(eta_seq) + _Comma;
                    label += ReplaceEmpty(dest_sc) + _Comma;
                    if (this.simple)
                    {
                        label += ReplaceEmpty(ToDateTimeString(eta));
                    }
                    else
                    {
                        label += ReplaceEmpty(ToDateTimeString(eta)) + _Comma;
                        label += ReplaceEmpty(route) + _Comma;
                        label += ReplaceEmpty(dir) + _Comma;
                        label += ReplaceEmpty(stop) + _Comma;
                        label += ReplaceEmpty(seq) + _Comma;
                        label += ReplaceEmpty(rmk_sc) + _Comma;
                        label += ReplaceEmpty(co);
                    }
                    break;

                default:
                    label = string.Empty;
                    label += ReplaceString(eta_seq) + _Comma;
                    label += ReplaceEmpty(dest_en) + _Comma;
                    if (this.simple)
                    {
                        label += ReplaceEmpty(ToDateTimeString(eta));
                    }
                    else
                    {
                        label += ReplaceEmpty(ToDateTimeString(eta)) + _Comma;
                        label += ReplaceEmpty(route) + _Comma;
                        label += ReplaceEmpty(dir) + _Comma;
                        label += ReplaceEmpty(stop) + _Comma;
                        label += ReplaceEmpty(seq) + _Comma;
                        label += ReplaceEmpty(rmk_en) + _Comma;
                        label += ReplaceEmpty(co);
                    }  
                    break;
            }
            return label;
        }

        /// <summary>
        /// Ignores simple and always writes ten columns. Compared with the full label, the remark
        /// moves right after eta, seq comes before stop, and data_timestamp is appended at the end.
        /// </summary>
        public override string ToTag()
        {
            string label;
            String _Comma = BusConstants.Comma.ToString();
            switch (this.UICulture)
            {
                case UICultureFlags.CHT_HK:
                    label = string.Empty;
                    label += ReplaceString(eta_seq) + _Comma;
                    label += ReplaceEmpty(dest_tc) + _Comma;
                    label += ReplaceEmpty(ToDateTimeString(eta)) + _Comma;
                    label += ReplaceEmpty(rmk_tc) + _Comma;
                    label += ReplaceEmpty(route) + _Comma;
                    label += ReplaceEmpty(dir) + _Comma;
                    label += ReplaceEmpty(seq) + _Comma;
                    label += ReplaceEmpty(stop) + _Comma;
                    label += ReplaceEmpty(co) + _Comma;
                    label += ReplaceEmpty(ToDateTimeString(data_timestamp));
                    break;

                case UICultureFlags.CHS_CN:
                    label = string.Empty;
                    label += ReplaceString(eta_seq) + _Comma;
                    label += ReplaceEmpty(dest_sc) + _Comma;
                    label += ReplaceEmpty(ToDateTimeString(eta)) + _Comma;
                    label += ReplaceEmpty(rmk_sc) + _Comma;
                    label += ReplaceEmpty(route) + _Comma;
                    label += ReplaceEmpty(dir) + _Comma;
                    label += ReplaceEmpty(seq) + _Comma;
                    label += ReplaceEmpty(stop) + _Comma;
                    label += ReplaceEmpty(co) + _Comma;
                    label += ReplaceEmpty(ToDateTimeString(data_timestamp));
                    break;

                default:
                    label = string.Empty;
                    label += ReplaceString(eta_seq) + _Comma;
                    label += ReplaceEmpty(dest_en) + _Comma;
                    label += ReplaceEmpty(ToDateTimeString(eta)) + _Comma;
                    label += ReplaceEmpty(rmk_en) + _Comma;
                    label += ReplaceEmpty(route) + _Comma;
                    label += ReplaceEmpty(dir) + _Comma;
                    label += ReplaceEmpty(seq) + _Comma;
                    label += ReplaceEmpty(stop) + _Comma;
                    label += ReplaceEmpty(co) + _Comma;
                    label += ReplaceEmpty(ToDateTimeString(data_timestamp));
                    break;
            }
            return label;
        }

        /// <summary>
        /// to ETAData
        /// </summary>
        public static ETAData? toETAData(string src)
        {
            // Null input, blank text and lines with fewer than three columns give null; columns
            // past the third are ignored.
            if (src == null)
                return (null);
            string str = src;

            if (string.IsNullOrWhiteSpace(str))
                return (null);

            string[] result = str.Split(BusConstants.Comma);
            if (result.IsNullOrEmpty<string>())
                return (null);

            if(result.Length < 3)
                return (null);

            ETAData etaData = new ETAData();
            string num_str = (string.Empty + result[0]).Trim();
            // A non-numeric first column does not reject the line; the record keeps eta_seq 0.
            if (StrUtils.IsNumeric(num_str)) 
            {
                etaData.eta_seq = StrUtils.ToInt32(num_str);
            }
            else 
                etaData.eta_seq = 0;

            // The destination goes into dest, not a script-specific field, and eta keeps the raw
            // text. For example, 2, Central, 10:05 gives eta_seq 2, dest Central and eta 10:05
            // after trimming.
            etaData.dest = (string.Empty + result[1]).Trim();
            etaData.eta = (string.Empty + result[2]).Trim();
            return (etaData);
        }

        /// <summary>
        /// to ETAData;
        /// </summary>
        public static List<ETAData> ToETADatas(string src)
        {
            // Always returns a list, empty for blank input. Lines that toETAData rejects are
            // dropped without error, so the result can be shorter than the number of lines.
            List<ETAData> etaDatas = new List<ETAData>();

            if (string.IsNullOrWhiteSpace(src))
                return etaDatas;

            List<string>? lists = src.ToListRemoveNoTextLine(true);
            if (lists.Count <= 0)
                return etaDatas;

            foreach (string line in lists) 
            {
                ETAData? etaData = toETAData(line);
                if(etaData != null)
                    etaDatas.Add(etaData);
            }
            return etaDatas;
        }

        /// <summary>
        /// 是否簡單信息?
        /// </summary>
        public bool simple { get; set; } = true;

        public ETAData() : base(){}
    }
}
