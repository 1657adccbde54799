using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using ClassLibs.ClassLib;
using HKTrafficFaceLibs.FaceLibs;
using HKTrafficFaceLibs.FaceLibs.EvcsLibs;
using HKTrafficFaceLibs.FaceLibs.Faces;
using Newtonsoft.Json.Linq;
using EvroLio.Utils;
using EvroLio.Utils.Webs;
using QLibUI.Utils.UIs;
using TrafficDataLibs.BusLibs;

namespace STraffic.STrafficLibs
{
    /// <summary>
    /// RT runner
    /// </summary>
    public class RTRunner
    {
        /// <summary>
        /// UI culture
        /// </summary>
        private UICultureFlags uICulture;

        /// <summary>
        /// Width for culture, 150 in Chinese
        /// </summary>
        private double culture150 = 150d;

        /// <summary>
        /// Instance
        /// </summary>
        public static RTRunner Ins { get; } = new RTRunner();

        /// <summary>
        /// Location time out seconds
        /// </summary>
        public int LocationTimeOutSeconds { get; } = 10;

        /// <summary>
        /// Max timer tick try count
        /// </summary>
        public int MaxTimerTickTryCount { get; } = 20;

        /// <summary>
        /// Map resolution index
        /// </summary>
        public int MapResolutionIndex { get; } = 18;

        /// <summary>
        /// Scale image seed
        /// </summary>
        public double ScaleImageSeed { get; } = 1.39;

        /// <summary>
        /// UTF-8 BOM
        /// </summary>
        public string Utf8Bom { get; } = Encoding.UTF8.GetString(Encoding.UTF8.GetPreamble());

        /// <summary>
        /// Is list view add one item height
        /// </summary>
        public bool IsListViewAddOneItemHeight { get; }

        /// <summary>
        /// UI culture
        /// </summary>
        public UICultureFlags UICulture
        {
            get => this.uICulture;
            private set => this.uICulture = value;
        }

        /// <summary>
        /// Width 150 in Chinese, 220 else
        /// </summary>
        public double Culture150
        {
            get
            {
                // This getter also writes the backing field, so the stored width always follows
                // the latest culture.
                this.culture150 = this.UICulture is UICultureFlags.TC or UICultureFlags.SC
                    ? 150d
                    : 220d;
                return this.culture150;
            }
        }

        /// <summary>
        /// Width 220 in Chinese, 300 else
        /// </summary>
        public double Culture220
        {
            get
            {
                // Only Chinese gets the narrower width; any other culture uses the English width.
                return this.UICulture is UICultureFlags.TC or UICultureFlags.SC
                    ? 220d
                    : 300d;
            }
        }

        /// <summary>
        /// Width 240 in Chinese, 320 else
        /// </summary>
        public double Culture240
        {
            get
            {
                return this.UICulture is UICultureFlags.TC or UICultureFlags.SC
                    ? 240d
                    : 320d;
            }
        }

        /// <summary>
        /// Is read local file
        /// </summary>
        public bool IsReadLocalFile { get; }

        /// <summary>
        /// Get UI culture and set the EVCS split char
        /// </summary>
        /// <returns>UI culture</returns>
        public UICultureFlags GetUICulture()
        {
            // This must run before text of the charging-station data is split, since it sets the
            // shared split character.
            this.UICulture = CultureHelper.Ins.GetUICulture();
            var comma = ',';
            var tab = '\t';
            // Chinese uses a tab, other languages a comma, and this setting is shared by all of
            // the code.
            Evcs.HKESplit = this.UICulture is UICultureFlags.TC or UICultureFlags.SC
                ? tab
                : comma;
            return this.UICulture;
        }

        /// <summary>
        /// Is faulted
        /// </summary>
        /// <param name="src">Task</param>
        /// <returns>true - null or faulted</returns>
        public static bool IsFaulted(Task src)
        {
            if (src == null)
            {
                return true;
            }

            return src.IsFaulted;
        }

        /// <summary>
        /// Get app resource
        /// </summary>
        /// <typeparam name="T">Type</typeparam>
        /// <param name="appRes">Resource key</param>
        /// <returns>Resource</returns>
        public static T GetRes<T>(ReqAppRes appRes)
        {
            return AppHelper.GetResource<T>(string.Empty + appRes.ToString());
        }

