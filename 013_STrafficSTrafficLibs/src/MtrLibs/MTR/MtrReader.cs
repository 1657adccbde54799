using ClassLibs.ClassLib;
using HKTrafficFaceLibs.FaceLibs;
using HKTrafficFaceLibs.FaceLibs.MtrLibs.MTR;
using Newtonsoft.Json.Linq;
using EvroLio.Utils;
using EvroLio.Utils.Webs;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace STraffic.STrafficLibs.MtrLibs.MTR
{
    public partial class MtrReader : ReaderBase
    {
        private const string UrlBase = "https://rt.data.gov.hk/v1/transport/mtr/getSchedule.php?line=";
        private const string AndStaEqaul = "&sta=";
        private const string AndLangEqaul = "&lang=";

        private bool IsLog { get; }

        /// <summary>
        /// Builds the schedule query for one line and station. Only the English and French UI
        /// cultures select English; every other culture keeps traditional Chinese. For example,
        /// line "TML" and sta "TIS" under an English UI give UrlBase +
        /// "TML&amp;sta=TIS&amp;lang=en". Line and sta are appended as given, without escaping.
        /// </summary>
        public static string MakeUrl(string line, string sta)
        {
            var lang = StaLang.TC;
            RTRunner runner = RTRunner.Ins;
            switch (runner.UICulture)
            {
                case EvroLio.Utils.UICultureFlags.english:
                case EvroLio.Utils.UICultureFlags.french:
                    {
                        lang = StaLang.EN;
                        break;
                    }
            }

            // The language enum name is lower-cased for the query, so TC becomes "tc" and EN
            // becomes "en".
            var url = UrlBase + line + AndStaEqaul + sta + AndLangEqaul + ((string)(lang.ToString())).ToLower();
            return url;
        }

        /// <summary>
        /// Returns null when the url is blank or the response body is blank. Otherwise it returns a
        /// result whose top-level fields are read from the feed's root object.
        /// </summary>
        public async Task<JsonResult> Get(string url, string line_sta)
        {
            if (string.IsNullOrWhiteSpace(url))
            {
                return null;
            }

            // A new WebUtils is created for each request.
            string str = await new WebUtils().ReadStringAsync(url);
            if (string.IsNullOrWhiteSpace(str))
            {
                return null;
            }

            // JObject.Parse throws on malformed JSON instead of returning null. Such an exception
            // is not caught here and reaches the awaiting caller, while an empty or whitespace
            // body returns null just above.
            JObject? joo = JObject.Parse(str);
            if (joo == null)
            {
                return null;
            }

            JToken? currt = joo["curr_time"];
            JToken? systime = joo["sys_time"];
            JToken? status = joo["status"];
            JToken? urlstr = joo["url"];
            JToken? message = joo["message"];
            JToken? isdelay = joo["isdelay"];

            // Prefixing string.Empty turns a missing (null) token into "" instead of throwing. A
            // present string token contributes its raw value without JSON quotes, so every field
            // ends up a trimmed string and never null.
            JsonResult ju = new()
            {
                CurrTime = ((string)(string.Empty + currt)).Trim(),
                SysTime = ((string)(string.Empty + systime)).Trim(),
                Message = ((string)(string.Empty + message)).Trim(),
                IsDelay = ((string)(string.Empty + isdelay)).Trim(),
                Url = ((string)(string.Empty + urlstr)).Trim()
            };
            // Status keeps its default value unless the feed's "status" text is numeric. A missing
            // or non-numeric status is therefore indistinguishable from the default.
            var st = ((string)(string.Empty + status)).Trim();
            if (StrUtils.IsNumeric(st))
            {
                ju.Status = StrUtils.ToInt32(st);
            }

            // Data is always created before the "data" lookup. Callers therefore get a non-null
            // Data even when the feed omits the block.
            ju.Data = new();
            JToken? data = joo["data"];
            if (data == null)
            {
                return ju;
            }

            // The per-station block is looked up by the exact line_sta key passed in. If the key
            // is missing, the result still has its top-level fields filled and an empty Data with
            // only UP and DOWN left untouched. Name, CurrTime and SysTime are then not set.
            JToken? datameta = data[line_sta];
            if (datameta == null)
            {
                return ju;
            }
            JToken? currtdetail = datameta["curr_time"];
            JToken? _systimedetail = datameta["sys_time"];
            ju.Data.Name = ((string)(string.Empty + line_sta)).Trim();
            ju.Data.CurrTime = ((string)(string.Empty + currtdetail)).Trim();
            ju.Data.SysTime = ((string)(string.Empty + _systimedetail)).Trim();

            JToken? up = datameta["UP"];
            JToken? down = datameta["DOWN"];

            // UP is read only when it is a JSON array. An absent UP or any other token type leaves
            // ju.Data.UP unchanged. Each train object yields one UpDown entry, with missing keys
            // stored as "".
            if (up is JArray jta)
            {
                List<UpDown> items = new();
                foreach (JToken item in jta)
                {
                    JToken? rohTtnt = item["ttnt"];
                    JToken? valid = item["valid"];
                    JToken? plat = item["plat"];
                    JToken? time = item["time"];
                    JToken? source = item["source"];
                    JToken? dest = item["dest"];
                    JToken? seq = item["seq"];

                    UpDown ud = new()
                    {
                        Ttnt = ((string)(string.Empty + rohTtnt)).Trim(),
                        Valid = ((string)(string.Empty + valid)).Trim(),
                        Plat = ((string)(string.Empty + plat)).Trim(),
                        Time = ((string)(string.Empty + time)).Trim(),
                        Source = ((string)(string.Empty + source)).Trim(),
                        Dest = ((string)(string.Empty + dest)).Trim(),
                        Seq = ((string)(string.Empty + seq)).Trim(),
                    };
                    items.Add(ud);
                }

                // The list is never null here, so this only skips AddRange when the array had no
                // elements.
                if (!CollectionHelper.IsNullOrEmpty(items))
                {
                    ju.Data.UP.AddRange(items);
                }
            }
            // DOWN is parsed exactly like UP, into ju.Data.DOWN.
            if (down is JArray jtad)
            {
                List<UpDown> items = new();
                foreach (JToken item in jtad)
                {
                    JToken? rohTtnt = item["ttnt"];
                    JToken? valid = item["valid"];
                    JToken? plat = item["plat"];
                    JToken? time = item["time"];
                    JToken? source = item["source"];
                    JToken? dest = item["dest"];
                    JToken? seq = item["seq"];

                    UpDown ud = new()
                    {
                        Ttnt = ((string)(string.Empty + rohTtnt)).Trim(),
                        Valid = ((string)(string.Empty + valid)).Trim(),
                        Plat = ((string)(string.Empty + plat)).Trim(),
                        Time = ((string)(string.Empty + time)).Trim(),
                        Source = ((string)(string.Empty + source)).Trim(),
                        Dest = ((string)(string.Empty + dest)).Trim(),
                        Seq = ((string)(string.Empty + seq)).Trim(),
                    };
                    items.Add(ud);
                }

                // An empty DOWN array adds nothing.
                if (!CollectionHelper.IsNullOrEmpty(items))
                {
                    ju.Data.DOWN.AddRange(items);
                }
            }

            return ju;
        }

        /// <summary>
        /// Converts a full station value to its short-code name through StaToSimple&lt;T&gt;. Each
        /// type test is independent, so a later match would overwrite an earlier one. The method
        /// returns "" when the result is none of the six short enum types.
        /// </summary>
        public static string StaToSimpleString<T>(T staType)
        {
            string res = string.Empty;
            object res6 = StaToSimple<T>(staType);
            if (res6 is AirportExpressStaSimple vs1)
            {
                res = vs1.ToString();
            }
            if (res6 is TungChungStaSimple vs2)
            {
                res = vs2.ToString();
            }
            if (res6 is WestRailStaSimple vs3)
            {
                res = vs3.ToString();
            }
            if (res6 is TseungKwanOStaSimple vs4)
            {
                res = vs4.ToString();
            }
            if (res6 is TuenMaLineStaSimple vs5)
            {
                res = vs5.ToString();
            }
            if (res6 is EastRailStaSimple vs6)
            {
                res = vs6.ToString();
            }

            return res;
        }

        /// <summary>
        /// Maps one full code to the short code of the same name. Any value not listed in the
        /// switch falls through to AirportExpressStaSimple.DRAGONAIR.
        /// </summary>
        public static AirportExpressStaSimple StaToSimple(AirportExpressSta sta)
        {
            switch (sta)
            {
                case AirportExpressSta.HOK:
                    {
                        return AirportExpressStaSimple.HOK;
                    }
                case AirportExpressSta.KOW:
                    {
                        return AirportExpressStaSimple.KOW;
                    }
                case AirportExpressSta.TSY:
                    {
                        return AirportExpressStaSimple.TSY;
                    }
                case AirportExpressSta.AIR:
                    {
                        return AirportExpressStaSimple.AIR;
                    }
            }

            return AirportExpressStaSimple.DRAGONAIR;
        }

        /// <summary>
        /// This is the reverse of StaToSimple. Unlisted values give AirportExpressSta.DRAGONAIR, so
        /// a round trip only preserves the four listed stations.
        /// </summary>
        public static AirportExpressSta SimpleToSta(AirportExpressStaSimple sta)
        {
            switch (sta)
            {
                case AirportExpressStaSimple.HOK:
                    {
                        return AirportExpressSta.HOK;
                    }
                case AirportExpressStaSimple.KOW:
                    {
                        return AirportExpressSta.KOW;
                    }
                case AirportExpressStaSimple.TSY:
                    {
                        return AirportExpressSta.TSY;
                    }
                case AirportExpressStaSimple.AIR:
                    {
                        return AirportExpressSta.AIR;
                    }
            }

            return AirportExpressSta.DRAGONAIR;
        }

        /// <summary>
        /// Down maps to HOK. Every other flag, Up included, maps to DRAGONAIR.
        /// </summary>
        public static AirportExpressSta To_AirportExpressSta(UpDownFlag flag)
        {
            AirportExpressSta res = flag switch
            {
                UpDownFlag.Down => AirportExpressSta.HOK,
                _ => AirportExpressSta.DRAGONAIR
            };
            return res;
        }

        /// <summary>
        /// Unlisted full codes fall back to TungChungStaSimple.TUC1.
        /// </summary>
        public static TungChungStaSimple StaToSimple(TungChungSta sta)
        {
            switch (sta)
            {
                case TungChungSta.HOK:
                    {
                        return TungChungStaSimple.HOK;
                    }
                case TungChungSta.KOW:
                    {
                        return TungChungStaSimple.KOW;
                    }
                case TungChungSta.OLY:
                    {
                        return TungChungStaSimple.OLY;
                    }
                case TungChungSta.NAC:
                    {
                        return TungChungStaSimple.NAC;
                    }
                case TungChungSta.LAK:
                    {
                        return TungChungStaSimple.LAK;
                    }
                case TungChungSta.SUN:
                    {
                        return TungChungStaSimple.SUN;
                    }
                case TungChungSta.TUC:
                    {
                        return TungChungStaSimple.TUC;
                    }
            }

            return TungChungStaSimple.TUC1;
        }

        /// <summary>
        /// Unlisted short codes fall back to TungChungSta.TUC1.
        /// </summary>
        public static TungChungSta SimpleToSta(TungChungStaSimple sta)
        {
            switch (sta)
            {
                case TungChungStaSimple.HOK:
                    {
                        return TungChungSta.HOK;
                    }
                case TungChungStaSimple.KOW:
                    {
                        return TungChungSta.KOW;
                    }
                case TungChungStaSimple.OLY:
                    {
                        return TungChungSta.OLY;
                    }
                case TungChungStaSimple.NAC:
                    {
                        return TungChungSta.NAC;
                    }
                case TungChungStaSimple.LAK:
                    {
                        return TungChungSta.LAK;
                    }
                case TungChungStaSimple.SUN:
                    {
                        return TungChungSta.SUN;
                    }
                case TungChungStaSimple.TUC:
                    {
                        return TungChungSta.TUC;
                    }
            }

            return TungChungSta.TUC1;
        }

        /// <summary>
        /// Down maps to HOK. Every other flag maps to TUC1.
        /// </summary>
        public static TungChungSta To_TungChungSta(UpDownFlag flag)
        {
            TungChungSta res = flag switch
            {
                UpDownFlag.Down => TungChungSta.HOK,
                _ => TungChungSta.TUC1
            };
            return res;
        }

        /// <summary>
        /// Unlisted full codes fall back to WestRailStaSimple.ADM1.
        /// </summary>
        public static WestRailStaSimple StaToSimple(WestRailSta sta)
        {
            switch (sta)
            {
                case WestRailSta.LOP:
                    {
                        return WestRailStaSimple.LOP;
                    }
                case WestRailSta.KSR:
                    {
                        return WestRailStaSimple.KSR;
                    }
                case WestRailSta.TWM:
                    {
                        return WestRailStaSimple.TWM;
                    }
                case WestRailSta.YUL:
                    {
                        return WestRailStaSimple.YUL;
                    }
                case WestRailSta.TIS:
                    {
                        return WestRailStaSimple.TIS;
                    }
                case WestRailSta.SUW:
                    {
                        return WestRailStaSimple.SUW;
                    }
                case WestRailSta.TSW:
                    {
                        return WestRailStaSimple.TSW;
                    }
                case WestRailSta.HUH:
                    {
                        return WestRailStaSimple.HUH;
                    }
                case WestRailSta.EST:
                    {
                        return WestRailStaSimple.EST;
                    }
                case WestRailSta.MKK:
                    {
                        return WestRailStaSimple.MKK;
                    }
                case WestRailSta.ADM:
                    {
                        return WestRailStaSimple.ADM;
                    }
            }

            return WestRailStaSimple.ADM1;
        }

        /// <summary>
        /// Unlisted short codes fall back to WestRailSta.ADM1.
        /// </summary>
        public static WestRailSta SimpleToSta(WestRailStaSimple sta)
        {
            switch (sta)
            {
                case WestRailStaSimple.LOP:
                    {
                        return WestRailSta.LOP;
                    }
                case WestRailStaSimple.KSR:
                    {
                        return WestRailSta.KSR;
                    }
                case WestRailStaSimple.TWM:
                    {
                        return WestRailSta.TWM;
                    }
                case WestRailStaSimple.YUL:
                    {
                        return WestRailSta.YUL;
                    }
                case WestRailStaSimple.TIS:
                    {
                        return WestRailSta.TIS;
                    }
                case WestRailStaSimple.SUW:
                    {
                        return WestRailSta.SUW;
                    }
                case WestRailStaSimple.TSW:
                    {
                        return WestRailSta.TSW;
                    }
                case WestRailStaSimple.HUH:
                    {
                        return WestRailSta.HUH;
                    }
                case WestRailStaSimple.EST:
                    {
                        return WestRailSta.EST;
                    }
                case WestRailStaSimple.MKK:
                    {
                        return WestRailSta.MKK;
                    }
                case WestRailStaSimple.ADM:
                    {
                        return WestRailSta.ADM;
                    }
            }

            return WestRailSta.ADM1;
        }

        /// <summary>
        /// Down maps to LOP. Every other flag maps to ADM1.
        /// </summary>
        public static WestRailSta To_WestRailSta(UpDownFlag flag)
        {
            WestRailSta res = flag switch
            {
                UpDownFlag.Down => WestRailSta.LOP,
                _ => WestRailSta.ADM1
            };
            return res;
        }

        /// <summary>
        /// Unlisted full codes fall back to TseungKwanOStaSimple.TKO.
        /// </summary>
        public static TseungKwanOStaSimple StaToSimple(TseungKwanOSta sta)
        {
            switch (sta)
            {
                case TseungKwanOSta.NAC:
                    {
                        return TseungKwanOStaSimple.NAC;
                    }
                case TseungKwanOSta.LCK:
                    {
                        return TseungKwanOStaSimple.LCK;
                    }
                case TseungKwanOSta.KOT:
                    {
                        return TseungKwanOStaSimple.KOT;
                    }
                case TseungKwanOSta.QUB:
                    {
                        return TseungKwanOStaSimple.QUB;
                    }
                case TseungKwanOSta.YAT:
                    {
                        return TseungKwanOStaSimple.YAT;
                    }
                case TseungKwanOSta.TIK:
                    {
                        return TseungKwanOStaSimple.TIK;
                    }
                case TseungKwanOSta.CIO:
                    {
                        return TseungKwanOStaSimple.CIO;
                    }
            }

            return TseungKwanOStaSimple.TKO;
        }

        /// <summary>
        /// Unlisted short codes fall back to TseungKwanOSta.TKO.
        /// </summary>
        public static TseungKwanOSta SimpleToSta(TseungKwanOStaSimple sta)
        {
            switch (sta)
            {
                case TseungKwanOStaSimple.NAC:
                    {
                        return TseungKwanOSta.NAC;
                    }
                case TseungKwanOStaSimple.LCK:
                    {
                        return TseungKwanOSta.LCK;
                    }
                case TseungKwanOStaSimple.KOT:
                    {
                        return TseungKwanOSta.KOT;
                    }
                case TseungKwanOStaSimple.QUB:
                    {
                        return TseungKwanOSta.QUB;
                    }
                case TseungKwanOStaSimple.YAT:
                    {
                        return TseungKwanOSta.YAT;
                    }
                case TseungKwanOStaSimple.TIK:
                    {
                        return TseungKwanOSta.TIK;
                    }
                case TseungKwanOStaSimple.CIO:
                    {
                        return TseungKwanOSta.CIO;
                    }
            }

            return TseungKwanOSta.TKO;
        }

        /// <summary>
        /// Down maps to NAC. Every other flag maps to TKO.
        /// </summary>
        public static TseungKwanOSta To_TseungKwanOSta(UpDownFlag flag)
        {
            TseungKwanOSta res = flag switch
            {
                UpDownFlag.Down => TseungKwanOSta.NAC,
                _ => TseungKwanOSta.TKO
            };
            return res;
        }

        /// <summary>
        /// Unlisted full codes fall back to TuenMaLineStaSimple.TIH1.
        /// </summary>
        public static TuenMaLineStaSimple StaToSimple(TuenMaLineSta sta)
        {
            switch (sta)
            {
                case TuenMaLineSta.WKS:
                    {
                        return TuenMaLineStaSimple.WKS;
                    }
                case TuenMaLineSta.MOS:
                    {
                        return TuenMaLineStaSimple.MOS;
                    }
                case TuenMaLineSta.HEO:
                    {
                        return TuenMaLineStaSimple.HEO;
                    }
                case TuenMaLineSta.TSH:
                    {
                        return TuenMaLineStaSimple.TSH;
                    }
                case TuenMaLineSta.SHM:
                    {
                        return TuenMaLineStaSimple.SHM;
                    }
                case TuenMaLineSta.CIO:
                    {
                        return TuenMaLineStaSimple.CIO;
                    }
                case TuenMaLineSta.STW:
                    {
                        return TuenMaLineStaSimple.STW;
                    }
                case TuenMaLineSta.CKT:
                    {
                        return TuenMaLineStaSimple.CKT;
                    }
                case TuenMaLineSta.TAW:
                    {
                        return TuenMaLineStaSimple.TAW;
                    }
                case TuenMaLineSta.HIK:
                    {
                        return TuenMaLineStaSimple.HIK;
                    }
                case TuenMaLineSta.DIH:
                    {
                        return TuenMaLineStaSimple.DIH;
                    }
                case TuenMaLineSta.KOB:
                    {
                        return TuenMaLineStaSimple.KOB;
                    }
                case TuenMaLineSta.NAC:
                    {
                        return TuenMaLineStaSimple.NAC;
                    }
                case TuenMaLineSta.TKW:
                    {
                        return TuenMaLineStaSimple.TKW;
                    }
                case TuenMaLineSta.HUH:
                    {
                        return TuenMaLineStaSimple.HUH;
                    }
                case TuenMaLineSta.ETS:
                    {
                        return TuenMaLineStaSimple.ETS;
                    }
                case TuenMaLineSta.AUS:
                    {
                        return TuenMaLineStaSimple.AUS;
                    }
                case TuenMaLineSta.MEF:
                    {
                        return TuenMaLineStaSimple.MEF;
                    }
                case TuenMaLineSta.SHT:
                    {
                        return TuenMaLineStaSimple.SHT;
                    }
                case TuenMaLineSta.UNI:
                    {
                        return TuenMaLineStaSimple.UNI;
                    }
                case TuenMaLineSta.TAP:
                    {
                        return TuenMaLineStaSimple.TAP;
                    }
                case TuenMaLineSta.MOK:
                    {
                        return TuenMaLineStaSimple.MOK;
                    }
                case TuenMaLineSta.KOT:
                    {
                        return TuenMaLineStaSimple.KOT;
                    }
                case TuenMaLineSta.LOF:
                    {
                        return TuenMaLineStaSimple.LOF;
                    }
                case TuenMaLineSta.HOM:
                    {
                        return TuenMaLineStaSimple.HOM;
                    }
                case TuenMaLineSta.TIH:
                    {
                        return TuenMaLineStaSimple.TIH;
                    }
            }

            return TuenMaLineStaSimple.TIH1;
        }

        /// <summary>
        /// Unlisted short codes fall back to TuenMaLineSta.TIH1.
        /// </summary>
        public static TuenMaLineSta SimpleToSta(TuenMaLineStaSimple sta)
        {
            switch (sta)
            {
                case TuenMaLineStaSimple.WKS:
                    {
                        return TuenMaLineSta.WKS;
                    }
                case TuenMaLineStaSimple.MOS:
                    {
                        return TuenMaLineSta.MOS;
                    }
                case TuenMaLineStaSimple.HEO:
                    {
                        return TuenMaLineSta.HEO;
                    }
                case TuenMaLineStaSimple.TSH:
                    {
                        return TuenMaLineSta.TSH;
                    }
                case TuenMaLineStaSimple.SHM:
                    {
                        return TuenMaLineSta.SHM;
                    }
                case TuenMaLineStaSimple.CIO:
                    {
                        return TuenMaLineSta.CIO;
                    }
                case TuenMaLineStaSimple.STW:
                    {
                        return TuenMaLineSta.STW;
                    }
                case TuenMaLineStaSimple.CKT:
                    {
                        return TuenMaLineSta.CKT;
                    }
                case TuenMaLineStaSimple.TAW:
                    {
                        return TuenMaLineSta.TAW;
                    }
                case TuenMaLineStaSimple.HIK:
                    {
                        return TuenMaLineSta.HIK;
                    }
                case TuenMaLineStaSimple.DIH:
                    {
                        return TuenMaLineSta.DIH;
                    }
                case TuenMaLineStaSimple.KOB:
                    {
                        return TuenMaLineSta.KOB;
                    }
                case TuenMaLineStaSimple.NAC:
                    {
                        return TuenMaLineSta.NAC;
                    }
                case TuenMaLineStaSimple.TKW:
                    {
                        return TuenMaLineSta.TKW;
                    }
                case TuenMaLineStaSimple.HUH:
                    {
                        return TuenMaLineSta.HUH;
                    }
                case TuenMaLineStaSimple.ETS:
                    {
                        return TuenMaLineSta.ETS;
                    }
                case TuenMaLineStaSimple.AUS:
                    {
                        return TuenMaLineSta.AUS;
                    }
                case TuenMaLineStaSimple.MEF:
                    {
                        return TuenMaLineSta.MEF;
                    }
                case TuenMaLineStaSimple.SHT:
                    {
                        return TuenMaLineSta.SHT;
                    }
                case TuenMaLineStaSimple.UNI:
                    {
                        return TuenMaLineSta.UNI;
                    }
                case TuenMaLineStaSimple.TAP:
                    {
                        return TuenMaLineSta.TAP;
                    }
                case TuenMaLineStaSimple.MOK:
                    {
                        return TuenMaLineSta.MOK;
                    }
                case TuenMaLineStaSimple.KOT:
                    {
                        return TuenMaLineSta.KOT;
                    }
                case TuenMaLineStaSimple.LOF:
                    {
                        return TuenMaLineSta.LOF;
                    }
                case TuenMaLineStaSimple.HOM:
                    {
                        return TuenMaLineSta.HOM;
                    }
                case TuenMaLineStaSimple.TIH:
                    {
                        return TuenMaLineSta.TIH;
                    }
            }

            return TuenMaLineSta.TIH1;
        }

        /// <summary>
        /// Down maps to WKS. Every other flag maps to TIH1.
        /// </summary>
        public static TuenMaLineSta To_TuenMaLineSta(UpDownFlag flag)
        {
            TuenMaLineSta res = flag switch
            {
                UpDownFlag.Down => TuenMaLineSta.WKS,
                _ => TuenMaLineSta.TIH1
            };
            return res;
        }

        /// <summary>
        /// Unlisted full codes fall back to EastRailStaSimple.UNI3.
        /// </summary>
        public static EastRailStaSimple StaToSimple(EastRailSta sta)
        {
            switch (sta)
            {
                case EastRailSta.ETS:
                    {
                        return EastRailStaSimple.ETS;
                    }
                case EastRailSta.ADM:
                    {
                        return EastRailStaSimple.ADM;
                    }
                case EastRailSta.MKK:
                    {
                        return EastRailStaSimple.MKK;
                    }
                case EastRailSta.HUH:
                    {
                        return EastRailStaSimple.HUH;
                    }
                case EastRailSta.KOB:
                    {
                        return EastRailStaSimple.KOB;
                    }
                case EastRailSta.NTK:
                    {
                        return EastRailStaSimple.NTK;
                    }
                case EastRailSta.KOT:
                    {
                        return EastRailStaSimple.KOT;
                    }
                case EastRailSta.TAW:
                    {
                        return EastRailStaSimple.TAW;
                    }
                case EastRailSta.FAN:
                    {
                        return EastRailStaSimple.FAN;
                    }
                case EastRailSta.SHS:
                    {
                        return EastRailStaSimple.SHS;
                    }
                case EastRailSta.MOS:
                    {
                        return EastRailStaSimple.MOS;
                    }
                case EastRailSta.UNI:
                    {
                        return EastRailStaSimple.UNI;
                    }
                case EastRailSta.TAP:
                    {
                        return EastRailStaSimple.TAP;
                    }
                case EastRailSta.FOT:
                    {
                        return EastRailStaSimple.FOT;
                    }
                case EastRailSta.SHT:
                    {
                        return EastRailStaSimple.SHT;
                    }
            }

            return EastRailStaSimple.UNI3;
        }

        /// <summary>
        /// Unlisted short codes fall back to EastRailSta.UNI3.
        /// </summary>
        public static EastRailSta SimpleToSta(EastRailStaSimple sta)
        {
            switch (sta)
            {
                case EastRailStaSimple.ETS:
                    {
                        return EastRailSta.ETS;
                    }
                case EastRailStaSimple.ADM:
                    {
                        return EastRailSta.ADM;
                    }
                case EastRailStaSimple.MKK:
                    {
                        return EastRailSta.MKK;
                    }
                case EastRailStaSimple.HUH:
                    {
                        return EastRailSta.HUH;
                    }
                case EastRailStaSimple.KOB:
                    {
                        return EastRailSta.KOB;
                    }
                case EastRailStaSimple.NTK:
                    {
                        return EastRailSta.NTK;
                    }
                case EastRailStaSimple.KOT:
                    {
                        return EastRailSta.KOT;
                    }
                case EastRailStaSimple.TAW:
                    {
                        return EastRailSta.TAW;
                    }
                case EastRailStaSimple.FAN:
                    {
                        return EastRailSta.FAN;
                    }
                case EastRailStaSimple.SHS:
                    {
                        return EastRailSta.SHS;
                    }
                case EastRailStaSimple.MOS:
                    {
                        return EastRailSta.MOS;
                    }
                case EastRailStaSimple.UNI:
                    {
                        return EastRailSta.UNI;
                    }
                case EastRailStaSimple.TAP:
                    {
                        return EastRailSta.TAP;
                    }
                case EastRailStaSimple.FOT:
                    {
                        return EastRailSta.FOT;
                    }
                case EastRailStaSimple.SHT:
                    {
                        return EastRailSta.SHT;
                    }
            }

            return EastRailSta.UNI3;
        }

        /// <summary>
        /// Down maps to ETS. Every other flag maps to UNI3.
        /// </summary>
        public static EastRailSta To_EastRailSta(UpDownFlag flag)
        {
            EastRailSta res = flag switch
            {
                UpDownFlag.Down => EastRailSta.ETS,
                _ => EastRailSta.UNI3
            };
            return res;
        }

        /// <summary>
        /// Returns every station value for the given line flag. Flags without an arm here, None
        /// included, give null, so callers must check for null before iterating.
        /// </summary>
        public static System.Array? ToStaArray(LineFlags flags)
        {
            System.Array? res = flags switch
            {
                LineFlags.TUN => EnumHelper.GetEnums(typeof(TungChungSta)),
                LineFlags.TSW => EnumHelper.GetEnums(typeof(TseungKwanOSta)),
                LineFlags.TEN => EnumHelper.GetEnums(typeof(AirportExpressSta)),
                LineFlags.TML => EnumHelper.GetEnums(typeof(TuenMaLineSta)),
                LineFlags.EAL => EnumHelper.GetEnums(typeof(EastRailSta)),
                _ => null
            };
            return res;
        }

        /// <summary>
        /// Lists every LineFlags value, including None.
        /// </summary>
        public static System.Array GetLineFlags()
        {
            return EnumHelper.GetEnums(typeof(LineFlags));
        }

        /// <summary>
        /// Builds one flat list of localized station names for all lines, in LineFlags order and
        /// then station enum order. Flags with no case here add nothing. An empty or null flag list
        /// returns an empty list rather than null.
        /// </summary>
        public IList<TextItem> GetAllLine(RTRes res)
        {
            IList<TextItem> items = new List<TextItem>();
            var res6 = GetLineFlags();
            if (res6 == null)
            {
                return items;
            }
            else if (res6.Length <= 0)
            {
                return items;
            }

            foreach (var item in res6)
            {
                if (item is LineFlags vs1)
                {
                    switch (vs1)
                    {
                        // None has no stations, so it is skipped.
                        case LineFlags.None:
                            {
                                continue;
                            }
                        // Each line case reads its own station enum and adds that enum's localized
                        // names, tagged with the station value.
                        case LineFlags.TEN:
                            {
                                var arr = EnumHelper.GetEnums(typeof(AirportExpressSta));
                                Add<AirportExpressSta>(arr, items, res);
                                break;
                            }
                        case LineFlags.TUN:
                            {
                                var arr = EnumHelper.GetEnums(typeof(TungChungSta));
                                Add<TungChungSta>(arr, items, res);
                                break;
                            }
                        case LineFlags.TSW:
                            {
                                var arr = EnumHelper.GetEnums(typeof(TseungKwanOSta));
                                Add<TseungKwanOSta>(arr, items, res);
                                break;
                            }
                        case LineFlags.TML:
                            {
                                var arr = EnumHelper.GetEnums(typeof(TuenMaLineSta));
                                Add<TuenMaLineSta>(arr, items, res);
                                break;
                            }
                        case LineFlags.EAL:
                            {
                                var arr = EnumHelper.GetEnums(typeof(EastRailSta));
                                Add<EastRailSta>(arr, items, res);
                                break;
                            }
                    }
                }
            }
            return items;
        }

        /// <summary>
        /// Adds one localized entry per value of T in arrs, keeping the enum's order. The Tag holds
        /// the enum value itself, so callers can read the station back from a selected item.
        /// Elements of arrs that are not a T are skipped. The method adds nothing when
        /// RTRunner.IsError reports the array as unusable.
        /// </summary>
        private void Add<T>(System.Array? arrs, IList<TextItem> items, RTRes Res)
        {
            if (RTRunner.IsError(arrs))
            {
                return;
            }

            if (IsLog)
            {
                foreach (var item5 in arrs)
                {
                    if (item5 is T item6)
                    {
                        T item7 = ((T)(item6));
                        var Str1 = Res.Get(item7.ToString());
                        if (string.IsNullOrWhiteSpace(Str1))
                        {
                            // The first value with no localized text stops the whole method, not
                            // just that item. Entries added before it stay in the list, and every
                            // later value of this line is left out. The IsLog branch and the other
                            // branch behave the same way here.
                            return;
                        }
                        items.Add(new ClassLibs.ClassLib.TextItem()
                        {
                            Text = Str1,
                            Tag = item7
                        });
                    }
                }
            }
            else
            {
                foreach (var item5 in arrs)
                {
                    if (item5 is T item6)
                    {
                        T item7 = ((T)(item6));
                        var Str1 = Res.Get(item7.ToString());
                        if (string.IsNullOrWhiteSpace(Str1))
                        {
                            // As in the other branch, a blank text for one value ends this line's
                            // listing at that point. Items already added stay in the list.
                            return;
                        }
                        items.Add(new ClassLibs.ClassLib.TextItem()
                        {
                            Text = Str1,
                            Tag = item7
                        });
                    }
                }
            }
        }
    }
}
