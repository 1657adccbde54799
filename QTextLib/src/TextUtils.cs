/*
 * Line-oriented text utilities. Each method splits its input into lines with the StrUtils list
 * helpers, filters, sorts, prefixes, replaces or deduplicates those lines, and joins the result
 * with a StringBuilder. Lines are joined with the inherited REnd_Line, a literal "\r\n" or
 * Environment.NewLine, depending on the method. Column work, line-break replacement and error
 * strings come from TextUtilsBase members (PriGetColumnText, ReplaceReturn, ErrorParam and
 * others). The methods here write no fields, so they can be called in any order. Most of them
 * return string.Empty for null or empty input rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using EvroLio.Utils;

namespace QTextLib
{
    /// <summary>
    /// Derives from TextUtilsBase for REnd_Line, SameText, NotSameText, ErrorParam and ErrorText,
    /// and for the Pri helpers that the column and line-removal methods forward to. Static members
    /// need no instance; the rest need one built with the empty constructor.
    /// </summary>
    public class TextUtils : TextUtilsBase
    {
        /// <summary>
        /// Holds no state of its own; an instance exists only to reach the non-static methods and
        /// the inherited base members.
        /// </summary>
        public TextUtils()
        { }

        /// <summary>
        /// 選擇字串長度
        /// </summary>
        /// <param name="src"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        public static string Choose(string src, int len)
        {
            // Keeps only lines whose length equals len exactly and puts Environment.NewLine after
            // each, including the last. For example, if the helper yields "ab", "cde" and "fg" and
            // len is 2, the result is "ab" and "fg", each followed by a newline. A non-positive
            // len, or no matching line, gives an empty string.
            if (StrUtils.IsNullOrEmpty(src) || len <= 0)
            {
                return string.Empty;
            }

            var data = StrUtils.ToListRemoveNoTextLine(src, true);
            if (data.IsNullOrEmpty())
            {
                return string.Empty;
            }

            var builder = new StringBuilder();
            foreach (var item in data)
            {
                if (item.Length == len)
                {
                    builder.Append(item + Environment.NewLine);
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// 直橫排序
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public string SortCross(string src, string strlineSplit, bool bRemoveRepeat, bool bNumeric)
        {
            // Tab is the field separator unless strlineSplit supplies one.
            char lineSplit = '\t';

            if (StrUtils.IsNullOrEmpty(src))
            {
                return string.Empty;
            }

            // Only the first character of strlineSplit is used, so ", " splits on ',' alone.
            if (strlineSplit != null && strlineSplit.Length > 0)
            {
                lineSplit = strlineSplit[0];
            }

            var data = StrUtils.ToList(src, true);
            if (data.IsNullOrEmpty())
            {
                return string.Empty;
            }

            StringBuilder ret = new StringBuilder();

            foreach (var item in data)
            {
                // Empty lines are kept as empty output lines so the row count and positions match
                // the input.
                if (item != null && item.Length == 0)
                {
                    ret.Append(item + REnd_Line);
                }
                else if (item != null && item.Length > 0)
                {
                    string[] ss = item.Split(lineSplit);
                    if (data.IsNullOrEmpty() == false)
                    {
                        List<string> data2 = null;
                        List<int> dataNumeric = null;
                        // Duplicates are removed before sorting, so "b\ta\tb" yields "a\tb".
                        if (bRemoveRepeat)
                        {
                            data2 = ss.Distinct().ToList();
                        }
                        else
                        {
                            data2 = ss.ToList();
                        }

                        if (bNumeric)
                        {
                            // If the numeric check fails for a row, dataNumeric stays null and the
                            // next test skips the row, so that row adds nothing to the output, not
                            // even a line terminator.
                            if (IsListLongNumeric(data2))
                            {
                                dataNumeric = ToInt32List(data2);
                            }


                            if (dataNumeric.IsNullOrEmpty() == false)
                            {
                                // Sorts by numeric value, so "10\t9\t100" becomes "9\t10\t100".
                                // Values are written back from int, so the original spelling of a
                                // number is not kept.
                                dataNumeric.Sort();
                                for (int i = 0; i < dataNumeric.Count; i++)
                                {
                                    // The separator goes between fields and REnd_Line goes after
                                    // the last one, so each row ends in exactly one terminator.
                                    if (i != dataNumeric.Count - 1)
                                    {
                                        ret.Append(dataNumeric[i].ToString() + lineSplit);
                                    }
                                    else
                                    {
                                        ret.Append(dataNumeric[i].ToString() + REnd_Line);
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (data2.IsNullOrEmpty() == false)
                            {
                                // List<string>.Sort uses the default culture-aware string
                                // comparison, so "10", "9" and "100" sort as "10", "100", "9".
                                data2.Sort();
                                for (int i = 0; i < data2.Count; i++)
                                {
                                    if (i != data2.Count - 1)
                                    {
                                        ret.Append(data2[i] + lineSplit);
                                    }
                                    else
                                    {
                                        ret.Append(data2[i] + REnd_Line);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return ret.ToString();
        }

        /// <summary>
        /// 直橫排序
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public string SortCross(string src, char lineSplit, bool bRemoveRepeat)
        {
            // Sorts the fields of each line like the string-separator overload, but has no numeric
            // mode.
            if (StrUtils.IsNullOrEmpty(src))
            {
                return string.Empty;
            }

            var data = StrUtils.ToList(src, true);
            if (data.IsNullOrEmpty())
            {
                return string.Empty;
            }

            StringBuilder ret = new StringBuilder();

            foreach (var item in data)
            {
                if (item != null && item.Length == 0)
                {
                    ret.Append(item + REnd_Line);
                }
                else if (item != null && item.Length > 0)
                {
                    string[] ss = item.Split(lineSplit);
                    // String.Split always returns at least one element, so this test passes for
                    // every non-empty line.
                    if (ss.IsNullOrEmpty() == false)
                    {
                        List<string> data2 = null;
                        if (bRemoveRepeat)
                        {
                            data2 = ss.Distinct().ToList();
                        }
                        else
                        {
                            data2 = ss.ToList();
                        }

                        if (data2.IsNullOrEmpty() == false)
                        {
                            data2.Sort();
                            for (int i = 0; i < data2.Count; i++)
                            {
                                if (i != data2.Count - 1)
                                {
                                    // Output fields are joined by a tab whatever lineSplit was
                                    // used to split them; "b,a" split on ',' comes out as "a\tb".
                                    ret.Append(data2[i] + "\t");
                                }
                                else
                                {
                                    ret.Append(data2[i] + REnd_Line);
                                }
                            }
                        }
                    }
                }
            }

            return ret.ToString();
        }

        protected string GetColumnText(string src, string charLineSplit, string columnIndex, bool bTrim)
        {
            // Validates the column index text before delegating, so PriGetColumnText only ever
            // receives a parsed integer.
            char lineSplit = '\t';

            if (charLineSplit != null && charLineSplit.Length >= 1)
            {
                lineSplit = charLineSplit[0];
            }

            if (StrUtils.IsNullOrEmpty(columnIndex))
            {
                return ErrorParam;
            }

            // The index is trimmed before the check and the conversion, so " 2 " is accepted as 2;
            // any non-numeric text returns ErrorParam.
            if (StrUtils.IsLongNumeric(columnIndex.Trim()) == false)
            {
                return ErrorParam;
            }

            return PriGetColumnText(src, lineSplit, StrUtils.ToInt32(columnIndex.Trim()), bTrim);
        }

        public string GetVertLineText(string src, string charLineSplit, string arrVertIndexes, bool trim, string splitVertIndexes = ",")
        {
            // Forwards unchanged to GetArrayColumnText.
            return GetArrayColumnText(src, charLineSplit, arrVertIndexes, trim, splitVertIndexes);
        }

        /// <summary>
        /// Extracts several columns and rejoins them. Each requested index is pulled out as its own
        /// block of text, each block is split back into lines, and the lists are zipped row by row
        /// with lineSplit between columns.
        /// </summary>
        public string GetArrayColumnText(string src, string charLineSplit, string arrColumnIndexes, bool bTrim, string splitColumnIndex = ",")
        {
            char lineSplit = '\t';

            if (charLineSplit != null && charLineSplit.Length >= 1)
            {
                lineSplit = charLineSplit[0];
            }

            // An empty index separator cannot split arrColumnIndexes, so it is rejected up front.
            if (StrUtils.IsNullOrEmptyLengthLessThan(splitColumnIndex, 1))
            {
                return ErrorParam;
            }

            // For example, "0,2" with the default "," gives the two indexes 0 and 2, in the order
            // written.
            var lstIndex = ConvertStringToList(arrColumnIndexes, splitColumnIndex);
            if (lstIndex.IsNullOrEmpty())
            {
                return ErrorParam;
            }

            List<string> dataColSrc = new List<string>();

            foreach (var item in lstIndex)
            {
                dataColSrc.Add(PriGetColumnText(src, lineSplit, item, bTrim));
            }

            List<List<string>> data = new List<List<string>>();

            foreach (var item in dataColSrc)
            {
                var tmp = StrUtils.ToList(item, true);
                // A column whose text yields no lines is dropped here, so the result can have
                // fewer columns than were requested.
                if (tmp.IsNullOrEmpty() == false)
                {
                    data.Add(tmp);
                }
            }

            // Zipping needs every column to have the same number of lines; otherwise the result is
            // ErrorText followed by "11" rather than a partial table.
            if (data.IsAllItemSameCount() == false)
            {
                return ErrorText + "11";
            }
            return ConcatAndToString(data, lineSplit.ToString());
        }

        /// <summary>
        /// Obsolete with error set to true: any call to it fails at compile time, and callers are
        /// pointed to the overload without bTrim.
        /// </summary>
        [Obsolete("Maui 改用沒有 bTrim 參數同名函數", true)]
        public string AppendColumnText(string src, string arrLineAppend, string charLineSplit, string srcVertIndex, bool bBefore, bool bTrim)
        {
            return PriAppendColumnText(src, arrLineAppend, charLineSplit, srcVertIndex, bBefore, bTrim);
        }

        public string AppendColumnText(string src, string arrLineAppend, string charLineSplit, string srcVertIndex, bool bBefore)
        {
            // Forwards to the base helper; bBefore is passed through to choose which side of the
            // source column the appended text goes on.
            return PriAppendColumnText(src, arrLineAppend, charLineSplit, srcVertIndex, bBefore);
        }

        public string RemoveColumnText(string src, string charLineSplit, string arrColumnIndexes, bool bTrim)
        {
            return PriRemoveColumnText(src, charLineSplit, arrColumnIndexes, bTrim);
        }



        public string SortByColumn(string src, string charSplit, string vertIndex, bool noSortFirstVert, bool decrease, bool trim)
        {
            // Uses the same parsing as GetColumnText: the first character of charSplit or a tab,
            // and a trimmed numeric index, before calling the char/int overload.
            char lineSplit = '\t';

            if (charSplit != null && charSplit.Length >= 1)
            {
                lineSplit = charSplit[0];
            }

            if (StrUtils.IsNullOrEmpty(vertIndex))
            {
                return ErrorParam;
            }

            if (StrUtils.IsLongNumeric(vertIndex.Trim()) == false)
            {
                return ErrorParam;
            }

            return SortByColumn(src, lineSplit, StrUtils.ToInt32(vertIndex.Trim()), noSortFirstVert, decrease, trim);
        }

        public string ToOneLine(string src, string dst)
        {
            // Null or empty input gives an empty string without calling ReplaceReturn; otherwise
            // dst is handed to ReplaceReturn.
            if (StrUtils.IsNullOrEmpty(src))
            {
                return string.Empty;
            }

            return ReplaceReturn(src, dst);
        }

        /// <summary>
        /// 為每個文字行尾加字串
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public string AppendStringAtLineLast(string src, string appendLast, bool removeNoTextLine)
        {
            // Every line, including the last, gets appendLast and then REnd_Line, so the output
            // always ends with a terminator; lines "a" and "b" with ";" become "a;" and "b;".
            if (StrUtils.IsNullOrEmpty(src))
            {
                return string.Empty;
            }

            List<string> data;

            // The two branches pass different flags to different helpers, so whether blank lines
            // and surrounding whitespace survive depends on removeNoTextLine.
            if (removeNoTextLine)
            {
                data = StrUtils.ToListRemoveNoTextLine(src, false);
            }
            else
            {
                data = StrUtils.ToList(src, true);
            }


            if (data.IsNullOrEmpty())
            {
                return string.Empty;
            }

            StringBuilder ret = new StringBuilder();

            foreach (var item in data)
            {
                // Each line goes through ReplaceReturn with an empty replacement before the suffix
                // is added.
                string tmp = ReplaceReturn(item, "");
                ret.Append(tmp + appendLast);
                ret.Append(REnd_Line);
            }

            return ret.ToString();
        }

        public string AppendStringAtLineFirst(string src, string append, bool removeNoTextLine)
        {
            // Mirrors AppendStringAtLineLast, with the text placed before each line instead of
            // after it.
            if (StrUtils.IsNullOrEmpty(src))
            {
                return string.Empty;
            }

            List<string> data;

            if (removeNoTextLine)
            {
                data = StrUtils.ToListRemoveNoTextLine(src, false);
            }
            else
            {
                data = StrUtils.ToList(src, true);
            }

            if (data.IsNullOrEmpty())
            {
                return string.Empty;
            }

            StringBuilder ret = new StringBuilder();

            foreach (var item in data)
            {
                string tmp = ReplaceReturn(item, "");
                ret.Append(append + tmp);
                ret.Append(REnd_Line);
            }

            return ret.ToString();
        }

        public string NoTextLineToString(string src, string to)
        {
            if (StrUtils.IsNullOrEmpty(src))
            {
                return string.Empty;
            }

            // Unlike most methods here, this split passes false as the flag.
            var data = StrUtils.ToList(src, false);

            if (data.IsNullOrEmpty())
            {
                return string.Empty;
            }

            StringBuilder ret = new StringBuilder();

            foreach (var item in data)
            {
                string tmp = ReplaceReturn(item, "");
                // Only lines that are zero-length after ReplaceReturn get the filler: "a", "", "b"
                // with to "-" become "a", "-", "b", each followed by REnd_Line.
                if (tmp != null && tmp.Length > 0)
                {
                    ret.Append(tmp + REnd_Line);
                }
                else
                {
                    ret.Append(tmp + to + REnd_Line);
                }
            }

            return ret.ToString();
        }

        public static string Replace(string src, string replaceSrc, string replaceDst)
        {
            if (StrUtils.IsNullOrEmpty(src))
            {
                return string.Empty;
            }

            // string.Replace throws on a null or empty search string, so in that case src is
            // returned unchanged. A null replaceDst makes string.Replace delete the matches.
            var str = string.IsNullOrEmpty(replaceSrc) ? src : src.Replace(replaceSrc, replaceDst);

            return str;
        }

        public static List<string> Replace(List<string> src, string replaceSrc, string replaceDst)
        {
            // A null or empty list is returned as the same reference, possibly null; otherwise a
            // new list is built and src is left unmodified.
            if (src.IsNullOrEmpty())
            {
                return src;
            }

            var ret = new List<string>();

            foreach (var item in src)
            {
                ret.Add(string.IsNullOrEmpty(replaceSrc) ? item : item.Replace(replaceSrc, replaceDst));
            }

            return ret;
        }

        /// <summary>
        /// 分行
        /// </summary>
        /// <param name="src"></param>
        /// <param name="bKeepSrc"></param>
        /// <returns></returns>
        public string ToNewLine(string src, string replaceSrc, bool bKeepSrc)
        {
            // replaceSrc must be non-empty, because string.Replace throws on a null or empty
            // search string.
            if (src == null)
            {
                return string.Empty;
            }

            // Without keeping, the marker becomes a line break: "a;b" on ";" gives "a" REnd_Line
            // "b". With keeping, it gives "a;" REnd_Line "b".
            if (bKeepSrc == false)
            {
                return src.Replace(replaceSrc, REnd_Line);
            }
            else
            {
                return src.Replace(replaceSrc, replaceSrc + REnd_Line);
            }
        }

        /// <summary>
        /// 分行保留
        /// </summary>
        /// <param name="src"></param>
        /// <param name="bKeepSrc"></param>
        /// <returns></returns>
        public string ToNewLineKeep(string src, string replaceSrc, string replaceDst)
        {
            // Works per line: a line that contains replaceSrc gets replaceDst and a line break
            // added at its end, and the marker itself stays in place. replaceSrc must not be null,
            // because Contains throws on null; an empty replaceSrc matches every line.
            if (src == null)
            {
                return string.Empty;
            }

            List<string> data = StrUtils.ToList(src, true);
            if (data.IsNullOrEmpty())
            {
                return string.Empty;
            }

            // A string length is never negative, so the else branch runs only when replaceDst is
            // null; an empty replaceDst behaves the same as the else branch.
            if (replaceDst != null && replaceDst.Length >= 0)
            {
                for (int i = 0; i < data.Count; i++)
                {
                    if (data[i].Contains(replaceSrc))
                    {
                        // For example, "x=1" with "=" and "#" becomes "x=1#" followed by
                        // REnd_Line, and the joined output then has an extra break after it.
                        data[i] = data[i] + replaceDst + REnd_Line;
                    }
                }
            }
            else
            {
                for (int i = 0; i < data.Count; i++)
                {
                    if (data[i].Contains(replaceSrc))
                    {
                        data[i] = data[i] + REnd_Line;
                    }
                }
            }

            return CollectionHelper.Tostring(data, true);
        }

        /// <summary>
        /// 隨機
        /// </summary>
        /// <param name="minVal"></param>
        /// <param name="maxVal"></param>
        /// <returns></returns>
        public string Random(string minVal, string maxVal)
        {
            // Both bounds must be non-empty numeric text; otherwise the result is empty.
            if (StrUtils.IsNullOrEmpty(minVal) || StrUtils.IsNullOrEmpty(maxVal))
            {
                return string.Empty;
            }

            if (StrUtils.IsLongNumeric(minVal.Trim()) == false || StrUtils.IsLongNumeric(maxVal.Trim()) == false)
            {
                return string.Empty;
            }

            int s = StrUtils.ToInt32(minVal.Trim()), e = StrUtils.ToInt32(maxVal.Trim());

            // Equal bounds give no range and return an empty string.
            if (s == e)
            {
                return string.Empty;
            }

            // Swaps reversed bounds, so "5" and "1" are treated as 1 to 5.
            if (s > e)
            {
                int tmp = s;
                s = e;
                e = tmp;
            }

            var data = RandomHelper.RandomNoRepeat(s, e);

            if (CollectionHelper.IsNullOrEmpty(data))
            {
                return string.Empty;
            }

            StringBuilder builder = new StringBuilder();

            foreach (var item in data)
            {
                // Each value from the helper goes on its own line, in the order the helper
                // returned them.
                builder.Append(item.ToString() + REnd_Line);
            }

            return builder.ToString();
        }

        public static string Random(List<string> src, char resultSplitChar)
        {
            // Shuffles the list with CollectionHelper.MakeRandom and joins the items with
            // resultSplitChar.
            if (CollectionHelper.IsNullOrEmpty(src))
            {
                return string.Empty;
            }

            var data = CollectionHelper.MakeRandom(src);
            if(CollectionHelper.IsNullOrEmpty(data))
            {
                return string.Empty;
            }

            var ret = new StringBuilder(string.Empty);

            foreach (var item in data)
            {
                // Empty items are skipped, so they add no stray separators.
                if (item != string.Empty)
                {
                    ret.Append(string.Empty + item + resultSplitChar.ToString());
                }
            }

            // Every kept item was followed by resultSplitChar, so the built text ends with one
            // extra separator before it is passed to StrUtils.RemoveLast.
            return StrUtils.RemoveLast(ret.ToString());
        }

        #region Trim 前置字串或末尾字串
        public static string TrimLine(string src, string trim = null)
        {
            // Trims both the start and the end through the base helper; a null trim is passed
            // through as given.
            return TextUtilsBase.TrimLineProc(src, TrimFlag.All, trim);
        }

        public static string TrimLineStart(string src, string trim = null)
        {
            // Start-only variant of the same base call.
            return TextUtilsBase.TrimLineProc(src, TrimFlag.Start, trim);
        }

        public static string TrimLineEnd(string src, string trim = null)
        {
            // End-only variant of the same base call.
            return TextUtilsBase.TrimLineProc(src, TrimFlag.End, trim);
        }

        #endregion

        #region

        /// <summary>
        /// Maps cSrc[i] to dests[i] for each index in turn. Mismatched or null tables return the
        /// text unchanged. The passes run in order, so a later pair can rewrite a character
        /// produced by an earlier one: 'a'→'b' followed by 'b'→'c' turns "a" into "c".
        /// </summary>
        private static string ReplaceCharList(string src, char[] cSrc, char[] dests)
        {
            string ret = src;

            if (cSrc == null)
            {
                return ret;
            }

            if (dests == null)
            {
                return ret;
            }

            // src is only dereferenced inside the loop, so callers must pass non-null text
            // whenever the tables are non-empty; the public wrappers below check for null first.
            if ((cSrc.Length == 0 && dests.Length == 0))
            {
                return ret;
            }

            if (cSrc.Length != dests.Length)
            {
                return ret;
            }

            for (int i = 0; i < cSrc.Length; i++)
            {
                ret = ret.Replace(cSrc[i], dests[i]);
            }
            return ret;
        }

        /// <summary>
        /// Converts in both directions using the paired TextDefiner tables for uppercase letters,
        /// lowercase letters and digits, applied one table at a time.
        /// </summary>
        public static string ReplacesFullHalf(string src, bool bFullToHalf)
        {
            if (src == null)
            {
                return string.Empty;
            }
            string ret = src;

            if (bFullToHalf)
            {
                ret = ReplaceCharList(ret, TextDefiner.FullBigEnglishs, TextDefiner.HalfBigEnglishs);
                ret = ReplaceCharList(ret, TextDefiner.FullSmallEnglishs, TextDefiner.HalfSmallEnglishs);
                ret = ReplaceCharList(ret, TextDefiner.FullNumbers, TextDefiner.HalfNumbers);
            }
            else
            {
                ret = ReplaceCharList(ret, TextDefiner.HalfBigEnglishs, TextDefiner.FullBigEnglishs);
                ret = ReplaceCharList(ret, TextDefiner.HalfSmallEnglishs, TextDefiner.FullSmallEnglishs);
                ret = ReplaceCharList(ret, TextDefiner.HalfNumbers, TextDefiner.FullNumbers);
            }

            return ret;
        }

        /// <summary>
        /// Same as ReplacesFullHalf but limited to the two letter tables; digits are left alone.
        /// </summary>
        public static string ReplacesEnglishFullHalf(string src, bool bFullToHalf)
        {
            if (src == null)
            {
                return string.Empty;
            }
            string ret = src;

            if (bFullToHalf)
            {
                ret = ReplaceCharList(ret, TextDefiner.FullBigEnglishs, TextDefiner.HalfBigEnglishs);
                ret = ReplaceCharList(ret, TextDefiner.FullSmallEnglishs, TextDefiner.HalfSmallEnglishs);
            }
            else
            {
                ret = ReplaceCharList(ret, TextDefiner.HalfBigEnglishs, TextDefiner.FullBigEnglishs);
                ret = ReplaceCharList(ret, TextDefiner.HalfSmallEnglishs, TextDefiner.FullSmallEnglishs);
            }

            return ret;
        }

        /// <summary>
        /// Same pattern limited to the digit tables.
        /// </summary>
        public static string ReplacesNumberFullHalf(string src, bool bFullToHalf)
        {
            if (src == null)
            {
                return string.Empty;
            }
            string ret = src;

            if (bFullToHalf)
            {

                ret = ReplaceCharList(ret, TextDefiner.FullNumbers, TextDefiner.HalfNumbers);
            }
            else
            {
                ret = ReplaceCharList(ret, TextDefiner.HalfNumbers, TextDefiner.FullNumbers);
            }

            return ret;
        }

        #endregion

        /// <summary>
        /// Replaces each entry of ErrorChineseWords with the entry at the same index in
        /// CorrectChineseWords, in array order. The second array must be at least as long as the
        /// first, or indexing throws.
        /// </summary>
        public static string CorrectConvertTS(string src)
        {
            if (src == null)
            {
                return string.Empty;
            }
            string ret = src;

            for (int i = 0; i < TextDefiner.ErrorChineseWords.Length; i++)
            {
                ret = ret.Replace(TextDefiner.ErrorChineseWords[i], TextDefiner.CorrectChineseWords[i]);
            }

            return ret;
        }

        public static string ConvertTS(string src, bool bS2T)
        {
            if (StrUtils.IsNullOrEmpty(src))
            {
                return string.Empty;
            }

            // The correction table is applied before conversion, so the converter always sees the
            // corrected text.
            string corrected = CorrectConvertTS(src);
            string ret = string.Empty;

            if (bS2T == false)
            {
                // Concatenating with string.Empty turns a null converter result into an empty
                // string instead of returning null.
                ret = string.Empty + ChineseConverter.T2SEx(corrected);
            }
            else
            {
                ret = string.Empty + ChineseConverter.S2TEx(corrected);
            }

            return ret;
        }

        #region CompareLine

        /// <summary>
        /// 逐行比較
        /// </summary>
        /// <param name="src1"></param>
        /// <param name="src2"></param>
        /// <returns></returns>
        public string CompareLine(string src, string src2)
        {
            // Two null or empty inputs count as the same, and exactly one empty input counts as
            // different; the inherited SameText and NotSameText are returned without a
            // line-by-line report.
            bool bNullorEmptySrc1 = StrUtils.IsNullOrEmpty(src);
            bool bNullorEmptySrc2 = StrUtils.IsNullOrEmpty(src2);

            if (bNullorEmptySrc1 && bNullorEmptySrc2)
            {
                return SameText;
            }

            if ((bNullorEmptySrc1 && bNullorEmptySrc2 == false) || (bNullorEmptySrc1 == false && bNullorEmptySrc2))
            {
                return NotSameText;
            }

            StringBuilder builder = new StringBuilder();

            List<string> data1 = StrUtils.ToList(src, true);
            List<string> data2 = StrUtils.ToList(src2, true);

            if (data1.IsNullOrEmpty() || data2.IsNullOrEmpty())
            {
                return string.Empty;
            }

            // The report starts with both line counts, followed by the zero-based index of each
            // differing line.
            builder.Append("src 1 Line Total:" + data1.Count.ToString() + REnd_Line);
            builder.Append("src 2 Line Total:" + data2.Count.ToString() + REnd_Line);


            // All three branches compare only up to the shorter list's length, so extra lines in
            // the longer text show up only in the counts. For example, "a","b","c" against "a","x"
            // reports totals 3 and 2 and then "1". Identical texts produce only the two count
            // lines.
            if (data1.Count > data2.Count)
            {
                for (int i = 0; i < data2.Count; i++)
                {
                    if (data1[i] != data2[i])
                    {
                        builder.Append(i.ToString() + REnd_Line);
                    }
                }
            }
            else if (data2.Count > data1.Count)
            {
                for (int i = 0; i < data1.Count; i++)
                {
                    if (data1[i] != data2[i])
                    {
                        builder.Append(i.ToString() + REnd_Line);
                    }
                }
            }
            else
            {
                for (int i = 0; i < data1.Count; i++)
                {
                    if (data1[i] != data2[i])
                    {
                        builder.Append(i.ToString() + REnd_Line);
                    }
                }
            }
            return builder.ToString();
        }

        #endregion

        /// <summary>
        /// 全轉換成大寫
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static string ToUpper(string src)
        {
            // string.ToUpper uses the current culture's casing rules.
            if (StrUtils.IsNullOrEmpty(src))
            {
                return string.Empty;
            }

            return src.ToUpper();
        }

        public static string StartToUpper(string src)
        {
            if (StrUtils.IsNullOrEmpty(src))
            {
                return string.Empty;
            }

            // Looks for the first character that StrFormater.IsEnglish accepts.
            int findIndex = -1;
            for (int i = 0; i < src.Length; i++)
            {
                if (StrFormater.IsEnglish(src[i]))
                {
                    findIndex = i;
                    break;
                }
            }

            // That character is uppercased, every later or earlier accepted character is
            // lowercased, and the rest are copied. If IsEnglish accepts exactly the letters of "aB
            // cD", the result is "Ab cd". With no accepted character, src is returned as is.
            if (findIndex > -1)
            {
                StringBuilder builder = new StringBuilder();
                for (int i = 0; i < src.Length; i++)
                {
                    if (findIndex != i)
                    {
                        if (StrFormater.IsEnglish(src[i]))
                        {
                            builder.Append(src[i].ToString().ToLower());
                        }
                        else
                        {
                            builder.Append(src[i]);
                        }
                    }
                    else
                    {
                        builder.Append(src[i].ToString().ToUpper());
                    }
                }
                return builder.ToString();
            }
            else
            {
                return src;
            }
        }

        /// <summary>
        /// 全轉換成小寫
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static string ToLower(string src)
        {
            if (StrUtils.IsNullOrEmpty(src))
            {
                return string.Empty;
            }

            // string.ToLower uses the current culture's casing rules.
            return src.ToLower();
        }

        #region Remove Line Function

        /// <summary>
        /// 移除沒字眼的行
        /// </summary>
        /// <returns></returns>
        public static string RemoveNoTextLine(string src)
        {
            // Delegates entirely to StrFormater.RemoveNoTextLine.
            return StrFormater.RemoveNoTextLine(src);
        }

        /// <summary>
        /// 移除有字眼各行
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        [Obsolete("use LineContainsDetect_RemoveOrGetThatLine", true)]
        public string LineRemoveHas(string src, string detect)
        {
            // Obsolete with error set to true, so it cannot be called; its remove behaviour is the
            // same as LineContainsDetect_RemoveOrGetThatLine with remove set to true.
            List<string> data = StrUtils.ToList(src, true);
            if (data.IsNullOrEmpty())
            {
                return string.Empty;
            }
            if (detect == null)
            {
                return string.Empty;
            }
            if (detect.Length <= 0)
            {
                return string.Empty;
            }
            StringBuilder ret = new StringBuilder("");
            // 每行移除有內容字眼的行
            foreach (var item in data)
            {
                if (item != null)
                {
                    // 沒字則保留
                    if ((item.Length <= 0))
                    {
                        ret.Append(item + "\r\n");
                    }
                    // 字眼相等的時候才丟棄(不相近找到不行喔)
                    else if (item.Contains(detect) == false)
                    {
                        ret.Append(item + "\r\n");
                    }
                }
            }

            return ret.ToString();
        }

        /// <summary>
        /// Filters lines on whether they contain detect: remove drops matching lines, and otherwise
        /// only matching lines are kept. Empty lines are kept in both modes. Null or empty detect
        /// returns an empty string. Every output line, including the last, ends with a literal
        /// "\r\n" rather than REnd_Line.
        /// </summary>
        public static string LineContainsDetect_RemoveOrGetThatLine(string src, string detect, bool remove)
        {
            List<string> data = StrUtils.ToList(src, true);
            if (data.IsNullOrEmpty())
            {
                return string.Empty;
            }
            if (detect == null)
            {
                return string.Empty;
            }
            if (detect.Length <= 0)
            {
                return string.Empty;
            }
            StringBuilder ret = new StringBuilder("");

            // For example, lines "ab", "", "cd" with detect "a" give "", "cd" when removing, and
            // "ab", "" when selecting.
            if (remove)
            {
                // 每行移除有內容字眼的行
                foreach (var item in data)
                {
                    if (item != null)
                    {
                        // 沒字則保留
                        if ((item.Length <= 0))
                        {
                            ret.Append(item + "\r\n");
                        }
                        // 字眼相等的時候才丟棄(不相近找到不行喔)
                        else if (item.Contains(detect) == false)
                        {
                            ret.Append(item + "\r\n");
                        }
                    }
                }
            }
            else
            {
                foreach (var item in data)
                {
                    if (item != null)
                    {
                        // 沒字則保留
                        if ((item.Length <= 0))
                        {
                            ret.Append(item + "\r\n");
                        }
                        else if (item.Contains(detect) == true)
                        {
                            ret.Append(item + "\r\n");
                        }
                    }
                }
            }

            return ret.ToString();
        }

        /// <summary>
        /// 移除有字眼各行
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        [Obsolete("Maui 改用同名沒有 charSplitDetect 參數的函數", true)]
        public string LineRemoveOtherLineHas(string src, string arrDetect, string charSplitDetect)
        {
            // charSplitDetect is never read; detect items are always split on ','.
            char detectChar = ',';

            if (arrDetect == null)
            {
                return string.Empty;
            }
            if (arrDetect.Length <= 0)
            {
                return string.Empty;
            }
            // Detect text can hold several lines, each with comma-separated items; "a,b" on one
            // line and "c" on the next give the three items a, b and c.
            List<string> data2 = StrUtils.ToListRemoveNoTextLine(arrDetect, true);
            if (data2.IsNullOrEmpty())
            {
                return string.Empty;
            }

            List<string> detectLines = new List<string>();
            foreach (var item in data2)
            {
                string[] ss = item.Split(detectChar);
                if (ss != null && ss.Length > 0)
                {
                    foreach (var item2 in ss)
                    {
                        detectLines.Add(item2);
                    }
                }
            }

            if (detectLines.IsNullOrEmpty())
            {
                return string.Empty;
            }

            // detectLines is non-empty here, so the loop runs at least once and ret is assigned
            // before it is returned.
            string ret = null;

            for (int i = 0; i < detectLines.Count; i++)
            {
                string tmp;
                if (i == 0)
                {
                    tmp = src;
                }
                else
                {
                    tmp = ret;
                }

                ret = PriLineRemoveOtherLineHas(tmp, detectLines[i]);
            }

            return ret;
        }

        /// <summary>
        /// Non-obsolete form of the same logic. Each detect item is applied in turn to the output
        /// of the previous pass, so the result equals running PriLineRemoveOtherLineHas once per
        /// item in order.
        /// </summary>
        public static string LineRemoveOtherLineHas(string src, string arrDetect)
        {
            char detectChar = ',';

            if (arrDetect == null)
            {
                return string.Empty;
            }
            if (arrDetect.Length <= 0)
            {
                return string.Empty;
            }
            List<string> data2 = StrUtils.ToListRemoveNoTextLine(arrDetect, true);
            if (data2.IsNullOrEmpty())
            {
                return string.Empty;
            }

            List<string> detectLines = new List<string>();
            foreach (var item in data2)
            {
                string[] ss = item.Split(detectChar);
                if (ss != null && ss.Length > 0)
                {
                    foreach (var item2 in ss)
                    {
                        detectLines.Add(item2);
                    }
                }
            }

            if (detectLines.IsNullOrEmpty())
            {
                return string.Empty;
            }

            string ret = null;

            // The first pass reads src and every later pass reads the previous result, so item
            // order matters only as far as one pass can change what the next one sees.
            for (int i = 0; i < detectLines.Count; i++)
            {
                string tmp;
                if (i == 0)
                {
                    tmp = src;
                }
                else
                {
                    tmp = ret;
                }

                ret = PriLineRemoveOtherLineHas(tmp, detectLines[i]);
            }

            return ret;
        }

        /// <summary>
        /// 取該字串所在行
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static string SearchSpecifyStringInLine(string src, string find)
        {
            // An empty or null search string returns empty, because Contains with "" would match
            // every line.
            if (string.IsNullOrEmpty(find))
            {
                return string.Empty;
            }

            List<string> data = StrUtils.ToListRemoveNoTextLine(src, true);
            if (data.IsNullOrEmpty())
            {
                return string.Empty;
            }

            List<string> data2 = new List<string>();
            foreach (var item in data)
            {
                // A plain substring test, case-sensitive and ordinal, on the lines returned by the
                // helper.
                if (item.Contains(find))
                {
                    data2.Add(item);
                }
            }

            // No matching line gives string.Empty instead of whatever Tostring would produce for
            // an empty list.
            if(data2.IsNullOrEmpty())
            {
                return string.Empty;
            }

            return CollectionHelper.Tostring(data2, true);
        }

        /// <summary>
        /// 行取代
        /// </summary>
        /// <param name="src"></param>
        /// <param name="find"></param>
        /// <param name="dest"></param>
        /// <returns></returns>
        public static string LineReplace(string src, string find, string dest)
        {
            // The whole text is still split and rejoined through CollectionHelper.Tostring even
            // when no line changes, so line endings can differ from the input.
            List<string> data = StrUtils.ToList(src, true);

            if (CollectionHelper.IsNullOrEmpty(data))
            {
                return string.Empty;
            }

            for (int i = 0; i < data.Count; i++)
            {
                // Skipping a null or empty find avoids the exception string.Replace throws for an
                // empty search string.
                if (!string.IsNullOrEmpty(find) && data[i].Contains(find))
                {
                    data[i] = data[i].Replace(find, dest);
                }
            }

            return CollectionHelper.Tostring(data, true);
        }

        /// <summary>
        /// Returns the first element of whichever list the chosen helper produces;
        /// bTrimLineOrRemoveRN is passed straight to that helper, and empty input gives
        /// string.Empty.
        /// </summary>
        public static string GetFirstLine(string src, bool bRemoveNoTextLine, bool bTrimLineOrRemoveRN)
        {
            List<string> data;

            if (bRemoveNoTextLine)
            {
                data = StrUtils.ToListRemoveNoTextLine(src, bTrimLineOrRemoveRN);
            }
            else
            {
                data = StrUtils.ToList(src, bTrimLineOrRemoveRN);
            }

            if (CollectionHelper.IsNullOrEmpty(data))
            {
                return string.Empty;
            }

            return data[0];
        }

        /// <summary>
        /// Splits the text the same way as GetFirstLine, so both agree on which line is first, and
        /// returns the remaining lines.
        /// </summary>
        public static string RemoveFirstLine(string src, bool bRemoveNoTextLine, bool bTrimLineOrRemoveRN)
        {
            List<string> data;

            if (bRemoveNoTextLine)
            {
                data = StrUtils.ToListRemoveNoTextLine(src, bTrimLineOrRemoveRN);
            }
            else
            {
                data = StrUtils.ToList(src, bTrimLineOrRemoveRN);
            }

            if (CollectionHelper.IsNullOrEmpty(data))
            {
                return string.Empty;
            }

            //只有第一行
            if (data.Count <= 1)
            {
                return string.Empty;
            }

            // In the first two branches every remaining line, including the last, ends with
            // "\r\n".
            StringBuilder ret = new StringBuilder("");

            // 移除沒字眼的行時 to list 時已移除 \r \n \r\n 字串，所以不需再對 \r \n \r\n 處理
            if (bRemoveNoTextLine)
            {
                for (int i = 1; i < data.Count; i++)
                {
                    ret.Append(data[i] + "\r\n");
                }
            }
            else if (bTrimLineOrRemoveRN)
            {
                for (int i = 1; i < data.Count; i++)
                {
                    ret.Append(data[i] + "\r\n");
                }
            }
            // to list 時未移除 \r \n \r\n 字串
            else
            {
                // do not append 輪迴字元
                for (int i = 1; i < data.Count; i++)
                {
                    ret.Append(data[i]);
                }
            }
            return ret.ToString();
        }

        /// <summary>
        /// 移除重覆的行
        /// </summary>
        /// <returns></returns>
        public static string RemoveRepeatLine(string src)
        {
            // Keeps the first occurrence of each non-empty line and drops later exact duplicates;
            // empty lines are never removed. For example, "a","b","a","","" gives "a","b","",""
            // joined by "\r\n", with no break after the last line.
            List<string> data = StrUtils.ToList(src, true);
            if (data.IsNullOrEmpty())
            {
                return string.Empty;
            }
            // flag has one entry per line and marks a line as a duplicate of an earlier one; it
            // always has the same length as data, so the bounds checks below always pass.
            List<bool> flag = new List<bool>();
            for (int i = 0; i < data.Count; i++)
            {
                flag.Add(false);
            }

            for (int i = 0; i < data.Count; i++)
            {
                if (i < flag.Count)
                {
                    // A line already flagged is skipped as a key, because its later copies were
                    // already flagged by its first occurrence.
                    if (flag[i] == false)
                    {
                        string line = data[i];
                        // 空白行保留(輪迴很差勁)
                        if (line.Length > 0)
                        {
                            // 該行的後方的文字行相近重覆 設定其為重覆文字行
                            for (int j = i + 1; j < data.Count; j++)
                            {
                                // Equality is exact and ordinal, so lines that differ in case or
                                // whitespace are not duplicates.
                                if (line == data[j])
                                {
                                    if (j < flag.Count)
                                    {
                                        flag[j] = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // 建立沒有重覆行的文字
            List<string> data2 = new List<string>();
            for (int i = 0; i < flag.Count; i++)
            {
                if (flag[i] == false && i < data.Count)
                {
                    data2.Add(data[i]);
                }
            }
            if (data2.IsNullOrEmpty())
            {
                return string.Empty;
            }
            StringBuilder ret = new StringBuilder("");
            for (int i = 0; i < data2.Count; i++)
            {
                // 第一行到倒數第2行 需要加輪迴字元
                if (i != data2.Count - 1)
                {
                    ret.Append(data2[i] + "\r\n");
                }
                // 最後一行代表沒有 輪迴字元
                else
                {
                    ret.Append(data2[i]);
                }
            }

            return ret.ToString();
        }

        /// <summary>
        /// 移除所有英文
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static string ReplaceAllEnglish(string src, string replaceSrc, ReplaceEnglishFlag flag)
        {
            // Despite its name, replaceSrc is the replacement text, and null means the letters are
            // deleted. Every character in the chosen CharDefs table is replaced in every line, one
            // table character at a time.
            if (src == null)
            {
                return string.Empty;
            }

            List<string> data = StrUtils.ToList(src, true);

            if (CollectionHelper.IsNullOrEmpty(data))
            {
                return string.Empty;
            }

            string dst;
            if (replaceSrc == null)
            {
                dst = string.Empty;
            }
            else
            {
                dst = replaceSrc;
            }

            // Any value outside Lower and Upper, including undefined enum values, falls through to
            // the All case.
            switch (flag)
            {
                case ReplaceEnglishFlag.Lower:
                    for (int i = 0; i < CharDefs.EnglishLowers.Length; i++)
                    {
                        for (int j = 0; j < data.Count; j++)
                        {
                            if (data[j].Contains(CharDefs.EnglishLowers[i]))
                            {
                                // The passes are sequential, so if dst contains characters from
                                // the table, a later pass can replace them again.
                                data[j] = data[j].Replace(CharDefs.EnglishLowers[i].ToString(), dst);
                            }
                        }
                    }
                    break;
                case ReplaceEnglishFlag.Upper:
                    for (int i = 0; i < CharDefs.EnglishUppers.Length; i++)
                    {
                        for (int j = 0; j < data.Count; j++)
                        {
                            if (data[j].Contains(CharDefs.EnglishUppers[i]))
                            {
                                data[j] = data[j].Replace(CharDefs.EnglishUppers[i].ToString(), dst);
                            }
                        }
                    }
                    break;
                case ReplaceEnglishFlag.All:
                default:
                    // All runs the lowercase table first and then the uppercase table, so an
                    // uppercase letter in dst introduced by the first pass is replaced again by
                    // the second.
                    for (int i = 0; i < CharDefs.EnglishLowers.Length; i++)
                    {
                        for (int j = 0; j < data.Count; j++)
                        {
                            if (data[j].Contains(CharDefs.EnglishLowers[i]))
                            {
                                data[j] = data[j].Replace(CharDefs.EnglishLowers[i].ToString(), dst);
                            }
                        }
                    }
                    for (int i = 0; i < CharDefs.EnglishUppers.Length; i++)
                    {
                        for (int j = 0; j < data.Count; j++)
                        {
                            if (data[j].Contains(CharDefs.EnglishUppers[i]))
                            {
                                data[j] = data[j].Replace(CharDefs.EnglishUppers[i].ToString(), dst);
                            }
                        }
                    }
                    break;
            }

            return CollectionHelper.Tostring(data, true);

        }
        #endregion

        /// <summary>
        /// Selects which CharDefs table ReplaceAllEnglish uses; All, the zero value, is also what a
        /// default-initialized flag means.
        /// </summary>
        public enum ReplaceEnglishFlag
        {
            All = 0,
            Lower = 1,
            Upper = 2
        }
    }
}
