/*
 * Static helpers for searching bus stops and routes and for reading and driving MAUI Picker
 * controls. The GetSearchResults overloads filter lists of strings, StopData, StopDataAdvance or
 * RouteIdStopNLB by a case-folded substring of the query, and the bool overloads turn a flag into
 * a SearchCase and forward to them. The Picker helpers read ItemsSource entries as TextTag or
 * TextItem to get the selected text, direction, stop data, route number or bus number. The NLB
 * select methods rebuild each route's RouteNo + Colon + RouteName text and compare it with picker
 * texts, ignoring spaces and case. They then either select the route or return a stop index, using
 * GetAllItemsText to read the picker texts and SelectIndex to apply the choice.
 */
using HKTrafficFaceLibs.FaceLibs.Faces;
using HKTrafficFaceLibs.FaceLibs;
using EvroLio.Utils;
using STraffic.STrafficLibs.BusLibs;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ClassLibs.ClassLib;
using IxraTec.ForAllLibs.BusForAllLibs;
using TrafficDataLibs.BusLibs;
using TrafficDataLibs.BusLibs.NLB;
using TrafficLibs.BusLibs;
using System.Linq;

namespace IxraTec.ForAllLibs.BusForAllLibs
{
    public class ControllerStatic
    {
        /// <summary>
        /// Folds both sides to lower case when searchCase is LowerCase, and to upper case for every
        /// other value, then keeps the items that contain the folded query. A null query becomes
        /// "", which every string contains, so a null or empty query returns all items. Each list
        /// item must be non-null because it is folded before the test.
        /// </summary>
        public static IEnumerable<string> GetSearchResults(string queryString, IEnumerable<string> list, HKTrafficFaceLibs.FaceLibs.SearchCase searchCase)
        {
            //查询字母大小写
            string normalizedQuery = string.Empty;
            if (searchCase == HKTrafficFaceLibs.FaceLibs.SearchCase.LowerCase)
            {
                normalizedQuery = queryString?.ToLower() ?? "";
                return list.Where(f => f.ToLower().Contains(normalizedQuery)).ToList();
            }
            else
            {
                //比较字母大小写，全部转为大写
                normalizedQuery = queryString?.ToUpper() ?? "";
                return list.Where(f => f.ToUpper().Contains(normalizedQuery)).ToList();
            }
        }

        /// <summary>
        /// True forwards UpperCase. False forwards default(SearchCase), so which branch runs
        /// depends on whether that default equals LowerCase in the target overload.
        /// </summary>
        public static IEnumerable<string> GetSearchResults(string queryString, IEnumerable<string> list, bool upperCase)
        {
            if (upperCase)
            {
                return GetSearchResults(queryString, list, SearchCase.UpperCase);
            }
            else
            {
                return GetSearchResults(queryString, list, default(SearchCase));
            }
        }

        /// <summary>
        /// Matches the same way as the IEnumerable overload but returns List&lt;string&gt; for
        /// callers holding an IList. For example, query "tin" with LowerCase keeps "Sha Tin" and
        /// drops "Mong Kok".
        /// </summary>
        public static List<string> GetSearchResults(string queryString, IList<string> list, HKTrafficFaceLibs.FaceLibs.SearchCase searchCase)
        {
            //查询字母大小写
            string normalizedQuery = string.Empty;
            if (searchCase == HKTrafficFaceLibs.FaceLibs.SearchCase.LowerCase)
            {
                normalizedQuery = queryString?.ToLower() ?? "";
                return list.Where(f => f.ToLower().Contains(normalizedQuery)).ToList();
            }
            else
            {
                //比较字母大小写，全部转为大写
                normalizedQuery = queryString?.ToUpper() ?? "";
                return list.Where(f => f.ToUpper().Contains(normalizedQuery)).ToList();
            }
        }