        /// <summary>
        /// Is error
        /// </summary>
        /// <param name="arrs">Array</param>
        /// <returns>true - null or empty</returns>
        public static bool IsError(Array arrs)
        {
            if (arrs == null)
            {
                return true;
            }

            if (arrs.Length <= 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Is error
        /// </summary>
        /// <param name="t">Task</param>
        /// <returns>true - null or faulted</returns>
        public static bool IsError(Task t)
        {
            if (t == null)
            {
                return true;
            }

            if (t.IsFaulted)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Is error
        /// </summary>
        /// <typeparam name="T">Type</typeparam>
        /// <param name="t">Task</param>
        /// <returns>true - null, faulted or no result</returns>
        public static bool IsError<T>(Task<T> t)
        {
            if (t == null)
            {
                return true;
            }

            if (t.Status != TaskStatus.RanToCompletion)
            {
                return true;
            }

            // Result is only read once the task has run to completion, so it neither blocks nor throws.
            if (t.Result == null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Trim
        /// </summary>
        /// <param name="s">Text</param>
        /// <returns>Trim value</returns>
        public static string Trim(string s)
        {
            return (string.Empty + s).Trim();
        }

        /// <summary>
        /// Trim
        /// </summary>
        /// <param name="s">Json</param>
        /// <returns>Trim value</returns>
        public static string Trim(JToken s)
        {
            return (string.Empty + s?.ToString()).Trim();
        }

        /// <summary>
        /// To bool
        /// </summary>
        /// <param name="s">Json</param>
        /// <returns>Bool, null if not a bool</returns>
        public static bool? ToBool(JToken s)
        {
            // Matching ignores case, so "True" and "FALSE" are accepted; anything else gives null.
            var text = Trim(s).ToLower();
            if (string.IsNullOrWhiteSpace(text))
            {
                return null;
            }

            if (text == "false")
            {
                return false;
            }

            if (text == "true")
            {
                return true;
            }

            return null;
        }

        /// <summary>
        /// To int
        /// </summary>
        /// <param name="s">Json</param>
        /// <returns>Int, null if not a number</returns>
        public static int? ToInt32(JToken s)
        {
            var text = Trim(s);
            if (string.IsNullOrWhiteSpace(text))
            {
                return null;
            }

            // Whole numbers only; "3.0" or a value outside int range gives null.
            if (int.TryParse(text, out int result))
            {
                return result;
            }

            return null;
        }

        /// <summary>
        /// Split route text "route: origin - destination"
        /// </summary>
        /// <param name="routeText">Route text</param>
        /// <param name="flag">Part to get</param>
        /// <returns>The part of the route text</returns>
        public static string SplitRouteText(string routeText, RouteTextFlag flag)
        {
            if (string.IsNullOrWhiteSpace(routeText))
            {
                return string.Empty;
            }

            string route, origin, destination;
            // Example: "1A: Star Ferry - Mei Foo" gives route "1A", origin "Star Ferry" and
            // destination "Mei Foo".
            var text = (string.Empty + routeText).Trim();
            if (string.IsNullOrWhiteSpace(text))
            {
                return string.Empty;
            }

            // Only the first two colon parts are used, so text after a second colon is dropped.
            var parts = text.Split(BusConstants.Colon, StringSplitOptions.None);
            if (CollectionHelper.IsNullOrEmpty<string>(parts))
            {
                return string.Empty;
            }

            route = (string.Empty + parts[0]).Trim();
            // With no colon the whole text is the route, and the origin and destination are empty.
            if (parts.Length <= 1)
            {
                if (flag == RouteTextFlag.Route)
                {
                    return route;
                }

                return string.Empty;
            }

            text = (string.Empty + parts[1]).Trim();
            if (string.IsNullOrWhiteSpace(text))
            {
                return string.Empty;
            }

            // Only the first two dash parts are used, so a stop name with a dash in it is cut off.
            var stops = text.Split(BusConstants.Hiven, StringSplitOptions.None);
            if (CollectionHelper.IsNullOrEmpty<string>(stops))
            {
                return string.Empty;
            }

            origin = (string.Empty + stops[0]).Trim();
            // With no dash only the origin is there, and the destination is empty.
            if (stops.Length <= 1)
            {
                if (flag == RouteTextFlag.Origin)
                {
                    return origin;
                }

                return flag == RouteTextFlag.Route ? route : string.Empty;
            }

            destination = (string.Empty + stops[1]).Trim();
            // Any flag other than Route or Origin returns the destination.
            return flag switch
            {
                RouteTextFlag.Route  => route,
                RouteTextFlag.Origin => origin,
                _                    => destination,
            };
        }

        /// <summary>
        /// Company to menu traffic
        /// </summary>
        /// <param name="cid">Company</param>
        /// <returns>Menu traffic</returns>
        public static ResMenuTraffices To(company_id cid)
        {
            // Companies not listed here map to None.
            return cid switch
            {
                company_id.KMB  => ResMenuTraffices.KMB,
                company_id.CTB  => ResMenuTraffices.CTB,
                company_id.LWB  => ResMenuTraffices.LWB,
                company_id.NWFB => ResMenuTraffices.NWFB,
                company_id.NLB  => ResMenuTraffices.NLB,
                _               => ResMenuTraffices.None,
            };
        }

        /// <summary>
        /// Read url byte array to string
        /// </summary>
        /// <param name="url">Url</param>
        /// <param name="encoding">Encoding</param>
        /// <returns>Text</returns>
        public static async Task<string> ReadUrlByteArrayToStringAsync(string url, Encoding encoding)
        {
            return await new WebUtils().ReadByteArrayToStringAsync(url, encoding);
        }

        /// <summary>
        /// Read url as string
        /// </summary>
        /// <param name="url">Url</param>
        /// <returns>Text</returns>
        [Obsolete("Maui 1.0.59 不再使用", true)]
        public static async Task<string> ReadUrlAsStringAsync(string url)
        {
            return await new WebUtils().ReadStringAsync(url);
        }

        /// <summary>
        /// Read url as string
        /// </summary>
        /// <param name="url">Url</param>
        /// <param name="token">Cancellation token</param>
        /// <returns>Text</returns>
        public static async Task<string> ReadUrlAsStringAsync(string url, CancellationToken token)
        {
            return await new WebUtils().ReadStringAsync(url, token);
        }

        /// <summary>
        /// Get enums
        /// </summary>
        /// <typeparam name="T">Enum type</typeparam>
        /// <param name="enumType">Enum type</param>
        /// <param name="result">Result</param>
        public static void GetEnums<T>(Type enumType, IList<T> result)
        {
            var enums = EnumHelper.GetEnums(enumType);
            if (IsError(enums))
            {
                return;
            }

            foreach (var item in enums)
            {
                if (item is T value)
                {
                    result.Add(value);
                }
            }
        }

        /// <summary>
        /// Remove UTF-8 BOM
        /// </summary>
        /// <param name="src">Text</param>
        /// <returns>Text without BOM</returns>
        public string RemoveUtfBom(string src)
        {
            // Ordinal matching is needed, since a culture-aware match could treat the invisible
            // BOM as matching at the start of any string.
            if (src.StartsWith(this.Utf8Bom, StringComparison.Ordinal))
            {
                return src.Remove(0, this.Utf8Bom.Length);
            }

            return src;
        }

        /// <summary>
        /// To date time string
        /// </summary>
        /// <param name="time">Time</param>
        /// <param name="flags">Date, time or both</param>
        /// <returns>Date time string</returns>
        public static string ToDateTimeString(string time, DayTimeFlags flags)
        {
            string result;
            // Text that cannot be parsed is returned as it came in, with null turned into an empty
            // string.
            if (DateTime.TryParse(time, out DateTime dt))
            {
                result = flags switch
                {
                    DayTimeFlags.Date => string.Empty + dt.ToShortDateString(),
                    DayTimeFlags.Time => string.Empty + dt.ToShortTimeString(),
                    _                 => string.Empty
                        + dt.ToShortDateString()
                        + BusConstants.Hiven.ToString()
                        + dt.ToShortTimeString(),
                };
            }
            else
            {
                result = string.Empty + time;
            }

            return result;
        }

        /// <summary>
        /// Sort
        /// </summary>
        /// <param name="list">List</param>
        public static void Sort(List<TextItem> list)
        {
            list.Sort(delegate(TextItem x, TextItem y)
            {
                if (x.Text == null && y.Text == null)
                {
                    return 0;
                }
                else if (x.Text == null)
                {
                    return -1;
                }
                else if (y.Text == null)
                {
                    return 1;
                }
                else
                {
                    return (string.Empty + x.Text).CompareTo(y.Text);
                }
            });
        }

        /// <summary>
        /// Append new line
        /// </summary>
        /// <param name="src">Text</param>
        /// <returns>Text with new line</returns>
        public static string AppendNewLine(string src)
        {
            // Empty or blank text gets no new line, so no empty lines are added.
            if (string.IsNullOrWhiteSpace(src))
            {
                return src;
            }

            return src + Environment.NewLine;
        }

        /// <summary>
        /// Append colon space
        /// </summary>
        /// <param name="src">Text</param>
        /// <returns>Text with colon space</returns>
        public static string AppendColonSpace(string src)
        {
            return src + ColonSpace;
        }

        /// <summary>
        /// Colon space
        /// </summary>
        public static string ColonSpace => ':'.ToString() + ' '.ToString();

        /// <summary>
        /// Space
        /// </summary>
        public static string Space => ' '.ToString();

        /// <summary>
        /// To yes or no
        /// </summary>
        /// <param name="v">Value</param>
        /// <param name="Res">Resources</param>
        /// <returns>Yes or no text</returns>
        public static string ToYesOrNo(bool v, RTRes Res)
        {
            if (v)
            {
                return Res.Get(YesOrNo.Yes);
            }

            return Res.Get(YesOrNo.No);
        }

        /// <summary>
        /// To arrival or departure
        /// </summary>
        /// <param name="v">Value</param>
        /// <param name="Res">Resources</param>
        /// <returns>Arrival or departure text</returns>
        public static string ToArrivalOrDeparture(bool v, RTRes Res)
        {
            if (v)
            {
                return Res.Get(ResKey.Arrival);
            }

            return Res.Get(ResKey.Departure);
        }

        /// <summary>
        /// Read embedded file
        /// </summary>
        /// <param name="fileNameSpace">Namespace</param>
        /// <param name="fileName">File name</param>
        /// <param name="rtThisRunner">Runner</param>
        /// <returns>File text</returns>
        public static async Task<string> ReadEmbeddedFile(string fileNameSpace, string fileName, IRtThisRunner rtThisRunner)
        {
            var fileFullPath = fileNameSpace + fileName;
            return await rtThisRunner.GetEmbeddedFileText(fileFullPath);
        }

        /// <summary>
        /// Read embedded file
        /// </summary>
        /// <param name="fileFullPath">File full path</param>
        /// <param name="rtThisRunner">Runner</param>
        /// <returns>File text</returns>
        public static async Task<string> ReadEmbeddedFile(string fileFullPath, IRtThisRunner rtThisRunner)
        {
            return await rtThisRunner.GetEmbeddedFileText(fileFullPath);
        }

        /// <summary>
        /// Read embedded file to list
        /// </summary>
        /// <param name="fileFullPath">File full path</param>
        /// <param name="rtThisRunner">Runner</param>
        /// <param name="trimLine">Trim line</param>
        /// <returns>Lines with text, null if no text</returns>
        public static async Task<List<string>> ReadEmbeddedFileToList(string fileFullPath, IRtThisRunner rtThisRunner, bool trimLine = true)
        {
            var text = await ReadEmbeddedFile(fileFullPath, rtThisRunner);
            if (string.IsNullOrWhiteSpace(text))
            {
                // Returns null, not an empty list, when the file has no text.
                return null;
            }

            return StrUtils.ToListRemoveNoTextLine(text, trimLine);
        }

        /// <summary>
        /// No run
        /// </summary>
        /// <param name="src">Object</param>
        public static void NoRun(object src)
        {
        }

        /// <summary>
        /// Read embedded file text
        /// </summary>
        /// <param name="fileFullPath">File full path</param>
        /// <param name="rtThisRunner">Runner</param>
        /// <returns>File text</returns>
        public static async Task<string> ReadEmbeddedFileText(string fileFullPath, IRtThisRunner rtThisRunner)
        {
            return await rtThisRunner.GetEmbeddedFileText(fileFullPath);
        }
    }
}
