/*
 * String helpers for trimming, splitting text into lines, parsing numbers with the invariant
 * culture, and checking path text. The parse helpers never throw on bad input: a failed parse
 * gives 0 or false, so a caller cannot tell the text "0" apart from text that is not a number.
 */
using System.Globalization;
using System.Text;

namespace EvroLio.Utils
{
    /// <summary> 字串工具, 可作延伸方法使用 </summary>
    public static class StrUtils
    {
        /// <summary>
        /// Returns the same string reference, not a new copy.
        /// </summary>
        public static string Copy(this string src) => src;

        /// <summary> null 傳回空字串, 其餘去頭尾空白 </summary>
        public static string Trim(string src) => src == null ? string.Empty : src.Trim();

        /// <summary> 去頭尾空白及換行 </summary>
        public static string TrimPower(string src) => Trim(src).Trim('\r', '\n', '\t', ' ');

        public static bool IsNullOrEmpty(this string src) => string.IsNullOrEmpty(src);

        /// <summary>
        /// Unlike IsNullOrEmpty, this also treats whitespace-only text as empty.
        /// </summary>
        public static bool IsEmpty(string src) => string.IsNullOrWhiteSpace(src);

        /// <summary>
        /// Null counts as shorter than any length; for example, "ab" with length 3 gives true.
        /// </summary>
        public static bool IsNullOrEmptyLengthLessThan(string src, int length) => src == null || src.Length < length;

        /// <summary> 分成多行; bTrimLineOrRemoveRN 為 true 時每行去頭尾空白 </summary>
        public static List<string> ToList(this string src, bool bTrimLineOrRemoveRN = false)
        {
            var result = new List<string>();
            if (src == null) return result;
            // Each \r\n first becomes one \n so it is not split into two lines, and a lone \r
            // still ends a line. For example, "a\r\nb\rc" gives a, b and c.
            var lines = src.Replace("\r\n", "\n").Split('\n', '\r');
            // A newline at the end closes the last line; it does not open another one.
            var count = lines.Length > 1 && lines[^1].Length == 0 ? lines.Length - 1 : lines.Length;
            // For example, "a\n" splits into a and an empty string, and the count drops the empty
            // tail, leaving only a. An empty source still gives one empty line.
            for (int i = 0; i < count; i++)
            {
                result.Add(bTrimLineOrRemoveRN ? lines[i].Trim() : lines[i]);
            }
            return result;
        }

        /// <summary> 分成多行, 移除沒有文字的行 </summary>
        public static List<string> ToListRemoveNoTextLine(this string src, bool bTrimLineOrRemoveRN = false)
        {
            // Lines that are blank after splitting are dropped whether or not trimming is on, so
            // whitespace-only lines never survive.
            return ToList(src, bTrimLineOrRemoveRN).Where(line => !string.IsNullOrWhiteSpace(line)).ToList();
        }

        /// <summary>
        /// NumberStyles.Integer allows surrounding whitespace and a leading sign, but no thousands
        /// separators or decimal point.
        /// </summary>
        public static bool IsNumeric(this string src) => int.TryParse(src, NumberStyles.Integer, CultureInfo.InvariantCulture, out _);

        public static bool IsLongNumeric(string src) => long.TryParse(src, NumberStyles.Integer, CultureInfo.InvariantCulture, out _);

        /// <summary>
        /// Text out of Int32 range, such as "3000000000", fails to parse and gives 0.
        /// </summary>
        public static int ToInt32(this string src) => int.TryParse(src, NumberStyles.Integer, CultureInfo.InvariantCulture, out var v) ? v : 0;

        public static long ToInt64(string src) => long.TryParse(src, NumberStyles.Integer, CultureInfo.InvariantCulture, out var v) ? v : 0;

        /// <summary>
        /// A negative number such as "-1" fails the uint parse and gives 0.
        /// </summary>
        public static uint ToUInt32(string src) => uint.TryParse(src, NumberStyles.Integer, CultureInfo.InvariantCulture, out var v) ? v : 0;

        /// <summary>
        /// NumberStyles.Float accepts a decimal point and an exponent, but not thousands
        /// separators.
        /// </summary>
        public static bool IsDecimal(this string src) => double.TryParse(src, NumberStyles.Float, CultureInfo.InvariantCulture, out _);

        public static double ToDouble(this string src) => ToDoubleTry(src);

        public static double ToDoubleTry(string src) => double.TryParse(src, NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : 0;

        /// <summary> 去掉最後一個字元 </summary>
        public static string RemoveLast(string src) => string.IsNullOrEmpty(src) ? string.Empty : src.Substring(0, src.Length - 1);

        /// <summary> 結尾是 c 時去掉它 </summary>
        public static void RemoveLast(StringBuilder src, char c)
        {
            // Shrinking Length drops the last character in place. An empty builder, or one with a
            // different last character, is left as it is.
            if (src.Length > 0 && src[src.Length - 1] == c) src.Length--;
        }

        /// <summary> 是否為合法的目錄路徑文字 </summary>
        public static bool IsDirectory(string path) => !IsEmpty(path) && path.IndexOfAny(Path.GetInvalidPathChars()) < 0;

        /// <summary> 是否為合法的檔案路徑文字 </summary>
        public static bool IsFile(string path) => IsDirectory(path) && !string.IsNullOrEmpty(Path.GetFileName(path));
    }
}