        /// <summary>
        /// Unlike the string overloads, this tests for UpperCase, so any other value,
        /// default(SearchCase) included, uses lowercase folding. A blank or whitespace query
        /// returns an empty list rather than every stop, and stops with a blank StopName never
        /// match. Each hit wraps the StopData itself as Result, with type BusStop.
        /// </summary>
        public static List<SearchResult> GetSearchResults(string queryString, IList<StopData> list, HKTrafficFaceLibs.FaceLibs.SearchCase searchCase)
        {
            List<SearchResult> resultL = new List<SearchResult>();
            //比较字母大小写，全部转为大写
            if (searchCase == HKTrafficFaceLibs.FaceLibs.SearchCase.UpperCase)
            {
                var stop = queryString?.ToUpper() ?? "";
                // The check runs after folding, so a null query, folded to "", also stops here.
                if (string.IsNullOrWhiteSpace(stop))
                {
                    return resultL;
                }
                foreach (StopData strSi in list)
                {
                    // Blank names are skipped before folding, so a null StopName never reaches
                    // ToUpper.
                    if (string.IsNullOrWhiteSpace(strSi.StopName))
                    {
                        continue;
                    }
                    // Worked case: query "sha" folds to "SHA", and StopName "Sha Tin" folds to
                    // "SHA TIN". That contains the query, so the stop is added with its original,
                    // unfolded name as Text.
                    if (strSi.StopName.ToUpper().Contains(stop))
                    {
                        resultL.Add
                            (new SearchResult
                            {
                                Text = strSi.StopName,
                                TypeResult = HKTrafficFaceLibs.FaceLibs.SearchResultType.BusStop,
                                Result = strSi,
                            }
                            );
                    }
                }
            }
            else
            {
                var stop = queryString?.ToLower() ?? "";
                if (string.IsNullOrWhiteSpace(stop))
                {
                    return resultL;
                }
                foreach (StopData strSi in list)
                {
                    if (string.IsNullOrWhiteSpace(strSi.StopName))
                    {
                        continue;
                    }
                    if (strSi.StopName.ToLower().Contains(stop))
                    {
                        resultL.Add
                            (new SearchResult
                            {
                                Text = strSi.StopName,
                                TypeResult = HKTrafficFaceLibs.FaceLibs.SearchResultType.BusStop,
                                Result = strSi,
                            }
                            );
                    }
                }
            }
            return resultL;
        }

        /// <summary>
        /// Mirrors the IList&lt;StopData&gt; overload for read-only lists; when the matching rules
        /// change, keep the two bodies in step.
        /// </summary>
        public static List<SearchResult> GetSearchResults(string queryString, IReadOnlyList<StopData> list, HKTrafficFaceLibs.FaceLibs.SearchCase searchCase)
        {
            List<SearchResult> resultL = new List<SearchResult>();
            //比较字母大小写，全部转为大写
            if (searchCase == HKTrafficFaceLibs.FaceLibs.SearchCase.UpperCase)
            {
                var stop = queryString?.ToUpper() ?? "";
                if (string.IsNullOrWhiteSpace(stop))
                {
                    return resultL;
                }
                foreach (StopData strSi in list)
                {
                    if (string.IsNullOrWhiteSpace(strSi.StopName))
                    {
                        continue;
                    }
                    if (strSi.StopName.ToUpper().Contains(stop))
                    {
                        resultL.Add
                            (new SearchResult
                            {
                                Text = strSi.StopName,
                                TypeResult = HKTrafficFaceLibs.FaceLibs.SearchResultType.BusStop,
                                Result = strSi,
                            }
                            );
                    }
                }
            }
            else
            {
                var stop = queryString?.ToLower() ?? "";
                if (string.IsNullOrWhiteSpace(stop))
                {
                    return resultL;
                }
                foreach (StopData strSi in list)
                {
                    if (string.IsNullOrWhiteSpace(strSi.StopName))
                    {
                        continue;
                    }
                    if (strSi.StopName.ToLower().Contains(stop))
                    {
                        resultL.Add
                            (new SearchResult
                            {
                                Text = strSi.StopName,
                                TypeResult = HKTrafficFaceLibs.FaceLibs.SearchResultType.BusStop,
                                Result = strSi,
                            }
                            );
                    }
                }
            }
            return resultL;
        }

        /// <summary>
        /// Matches on the nested Stop.StopName, skipping entries whose Stop is null or whose name
        /// is blank, and returns the whole RouteIdStopNLB as Result.
        /// </summary>
        public static List<SearchResult> GetSearchResults(string queryString, IList<RouteIdStopNLB> list, HKTrafficFaceLibs.FaceLibs.SearchCase searchCase)
        {
            List<SearchResult> resultL = new List<SearchResult>();
            //比较字母大小写，全部转为大写
            if (searchCase == HKTrafficFaceLibs.FaceLibs.SearchCase.UpperCase)
            {
                var stop = queryString?.ToUpper() ?? "";
                if (string.IsNullOrWhiteSpace(stop))
                {
                    return resultL;
                }
                foreach (RouteIdStopNLB strSi in list)
                {
                    // Entries without a Stop are skipped so that Stop.StopName below is never read
                    // through null.
                    if(strSi.Stop == null)
                    {
                        continue;
                    }
                    if (string.IsNullOrWhiteSpace(strSi.Stop.StopName))
                    {
                        continue;
                    }
                    if (strSi.Stop.StopName.ToUpper().Contains(stop))
                    {
                        // Only the UpperCase branch fills Text2 with RouteName; lowercase hits
                        // leave Text2 unset.
                        resultL.Add
                            (new SearchResult
                            {
                                Text = strSi.Stop.StopName,
                                Text2 = strSi.RouteName,
                                TypeResult = HKTrafficFaceLibs.FaceLibs.SearchResultType.BusStop,
                                Result = strSi,
                            }
                            );
                    }
                }
            }
            else
            {
                var stop = queryString?.ToLower() ?? "";
                if (string.IsNullOrWhiteSpace(stop))
                {
                    return resultL;
                }
                foreach (RouteIdStopNLB strSi in list)
                {
                    if (strSi.Stop == null)
                    {
                        continue;
                    }
                    if (string.IsNullOrWhiteSpace(strSi.Stop.StopName))
                    {
                        continue;
                    }
                    if (strSi.Stop.StopName.ToLower().Contains(stop))
                    {
                        resultL.Add
                            (new SearchResult
                            {
                                Text = strSi.Stop.StopName,
                                TypeResult = HKTrafficFaceLibs.FaceLibs.SearchResultType.BusStop,
                                Result = strSi,
                            }
                            );
                    }
                }
            }
            return resultL;
        }

