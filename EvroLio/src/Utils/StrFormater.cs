using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Text;
using System;

namespace EvroLio.Utils
{
    /// <summary>
    /// One run of either digits or non-digits found by MarkDigit; Index -1 and Length 0 mean the
    /// run was never filled.
    /// </summary>
    public class DigitNumberMaker
    {
        public bool IsDigit { get; set; }

        public int Index { get; set; }
        public string Value { get; set; }

        public int Length { get; set; }

        public DigitNumberMaker()
        {
            this.IsDigit = false;
            this.Index = -1;
            this.Length = 0;
            this.Value = "";
        }

        public void SetValue(string val)
        {
            this.Value = val;
        }
    }

    /// <summary>
    /// Exactly one of Nums and NotNums is filled per entry; the other keeps its default values.
    /// </summary>
    public class NumberMaker
    {
        public DigitNumberMaker Nums { get; set; }
        public DigitNumberMaker NotNums { get; set; }

        public NumberMaker()
        {
            Nums = new DigitNumberMaker();
            NotNums = new DigitNumberMaker();
        }
    }

    /// <summary>
    /// One run of ASCII letters found by MarkEnglish, with its start Index and Length in the source
    /// string.
    /// </summary>
    public class CommonStringMaker
    {
        public int Index { get; set; }
        public string Value { get; set; }

        public int Length { get; set; }

        public CommonStringMaker()
        {
            this.Index = -1;
            this.Length = 0;
            this.Value = "";
        }

        public void SetValue(string val)
        {
            this.Value = val;
        }
    }

    public class StrFormater
    {

