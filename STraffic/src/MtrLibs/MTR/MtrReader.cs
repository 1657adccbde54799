/*
 * Reads live train schedules for one line and station from a public JSON endpoint, and converts
 * between the full and short station enums of six rail lines. MakeUrl builds the request address
 * from a line code, a station code and the UI culture of RTRunner.Ins. Get downloads that address,
 * parses the JSON with Newtonsoft, and copies the top-level fields plus the UP and DOWN train
 * lists of one data entry into a JsonResult. The StaToSimple and SimpleToSta overloads translate
 * station values in both directions, one pair per line enum, and the To_ methods pick a terminus
 * from an UpDownFlag. GetAllLine walks the LineFlags values and, through Add, turns the stations
 * of each line it has a case for into TextItem entries labelled by RTRes.
 */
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
        /// <summary>
        /// Base of the schedule request. MakeUrl appends the line code directly after it, so it
        /// must end with the line query parameter's equals sign.
        /// </summary>
        private const string UrlBase = "https://rt.data.gov.hk/v1/transport/mtr/getSchedule.php?line=";
        /// <summary>
        /// MakeUrl places this between the line code and the station code; the name is used as it
        /// stands.
        /// </summary>
        private const string AndStaEqaul = "&sta=";
        /// <summary>
        /// Goes before the lowercased language name, which is the last part of the query.
        /// </summary>
        private const string AndLangEqaul = "&lang=";

        /// <summary>
        /// Selects which of the two loops Add runs. As a get-only auto-property, it can only be
        /// given a value during construction.
        /// </summary>
        private bool IsLog { get; }

        /// <summary>
        /// Builds the request address for one line and station. The codes are concatenated as
        /// given, without URL encoding, so callers must pass codes that need none. Example: line
        /// "AB" and sta "HOK" under an english UI culture give the base followed by
        /// "AB&amp;sta=HOK&amp;lang=en".
        /// </summary>
        public static string MakeUrl(string line, string sta)
        {
            // Traditional Chinese is the default language. Only the two cultures listed in the
            // switch change it; every other culture keeps TC.
            var lang = StaLang.TC;
            // The culture comes from the shared RTRunner.Ins instance, so the address depends on
            // application-wide state at call time rather than on a parameter.
            RTRunner runner = RTRunner.Ins;
            switch (runner.UICulture)
            {
                // french falls through into the same block as english, so both request EN.
                case EvroLio.Utils.UICultureFlags.english:
                case EvroLio.Utils.UICultureFlags.french:
                    {
                        lang = StaLang.EN;
                        break;
                    }
            }

            // lang.ToString() gives the enum member name and ToLower turns it into the query
            // value, so StaLang.TC becomes "tc" and StaLang.EN becomes "en".
            var url = UrlBase + line + AndStaEqaul + sta + AndLangEqaul + lang.ToString().ToLower();
            return url;
        }

        /// <summary>
        /// Downloads and parses one schedule response. url is fetched as is. line_sta is the key of
        /// the entry inside the response's data object whose trains are copied, and it must match
        /// that key exactly. Returns null for a blank url or a blank body; otherwise it returns a
        /// JsonResult whose Data is not null, even when the entry is missing.
        /// </summary>
        public async Task<JsonResult> Get(string url, string line_sta)
        {
            // A blank or whitespace address returns null before any request is made.
            if (string.IsNullOrWhiteSpace(url))
            {
                return null;
            }

            // A new WebUtils is created on every call and nothing is cached between calls, so each
            // Get requests the endpoint again.
            string str = await new WebUtils().ReadStringAsync(url);
            // An empty or whitespace body gives null, the same result as a blank url, so callers
            // cannot tell the two cases apart from the return value.
            if (string.IsNullOrWhiteSpace(str))
            {
                return null;
            }

            // JObject.Parse throws a JsonReaderException for text that is not valid JSON, and also
            // throws when the top-level value is not an object, such as an array. Neither
            // exception is caught here, so it reaches the awaiting caller.
            JObject? joo = JObject.Parse(str);
            if (joo == null)
            {
                return null;
            }

            // The string indexer of a JObject returns null for a missing property instead of
            // throwing, so absent fields are tolerated.
            JToken? currt = joo["curr_time"];
            JToken? systime = joo["sys_time"];
            JToken? status = joo["status"];
            JToken? urlstr = joo["url"];
            JToken? message = joo["message"];
            JToken? isdelay = joo["isdelay"];

            // Concatenating string.Empty with a token turns a null token into an empty string and
            // a JValue into its plain text without JSON quotes. Every string field therefore ends
            // up non-null and trimmed.
            JsonResult ju = new()
            {
                CurrTime = (string.Empty + currt).Trim(),
                SysTime = (string.Empty + systime).Trim(),
                Message = (string.Empty + message).Trim(),
                IsDelay = (string.Empty + isdelay).Trim(),
                Url = (string.Empty + urlstr).Trim()
            };
            // status is read as text first, so both a JSON number and a quoted number can pass the
            // numeric check.
            var st = (string.Empty + status).Trim();
            // Status is assigned only when StrUtils.IsNumeric accepts the text. A missing or
            // non-numeric status leaves Status at whatever value a new JsonResult holds.
            if (StrUtils.IsNumeric(st))
            {
                // StrUtils.ToInt32 converts the accepted text; for example "1" gives 1.
                ju.Status = StrUtils.ToInt32(st);
            }

            // Data is created before the data object is checked, so the early returns below still
            // hand back an empty Data rather than null.
            ju.Data = new();
            JToken? data = joo["data"];
            // A reply with no data object returns the top-level fields alone.
            if (data == null)
            {
                return ju;
            }

            // The entry is read by the caller's key rather than by taking the first child. A key
            // spelled differently from the response therefore yields a result with only the
            // top-level fields filled.
            JToken? datameta = data[line_sta];
            // When the key is absent, Name and the entry times stay as a new Data holds them.
            if (datameta == null)
            {
                return ju;
            }
            // The entry carries its own curr_time and sys_time, which are copied into Data
            // separately from the top-level values of the same names.
            JToken? currtdetail = datameta["curr_time"];
            JToken? _systimedetail = datameta["sys_time"];
            // Name records the key the caller asked for, trimmed; it is not read from the
            // response.
            ju.Data.Name = (string.Empty + line_sta).Trim();
            ju.Data.CurrTime = (string.Empty + currtdetail).Trim();
            ju.Data.SysTime = (string.Empty + _systimedetail).Trim();

            // The JObject indexer matches property names case-sensitively, so only the exact
            // upper-case names "UP" and "DOWN" are found.
            JToken? up = datameta["UP"];
            JToken? down = datameta["DOWN"];

            // The pattern match skips this direction when the value is missing, null or anything
            // other than an array, leaving UP as Data created it.
            if (up is JArray jta)
            {
                // Trains are gathered into a local list and appended with one AddRange, keeping
                // the order in which they appear in the response.
                List<UpDown> items = new();
                foreach (JToken item in jta)
                {
                    // Each field is read by name. An array element that is not an object makes the
                    // string indexer throw, because only a JObject supports lookup by property
                    // name.
                    JToken? ttnt = item["ttnt"];
                    JToken? valid = item["valid"];
                    JToken? plat = item["plat"];
                    JToken? time = item["time"];
                    JToken? source = item["source"];
                    JToken? dest = item["dest"];
                    JToken? seq = item["seq"];

                    // Like the top-level fields, each value is kept as trimmed text. ttnt, time
                    // and seq are not parsed into numbers or dates here, and a missing key becomes
                    // an empty string.
                    UpDown ud = new()
                    {
                        Ttnt = (string.Empty + ttnt).Trim(),
                        Valid = (string.Empty + valid).Trim(),
                        Plat = (string.Empty + plat).Trim(),
                        Time = (string.Empty + time).Trim(),
                        Source = (string.Empty + source).Trim(),
                        Dest = (string.Empty + dest).Trim(),
                        Seq = (string.Empty + seq).Trim(),
                    };
                    items.Add(ud);
                }

                // An empty array adds nothing.
                if (!CollectionHelper.IsNullOrEmpty(items))
                {
                    // Nothing is cleared first; Data is new for each call, so UP holds only this
                    // response's trains.
                    ju.Data.UP.AddRange(items);
                }
            }
            // DOWN is built the same way from its own array. A missing or malformed DOWN does not
            // affect the UP list already filled.
            if (down is JArray jtad)
            {
                List<UpDown> items = new();
                foreach (JToken item in jtad)
                {
                    JToken? ttnt = item["ttnt"];
                    JToken? valid = item["valid"];
                    JToken? plat = item["plat"];
                    JToken? time = item["time"];
                    JToken? source = item["source"];
                    JToken? dest = item["dest"];
                    JToken? seq = item["seq"];

                    // The field handling matches the UP loop field for field.
                    UpDown ud = new()
                    {
                        Ttnt = (string.Empty + ttnt).Trim(),
                        Valid = (string.Empty + valid).Trim(),
                        Plat = (string.Empty + plat).Trim(),
                        Time = (string.Empty + time).Trim(),
                        Source = (string.Empty + source).Trim(),
                        Dest = (string.Empty + dest).Trim(),
                        Seq = (string.Empty + seq).Trim(),
                    };
                    items.Add(ud);
                }

                // Same guard as for UP.
                if (!CollectionHelper.IsNullOrEmpty(items))
                {
                    ju.Data.DOWN.AddRange(items);
                }
            }

            // Data now holds the entry's name and times, plus the trains of whichever direction
            // values were arrays.
            return ju;
        }

        /// <summary>
        /// Returns the short code of a full station value of one of the six line enums as text; any
        /// other value gives an empty string. Example: TungChungSta.Olympic maps to
        /// TungChungStaSimple.OLY, whose ToString yields "OLY".
        /// </summary>
        public static string StaToSimpleString<T>(T staType)
        {
            // Starts empty, so an unmatched type yields "" rather than null.
            string res = string.Empty;
            // The generic overload returns the short code boxed as object, or null. The concrete
            // type is recovered by testing the result against each short-code enum below.
            object res6 = StaToSimple<T>(staType);
            // These are independent ifs, not else-ifs. A boxed value has exactly one type, so at
            // most one of them assigns res.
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

            // When StaToSimple gave null, none of the checks matched and res is still empty.
            return res;
        }

        /// <summary>
        /// The short code of a full station value of any of the six line enums; null for any other
        /// value.
        /// </summary>
        public static object StaToSimple<T>(T staType) => staType switch
        {
            AirportExpressSta sta => StaToSimple(sta),
            TungChungSta sta => StaToSimple(sta),
            WestRailSta sta => StaToSimple(sta),
            TseungKwanOSta sta => StaToSimple(sta),
            TuenMaLineSta sta => StaToSimple(sta),
            EastRailSta sta => StaToSimple(sta),
            _ => null,
        };

        /// <summary>
        /// Turns a full Airport Express station into its short code. Any value outside the five
        /// cases, including AirportExpressSta.DRAGONAIR, gives AirportExpressStaSimple.DRAGONAIR.
        /// </summary>
        public static AirportExpressStaSimple StaToSimple(AirportExpressSta sta)
        {
            switch (sta)
            {
                case AirportExpressSta.HongKong:
                    {
                        return AirportExpressStaSimple.HOK;
                    }
                case AirportExpressSta.Kowloon:
                    {
                        return AirportExpressStaSimple.KOW;
                    }
                case AirportExpressSta.TsingYi:
                    {
                        return AirportExpressStaSimple.TSY;
                    }
                case AirportExpressSta.Airport:
                    {
                        return AirportExpressStaSimple.AIR;
                    }
                case AirportExpressSta.AsiaWorldExpo:
                    {
                        return AirportExpressStaSimple.AWE;
                    }
            }

            // Reached for every value outside the five cases, because the switch has no default.
            return AirportExpressStaSimple.DRAGONAIR;
        }

        /// <summary>
        /// This is the reverse of StaToSimple. Unlisted values give AirportExpressSta.DRAGONAIR.
        /// </summary>
        public static AirportExpressSta SimpleToSta(AirportExpressStaSimple sta)
        {
            // For the five listed codes, SimpleToSta(StaToSimple(x)) gives back x, so the two
            // methods round-trip those stations.
            switch (sta)
            {
                case AirportExpressStaSimple.HOK:
                    {
                        return AirportExpressSta.HongKong;
                    }
                case AirportExpressStaSimple.KOW:
                    {
                        return AirportExpressSta.Kowloon;
                    }
                case AirportExpressStaSimple.TSY:
                    {
                        return AirportExpressSta.TsingYi;
                    }
                case AirportExpressStaSimple.AIR:
                    {
                        return AirportExpressSta.Airport;
                    }
                case AirportExpressStaSimple.AWE:
                    {
                        return AirportExpressSta.AsiaWorldExpo;
                    }
            }

            return AirportExpressSta.DRAGONAIR;
        }

        /// <summary>
        /// Down maps to HOK and Up to AWE. Any other flag maps to DRAGONAIR.
        /// </summary>
        public static AirportExpressSta To_AirportExpressSta(UpDownFlag flag)
        {
            AirportExpressSta res = flag switch
            {
                UpDownFlag.Down => AirportExpressSta.HongKong,
                UpDownFlag.Up => AirportExpressSta.AsiaWorldExpo,
                _ => AirportExpressSta.DRAGONAIR
            };
            return res;
        }

        /// <summary>
        /// Maps the eight listed Tung Chung stations to their short codes. Any other value,
        /// TungChungSta.TUC1 among them, gives TungChungStaSimple.TUC1.
        /// </summary>
        public static TungChungStaSimple StaToSimple(TungChungSta sta)
        {
            switch (sta)
            {
                case TungChungSta.HongKong:
                    {
                        return TungChungStaSimple.HOK;
                    }
                case TungChungSta.Kowloon:
                    {
                        return TungChungStaSimple.KOW;
                    }
                case TungChungSta.Olympic:
                    {
                        return TungChungStaSimple.OLY;
                    }
                case TungChungSta.NamCheong:
                    {
                        return TungChungStaSimple.NAC;
                    }
                case TungChungSta.LaiKing:
                    {
                        return TungChungStaSimple.LAK;
                    }
                case TungChungSta.TsingYi:
                    {
                        return TungChungStaSimple.TSY;
                    }
                case TungChungSta.SunnyBay:
                    {
                        return TungChungStaSimple.SUN;
                    }
                case TungChungSta.TungChung:
                    {
                        return TungChungStaSimple.TUC;
                    }
            }

            // Fallback for every value not matched above.
            return TungChungStaSimple.TUC1;
        }

        /// <summary>
        /// Reverses StaToSimple for the eight codes. Any other code, TUC1 among them, gives
        /// TungChungSta.TUC1, so TUC1 also round-trips to itself.
        /// </summary>
        public static TungChungSta SimpleToSta(TungChungStaSimple sta)
        {
            switch (sta)
            {
                case TungChungStaSimple.HOK:
                    {
                        return TungChungSta.HongKong;
                    }
                case TungChungStaSimple.KOW:
                    {
                        return TungChungSta.Kowloon;
                    }
                case TungChungStaSimple.OLY:
                    {
                        return TungChungSta.Olympic;
                    }
                case TungChungStaSimple.NAC:
                    {
                        return TungChungSta.NamCheong;
                    }
                case TungChungStaSimple.LAK:
                    {
                        return TungChungSta.LaiKing;
                    }
                case TungChungStaSimple.TSY:
                    {
                        return TungChungSta.TsingYi;
                    }
                case TungChungStaSimple.SUN:
                    {
                        return TungChungSta.SunnyBay;
                    }
                case TungChungStaSimple.TUC:
                    {
                        return TungChungSta.TungChung;
                    }
            }

            return TungChungSta.TUC1;
        }

        /// <summary>
        /// Down maps to HOK and Up to TUC. Any other flag maps to TUC1.
        /// </summary>
        public static TungChungSta To_TungChungSta(UpDownFlag flag)
        {
            TungChungSta res = flag switch
            {
                UpDownFlag.Down => TungChungSta.HongKong,
                UpDownFlag.Up => TungChungSta.TungChung,
                _ => TungChungSta.TUC1
            };
            return res;
        }

        /// <summary>
        /// Maps twelve West Rail stations to short codes; every other value gives
        /// WestRailStaSimple.ADM1.
        /// </summary>
        public static WestRailStaSimple StaToSimple(WestRailSta sta)
        {
            switch (sta)
            {
                case WestRailSta.HungHom:
                    {
                        return WestRailStaSimple.HUH;
                    }
                case WestRailSta.EastTsimShaTsui:
                    {
                        return WestRailStaSimple.ETS;
                    }
                case WestRailSta.Austin:
                    {
                        return WestRailStaSimple.AUS;
                    }
                case WestRailSta.NamCheong:
                    {
                        return WestRailStaSimple.NAC;
                    }
                case WestRailSta.MeiFoo:
                    {
                        return WestRailStaSimple.MEF;
                    }
                case WestRailSta.TsuenWanWest:
                    {
                        return WestRailStaSimple.TWW;
                    }
                case WestRailSta.KamSheungRoad:
                    {
                        return WestRailStaSimple.KSR;
                    }
                case WestRailSta.YuenLong:
                    {
                        return WestRailStaSimple.YUL;
                    }
                case WestRailSta.LongPing:
                    {
                        return WestRailStaSimple.LOP;
                    }
                case WestRailSta.TinShuiWai:
                    {
                        return WestRailStaSimple.TIS;
                    }
                case WestRailSta.SiuHong:
                    {
                        return WestRailStaSimple.SIH;
                    }
                case WestRailSta.TuenMun:
                    {
                        return WestRailStaSimple.TUM;
                    }
            }

            // Fallback for every value not matched above.
            return WestRailStaSimple.ADM1;
        }

        /// <summary>
        /// Reverses the West Rail mapping for the same twelve codes; every other code gives
        /// WestRailSta.ADM1.
        /// </summary>
        public static WestRailSta SimpleToSta(WestRailStaSimple sta)
        {
            switch (sta)
            {
                case WestRailStaSimple.HUH:
                    {
                        return WestRailSta.HungHom;
                    }
                case WestRailStaSimple.ETS:
                    {
                        return WestRailSta.EastTsimShaTsui;
                    }
                case WestRailStaSimple.AUS:
                    {
                        return WestRailSta.Austin;
                    }
                case WestRailStaSimple.NAC:
                    {
                        return WestRailSta.NamCheong;
                    }
                case WestRailStaSimple.MEF:
                    {
                        return WestRailSta.MeiFoo;
                    }
                case WestRailStaSimple.TWW:
                    {
                        return WestRailSta.TsuenWanWest;
                    }
                case WestRailStaSimple.KSR:
                    {
                        return WestRailSta.KamSheungRoad;
                    }
                case WestRailStaSimple.YUL:
                    {
                        return WestRailSta.YuenLong;
                    }
                case WestRailStaSimple.LOP:
                    {
                        return WestRailSta.LongPing;
                    }
                case WestRailStaSimple.TIS:
                    {
                        return WestRailSta.TinShuiWai;
                    }
                case WestRailStaSimple.SIH:
                    {
                        return WestRailSta.SiuHong;
                    }
                case WestRailStaSimple.TUM:
                    {
                        return WestRailSta.TuenMun;
                    }
            }

            // Fallback for every code not matched above.
            return WestRailSta.ADM1;
        }

        /// <summary>
        /// Down maps to LOP and Up to TUM. Any other flag maps to ADM1.
        /// </summary>
        public static WestRailSta To_WestRailSta(UpDownFlag flag)
        {
            WestRailSta res = flag switch
            {
                UpDownFlag.Down => WestRailSta.LongPing,
                UpDownFlag.Up => WestRailSta.TuenMun,
                _ => WestRailSta.ADM1
            };
            return res;
        }

        /// <summary>
        /// Maps eight Tseung Kwan O stations. The fallback is TKO, the same code the TseungKwanO
        /// case returns, so afterwards an unlisted value cannot be told apart from TseungKwanO.
        /// </summary>
        public static TseungKwanOStaSimple StaToSimple(TseungKwanOSta sta)
        {
            switch (sta)
            {
                case TseungKwanOSta.NorthPoint:
                    {
                        return TseungKwanOStaSimple.NOP;
                    }
                case TseungKwanOSta.QuarryBay:
                    {
                        return TseungKwanOStaSimple.QUB;
                    }
                case TseungKwanOSta.YauTong:
                    {
                        return TseungKwanOStaSimple.YAT;
                    }
                case TseungKwanOSta.TiuKengLeng:
                    {
                        return TseungKwanOStaSimple.TIK;
                    }
                case TseungKwanOSta.TseungKwanO:
                    {
                        return TseungKwanOStaSimple.TKO;
                    }
                case TseungKwanOSta.LOHASPark:
                    {
                        return TseungKwanOStaSimple.LHP;
                    }
                case TseungKwanOSta.HangHau:
                    {
                        return TseungKwanOStaSimple.HAH;
                    }
                case TseungKwanOSta.PoLam:
                    {
                        return TseungKwanOStaSimple.POA;
                    }
            }

            // This fallback shares its value with the TseungKwanO case above.
            return TseungKwanOStaSimple.TKO;
        }

        /// <summary>
        /// Unlisted short codes fall back to TseungKwanOSta.TseungKwanO.
        /// </summary>
        public static TseungKwanOSta SimpleToSta(TseungKwanOStaSimple sta)
        {
            // All eight listed codes round-trip with StaToSimple.
            switch (sta)
            {
                case TseungKwanOStaSimple.NOP:
                    {
                        return TseungKwanOSta.NorthPoint;
                    }
                case TseungKwanOStaSimple.QUB:
                    {
                        return TseungKwanOSta.QuarryBay;
                    }
                case TseungKwanOStaSimple.YAT:
                    {
                        return TseungKwanOSta.YauTong;
                    }
                case TseungKwanOStaSimple.TIK:
                    {
                        return TseungKwanOSta.TiuKengLeng;
                    }
                case TseungKwanOStaSimple.TKO:
                    {
                        return TseungKwanOSta.TseungKwanO;
                    }
                case TseungKwanOStaSimple.LHP:
                    {
                        return TseungKwanOSta.LOHASPark;
                    }
                case TseungKwanOStaSimple.HAH:
                    {
                        return TseungKwanOSta.HangHau;
                    }
                case TseungKwanOStaSimple.POA:
                    {
                        return TseungKwanOSta.PoLam;
                    }
            }

            // Fallback for every code not matched above.
            return TseungKwanOSta.TseungKwanO;
        }

        /// <summary>
        /// Down maps to NOP and Up to POA. Any other flag maps to TKO.
        /// </summary>
        public static TseungKwanOSta To_TseungKwanOSta(UpDownFlag flag)
        {
            TseungKwanOSta res = flag switch
            {
                UpDownFlag.Down => TseungKwanOSta.NorthPoint,
                UpDownFlag.Up => TseungKwanOSta.PoLam,
                _ => TseungKwanOSta.TseungKwanO
            };
            return res;
        }

        /// <summary>
        /// Maps the twenty-seven listed Tuen Ma stations, WuKaiSha through TuenMun, to short codes;
        /// every other value gives TIH1. Codes such as HUH, NAC and TUM have the same names as
        /// WestRailStaSimple members, but they belong to a separate enum type and are not
        /// interchangeable.
        /// </summary>
        public static TuenMaLineStaSimple StaToSimple(TuenMaLineSta sta)
        {
            switch (sta)
            {
                case TuenMaLineSta.WuKaiSha:
                    {
                        return TuenMaLineStaSimple.WKS;
                    }
                case TuenMaLineSta.MaOnShan:
                    {
                        return TuenMaLineStaSimple.MOS;
                    }
                case TuenMaLineSta.HengOn:
                    {
                        return TuenMaLineStaSimple.HEO;
                    }
                case TuenMaLineSta.TaiShuiHang:
                    {
                        return TuenMaLineStaSimple.TSH;
                    }
                case TuenMaLineSta.ShekMun:
                    {
                        return TuenMaLineStaSimple.SHM;
                    }
                case TuenMaLineSta.CityOne:
                    {
                        return TuenMaLineStaSimple.CIO;
                    }
                case TuenMaLineSta.ShaTinWai:
                    {
                        return TuenMaLineStaSimple.STW;
                    }
                case TuenMaLineSta.CheKungTemple:
                    {
                        return TuenMaLineStaSimple.CKT;
                    }
                case TuenMaLineSta.TaiWai:
                    {
                        return TuenMaLineStaSimple.TAW;
                    }
                case TuenMaLineSta.HinKeng:
                    {
                        return TuenMaLineStaSimple.HIK;
                    }
                case TuenMaLineSta.DiamondHill:
                    {
                        return TuenMaLineStaSimple.DIH;
                    }
                case TuenMaLineSta.KaiTak:
                    {
                        return TuenMaLineStaSimple.KAT;
                    }
                case TuenMaLineSta.SungWongToi:
                    {
                        return TuenMaLineStaSimple.SUW;
                    }
                case TuenMaLineSta.ToKwaWan:
                    {
                        return TuenMaLineStaSimple.TKW;
                    }
                case TuenMaLineSta.HoManTin:
                    {
                        return TuenMaLineStaSimple.HOM;
                    }
                case TuenMaLineSta.HungHom:
                    {
                        return TuenMaLineStaSimple.HUH;
                    }
                case TuenMaLineSta.EastTsimShaTsui:
                    {
                        return TuenMaLineStaSimple.ETS;
                    }
                case TuenMaLineSta.Austin:
                    {
                        return TuenMaLineStaSimple.AUS;
                    }
                case TuenMaLineSta.NamCheong:
                    {
                        return TuenMaLineStaSimple.NAC;
                    }
                case TuenMaLineSta.MeiFoo:
                    {
                        return TuenMaLineStaSimple.MEF;
                    }
                case TuenMaLineSta.TsuenWanWest:
                    {
                        return TuenMaLineStaSimple.TWW;
                    }
                case TuenMaLineSta.KamSheungRoad:
                    {
                        return TuenMaLineStaSimple.KSR;
                    }
                case TuenMaLineSta.YuenLong:
                    {
                        return TuenMaLineStaSimple.YUL;
                    }
                case TuenMaLineSta.LongPing:
                    {
                        return TuenMaLineStaSimple.LOP;
                    }
                case TuenMaLineSta.TinShuiWai:
                    {
                        return TuenMaLineStaSimple.TIS;
                    }
                case TuenMaLineSta.SiuHong:
                    {
                        return TuenMaLineStaSimple.SIH;
                    }
                case TuenMaLineSta.TuenMun:
                    {
                        return TuenMaLineStaSimple.TUM;
                    }
            }

            // Fallback for every value not matched above.
            return TuenMaLineStaSimple.TIH1;
        }

        /// <summary>
        /// Reverses the Tuen Ma mapping for the same twenty-seven codes; every other code gives
        /// TuenMaLineSta.TIH1.
        /// </summary>
        public static TuenMaLineSta SimpleToSta(TuenMaLineStaSimple sta)
        {
            switch (sta)
            {
                case TuenMaLineStaSimple.WKS:
                    {
                        return TuenMaLineSta.WuKaiSha;
                    }
                case TuenMaLineStaSimple.MOS:
                    {
                        return TuenMaLineSta.MaOnShan;
                    }
                case TuenMaLineStaSimple.HEO:
                    {
                        return TuenMaLineSta.HengOn;
                    }
                case TuenMaLineStaSimple.TSH:
                    {
                        return TuenMaLineSta.TaiShuiHang;
                    }
                case TuenMaLineStaSimple.SHM:
                    {
                        return TuenMaLineSta.ShekMun;
                    }
                case TuenMaLineStaSimple.CIO:
                    {
                        return TuenMaLineSta.CityOne;
                    }
                case TuenMaLineStaSimple.STW:
                    {
                        return TuenMaLineSta.ShaTinWai;
                    }
                case TuenMaLineStaSimple.CKT:
                    {
                        return TuenMaLineSta.CheKungTemple;
                    }
                case TuenMaLineStaSimple.TAW:
                    {
                        return TuenMaLineSta.TaiWai;
                    }
                case TuenMaLineStaSimple.HIK:
                    {
                        return TuenMaLineSta.HinKeng;
                    }
                case TuenMaLineStaSimple.DIH:
                    {
                        return TuenMaLineSta.DiamondHill;
                    }
                case TuenMaLineStaSimple.KAT:
                    {
                        return TuenMaLineSta.KaiTak;
                    }
                case TuenMaLineStaSimple.SUW:
                    {
                        return TuenMaLineSta.SungWongToi;
                    }
                case TuenMaLineStaSimple.TKW:
                    {
                        return TuenMaLineSta.ToKwaWan;
                    }
                case TuenMaLineStaSimple.HOM:
                    {
                        return TuenMaLineSta.HoManTin;
                    }
                case TuenMaLineStaSimple.HUH:
                    {
                        return TuenMaLineSta.HungHom;
                    }
                case TuenMaLineStaSimple.ETS:
                    {
                        return TuenMaLineSta.EastTsimShaTsui;
                    }
                case TuenMaLineStaSimple.AUS:
                    {
                        return TuenMaLineSta.Austin;
                    }
                case TuenMaLineStaSimple.NAC:
                    {
                        return TuenMaLineSta.NamCheong;
                    }
                case TuenMaLineStaSimple.MEF:
                    {
                        return TuenMaLineSta.MeiFoo;
                    }
                case TuenMaLineStaSimple.TWW:
                    {
                        return TuenMaLineSta.TsuenWanWest;
                    }
                case TuenMaLineStaSimple.KSR:
                    {
                        return TuenMaLineSta.KamSheungRoad;
                    }
                case TuenMaLineStaSimple.YUL:
                    {
                        return TuenMaLineSta.YuenLong;
                    }
                case TuenMaLineStaSimple.LOP:
                    {
                        return TuenMaLineSta.LongPing;
                    }
                case TuenMaLineStaSimple.TIS:
                    {
                        return TuenMaLineSta.TinShuiWai;
                    }
                case TuenMaLineStaSimple.SIH:
                    {
                        return TuenMaLineSta.SiuHong;
                    }
                case TuenMaLineStaSimple.TUM:
                    {
                        return TuenMaLineSta.TuenMun;
                    }
            }

            // Fallback for every code not matched above.
            return TuenMaLineSta.TIH1;
        }

        /// <summary>
        /// Down maps to WKS and Up to TUM. Any other flag maps to TIH1.
        /// </summary>
        public static TuenMaLineSta To_TuenMaLineSta(UpDownFlag flag)
        {
            TuenMaLineSta res = flag switch
            {
                UpDownFlag.Down => TuenMaLineSta.WuKaiSha,
                UpDownFlag.Up => TuenMaLineSta.TuenMun,
                _ => TuenMaLineSta.TIH1
            };
            return res;
        }

        /// <summary>
        /// Maps the sixteen listed East Rail stations, Admiralty through LokMaChau, to short codes;
        /// every other value gives EastRailStaSimple.UNI3.
        /// </summary>
        public static EastRailStaSimple StaToSimple(EastRailSta sta)
        {
            switch (sta)
            {
                case EastRailSta.Admiralty:
                    {
                        return EastRailStaSimple.ADM;
                    }
                case EastRailSta.ExhibitionCentre:
                    {
                        return EastRailStaSimple.EXC;
                    }
                case EastRailSta.HungHom:
                    {
                        return EastRailStaSimple.HUH;
                    }
                case EastRailSta.MongKokEast:
                    {
                        return EastRailStaSimple.MKK;
                    }
                case EastRailSta.KowloonTong:
                    {
                        return EastRailStaSimple.KOT;
                    }
                case EastRailSta.TaiWai:
                    {
                        return EastRailStaSimple.TAW;
                    }
                case EastRailSta.ShaTin:
                    {
                        return EastRailStaSimple.SHT;
                    }
                case EastRailSta.FoTan:
                    {
                        return EastRailStaSimple.FOT;
                    }
                case EastRailSta.Racecourse:
                    {
                        return EastRailStaSimple.RAC;
                    }
                case EastRailSta.University:
                    {
                        return EastRailStaSimple.UNI;
                    }
                case EastRailSta.TaiPoMarket:
                    {
                        return EastRailStaSimple.TAP;
                    }
                case EastRailSta.TaiWo:
                    {
                        return EastRailStaSimple.TWO;
                    }
                case EastRailSta.Fanling:
                    {
                        return EastRailStaSimple.FAN;
                    }
                case EastRailSta.SheungShui:
                    {
                        return EastRailStaSimple.SHS;
                    }
                case EastRailSta.LoWu:
                    {
                        return EastRailStaSimple.LOW;
                    }
                case EastRailSta.LokMaChau:
                    {
                        return EastRailStaSimple.LMC;
                    }
            }

            // Fallback for every value not matched above.
            return EastRailStaSimple.UNI3;
        }

        /// <summary>
        /// Reverses the East Rail mapping for the same sixteen codes; every other code gives
        /// EastRailSta.UNI3.
        /// </summary>
        public static EastRailSta SimpleToSta(EastRailStaSimple sta)
        {
            switch (sta)
            {
                case EastRailStaSimple.ADM:
                    {
                        return EastRailSta.Admiralty;
                    }
                case EastRailStaSimple.EXC:
                    {
                        return EastRailSta.ExhibitionCentre;
                    }
                case EastRailStaSimple.HUH:
                    {
                        return EastRailSta.HungHom;
                    }
                case EastRailStaSimple.MKK:
                    {
                        return EastRailSta.MongKokEast;
                    }
                case EastRailStaSimple.KOT:
                    {
                        return EastRailSta.KowloonTong;
                    }
                case EastRailStaSimple.TAW:
                    {
                        return EastRailSta.TaiWai;
                    }
                case EastRailStaSimple.SHT:
                    {
                        return EastRailSta.ShaTin;
                    }
                case EastRailStaSimple.FOT:
                    {
                        return EastRailSta.FoTan;
                    }
                case EastRailStaSimple.RAC:
                    {
                        return EastRailSta.Racecourse;
                    }
                case EastRailStaSimple.UNI:
                    {
                        return EastRailSta.University;
                    }
                case EastRailStaSimple.TAP:
                    {
                        return EastRailSta.TaiPoMarket;
                    }
                case EastRailStaSimple.TWO:
                    {
                        return EastRailSta.TaiWo;
                    }
                case EastRailStaSimple.FAN:
                    {
                        return EastRailSta.Fanling;
                    }
                case EastRailStaSimple.SHS:
                    {
                        return EastRailSta.SheungShui;
                    }
                case EastRailStaSimple.LOW:
                    {
                        return EastRailSta.LoWu;
                    }
                case EastRailStaSimple.LMC:
                    {
                        return EastRailSta.LokMaChau;
                    }
            }

            // Fallback for every code not matched above.
            return EastRailSta.UNI3;
        }

        /// <summary>
        /// Down maps to ADM and Up to LMC. Any other flag maps to UNI3.
        /// </summary>
        public static EastRailSta To_EastRailSta(UpDownFlag flag)
        {
            EastRailSta res = flag switch
            {
                UpDownFlag.Down => EastRailSta.Admiralty,
                UpDownFlag.Up => EastRailSta.LokMaChau,
                _ => EastRailSta.UNI3
            };
            return res;
        }

        /// <summary>
        /// Returns all values of the station enum for one line flag, or null. The switch matches
        /// exact values, so LineFlags.None, any combined value and any flag without a case here
        /// give null.
        /// </summary>
        public static System.Array? ToStaArray(LineFlags flags)
        {
            System.Array? res = flags switch
            {
                LineFlags.TungChungLine => EnumHelper.GetEnums(typeof(TungChungSta)),
                LineFlags.TseungKwanOLine => EnumHelper.GetEnums(typeof(TseungKwanOSta)),
                LineFlags.AirportExpressLine => EnumHelper.GetEnums(typeof(AirportExpressSta)),
                LineFlags.TuenMaLine => EnumHelper.GetEnums(typeof(TuenMaLineSta)),
                LineFlags.EastRailLine => EnumHelper.GetEnums(typeof(EastRailSta)),
                _ => null
            };
            return res;
        }

        /// <summary>
        /// Lists the LineFlags values for GetAllLine, in whatever order EnumHelper.GetEnums returns
        /// them.
        /// </summary>
        public static System.Array GetLineFlags()
        {
            return EnumHelper.GetEnums(typeof(LineFlags));
        }

        /// <summary>
        /// Builds one TextItem per station for each line flag that has a case below. Each item is
        /// labelled through res and tagged with the station enum value itself, so a caller can read
        /// the full station back from Tag. Lines appear in LineFlags order, and each line's
        /// stations in the order of its enum array.
        /// </summary>
        public IList<TextItem> GetAllLine(RTRes res)
        {
            // A list is returned on every path, never null.
            IList<TextItem> items = new List<TextItem>();
            var res6 = GetLineFlags();
            // A null or empty flag array returns the empty list instead of reaching the loop.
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
                // The array is untyped, so each element is pattern-matched; anything that is not a
                // LineFlags is skipped.
                if (item is LineFlags vs1)
                {
                    switch (vs1)
                    {
                        // None has no stations, so it moves on to the next flag. Flags without a
                        // case fall out of the switch and also add nothing.
                        case LineFlags.None:
                            {
                                continue;
                            }
                        case LineFlags.AirportExpressLine:
                            {
                                // The station array is fetched for this line and passed with its
                                // enum type, so Add can filter elements by that type.
                                var arr = EnumHelper.GetEnums(typeof(AirportExpressSta));
                                Add<AirportExpressSta>(arr, items, res);
                                break;
                            }
                        case LineFlags.TungChungLine:
                            {
                                var arr = EnumHelper.GetEnums(typeof(TungChungSta));
                                Add<TungChungSta>(arr, items, res);
                                break;
                            }
                        case LineFlags.TseungKwanOLine:
                            {
                                var arr = EnumHelper.GetEnums(typeof(TseungKwanOSta));
                                Add<TseungKwanOSta>(arr, items, res);
                                break;
                            }
                        case LineFlags.TuenMaLine:
                            {
                                var arr = EnumHelper.GetEnums(typeof(TuenMaLineSta));
                                Add<TuenMaLineSta>(arr, items, res);
                                break;
                            }
                        case LineFlags.EastRailLine:
                            {
                                var arr = EnumHelper.GetEnums(typeof(EastRailSta));
                                Add<EastRailSta>(arr, items, res);
                                break;
                            }
                    }
                }
            }
            // Items hold the stations in the order they were appended across all lines.
            return items;
        }

        /// <summary>
        /// Appends a TextItem for each element of arrs that is a T. Text is Res.Get of the
        /// element's member name, and Tag is the element itself. Entries already in items are kept,
        /// because this method only appends.
        /// </summary>
        private void Add<T>(System.Array? arrs, IList<TextItem> items, RTRes Res)
        {
            // RTRunner.IsError decides whether arrs is usable; when it returns true, nothing is
            // added.
            if (RTRunner.IsError(arrs))
            {
                return;
            }

            if (IsLog)
            {
                foreach (var item5 in arrs)
                {
                    // Elements of another type are skipped silently, so calling with a T that does
                    // not match the array's enum adds nothing.
                    if (item5 is T item6)
                    {
                        // Res.Get is keyed by the enum member name, for example "HongKong" for
                        // AirportExpressSta.HongKong, so the resources need an entry named exactly
                        // after each station member.
                        var Str1 = Res.Get(item6.ToString());
                        // A blank label ends the whole method, not just this station. Later
                        // stations of the same line are not added, those already added stay, and
                        // GetAllLine goes on with the next line.
                        if (string.IsNullOrWhiteSpace(Str1))
                        {
                            return;
                        }
                        // Tag keeps the typed enum value, boxed, so callers can cast it back to T.
                        items.Add(new ClassLibs.ClassLib.TextItem()
                        {
                            Text = Str1,
                            Tag = item6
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
                        // Same lookup by member name as in the loop above.
                        var Str1 = Res.Get(item6.ToString());
                        if (string.IsNullOrWhiteSpace(Str1))
                        {
                            // As above, a blank label ends Add early and leaves out the rest of
                            // this line's stations.
                            return;
                        }
                        items.Add(new ClassLibs.ClassLib.TextItem()
                        {
                            Text = Str1,
                            Tag = item6
                        });
                    }
                }
            }
        }
    }
}