        /// <summary>
        /// Read-only twin of the IList&lt;RouteIdStopNLB&gt; overload, with the same Text2
        /// difference between its two branches.
        /// </summary>
        public static List<SearchResult> GetSearchResults(string queryString, IReadOnlyList<RouteIdStopNLB> list, HKTrafficFaceLibs.FaceLibs.SearchCase searchCase)
        {
            List<SearchResult> resultL = new List<SearchResult>();
            //比较字母大小写，全部转为大写
            if (searchCase == HKTrafficFaceLibs.FaceLibs.SearchCase.UpperCase)
            {
                var stop = queryString?.ToUpper() ?? "";
                if (string.IsNullOrWhiteSpace(stop))
                {
                    return resultL;
                }
                foreach (RouteIdStopNLB strSi in list)
                {
                    if (strSi.Stop == null)
                    {
                        continue;
                    }
                    if (string.IsNullOrWhiteSpace(strSi.Stop.StopName))
                    {
                        continue;
                    }
                    if (strSi.Stop.StopName.ToUpper().Contains(stop))
                    {                        
                        resultL.Add
                            (new SearchResult
                            {
                                Text = strSi.Stop.StopName,
                                Text2 = strSi.RouteName,
                                TypeResult = HKTrafficFaceLibs.FaceLibs.SearchResultType.BusStop,
                                Result = strSi,
                            }
                            );
                    }
                }
            }
            else
            {
                var stop = queryString?.ToLower() ?? "";
                if (string.IsNullOrWhiteSpace(stop))
                {
                    return resultL;
                }
                foreach (RouteIdStopNLB strSi in list)
                {
                    if (strSi.Stop == null)
                    {
                        continue;
                    }
                    if (string.IsNullOrWhiteSpace(strSi.Stop.StopName))
                    {
                        continue;
                    }
                    if (strSi.Stop.StopName.ToLower().Contains(stop))
                    {
                        resultL.Add
                            (new SearchResult
                            {
                                Text = strSi.Stop.StopName,
                                TypeResult = HKTrafficFaceLibs.FaceLibs.SearchResultType.BusStop,
                                Result = strSi,
                            }
                            );
                    }
                }
            }
            return resultL;
        }

        /// <summary>
        /// Bool front for IList&lt;string&gt;. Because the argument is typed IList, the call
        /// resolves to the List&lt;string&gt; overload rather than the IEnumerable one.
        /// </summary>
        public static List<string> GetSearchResults(string queryString, IList<string> list, bool upperCase)
        {
            if (upperCase)
            {
                return GetSearchResults(queryString, list, SearchCase.UpperCase);
            }
            else
            {
                return GetSearchResults(queryString, list, default(SearchCase));
            }
        }

        /// <summary>
        /// Forwards to the IList&lt;StopData&gt; overload, where only UpperCase selects uppercase
        /// folding.
        /// </summary>
        public static List<SearchResult> GetSearchResults(string queryString, IList<StopData> list, bool upperCase)
        {
            if (upperCase)
            {
                return GetSearchResults(queryString, list, SearchCase.UpperCase);
            }
            else
            {
                return GetSearchResults(queryString, list, default(SearchCase));
            }
        }

        /// <summary>
        /// Forwards to the IReadOnlyList&lt;StopData&gt; overload with the same flag mapping.
        /// </summary>
        public static List<SearchResult> GetSearchResults(string queryString, IReadOnlyList<StopData> list, bool upperCase)
        {
            if (upperCase)
            {
                return GetSearchResults(queryString, list, SearchCase.UpperCase);
            }
            else
            {
                return GetSearchResults(queryString, list, default(SearchCase));
            }
        }