        /// <summary>
        /// Index i in ChiDigitNumbers and NormalNumbers must hold the same digit, since the two
        /// conversions pair them by position.
        /// </summary>
        public static readonly string[] ChiDigitNumbers = new string[] { "０", "１", "２", "３", "４", "５", "６", "７", "８", "９" };
        public static readonly string[] NormalNumbers = new string[] { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9" };

        public static readonly string[] ChiNums = new string[] { "零", "一", "二", "三", "四", "五", "六", "七", "八", "九" };
        /// <summary>
        /// Units within one four-digit group: ones, tens, hundreds, thousands.
        /// </summary>
        public static readonly string[] DigitsUnits = new string[] { "", "十", "百", "千" };
        public static readonly string[] ThousandUnits = new string[] { "", "萬", "億", "萬億" };
        public static readonly string TChiZero = "零";
        public static readonly string TChiDot = "點";

        public StrFormater()
        {

        }

        /// <summary>
        /// 中文數字 轉成 數字
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static string ChiDigitToDigit(string src)
        {
            if (src == null)
            {
                return src;
            }

            string retStr = src;
            for (int digitIndex = 0; digitIndex < StrFormater.ChiDigitNumbers.Length; digitIndex++)
            {
                retStr = retStr.Replace(StrFormater.ChiDigitNumbers[digitIndex], StrFormater.NormalNumbers[digitIndex]);
            }

            return retStr;
        }

        /// <summary>
        /// convert normal numbers to chi digit numbers
        /// 數字 轉成 中文數字
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static string DigitToChiDigit(string src)
        {
            if (src == null)
            {
                return src;
            }

            string retStr = src;
            for (int digitIndex = 0; digitIndex < StrFormater.NormalNumbers.Length; digitIndex++)
            {
                retStr = retStr.Replace(StrFormater.NormalNumbers[digitIndex], StrFormater.ChiDigitNumbers[digitIndex]);
            }

            return retStr;
        }

        /// <summary>
        /// 檢查字w,是否為換行符號
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        public static bool IsCharReturnOrEnd(char c)
        {
            // 如果為\r==13,\n==10,表示為換行符號，不須理會
            if (c == '\r' || c == '\n')
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 檢查字w,是否為定位符號
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        public static bool IsCharTab(char c)
        {
            if (c == '\t')
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 移除換行符號"\r","\n","\r\n"
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static string RemoveNewLine(string src)
        {
            if (src == null)
            {
                return src;
            }

            // \r and \n are removed one by one first, so the final NewLine replacement never finds
            // a match.
            return src.Replace("\r", "").Replace("\n", "").Replace(System.Environment.NewLine, "");
        }

        /// <summary>
        /// remove no text lines
        /// 移除沒有文字的行
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static string RemoveNoTextLine(string src)
        {
            if (src == null)
            {
                return src;
            }

            // Lines are rejoined with NewLine after each, so the result always ends with a line
            // break when any line remains.
            List<string> lines = GetLines(src, true);
            System.Text.StringBuilder retBuilder = new System.Text.StringBuilder();
            for (int i = 0; i < lines.Count; i++)
            {
                retBuilder.Append(lines[i] + System.Environment.NewLine);
            }

            return retBuilder.ToString();
        }

        /// <summary>
        /// 移除空白
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static string RemoveSpace(string src)
        {
            if (src == null)
            {
                return src;
            }

            return src.Replace(" ", "");
        }

        /// <summary>
        /// 移除定位符號
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static string RemoveTab(string src)
        {
            if (src == null)
            {
                return src;
            }

            return src.Replace("\t", "");
        }

        /// <summary>
        /// get lines
        /// 取得 多行字串
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static List<string> GetLines(string src, bool removeNoTextLine)
        {
            // Null and empty input both give an empty list, so callers never receive null here.
            if (src.IsNullOrEmpty())
            {
                return new List<string>();
            }

            if (removeNoTextLine == true)
            {
                return src.ToListRemoveNoTextLine(false);
            }

            return src.ToList(false);
        }

        /// <summary>
        /// 轉成 Word字碼
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static string ToWordCode(char src)
        {
            uint asc = (uint)src;
            return "" + asc;
        }

        /// <summary>
        /// encode html string
        /// 編碼 網頁內容字串
        /// </summary>
        /// <param name="srcEncoding"></param>
        /// <param name="dstEncoding"></param>
        /// <param name="srcStr"></param>
        /// <returns></returns>
        public static string EncodeStr(System.Text.Encoding srcEncoding, System.Text.Encoding dstEncoding, string srcStr)
        {
            byte[] srcBytes;
            byte[] dstBytes;

            srcBytes = srcEncoding.GetBytes(srcStr);
            // Characters that dstEncoding cannot represent are replaced by that encoding's
            // fallback rather than raising an error.
            dstBytes = System.Text.Encoding.Convert(srcEncoding, dstEncoding, srcBytes);

            return (dstEncoding.GetString(dstBytes));
        }

        /// <summary>
        /// covert number to chinese number
        /// 轉換 阿拉伯 數字 至 中文數字
        /// </summary>
        /// <param name="x">number 的輸入</param>
        /// <returns>傳出 中文數字</returns>
        public static string ConvertToChinese(decimal x)
        {
            // Formats the decimal with a letter marker after every digit place, strips redundant
            // zeros and markers with the regex, then maps each remaining character to a Chinese
            // word by its offset from '-'.
            return Regex.Replace(
                            Regex.Replace(x.ToString("#L#E#D#C#K#E#D#C#J#E#D#C#I#E#D#C#H#E#D#C#G#E#D#C#F#E#D#C#.0B0A"),
                                @"((?<=-|^)[^1-9]*)|((?'z'0)[0A-E]*((?=[1-9])|(?'-z'(?=[F-L\.]|$))))|((?'b'[F-L])(?'z'0)[0A-L]*((?=[1-9])|(?'-z'(?=[\.]|$))))",
                                "${b}${z}"), ".", m => "負 空零一二三四五六七八九空空空空空空空分角十百千萬億兆京垓秭穰"[m.Value[0] - '-'].ToString());
        }

        /// <summary>
        /// convert number to chinese number 2
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        public static string ConvertChineseNumber(decimal number)
        {
            // 中文數字
            string[] ChiNums = new string[] { "零", "一", "二", "三", "四", "五", "六", "七", "八", "九" };
            // 單位
            string[] units = new string[] { "", "萬", "億", "兆", "京", "垓", "秭", "穰" };

            StringBuilder sb = new StringBuilder();
            // Only the integer part without sign is walked here; the sign and the fraction are
            // added at the end.
            string numStr = decimal.Truncate(Math.Abs(number)).ToString(CultureInfo.InvariantCulture);
            // Each digit takes the unit for its place counted from the right; for 305, 3 takes 百,
            // 0 sets the zero flag, 5 takes "" giving 三百零五.
            int unitIndex = numStr.Length;
            bool isPrevZero = false;
            bool isGroupNonZero = false;
            foreach (char digit in numStr)
            {
                unitIndex--;
                // A zero is never written directly; it is written once before the next non-zero
                // digit, so 1005 gives 一千零五 and trailing zeros vanish, 1000 gives 一千.
                if (digit > '0')
                {
                    if (isPrevZero == true)
                    {
                        sb.Append(ChiNums[0]);
                        isPrevZero = false;
                    }
                    sb.Append(ChiNums[digit - '0'] + DigitsUnits[unitIndex % 4]);
                    isGroupNonZero = true;
                }
                else
                {
                    isPrevZero = true;
                }
                if (unitIndex % 4 == 0 && isGroupNonZero)
                {
                    sb.Append(units[unitIndex / 4]);
                    isGroupNonZero = false;
                }
            }

            // Only an all-zero integer part leaves the builder empty, so it starts with 零.
            if (sb.Length == 0)
            {
                sb.Append(ChiNums[0]);
            }
            string fracStr = (Math.Abs(number) - decimal.Truncate(Math.Abs(number))).ToString(CultureInfo.InvariantCulture).TrimEnd('0');
            if (fracStr.Length > 2)
            {
                sb.Append(TChiDot);
                foreach (char fracDigit in fracStr.Substring(2))
                {
                    sb.Append(ChiNums[fracDigit - '0']);
                }
            }
            if (number < 0)
            {
                sb.Insert(0, "負");
            }
            return sb.ToString();
        }

        /// <summary>
        /// convert number to chinese number 3
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        public static string ConvertChineseNumber(string number)
        {
            // 單位
            string[] units = new string[] { "", "十", "百", "千", "萬", "十萬", "百萬", "千萬", "億", "十億", "百億", "千億", "兆", "十兆", "百兆", "千兆" };

            StringBuilder sb = new StringBuilder();
            // Any character other than a digit, such as a sign or a space, falls outside ChiNums;
            // more than sixteen digits fall outside units.
            string numStr = number.ToString();
            int unitIndex = numStr.Length;
            bool isPrevZero = false;
            bool isGroupNonZero = false;
            foreach (char digit in numStr)
            {
                unitIndex--;
                if (digit > '0')
                {
                    if (isPrevZero == true)
                    {
                        sb.Append(ChiNums[0]);
                        isPrevZero = false;
                    }
                    sb.Append(ChiNums[digit - '0'] + DigitsUnits[unitIndex % 4]);
                    isGroupNonZero = true;
                }
                else
                {
                    isPrevZero = true;
                }
                if (unitIndex % 4 == 0 && isGroupNonZero)
                {
                    sb.Append(units[unitIndex]);
                    isGroupNonZero = false;
                }
            }

            if (sb.Length == 0)
            {
                return ChiNums[0];
            }
            return sb.ToString();
        }

        /// <summary>
        /// convert number to chinese number 4
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        public static string ConvertChineseNumber(uint number)
        {
            // 中文數字
            string[] ChiNums = new string[] { "零", "一", "二", "三", "四", "五", "六", "七", "八", "九" };
            // 單位
            string[] units = new string[] { "", "十", "百", "千", "萬", "十萬", "百萬", "千萬", "億", "十億", "百億", "千億", "兆", "十兆", "百兆", "千兆" };

            StringBuilder sb = new StringBuilder();
            // uint has at most ten digits, so the index into units stays within its sixteen
            // entries.
            string numStr = number.ToString();
            int unitIndex = numStr.Length;
            bool isPrevZero = false;
            bool isGroupNonZero = false;
            foreach (char digit in numStr)
            {
                unitIndex--;
                if (digit > '0')
                {
                    if (isPrevZero == true)
                    {
                        sb.Append(ChiNums[0]);
                        isPrevZero = false;
                    }
                    sb.Append(ChiNums[digit - '0'] + DigitsUnits[unitIndex % 4]);
                    isGroupNonZero = true;
                }
                else
                {
                    isPrevZero = true;
                }
                if (unitIndex % 4 == 0 && isGroupNonZero)
                {
                    sb.Append(units[unitIndex]);
                    isGroupNonZero = false;
                }
            }

            if (sb.Length == 0)
            {
                return ChiNums[0];
            }
            return sb.ToString();
        }

        /// <summary>
        /// split line and get the item at the index
        /// 分割字串 取得 指定位置的項目
        /// </summary>
        /// <param name="src"></param>
        /// <param name="splitWord"></param>
        /// <param name="itemIndex"></param>
        /// <returns></returns>
        public static string SplitLine(string src, char splitWord, int itemIndex)
        {
            // src must not be null; an out-of-range itemIndex returns null rather than throwing.
            string[] items = src.Split(splitWord, StringSplitOptions.None);
            string retStr = null;
            if (items != null && itemIndex >= 0 && itemIndex < items.Length && items.Length != 0)
            {
                retStr = items[itemIndex] ?? "";
            }

            return retStr;
        }

        /// <summary>
        /// split line and get the last item
        /// 分割字串 取得 最後的項目
        /// </summary>
        /// <param name="src"></param>
        /// <param name="splitWord"></param>
        /// <returns></returns>
        public static string SplitLineLastItem(string src, char splitWord)
        {
            string[] items = src.Split(splitWord, StringSplitOptions.None);
            string retStr = null;
            if (items != null && items.Length != 0)
            {
                retStr = items[items.Length - 1] ?? "";
            }

            return retStr;
        }

        /// <summary>
        /// replace the pattern with new line
        /// 將 指定字串 換成 換行符號
        /// </summary>
        /// <param name="src"></param>
        /// <param name="pattern"></param>
        /// <returns></returns>
        public static string SpecToNewLine(string src, string pattern)
        {
            // Null or empty src, and a null or empty pattern, all return an empty string rather
            // than the input.
            if (src.IsNullOrEmpty())
            {
                return "";
            }

            if (pattern == null)
            {
                return "";
            }

            if (pattern.Length <= 0)
            {
                return "";
            }

            return src.Replace(pattern, System.Environment.NewLine) ?? "";
        }

        /// <summary>
        /// check a string contains gb code
        /// 檢查 一個字串是否含有 Gb中文碼
        /// </summary>
        /// <param name="testStr"></param>
        /// <returns></returns>
        public static bool IsContainsChineseGB(string testStr)
        {
            // Returns true when any character is GB2312 or GBK double-byte; an empty string
            // gives false.
            foreach (char word in testStr.ToCharArray())
            {
                if (IsGBCode(word.ToString()) || IsGBKCode(word.ToString()))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// check str contains big5 chinese
        /// 測試 字串中是否含有 big5 中文碼
        /// </summary>
        /// <param name="testStr"></param>
        /// <returns></returns>
        public static bool IsContainsBig5(string testStr)
        {
            // Like IsContainsChineseGB, this returns true when any character is Big5 double-byte,
            // and an empty string gives false.
            foreach (char word in testStr.ToCharArray())
            {
                if (IsBig5Code(word.ToString()))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// it is the Gb2312 encode
        /// 測試 是否為 Gb2312 中文碼
        /// </summary>
        /// <param name="word"></param>
        /// <returns></returns>
        static bool IsGBCode(string word)
        {
            // Only the first two bytes are checked: lead byte 176 to 247 and trail byte 160 to
            // 254.
            byte[] bytes = System.Text.Encoding.GetEncoding("GB2312").GetBytes(word);
            // Encodings other than UTF-8 and Latin ones may need CodePagesEncodingProvider
            // registered before GetEncoding finds them.
            if (bytes.Length <= 1)   // if there is only one byte, it is also not Chinese
                return false;
            byte byte1 = bytes[0];
            byte byte2 = bytes[1];
            if (byte1 >= 176 && byte1 <= 247 && byte2 >= 160 && byte2 <= 254) //判断是不是汉字  , 
            {
                return true;
            }

            return false;
        }//end of IsGBCode

        /// <summary>
        /// it is the Gbk encode
        /// 測試 是否為 Gbk 中文碼
        /// </summary>
        /// <param name="word"></param>
        /// <returns></returns>
        static bool IsGBKCode(string word)
        {
            byte[] bytes = System.Text.Encoding.GetEncoding("GBK").GetBytes(word.ToString());
            if (bytes.Length <= 1)   // if there is only one byte, it is also not Chinese
                return false;
            byte byte1 = bytes[0];
            byte byte2 = bytes[1];
            if (byte1 >= 0x81 && byte1 <= 0xFE &&
                byte2 >= 0x40 && byte2 <= 0xFE
                )//判断是不是汉字  , 
            {
                return true;
            }
            return false;
        }//end of IsGBKCode

        /// <summary>
        /// it is the big5 encode
        /// 測試 是否為 big5 中文碼
        /// </summary>
        /// <param name="word"></param>
        /// <returns></returns>
        static bool IsBig5Code(string word)
        {
            byte[] bytes = System.Text.Encoding.GetEncoding("Big5").GetBytes(word.ToString());
            if (bytes.Length <= 1)   // if there is only one byte, it is also not Chinese
                return false;
            byte byte1 = bytes[0];
            byte byte2 = bytes[1];
            if (byte1 >= 0x81 && byte1 <= 0xFE &&
                ((byte2 >= 0x40 && byte2 <= 0x7E) || (byte2 >= 0xA1 && byte2 <= 0xFE))
                )//判断是不是汉字  , 
            {
                return true;
            }
            return false;
        }//end of IsBig5Code

        /// <summary>
        /// repeat all lines
        /// 重複出現 多行內容
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static string RepeatAllLine(string src)
        {
            if (src.IsNullOrEmpty())
            {
                return null;
            }

            List<string> tList = GetLines(src, true);

            if (tList.IsNullOrEmpty())
            {
                return null;
            }

            StringBuilder firstBuilder = new StringBuilder("");
            foreach (var each in tList)
            {
                firstBuilder.Append(each + Environment.NewLine);
            }

            // Appends the builder's own text to itself, so the whole block appears twice; "a"
            // becomes "a\r\na\r\n" on Windows.
            return firstBuilder.Append(firstBuilder.ToString()).ToString();
        }

        /// <summary>
        /// 移除兩端空白行
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static string TrimLine(string src)
        {
            return TrimLine(src, false);
        }

        /// <summary>
        /// 移除啟始處空白行
        /// trim start lines, remove blank line in the start position
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static string TrimStartLine(string src)
        {
            return TrimStartLine(src, false);
        }

        /// <summary>
        /// 移除尾端空白行
        /// trim end lines, remove blank line in the end position
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static string TrimEndLine(string src)
        {
            return TrimEndLine(src, false);
        }

        /// <summary>
        /// 移除兩端空白行且移除沒有文字的多行字串
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static string TrimLineRemoveNoTextLine(string src)
        {
            return TrimLine(src, true);
        }

        /// <summary>
        /// 移除啟始處文字且移除沒有文字的多行字串
        /// trim start lines and remove no text lines, remove blank line in the start position
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static string TrimStartLineRemoveNoTextLine(string src)
        {
            return TrimStartLine(src, true);
        }

        /// <summary>
        /// 移除尾端文字且移除沒有文字的多行字串
        /// trim end lines and remove no text lines,  remove blank line in the end position
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static string TrimEndLineRemoveNoTextLine(string src)
        {
            return TrimEndLine(src, true);
        }

        /// <summary>
        /// 移除兩端空白行且移除沒有文字的多行字串
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static string TrimLine(string src, bool removeNoTextLine)
        {
            return TrimLine(src, removeNoTextLine, TrimFlag.Normal);
        }

        /// <summary>
        /// 移除啟始處空白行且移除沒有文字的多行字串
        /// trim start lines and remove no text lines, remove blank line in the start position
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static string TrimStartLine(string src, bool removeNoTextLine)
        {
            return TrimLine(src, removeNoTextLine, TrimFlag.Start);
        }

        /// <summary>
        /// 移除尾端空白行且移除沒有文字的多行字串
        /// trim end lines and remove no text lines,  remove blank line in the end position
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static string TrimEndLine(string src, bool removeNoTextLine)
        {
            return TrimLine(src, removeNoTextLine, TrimFlag.End);
        }

        /// <summary>
        /// 移除兩端空白行且移除沒有文字的多行字串
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static string TrimLine(string src, bool removeNoTextLine, TrimFlag trimFlag)
        {
            // Null or empty src leads to a null result, not an empty string.
            var tList = GetLines(src, removeNoTextLine);

            if (tList.IsNullOrEmpty())
            {
                return null;
            }

			StringBuilder firstBuilder = new StringBuilder();
            foreach (var each in tList)
            {
                // Exactly one of the three branches runs per line because the TrimFlag values are
                // distinct.
                if (trimFlag == TrimFlag.Normal)
                {
                    firstBuilder.Append(each.Trim() + Environment.NewLine);
                }
                if (trimFlag == TrimFlag.Start)
                {
	                firstBuilder.Append(each.TrimStart() + Environment.NewLine);
                }
                if (trimFlag == TrimFlag.End)
                {
	                firstBuilder.Append(each.TrimEnd() + Environment.NewLine);
                }
            }

            return firstBuilder.ToString();
        }

        public static string ReplaceIgnoreCase(string source, string oldValue, string newValue, StringComparison comparisonType)
        {
            // A null source or oldValue throws here; an empty oldValue returns source unchanged,
            // avoiding an endless loop.
            if (source.Length == 0 || oldValue.Length == 0)
                return source;
            StringBuilder result = new StringBuilder();
            int lastPos = 0;
            int pos = 0;
            // Search resumes after the last match, so replacements never overlap and newValue text
            // is never searched again.
            while ((pos = source.IndexOf(oldValue, lastPos, comparisonType)) > -1)
            {
                result.Append(source, lastPos, pos - lastPos);
                result.Append(newValue);
                lastPos = pos + oldValue.Length;
            }

            result.Append(source, lastPos, source.Length - lastPos);

            return result.ToString();
        }

        /// <summary>
        /// is english big
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        public static bool IsEnglishBig(char c)
        {
            //A 65
            //Z 90
            //a 97
            //z 122
            if (c >= 65 && c <= 90)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// is english small
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        public static bool IsEnglishSmall(char c)
        {
            //A 65
            //Z 90
            //a 97
            //z 122
            if (c >= 97 && c <= 122)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// is english
        /// </summary>
        /// <param name="inSrc"></param>
        /// <returns></returns>
        public static bool IsEnglish(char inSrc)
        {
            return IsEnglishBig(inSrc) || IsEnglishSmall(inSrc);
        }

        /// <summary>
        /// have english in string
        /// </summary>
        /// <param name="inSrc"></param>
        /// <returns></returns>
        public static bool HaveEnglish(string inSrc)
        {
            if (inSrc.IsNullOrEmpty())
            {
                return false;
            }

            string retSrc = inSrc;
            var has = false;
            foreach (var each in retSrc)
            {
                if (IsEnglish(each))
                {
                    has = true;
                    break;
                }
            }

            return has;
        }

        /// <summary>
        /// marking all numbers in string
        /// inSrc, string to be marked
        /// returns List the NumberMaker, will save original sequence in string
        /// </summary>
        /// <param name="inSrc"></param>
        /// <returns></returns>
        public static List<NumberMaker> MarkDigit(string inSrc)
        {
            if (inSrc.IsNullOrEmpty())
            {
                return null;
            }

            // Full-width digits are turned into ASCII first, so Index and Length refer to the
            // converted string, which has the same length.
            string tSrc = ChiDigitToDigit(inSrc);
            if (tSrc.IsNullOrEmpty())
            {
                return null;
            }

            List<NumberMaker> retList = new List<NumberMaker>();

            for (int i = 0; i < tSrc.Length; i++)
            {
                NumberMaker tMaker = new NumberMaker();
                // char.IsDigit also accepts other Unicode decimal digits, not only 0 to 9.
                if (char.IsDigit(tSrc[i]))
                {
                    tMaker.Nums.IsDigit = true;
                    tMaker.Nums.Index = i;
                    tMaker.Nums.Length = 1;
                    tMaker.Nums.Value += tSrc[i];

                    var highIndex = i + 1;
                    if (highIndex < tSrc.Length)
                    {
                        bool contains;
                        // After a digit, '.' and ',' extend the run, so "1,234.5" is one entry; a
                        // run may end in a separator, as in "3." followed by a letter.
                        for (int j = highIndex; j < tSrc.Length; j++)
                        {
                            if (char.IsDigit(tSrc[j]))
                            {
                                tMaker.Nums.Length += 1;
                                tMaker.Nums.Value += tSrc[j];
                                // Advancing i here together with the loop's own i++ skips every
                                // character already consumed by this run.
                                i = i + 1;

                                contains = true;
                            }
                            else if (tSrc[j] == '.')
                            {
                                tMaker.Nums.Length += 1;
                                tMaker.Nums.Value += tSrc[j];
                                i = i + 1;

                                contains = true;
                            }
                            else if (tSrc[j] == ',')
                            {
                                tMaker.Nums.Length += 1;
                                tMaker.Nums.Value += tSrc[j];
                                i = i + 1;

                                contains = true;
                            }
                            else
                            {
                                contains = false;
                            }

                            if (contains == false)
                            {
                                break;
                            }
                        }
                    }
                }
                else
                {
                    tMaker.NotNums.IsDigit = false;
                    tMaker.NotNums.Index = i;
                    tMaker.NotNums.Length = 1;
                    tMaker.NotNums.Value += tSrc[i];

                    var highIndex = i + 1;
                    if (highIndex < tSrc.Length)
                    {
                        bool contains;
                        for (int j = highIndex; j < tSrc.Length; j++)
                        {
                            if (!char.IsDigit(tSrc[j]))
                            {
                                tMaker.NotNums.Length += 1;
                                tMaker.NotNums.Value += tSrc[j];
                                i = i + 1;

                                contains = true;
                            }
                            else
                            {
                                contains = false;
                            }

                            if (contains == false)
                            {
                                break;
                            }
                        }
                    }
                }

                if (tMaker != null)
                {
                    retList.Add(tMaker);
                }
            }

            return retList;
        }

        /// <summary>
        /// marking all english in string
        /// </summary>
        /// <param name="inSrc"></param>
        /// <returns></returns>
        public static List<CommonStringMaker> MarkEnglish(string inSrc)
        {
            if (inSrc.IsNullOrEmpty())
            {
                return null;
            }

            string tSrc = inSrc;
            List<CommonStringMaker> retList = new List<CommonStringMaker>();

            // Returns an empty list when no letters are present, but null for null or empty input.
            if (!HaveEnglish(tSrc))
            {
                return retList;
            }

            for (int i = 0; i < tSrc.Length; i++)
            {
                if (IsEnglishBig(tSrc[i]) || IsEnglishSmall(tSrc[i]))
                {
                    CommonStringMaker tMaker = new CommonStringMaker();
                    tMaker.Index = i;
                    tMaker.Length = 1;
                    tMaker.Value += tSrc[i];

                    var highIndex = i + 1;
                    if (highIndex < tSrc.Length)
                    {
                        bool contains;
                        for (int j = highIndex; j < tSrc.Length; j++)
                        {
                            if (IsEnglishBig(tSrc[j]) || IsEnglishSmall(tSrc[j]))
                            {
                                tMaker.Length += 1;
                                tMaker.Value += tSrc[j];
                                i = i + 1;

                                contains = true;
                            }
                            else
                            {
                                contains = false;
                            }

                            if (contains == false)
                            {
                                break;
                            }
                        }
                    }
                    retList.Add(tMaker);
                }
            }

            return retList;
        }
    }
}
