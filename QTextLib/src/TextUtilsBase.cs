/*
 * Provides line-and-column text operations for subclasses of TextDefiner: text is cut into lines,
 * each line is split on one separator character, and columns are read, sorted by, inserted, picked
 * out, or repeated lines filtered. Most string-returning methods report bad input by returning one
 * of the error strings ErrorParam, ErrorText or ErrorOutOfRange, sometimes with a numeric suffix,
 * instead of throwing. Results are written with a CRLF after every line. The list helpers (the
 * list overload of PriGetColumnText, Concat, ConvertStringToList) feed the string-level routines.
 * Those routines detect failure by comparing the count of extracted values with the count of
 * lines.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using EvroLio.Utils;

namespace QTextLib
{
    /// <summary>
    /// Base for text-tool classes; the constructor is protected, so instances come only through a
    /// subclass.
    /// </summary>
    public class TextUtilsBase : TextDefiner
    {
        protected TextUtilsBase()
        {
        }
        #region 基礎功能
        /// <summary>
        /// Replaces every REnd_Line in src with dst, then deletes every remaining End_Line; because
        /// deletion runs second, an End_Line carried in by dst is removed as well. Null or empty
        /// src, or an empty result after the replace, gives an empty string.
        /// </summary>
        protected string ReplaceReturn(string src, string dst)
        {
            if(StrUtils.IsNullOrEmpty(src))
            {
                return "";
            }
            string strRes = "";
            strRes = src.Replace(REnd_Line, dst);
            if (StrUtils.IsNullOrEmpty(strRes))
            {
                return "";
            }
            strRes = strRes.Replace(End_Line, "");           
            return strRes;
        }
        /// <summary>
        /// True only when the list has items and every item, trimmed, passes
        /// StrUtils.IsLongNumeric; the loop stops at the first failing item. A null or empty list
        /// gives false.
        /// </summary>
        protected static bool IsListLongNumeric(List<string> onelineList)
        {
            if(CollectionHelper.IsNullOrEmpty(onelineList))
            {
                return false;
            }
            bool bLongNumeric = true;
            foreach(string item in onelineList)
            {
                if(!StrUtils.IsLongNumeric(item.Trim()))
                {
                    bLongNumeric = false;
                    break;
                }
            }
            return bLongNumeric;
        }
        /// <summary>
        /// All-or-nothing conversion: unless every trimmed item is numeric the result is empty, so
        /// a caller gets either one int per item in the same order or no items at all.
        /// </summary>
        protected static List<int> ToInt32List(List<string> onelineList)
        {
            List<int> lstInts = new List<int>();
            if(CollectionHelper.IsNullOrEmpty(onelineList) || !IsListLongNumeric(onelineList))
            {
                return lstInts;
            }
            foreach (string item in onelineList)
            {
                if (StrUtils.IsLongNumeric(item.Trim()))
                {
                    lstInts.Add(StrUtils.ToInt32(item.Trim()));
                }
            }
            return lstInts;
        }
        /// <summary>
        /// Parses a column index from text, returning -1 when the text is null, empty or not
        /// numeric after trimming; callers treat a negative result as a bad parameter.
        /// </summary>
        protected static int ToIndex(string intNumber)
        {
            int nIndex = -1;
            if(StrUtils.IsNullOrEmptyLengthLessThan(intNumber, 1))
            {
                return nIndex;
            }
            if(!StrUtils.IsLongNumeric(intNumber.Trim()))
            {
                return nIndex;
            }
            nIndex = StrUtils.ToInt32(intNumber.Trim());
            return nIndex;
        }
        /// <summary>
        /// Only the first character of the given text is used as the separator, and a tab is used
        /// when the text is null or empty; for example ",;" gives ','.
        /// </summary>
        protected static char ToCorrectSplitChar(string charLineSplit)
        {
            char charCorrectSplit = '\t';
            if(!StrUtils.IsNullOrEmptyLengthLessThan(charLineSplit, 1))
            {
                charCorrectSplit = charLineSplit[0];
            }     
            return charCorrectSplit;
        }
        /// <summary>
        /// Returns true as soon as any line has no field at columnIndex, or columnIndex is negative
        /// and there is a line. For example, lines "a&lt;tab&gt;b" and "c" with a tab and index 1
        /// give true, because the second line has one field. An empty list gives false, and a line
        /// ending in the separator counts an empty last field.
        /// </summary>
        public static bool IsColumnIndexOutOfRange(List<string> lstLines, char lineSplit, int columnIndex)
        {
            bool bOut = false;
            for (int i = 0; i < lstLines.Count; i++)
            {
                string[] arrItems = lstLines[i].Split(lineSplit);
                if (!CollectionHelper.IsNullOrEmpty(arrItems))
                {
                    if (columnIndex < 0 || columnIndex >= arrItems.Length)
                    {
                        bOut = true;
                    }
                }
                if (bOut)
                {
                    break;
                }
            }
            return bOut;
        }
        #region 主要工作程序
        /// <summary>
        /// Takes one field from every line, trimmed when bTrim is set. When the list is empty or
        /// any line is too short, the result is empty. A full result therefore always has one value
        /// per line, and callers detect failure by comparing counts.
        /// </summary>
        protected static List<string> PriGetColumnText(List<string> lstLines, char lineSplit, int columnIndex, bool bTrim)
        {
            List<string> lstText = new List<string>();
            if (CollectionHelper.IsNullOrEmpty(lstLines))
            {
                return lstText;
            }
            if(IsColumnIndexOutOfRange(lstLines, lineSplit, columnIndex))
            {
                return lstText;
            }          
            for (int i = 0; i < lstLines.Count; i++)
            {
                string[] arrItems = lstLines[i].Split(lineSplit);
                if (!CollectionHelper.IsNullOrEmpty(arrItems))
                {
                    string txt = null;
                    if (bTrim)
                    {
                        txt = arrItems[columnIndex].Trim();
                    }
                    else
                    {
                        txt = arrItems[columnIndex];
                    }
                    if (txt != null)
                    {
                        lstText.Add(txt);
                    }
                }
            }
            return lstText;
        }
        /// <summary>
        /// String form of the column read. src is cut into lines with
        /// ToListRemoveNoTextLine(false), the list overload picks the field, and each value is
        /// written followed by CRLF. For lines "a,b" and "c,d" with ',' and index 1, the output is
        /// "b" and "d", each with CRLF. Empty src gives ErrorParam and no lines gives ErrorText.
        /// </summary>
        protected string PriGetColumnText(string src, char lineSplit, int columnIndex, bool bTrim)
        {
            if (StrUtils.IsNullOrEmpty(src))
            {
                return ErrorParam;
            }
            List<string> lstLines = src.ToListRemoveNoTextLine(false);
            if (CollectionHelper.IsNullOrEmpty(lstLines))
            {
                return ErrorText;
            }
            List<string> lstGot = PriGetColumnText(lstLines, lineSplit, columnIndex, bTrim);
            // A short list means the list overload rejected the index for some line, since it
            // returns either all values or none.
            if (lstGot.Count != lstLines.Count)
            {
                return ErrorOutOfRange;
            }
            StringBuilder sbldRes = new StringBuilder("");
            foreach (string line in lstGot)
            {
                sbldRes.Append(line + "\r\n");
            }
            return sbldRes.ToString();
        }
        /// <summary>
        /// Reads integers from text that may span several lines. Only the first character of
        /// splitArrNumbers is the separator, tokens not numeric after trimming are dropped, and
        /// order and duplicates are kept. For example, "0, 2,x,2" with "," gives 0, 2, 2. An empty
        /// separator gives an empty list.
        /// </summary>
        protected static List<int> ConvertStringToList(string arrNumbers, string splitArrNumbers)
        {
            List<int> lstInt = new List<int>();
            if (StrUtils.IsNullOrEmptyLengthLessThan(splitArrNumbers, 1))
            {
                return lstInt;
            }
            List<string> lstlines = arrNumbers.ToListRemoveNoTextLine(true);
            if (CollectionHelper.IsNullOrEmpty(lstlines))
            {
                return lstInt;
            }
            foreach (string oneline in lstlines)
            {
                string[] arrString = oneline.Split(splitArrNumbers[0]);
                if (!CollectionHelper.IsNullOrEmpty(arrString))
                {
                    foreach (string strNum in arrString)
                    {
                        if (StrUtils.IsLongNumeric(strNum.Trim()))
                        {
                            lstInt.Add(StrUtils.ToInt32(strNum.Trim()));
                        }
                    }
                }
            }
            return lstInt;
        }
        /// <summary>
        /// Joins lists side by side into rows: the first list supplies the rows, and each later
        /// list appends its j-th item, preceded by charLineSplit, to row j. For example, [a,b] and
        /// [1,2] with "," give "a,1" and "b,2". A later list must not be longer than the first; a
        /// shorter one leaves its missing rows unextended.
        /// </summary>
        protected static List<string> Concat(List<List<string>> src, string charLineSplit)
        {
            List<string> lstRes = new List<string>();
            if(CollectionHelper.IsNullOrEmpty(src))
            {
                return lstRes;
            }
            for(int i = 0; i < src.Count; i++)
            {
                for(int j = 0; j < src[i].Count; j++)
                {
                    if(i == 0)
                    {
                        lstRes.Add(src[i][j]);
                    }
                    else
                    {
                        lstRes[j] += charLineSplit + src[i][j];
                    }  
                }
            }
            return lstRes;
        }
        /// <summary>
        /// Writes Concat's rows, each followed by CRLF; empty input or an empty joined result gives
        /// an empty string.
        /// </summary>
        protected static string ConcatAndToString(List<List<string>> src, string charLineSplit)
        {

            StringBuilder sbldRes = new StringBuilder("");
            if (CollectionHelper.IsNullOrEmpty(src))
            {
                return sbldRes.ToString();
            }
            List<string> lstRes = Concat(src, charLineSplit);
            if(CollectionHelper.IsNullOrEmpty(lstRes))
            {
                return sbldRes.ToString();
            }
            foreach(string oneline in lstRes)
            {
                sbldRes.Append(oneline + "\r\n");
            }
            return sbldRes.ToString();
        }
        #endregion

        #region 整行處理程序
        /// <summary>
        /// Trims each line on the side chosen by flag. When trim is non-empty only its first
        /// character is stripped, including runs of it; otherwise whitespace is stripped. For
        /// example, "xxaxx" with TrimStart and "xy" gives "axx", since 'y' is ignored. Every
        /// written line gets CRLF, and a flag value matched by no case gives an empty string.
        /// </summary>
        protected static string TrimLineProc(string src, TrimFlag flag, string trim)
        {
            if(StrUtils.IsNullOrEmpty(src))
            {
                return "";
            }
            List<string> lstLines = src.ToList(true);
            if (CollectionHelper.IsNullOrEmpty(lstLines))
            {
                return "";
            }
            StringBuilder sbldRes = new StringBuilder("");
            if (!StrUtils.IsNullOrEmpty(trim))
            {
                switch (flag)
                {
                    case TrimFlag.Trim:
                        for (int i = 0; i < lstLines.Count; i++)
                        {
                            if (lstLines[i] != null)
                            {
                                sbldRes.Append(lstLines[i].Trim(trim[0]) + "\r\n");
                            }
                        }
                        break;
                    case TrimFlag.TrimStart:
                        for (int i = 0; i < lstLines.Count; i++)
                        {
                            if (lstLines[i] != null)
                            {
                                sbldRes.Append(lstLines[i].TrimStart(trim[0]) + "\r\n");
                            }
                        }
                        break;
                    case TrimFlag.TrimEnd:
                        for (int i = 0; i < lstLines.Count; i++)
                        {
                            if (lstLines[i] != null)
                            {
                                sbldRes.Append(lstLines[i].TrimEnd(trim[0]) + "\r\n");
                            }
                        }
                        break;                        
                }
            }
            else
            {
                switch (flag)
                {
                    case TrimFlag.Trim:
                        for (int i = 0; i < lstLines.Count; i++)
                        {
                            if (lstLines[i] != null)
                            {
                                sbldRes.Append(lstLines[i].Trim() + "\r\n");
                            }
                        }
                        break;
                    case TrimFlag.TrimStart:
                        for (int i = 0; i < lstLines.Count; i++)
                        {
                            if (lstLines[i] != null)
                            {
                                sbldRes.Append(lstLines[i].TrimStart() + "\r\n");
                            }
                        }
                        break;
                    case TrimFlag.TrimEnd:
                        for (int i = 0; i < lstLines.Count; i++)
                        {
                            if (lstLines[i] != null)
                            {
                                sbldRes.Append(lstLines[i].TrimEnd() + "\r\n");
                            }
                        }
                        break;
                }
            }
            return sbldRes.ToString();
        }
        #endregion
        #endregion
        #region 新排序程序
        #region 基礎排序程序
        /// <summary>
        /// Sorts lines by the field at columnIndex. When bNoSortFirstColumn is set, the first line
        /// is held out of the sort and written back on top. Fields are compared as numbers only
        /// when every one is numeric, otherwise as text, and bDecrease reverses the order. The
        /// output lines come from NumberStringValueWk.ListToString, which receives both the sorted
        /// values and the unsorted working lines.
        /// </summary>
        protected string SortByColumn(string src, char lineSplit, int columnIndex,
            bool bNoSortFirstColumn, bool bDecrease, bool bTrim)
        {
            if(StrUtils.IsNullOrEmpty(src))
            {
                return ErrorParam;
            }
            List<string> lstLines = src.ToListRemoveNoTextLine(false);
            if (CollectionHelper.IsNullOrEmpty(lstLines))
            {
                return ErrorText;
            }
            // A single line is returned at once with CRLF, before any column check, so a missing
            // column is not reported for it.
            if(lstLines.Count==1)
            {
                return lstLines[0]+ "\r\n";
            }
            List<string> lstLinesWork = new List<string>();
            // Copies every line but the first; the first line stays only in lstLines for the final
            // output.
            if(bNoSortFirstColumn)
            {
                int nIndex = 0;
                foreach(string line in lstLines)
                {
                    if(nIndex>0)
                    {
                        lstLinesWork.Add(line);
                    }
                    nIndex++;
                }
            }
            else
            {
                // ToList builds a separate list, so lstLinesWork and lstLines are distinct list
                // objects.
                lstLinesWork = lstLines.ToList();
            }
            // The numeric suffixes on ErrorOutOfRange tell which of the three count checks below
            // failed.
            List<string> lstGot = PriGetColumnText(lstLinesWork, lineSplit, columnIndex, bTrim);          
            if (lstGot.Count != lstLinesWork.Count)
            {
                return ErrorOutOfRange + "2";
            }
            // One flag per field saying whether it is numeric; whether all flags are true decides
            // between numeric and text sorting.
            List<bool> lstIsNumbers = lstGot.ItemNumericToBoolList();
            if(lstIsNumbers.Count!= lstLinesWork.Count)
            {
                return ErrorOutOfRange + "3";
            }
            bool bAllTrue = lstIsNumbers.IsAllItemTrue();
            bool bNumHasDouble = false;
            // bAllTrue is passed in, and bNumHasDouble comes back through ref to choose between
            // the Num3 and Num2 orderings below.
            List<NumberStringValue> lstNStr = NumberStringValueWk.ToList(lstGot, bAllTrue, ref bNumHasDouble);
            if (lstNStr.Count != lstLinesWork.Count)
            {
                return ErrorOutOfRange + "4";
            }
            // When ToList reports bNumHasDouble, values are ordered by Num3 with LINQ. Other
            // all-numeric columns use Num2, and any non-numeric field makes the whole column sort
            // by Str.
            if(bAllTrue)
            {
                if(bNumHasDouble)
                {
                    if (bDecrease)
                    {
                        // OrderBy and OrderByDescending are stable, so lines with equal Num3 keep
                        // their input order.
                        lstNStr = lstNStr.OrderByDescending(item => item.Num3).ToList();
                    }
                    else
                    {
                        lstNStr = lstNStr.OrderBy(item => item.Num3).ToList();
                    }
                }
                else
                {
                    NumberStringValueWk.Sort(lstNStr, NumberStringValueSortType.Num2, bDecrease);
                }
            }
            else
            {
                NumberStringValueWk.Sort(lstNStr, NumberStringValueSortType.Str, bDecrease);
            }
            StringBuilder sblTemp = new StringBuilder("");
            // The held-out first line goes before the sorted lines; ListToString's text is
            // appended as is, with no extra separator.
            if (bNoSortFirstColumn)
            {
                sblTemp.Append(lstLines[0] + "\r\n");
                sblTemp.Append(NumberStringValueWk.ListToString(lstNStr, lstLinesWork)+"");
            }
            else
            {
                sblTemp.Append(NumberStringValueWk.ListToString(lstNStr, lstLinesWork) + "");
            }                          
            return sblTemp.ToString();
        }
        #endregion
        #endregion
        #region 加法欄位
        /// <summary>
        /// Marked obsolete with error set to true, so any call to this overload fails to compile
        /// and callers must use the five-parameter overload. The two differ only at a line's last
        /// field: here the text is added only when that field is exactly the target column, with no
        /// padding for shorter lines.
        /// </summary>
        [System.Obsolete("Maui 改用沒有 bTrim 參數同名函數", true)]
        protected string PriAppendColumnText(string src, string append, string charLineSplit, 
            string srcColumnIndex, bool bBefore, bool bTrim)
        {
            /// 欄位內容原始字串為空的情況不處理(結果讓其跳行)
            if (StrUtils.IsNullOrEmpty(src))
            {
                return ErrorParam;
            }
            char charLineSplitCorrect = ToCorrectSplitChar(charLineSplit);
            int nSrcColumnIndex = ToIndex(srcColumnIndex);
            if(nSrcColumnIndex<0)
            {
                return ErrorParam;
            }
            List<string> lines = src.ToList(true);
            if(CollectionHelper.IsNullOrEmpty(lines))
            {
                return ErrorParam;
            }
            List<string> appendList = append.ToList(true);
            if (CollectionHelper.IsNullOrEmpty(appendList))
            {
                return ErrorParam;
            }
            if (lines.Count != appendList.Count)
            {
                return ErrorText;
            }
            StringLineInfoGroup oInfo = StringLineInfoWk.GetLineInfoGroup(lines, charLineSplitCorrect,
                true);
            if(oInfo.IsIndexOutOfColumnMaxRange(nSrcColumnIndex))
            {
                return ErrorParam;
            }
            if(bBefore)
            {
                nSrcColumnIndex--;
            }
            if (nSrcColumnIndex <= -2)
            {
                return ErrorParam;
            }
            StringBuilder strSrcBld = new StringBuilder("");
            for (int i = 0; i < lines.Count; i++)
            {
                if (lines[i].Length <= 0)
                {
                    strSrcBld.Append(appendList[i] + "\r\n");
                }
                else
                {
                    string[] arrItems = lines[i].Split(charLineSplitCorrect);
                    if (arrItems == null)
                    {
                        strSrcBld.Append(appendList[i] + "\r\n");
                    }
                    else
                    {
                        if (nSrcColumnIndex == -1) // 加欄在最前面
                        {
                            strSrcBld.Append(appendList[i] + charLineSplitCorrect.ToString() + lines[i] + "\r\n");
                        }
                        else
                        {
                            //nSrcColumnIndex 大於 -1
                            for (int j = 0; j < arrItems.Length; j++)
                            {
                                if (j != arrItems.Length - 1)
                                {
                                    if (j == nSrcColumnIndex)
                                    {
                                        strSrcBld.Append(arrItems[j] + charLineSplitCorrect.ToString()
                                            + appendList[i] + charLineSplitCorrect.ToString());
                                    }
                                    else
                                    {
                                        strSrcBld.Append(arrItems[j] + charLineSplitCorrect.ToString());
                                    }
                                }
                                else
                                {
                                    if (j == nSrcColumnIndex)
                                    {
                                        strSrcBld.Append(arrItems[j] + charLineSplitCorrect.ToString()
                                            + appendList[i] + "\r\n");
                                    }
                                    else
                                    {
                                        strSrcBld.Append(arrItems[j] + "\r\n");
                                    }
                                }
                            }
                        }

                    }
                }
            }
            return strSrcBld.ToString();
        }
        /// <summary>
        /// 主要子程序(用於針對指定欄位進行加資料)
        /// </summary>
        /// <param name="src">要作用的來源資料內容字串</param>
        /// <param name="append">附加上去的字串資料串</param>
        /// <param name="charLineSplit">分隔字元</param>
        /// <param name="srcColumnIndex">要附加或加前還是加後的欄位索引</param>
        /// <param name="bBefore">true:往前加,false:往後加</param>
        protected string PriAppendColumnText(string src, string append, string charLineSplit,
            string srcColumnIndex, bool bBefore)
        {                       
            /// 欄位內容原始字串為空的情況不處理(結果讓其跳行)
            if (StrUtils.IsNullOrEmpty(src))
            {
                return ErrorParam;
            }
            // The separator is the first character of charLineSplit, or a tab if it is empty, and
            // the column index must parse to zero or more. src and append must have the same
            // number of lines, or ErrorText is returned; every other input problem gives
            // ErrorParam.
            char charLineSplitCorrect = ToCorrectSplitChar(charLineSplit);
            int nSrcColumnIndex = ToIndex(srcColumnIndex);
            if (nSrcColumnIndex < 0)
            {
                return ErrorParam;
            }
            List<string> lines = src.ToList(true);
            if (CollectionHelper.IsNullOrEmpty(lines))
            {
                return ErrorParam;
            }
            List<string> appendList = append.ToList(true);
            if (CollectionHelper.IsNullOrEmpty(appendList))
            {
                return ErrorParam;
            }
            if (lines.Count != appendList.Count)
            {
                return ErrorText;
            }
            StringLineInfoGroup oInfo = StringLineInfoWk.GetLineInfoGroup(lines, charLineSplitCorrect,
                true);
            // An index that the line info reports as outside its column maximum range gives
            // ErrorParam; lines that still have fewer fields are padded further down.
            if (oInfo.IsIndexOutOfColumnMaxRange(nSrcColumnIndex))
            {
                return ErrorParam;
            }
            // Inserting before column k is inserting after column k-1, so bBefore only lowers the
            // index; before column 0 becomes -1, the prepend case.
            if (bBefore)
            {
                nSrcColumnIndex--;
            }
            if (nSrcColumnIndex <= -2)
            {
                return ErrorParam;
            }
            StringBuilder strSrcBld = new StringBuilder("");
            for (int i = 0; i < lines.Count; i++)
            {
                // An empty source line becomes the append text alone.
                if (lines[i].Length <= 0)
                {
                    strSrcBld.Append(appendList[i] + "\r\n");
                }
                else
                {
                    string[] arrItems = lines[i].Split(charLineSplitCorrect);
                    if (arrItems == null)
                    {
                        strSrcBld.Append(appendList[i] + "\r\n");
                    }
                    else
                    {
                        if (nSrcColumnIndex == -1) // 加欄在最前面
                        {
                            // The append text and one separator go in front of the unchanged line;
                            // for example, "X" before "a,b" gives "X,a,b".
                            strSrcBld.Append(appendList[i] + charLineSplitCorrect.ToString() + lines[i] + "\r\n");
                        }
                        else
                        {
                            //nSrcColumnIndex 大於 -1
                            for (int j = 0; j < arrItems.Length; j++)
                            {
                                // Fields are copied with their separators, and after field
                                // nSrcColumnIndex the separator and append text are inserted. For
                                // example, "a,b,c" with index 0 and "X" gives "a,X,b,c".
                                if (j != arrItems.Length - 1)
                                {
                                    if (j == nSrcColumnIndex)
                                    {
                                        strSrcBld.Append(arrItems[j] + charLineSplitCorrect.ToString()
                                            + appendList[i] + charLineSplitCorrect.ToString());
                                    }
                                    else
                                    {
                                        strSrcBld.Append(arrItems[j] + charLineSplitCorrect.ToString());
                                    }
                                }
                                else
                                {
                                    // At the last field, a line with no more than
                                    // nSrcColumnIndex+1 fields is padded with empty fields so the
                                    // text lands in column nSrcColumnIndex+1. For example, "a"
                                    // with index 2 gets three separators, giving "a,,,X", and
                                    // "a,b" with index 1 gets one, giving "a,b,X".
                                    if (j <= nSrcColumnIndex)
                                    {
                                        strSrcBld.Append(arrItems[j] + new string(charLineSplitCorrect, nSrcColumnIndex - j + 1)
                                            + appendList[i] + "\r\n");
                                    }
                                    else
                                    {
                                        strSrcBld.Append(arrItems[j] + "\r\n");
                                    }
                                }
                            }
                        }

                    }
                }
            }
            return strSrcBld.ToString();
        }
        #endregion
        #region 刪除欄位
        /// <summary>
        /// True when the index list is empty or the line info has no lines; otherwise the group's
        /// own range check decides.
        /// </summary>
        protected static bool IsColumnIndexsOutOfMax(string src, char lineSplit, List<int> columnIndexs)
        {
            if(CollectionHelper.IsNullOrEmpty(columnIndexs))
            {
                return true;
            }
            StringLineInfoGroup infoGroup = StringLineInfoWk.GetLineInfoGroup(src, lineSplit, true, true);
            if(CollectionHelper.IsNullOrEmpty(infoGroup.LinesInfo))
            {
                return true;
            }
            return infoGroup.IsIndexOutOfColumnMaxRange(columnIndexs);
        }
        /// <summary>
        /// Gets each requested column as CRLF-joined text and cuts it back into a list, in the
        /// order of columnIndexs. A column whose text yields no lines is left out, so the result
        /// can hold fewer lists than indexes.
        /// </summary>
        protected List<List<string>> ToListByColumnIndexs(List<int> columnIndexs, string src, char lineSplit, bool bTrim)
        {
            List<string> concatList = new List<string>();
            foreach (int columnIndex in columnIndexs)
            {
                concatList.Add(this.PriGetColumnText(src, lineSplit, columnIndex, bTrim));
            }
            List<List<string>> lstLstStr = new List<List<string>>();
            foreach(string item in concatList)
            {
                List<string> templist = item.ToList(true);
                if(!CollectionHelper.IsNullOrEmpty(templist))
                {
                    lstLstStr.Add(templist);
                }
            }
            return lstLstStr;
        }
        /// <summary>
        /// Builds a new table from selected columns of src. The comma-separated indexes are parsed,
        /// deduplicated, range-checked against ColumnMinMax and turned into a new index list by
        /// ReverseListByMax. The columns at those indexes are then pulled out and joined row by row
        /// with the separator.
        /// </summary>
        protected string PriRemoveColumnText(string src, string charLineSplit, string arrColumnIndexes, bool bTrim)
        {           
            const string splitArrNumbers = ",";
            char charLineSplitCorrect = ToCorrectSplitChar(charLineSplit);
            // 索引號碼
            int nSrcErrorIndex = 1;
            if (StrUtils.IsNullOrEmpty(src))
            {
                return ErrorParam + nSrcErrorIndex.ToString();
            }
            List<int> columnIndexs = ConvertStringToList(arrColumnIndexes, splitArrNumbers);
            nSrcErrorIndex++;
            if (CollectionHelper.IsNullOrEmpty(columnIndexs))
            {
                return ErrorParam + nSrcErrorIndex.ToString();
            }
            // Distinct keeps first occurrences in order, so "3,1,3" becomes 3, 1.
            columnIndexs = columnIndexs.Distinct().ToList();
            nSrcErrorIndex++;
            if (CollectionHelper.IsNullOrEmpty(columnIndexs))
            {
                return ErrorParam + nSrcErrorIndex.ToString();
            }
            
            StringLineInfoGroup infoGroup = StringLineInfoWk.GetLineInfoGroup(src,
                charLineSplitCorrect, true,true);
            nSrcErrorIndex++;
            if (infoGroup.ColumnMinMax.IsIndexOutOfColumnMaxRange(columnIndexs))
            {
                return ErrorParam + nSrcErrorIndex.ToString();
            }
            List<int> columnIndexsReverse = infoGroup.ColumnMinMax.ReverseListByMax(columnIndexs);
            nSrcErrorIndex++;
            if (CollectionHelper.IsNullOrEmpty(columnIndexsReverse))
            {
                return ErrorParam + nSrcErrorIndex.ToString();
            }
            columnIndexsReverse = columnIndexsReverse.Distinct().ToList();
            nSrcErrorIndex++;
            if (CollectionHelper.IsNullOrEmpty(columnIndexsReverse))
            {
                return ErrorParam + nSrcErrorIndex.ToString();
            }
            // Columns come out in the order of columnIndexsReverse, and Concat joins them by row,
            // so the first column's row count sets the number of output rows.
            List<List<string>> concatList = this.ToListByColumnIndexs(columnIndexsReverse, src, charLineSplitCorrect,bTrim);
            nSrcErrorIndex++;
            if (CollectionHelper.IsNullOrEmpty(concatList))
            {
                return ErrorParam + nSrcErrorIndex.ToString();
            }
            return ConcatAndToString(concatList, charLineSplitCorrect.ToString());
        }
        #endregion
        #region 俐落才
        /// <summary>
        /// Keeps the first line that contains detect and drops every later one, leaving other lines
        /// in place. With zero or one matching line, src comes back unchanged rather than
        /// re-joined; otherwise each kept line gets CRLF. For example, lines "a x", "b", "c x" with
        /// "x" give "a x" and "b". Empty input, or a null or empty detect, gives an empty string.
        /// </summary>
        protected static string PriLineRemoveOtherLineHas(string src, string detect)
        {
            List<string> lstLines = src.ToList(true);
            if (CollectionHelper.IsNullOrEmpty(lstLines))
            {
                return "";
            }
            if (detect == null)
            {
                return "";
            }
            if (detect.Length <= 0)
            {
                return "";
            }
            // One slot per line, holding -1 for no match and the line's own index for a match;
            // lst2 below gathers the matches in ascending order.
            List<int> lstLinesIndexHasDetect = new List<int>();
            for (int i = 0; i < lstLines.Count; i++)
            {
                lstLinesIndexHasDetect.Add(-1);
            }
            if (lstLines.Count != lstLinesIndexHasDetect.Count)
            {
                return "";
            }
            for (int i = 0; i < lstLines.Count; i++)
            {
                if (lstLines[i] != null && lstLines[i].Length > 0)
                {
                    if (lstLines[i].Contains(detect))
                    {
                        lstLinesIndexHasDetect[i] = i;
                    }
                }
            }
            List<int> lst2 = new List<int>();
            foreach(int item in lstLinesIndexHasDetect)
            {
                if(item>-1)
                {
                    lst2.Add(item);
                }
            }        
            if (lst2.Count <= 0)
            {
                return src;
            }
            StringBuilder sbldBack = new StringBuilder("");
            if (lst2.Count == 1)
            {
                return src;
            }
            else if (lst2.Count > 1)
            {
                // bIn turns on at the first matching line (lst2[0]) only after that line is
                // written, so only later matches are skipped.
                bool bIn = false;
                for (int line = 0; line < lstLines.Count; line++)
                {
                    if (!lstLines[line].Contains(detect))
                    {
                        sbldBack.Append(lstLines[line] + "\r\n");
                    }
                    else
                    {
                        if (!bIn)
                        {
                            sbldBack.Append(lstLines[line] + "\r\n");
                        }
                        if (line == lst2[0])
                        {
                            bIn = true;
                        }
                    }
                }
            }
            return sbldBack.ToString();
        }
        #endregion
    }
}