        /// <summary>
        /// Forwards to the IList&lt;RouteIdStopNLB&gt; overload, so a true flag also brings
        /// RouteName into Text2.
        /// </summary>
        public static List<SearchResult> GetSearchResults(string queryString, IList<RouteIdStopNLB> list, bool upperCase)
        {
            if (upperCase)
            {
                return GetSearchResults(queryString, list, SearchCase.UpperCase);
            }
            else
            {
                return GetSearchResults(queryString, list, default(SearchCase));
            }
        }

        /// <summary>
        /// Copies, in list order, only the TextTag entries whose Tag2 is a StopData into a new
        /// ObservableCollection; other entries are skipped silently.
        /// </summary>
        private static IList<StopData> GetStopDataList(IList<TextTag> list)
        {
            IList<StopData> resultL = new ObservableCollection<StopData>();
            foreach (TextTag si in list)
            {
                if (si.Tag2 is StopData psi)
                {
                    resultL.Add(psi);
                }
            }
            return resultL;
        }

        /// <summary>
        /// 获取下拉框的全部资料记录
        /// </summary>
        /// <returns></returns>
        public static IList<StopData> GetStopDataList(Microsoft.Maui.Controls.Picker cbStop)
        {
            // 检查并确保是一个 IList<TextTag>
            if (cbStop.ItemsSource is IList<TextTag> textTags)
            {
                return GetStopDataList(textTags);
            }
            // Any other ItemsSource, null included, gives null rather than an empty list, so
            // callers must check the result.
            return null;
        }

        /// <summary>
        /// The lookup runs inside UIMainThread and writes to the captured result, so the returned
        /// value is set only if that delegate has finished before UIMainThread returns. A negative
        /// or out-of-range index, an ItemsSource that is not IList&lt;TextTag&gt;, or an empty list
        /// leaves null.
        /// </summary>
        public static TrafficDataLibs.BusLibs.RouteLabel? GetRouteLabel(Microsoft.Maui.Controls.Picker cb, int index, IRtThisRunner rtThisRunner)
        {
            TrafficDataLibs.BusLibs.RouteLabel? result = null;
            rtThisRunner.UIMainThread(() =>
            {
                if (index >= 0)
                {
                    if (cb.ItemsSource is IList<TextTag> textTags)                    
                    {
                            if (!CollectionHelper.IsNullOrEmpty(textTags) && index < textTags.Count)
                            {
                                var text = textTags[index].Text;
                                // Parses the item's display Text with RouteLabel.To; the item's
                                // tags are not consulted.
                                result = TrafficDataLibs.BusLibs.RouteLabel.To(text);
                            }
                    }
                }
            }
            );
            return result;
        }

        /// <summary>
        /// 取得被选择下拉框的内容
        /// </summary>
        /// <param name="ctrl"></param>
        /// <returns></returns>
        public static TextTag GetSelectedItems(Microsoft.Maui.Controls.Picker ctrl)
        {
            // Stays null when nothing is selected, ItemsSource is not IList<TextTag>, the list is
            // empty, or SelectedIndex is past its end.
            TextTag result = null!;
            if (ctrl.SelectedIndex > -1)
            {
                if (ctrl.ItemsSource is IList<TextTag> items)
                {
                    if (CollectionHelper.IsNullOrEmpty(items))
                    {
                        return result;
                    }
                    // Guards a SelectedIndex that is at or past the list's end.
                    if(ctrl.SelectedIndex >= items.Count)
                    {
                        return result;
                    }
                    result = items[ctrl.SelectedIndex];
                }
            }
            return result;
        }

        /// <summary>
        /// First looks for a TextItem selection whose Tag is a direction value. Otherwise a plain
        /// string selection is compared with the localised outbound and inbound texts from
        /// runner.Res. Anything else, including a null picker, yields direction.Error.
        /// </summary>
        public static TrafficDataLibs.BusLibs.direction GetDirection(Microsoft.Maui.Controls.Picker cbDirection, IRtThisRunner runner)
        {
            TrafficDataLibs.BusLibs.direction result = TrafficDataLibs.BusLibs.direction.Error;

            if (cbDirection != null)
            {
                if (cbDirection.SelectedItem is TextItem ti)
                {
                    if (ti.Tag is TrafficDataLibs.BusLibs.direction dir)
                    {
                        result = dir;
                        return result;
                    }
                }
                // Reached when the selection is not a TextItem or its Tag is not a direction.
                if (cbDirection.SelectedItem is string item)
                {
                    string outbound = runner.Res.Get(TrafficDataLibs.BusLibs.direction.outbound);
                    string inbound = runner.Res.Get(TrafficDataLibs.BusLibs.direction.inbound);
                    // Both comparisons are ordinal and case-sensitive, so the picker text must
                    // equal the resource string exactly.
                    if (item == outbound)
                    {
                        result = TrafficDataLibs.BusLibs.direction.outbound;
                    }
                    else if (item == inbound)
                    {
                        result = TrafficDataLibs.BusLibs.direction.inbound;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Tag-only variant: a plain string selection is not recognised and gives direction.Error.
        /// </summary>
        public static TrafficDataLibs.BusLibs.direction GetDirection(Microsoft.Maui.Controls.Picker cbDirection)
        {
            TrafficDataLibs.BusLibs.direction result = TrafficDataLibs.BusLibs.direction.Error;

            if (cbDirection != null)
            {
                if (cbDirection.SelectedItem is TextItem ti)
                {
                    if (ti.Tag is TrafficDataLibs.BusLibs.direction dir)
                    {
                        result = dir;
                        return result;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 取得被选择下拉框的文字内容
        /// </summary>
        /// <param name="ctrl"></param>
        /// <returns></returns>
        public static string GetSelectedItemText(Microsoft.Maui.Controls.Picker ctrl, IRtThisRunner rtThisRunner)
        {
            // The selection is read through the runner rather than directly from the picker.
            TextTag result = rtThisRunner.GetSelectedItem(ctrl);
            if (result is null)
            {
                return string.Empty;
            }
            // Prefixing string.Empty turns a null Text into an empty string.
            return string.Empty + result.Text;
        }

        /// <summary>
        /// Trims the input, splits it on BusConstants.Colon and returns the second piece, trimmed.
        /// For example, "12" + Colon + " Central " gives "Central". Null, blank or colon-free input
        /// returns "".
        /// </summary>
        public static string GetSliptStopName(string textTagText)
        {
            string input = (string.Empty + textTagText).Trim();
            string result = string.Empty;
            if (!string.IsNullOrWhiteSpace(input))
            {
                // Split may return more than two pieces; only the piece at index 1 is kept.
                string[] outStrArry = input.Split(BusConstants.Colon);
                if (!CollectionHelper.IsNullOrEmpty(outStrArry))
                {
                    int iLen = outStrArry.Length;
                    // A single piece means no separator was found, which leaves the result empty.
                    if (iLen >= 2)
                    {
                        result = outStrArry[1].Trim();
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 取得某下拉框全部项目的文本，可选大小写
        /// </summary>
        public static List<string> GetAllItemsText(Microsoft.Maui.Controls.Picker ctrl, StrCase strCase)
        {
            // Reads only an ItemsSource that is a List<TextTag>; any other source yields an empty
            // list. Upper and Lower fold each text, any other StrCase keeps it as is, and a null
            // Text becomes "". Output order follows picker order, which
            // SelectRouteSearchStopResultNLB relies on for its index.
            List<string> result = new List<string>();

            if (ctrl.ItemsSource is List<TextTag> items)
            {
                if (!CollectionHelper.IsNullOrEmpty(items))
                {
                    switch (strCase)
                    {
                        case StrCase.Upper:
                            foreach (TextTag si in items)
                            {
                                result.Add((string.Empty + si.Text).ToUpper());
                            }
                            break;
                        case StrCase.Lower:
                            foreach (TextTag si in items)
                            {
                                result.Add((string.Empty + si.Text).ToLower());
                            }
                            break;
                        default:
                            foreach (TextTag si in items)
                            {
                                result.Add(string.Empty + si.Text);
                            }
                            break;
                    }

                }
                return result;
            }
            return result;
        }

        /// <summary>
        /// 取得所选项目的巴士号码
        /// </summary>
        public static string GetBusNumber(Microsoft.Maui.Controls.Picker sp, IRtThisRunner rtThisRunner)
        {
            // With a selection, returns ReaderHelper.GetString applied to the selected Text with
            // true and BusConstants.Colon. No selection or a null Text gives "".
            TextTag si = rtThisRunner.GetSelectedItem(sp);
            if (si != null)
            {
                if (si.Text is string text)
                {
                    return TrafficLibs.BusLibs.ReaderHelper.GetString(text, true, BusConstants.Colon);
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Collects TextTag items from any kind of ItemsSource, unlike GetAllItems, which needs a
        /// List&lt;TextTag&gt;. Non-TextTag items are skipped, and a null ItemsSource gives an
        /// empty list.
        /// </summary>
        public static List<ITextTag> GetArrayAdapterAllItems(Microsoft.Maui.Controls.Picker sp)
        {
            List<ITextTag> resl = new List<ITextTag>();
            if (sp.ItemsSource == null)
            {
                return resl;
            }
            foreach (var itemO in sp.ItemsSource)
            {
                if (itemO is TextTag itT)
                {
                    resl.Add(itT);
                }
            }
            return resl;
        }


        /// <summary>
        /// 是否大小写的布尔值转为大小写枚举
        /// </summary>
        /// <param name="upper"></param>
        /// <returns></returns>
        public static StrCase ToStrCase(bool upper)
        {
            // Only Upper or Lower come back, so texts read through GetAllItemsText with this value
            // are always case-folded.
            if (upper)
            {
                return StrCase.Upper;
            }
            else
            {
                return StrCase.Lower;
            }
        }

        /// <summary>
        /// Does nothing when the picker has no items. Any negative index clears the selection to
        /// -1, and an index inside Items selects it. An index at or past Items.Count leaves the
        /// current selection unchanged; with 3 items, 2 selects the last and 3 does nothing.
        /// </summary>
        public static void SelectIndex(Microsoft.Maui.Controls.Picker cb, int index)
        {
            if (cb.Items == null)
            {
                return;
            }
            if (cb.Items.Count <= 0)
            {
                return;
            }

            if (index <= -1)
            {
                cb.SelectedIndex = -1;
                return;
            }
            else if (index >= 0 && index < cb.Items.Count)
            {
                cb.SelectedIndex = index;
            }
            else
            {
                return;
            }
        }

        /// <summary>
        /// Starts from an Error result that carries rsd, folds the route texts with the search
        /// case, and walks them looking for RouteNo + Colon + RouteName. On the first match it
        /// selects that index and reports Success, with SameIndex true when the picker already had
        /// that index. No match, an empty picker, or a blank RouteNo or RouteName leaves Error.
        /// </summary>
        public static HKTrafficFaceLibs.FaceLibs.BusLibs.SelectNLBTypeParam SelectRouteSearchStopResultNLB(Microsoft.Maui.Controls.Picker cbRoute, RouteIdStopNLB rsd, bool IsSearchUpperCase)
        {
            HKTrafficFaceLibs.FaceLibs.BusLibs.SelectNLBTypeParam result = new HKTrafficFaceLibs.FaceLibs.BusLibs.SelectNLBTypeParam { SelectType = SearchSelectType.Error, SearchRouteIdStopNLB = rsd, SameIndex = false };
            // Captured before any selection change, so SameIndex compares against the picker's
            // previous choice.
            int cbRouteSelectIndex = cbRoute.SelectedIndex;
            var itemStrCase = ToStrCase(IsSearchUpperCase);
            List<string> router = GetAllItemsText(cbRoute, itemStrCase);
            result.SelectType = SearchSelectType.Error;
            if (CollectionHelper.IsNullOrEmpty(router))
            {
                return result;
            }

            int jIndex = 0;
            string strT;
            string routeNo, routeName;
            string strCompare;
            foreach (var rl in router)
            {
                // Spaces are stripped from both the picker text and the compared RouteNo + colon +
                // RouteName string, and case is ignored, as the picker texts are case-folded.
                strT = rl.Replace(' '.ToString(), string.Empty);
                routeNo = rsd.RouteNo;
                routeName = rsd.RouteName;
                if (!string.IsNullOrWhiteSpace(strT) && !string.IsNullOrWhiteSpace(routeNo) && !string.IsNullOrWhiteSpace(routeName))
                {
                    strCompare = routeNo + BusConstants.Colon + routeName;
                    // Example: RouteNo "1A" and RouteName "Star Ferry" give "1A" + Colon +
                    // "StarFerry". That equals a folded picker text "1A" + Colon + " STAR FERRY"
                    // once its spaces are removed.
                    if (string.Equals(strT, strCompare.Replace(" ", string.Empty), StringComparison.OrdinalIgnoreCase))
                    {
                        if (cbRouteSelectIndex == jIndex)
                        {
                            // SelectIndex is called in both branches, so the picker is set even
                            // when it is already on this index.
                            SelectIndex(cbRoute, jIndex);
                            result.SameIndex = true;
                        }
                        else
                        {
                            SelectIndex(cbRoute, jIndex);
                        }
                        result.SelectType = SearchSelectType.Success;
                        return result;
                    }
                    // jIndex advances only for entries that pass the blank check above, so it
                    // equals the picker position only while no earlier text is blank.
                    ++jIndex;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns a zero-based stop index without changing either picker. Once a route text
        /// matches rsd, built the same way as in SelectRouteSearchStopResultNLB, it scans stop
        /// texts of the form number + Colon + name. It looks for the name that equals
        /// rsd.Stop.StopName, ignoring case. A null rsd, an empty picker, no match or a non-numeric
        /// number gives -1.
        /// </summary>
        public static int SelectStopSearchStopResultNLB(Microsoft.Maui.Controls.Picker cbRoute, Microsoft.Maui.Controls.Picker cbStop, RouteIdStopNLB rsd, bool IsSearchUpperCase)
        {
            int result = -1;
            if (rsd == null)
            {
                return result;
            }
            var itemStrCase = ToStrCase(IsSearchUpperCase);
            List<string> router = GetAllItemsText(cbRoute, itemStrCase);
            if (CollectionHelper.IsNullOrEmpty(router))
            {
                return result;
            }

            List<string> stopr = GetAllItemsText(cbStop, itemStrCase);
            if (CollectionHelper.IsNullOrEmpty(stopr))
            {
                return result;
            }

            int jIndex = 0;
            string routeNo, routeName;
            string strCompare;
            foreach (var rl in router)
            {
                routeNo = rsd.RouteNo;
                routeName = rsd.RouteName;
                if (!string.IsNullOrWhiteSpace(routeNo) && !string.IsNullOrWhiteSpace(routeName))
                {
                    strCompare = routeNo + BusConstants.Colon + routeName;

                    if (string.Equals(rl.Replace(" ", string.Empty), strCompare.Replace(" ", string.Empty), StringComparison.OrdinalIgnoreCase))
                    {
                        // A route match with a null Stop leaves the result unchanged, and the
                        // route walk continues.
                        if (rsd.Stop != null)
                        {
                            foreach (var sl in stopr)
                            {
                                string[] splitr = sl.Split(BusConstants.Colon);
                                if (!CollectionHelper.IsNullOrEmpty(splitr))
                                {
                                    if (splitr.Length >= 2)
                                    {
                                        // Both pieces and the stored stop name are trimmed and
                                        // must be non-blank before they are compared.
                                        string sti = StrUtils.Trim(splitr[0]);
                                        string stj = StrUtils.Trim(splitr[1]);
                                        string stComp = StrUtils.Trim(rsd.Stop.StopName);
                                        if (!string.IsNullOrWhiteSpace(sti) && !string.IsNullOrWhiteSpace(stj) && !string.IsNullOrWhiteSpace(stComp))
                                        {
                                            if (string.Equals(stComp, stj, StringComparison.OrdinalIgnoreCase))
                                            {
                                                // A matching name whose first part is not numeric
                                                // ends this stop scan without setting the result.
                                                if (!StrUtils.IsNumeric(sti))
                                                {
                                                    break;
                                                }
                                                int seIx = StrUtils.ToInt32(sti);
                                                // Stop labels count from 1, so "5" + Colon +
                                                // "Central" becomes index 4.
                                                result = seIx - 1;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                    }
                    ++jIndex;
                }
            }
            return result;
        }

        /// <summary>
        /// Finds the picker item whose raw text exactly equals the stored full-stop record for this
        /// company and direction. It returns -1 for no items, no record, or an ItemsSource that
        /// GetAllItemsText cannot read. A record with no match returns 0, the first item, not -1.
        /// For example, texts A, B, C give 1 for record B and 0 for record Z.
        /// </summary>
        public static int GetPreferCompareFullStop(Microsoft.Maui.Controls.Picker cbStop, company_id cid, direction dir, IPrefersBus prefersBus)
        {
            if (cbStop.Items.Count <= 0)
            {
                return -1;
            }

            string fullStopR = prefersBus.GetFullStopRecord(cid, dir);
            if (string.IsNullOrWhiteSpace(fullStopR))
            {
                return -1;
            }
            // The case option is default(StrCase), and the match below is exact and
            // case-sensitive.
            List<string> stopr = GetAllItemsText(cbStop, default(StrCase));
            if (CollectionHelper.IsNullOrEmpty(stopr))
            {
                return -1;
            }

            int jIndex = 0;
            int fIndex = 0;
            foreach (var sl in stopr)
            {
                // Plain == on strings is an ordinal, case-sensitive comparison.
                if (sl == fullStopR)
                {
                    fIndex = jIndex;
                    break;
                }
                ++jIndex;
            }
            return fIndex;
        }

        /// <summary>
        /// Works like GetPreferCompareFullStop, but matches the StopData in each TextTag's Tag2 by
        /// exact StopName against the company's stored stop name. Items without StopData are
        /// counted but never match. No match returns 0.
        /// </summary>
        internal static int GetPreferCompareStopName(Microsoft.Maui.Controls.Picker cbStop, company_id cid, IPrefersBus prefersBus)
        {
            if (cbStop.Items.Count <= 0)
            {
                return -1;
            }
            string compareStopName = prefersBus.GetStopNameRecord(cid);
            if (string.IsNullOrWhiteSpace(compareStopName))
            {
                return -1;
            }

            int jIndex = 0;
            int fIndex = 0;

            foreach (var qtgItem in cbStop.ItemsSource)
            {
                // A single item that is not a TextTag fails the whole lookup with -1, even if a
                // later item would match.
                if (qtgItem is not TextTag itm)
                {
                    return -1;
                }
                if (itm.Tag2 is StopData si)
                {
                    if (si.StopName == compareStopName)
                    {
                        fIndex = jIndex;
                        break;
                    }
                }
                ++jIndex;
            }
            return fIndex;
        }
        /// <summary>
        /// 取得选择框的全部记录
        /// </summary>
        /// <param name="ctrl"></param>
        /// <returns></returns>
        public static List<TextTag> GetAllItems(Microsoft.Maui.Controls.Picker ctrl)
        {
            // When ItemsSource is a List<TextTag>, returns the picker's own list object, so
            // changes to it change the picker's source. Otherwise, or when the picker has no
            // Items, returns a new empty list.
            List<TextTag> qtgs = new List<TextTag>();
            if (ctrl.Items == null || ctrl.Items.Count <= 0)
            {
                return qtgs;
            }
            if (ctrl.ItemsSource is List<TextTag> strLs)
            {
                return strLs;
            }
            return qtgs;
        }

        /// <summary>
        /// Bool front for IList&lt;StopDataAdvance&gt;, with the same flag mapping as the other
        /// bool overloads.
        /// </summary>
        public static List<SearchResult> GetSearchResults(string queryString, IList<StopDataAdvance> list, bool upperCase)
        {
            if (upperCase)
            {
                return GetSearchResults(queryString, list, SearchCase.UpperCase);
            }
            else
            {
                return GetSearchResults(queryString, list, default(SearchCase));
            }
        }

        /// <summary>
        /// Applies the same blank-query and blank-name rules as the StopData version and returns
        /// the StopDataAdvance itself as Result.
        /// </summary>
        public static List<SearchResult> GetSearchResults(string queryString, IList<StopDataAdvance> list, HKTrafficFaceLibs.FaceLibs.SearchCase searchCase)
        {
            List<SearchResult> resultL = new List<SearchResult>();
            //比较字母大小写，全部转为大写
            if (searchCase == HKTrafficFaceLibs.FaceLibs.SearchCase.UpperCase)
            {
                var stop = queryString?.ToUpper() ?? "";
                if (string.IsNullOrWhiteSpace(stop))
                {
                    return resultL;
                }
                foreach (StopDataAdvance strSi in list)
                {
                    if (string.IsNullOrWhiteSpace(strSi.StopName))
                    {
                        continue;
                    }
                    if (strSi.StopName.ToUpper().Contains(stop))
                    {
                        resultL.Add
                            (new SearchResult
                            {
                                Text = strSi.StopName,
                                TypeResult = HKTrafficFaceLibs.FaceLibs.SearchResultType.BusStop,
                                Result = strSi,
                            }
                            );
                    }
                }
            }
            else
            {
                var stop = queryString?.ToLower() ?? "";
                if (string.IsNullOrWhiteSpace(stop))
                {
                    return resultL;
                }
                foreach (StopDataAdvance strSi in list)
                {
                    if (string.IsNullOrWhiteSpace(strSi.StopName))
                    {
                        continue;
                    }
                    if (strSi.StopName.ToLower().Contains(stop))
                    {
                        resultL.Add
                            (new SearchResult
                            {
                                Text = strSi.StopName,
                                TypeResult = HKTrafficFaceLibs.FaceLibs.SearchResultType.BusStop,
                                Result = strSi,
                            }
                            );
                    }
                }
            }
            return resultL;
        }

        /// <summary>
        /// 取得路线下拉框所选项目的巴士号码
        /// </summary>
        /// <param name="cbRoute"></param>
        /// <returns></returns>
        public static string GetRouteNumber(Microsoft.Maui.Controls.Picker cbRoute)
        {
            // Only a TextTag selection whose Tag2 is a RouteData yields a number, taken from its
            // route field and trimmed; anything else gives "".
            if (cbRoute.SelectedItem is TextTag textTag)
            {
                if (textTag.Tag2 is RouteData route)
                {
                    return (string.Empty + route.route).Trim();
                }
            }
            return string.Empty;
        }
    }
}
