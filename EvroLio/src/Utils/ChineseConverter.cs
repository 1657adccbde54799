/*
 * Converts Chinese text between simplified and traditional script through the Windows LCMapString
 * and LCMapStringEx functions in kernel32. The LCID-based T2S and S2T overloads take or build a
 * numeric locale, where MakeLocaleID packs the primary language, sublanguage and sort ID, and they
 * return the raw mapping. The T2SEx and S2TEx overloads take a locale name, or a small uint
 * selector turned into one, and then run CorrectLast, which rewrites listed word forms using
 * parallel error and correct tables. Each conversion returns its input unchanged when the native
 * call returns zero.
 */
using System;
using System.Runtime.InteropServices;
namespace EvroLio.Utils
{
    public partial class ChineseConverter
    {
        /// <summary>
        /// Locale names for LCMapStringEx: an empty name selects the invariant locale, null selects
        /// the user default, and this reserved name selects the system default.
        /// </summary>
        internal const string LOCALE_NAME_INVARIANT = "";
        internal const string LOCALE_NAME_USER_DEFAULT = null;
        internal const string LOCALE_NAME_SYSTEM_DEFAULT = "!x-sys-default-locale";
        /// <summary>
        /// Numeric selectors that T2SEx and S2TEx translate into the matching locale names above;
        /// values other than 0 and 1 reach the system-default branch.
        /// </summary>
        public const uint UINT_LOCALE_NAME_INVARIANT = 0;
        public const uint UINT_LOCALE_NAME_USER_DEFAULT = 1;
        public const uint UINT_LOCALE_NAME_SYSTEM_DEFAULT = 2;
        /// <summary>
        /// LCMAP_SIMPLIFIED_CHINESE and LCMAP_TRADITIONAL_CHINESE set the direction of every
        /// conversion below, and LOCALE_SYSTEM_DEFAULT is the locale used by the single-argument
        /// T2S and S2T.
        /// </summary>
        internal static readonly uint LOCALE_SYSTEM_DEFAULT = 0x0800;
        internal static readonly uint LCMAP_SIMPLIFIED_CHINESE = 0x02000000;
        internal static readonly uint LCMAP_TRADITIONAL_CHINESE = 0X04000000;
        /// <summary>
        /// Further dwMapFlags values; flags of this kind combine with bitwise OR into a single
        /// mapping argument.
        /// </summary>
        protected const uint LCMAP_BYTEREV = 0x00000800;
        protected const uint LCMAP_FULLWIDTH = 0x00800000;
        protected const uint LCMAP_HALFWIDTH = 0x00400000;
        protected const uint LCMAP_HIRAGANA = 0x00100000;
        protected const uint LCMAP_KATAKANA = 0x00200000;
        protected const uint LCMAP_LINGUISTIC_CASING = 0x01000000;
        protected const uint LCMAP_LOWERCASE = 0x00000100;
        protected const uint LCMAP_SORTKEY = 0x00000400;
        protected const uint LCMAP_TITLECASE = 0x00000300;
        protected const uint LCMAP_UPPERCASE = 0x00000200;
        protected const uint NORM_IGNORENONSPACE = 0x00000002;  // Ignore accents (nonspace chars).
        protected const uint NORM_IGNORESYMBOLS = 0x00000004;  // Ignore symbols.

        protected const uint LINGUISTIC_IGNORECASE = 0x00000010; // Ignore Case
        protected const uint LINGUISTIC_IGNOREDIACRITIC = 0x00000020; // Ignore Diacritic
        protected const uint NORM_IGNORECASE = 0x00000001;  // Ignore case.
        protected const uint NORM_IGNOREKANATYPE = 0x00010000;  // Do not differentiate between hiragana and katakana characters. Corresponding hiragana and katakana will compare as equal.
        protected const uint NORM_IGNOREWIDTH = 0x00020000;  // Do not differentiate between a single-byte character and the same character as a double-byte character.
        protected const uint NORM_LINGUISTIC_CASING = 0x08000000;
        protected const uint SORT_DIGITSASNUMBERS = 0x00000008;
        protected const uint SORT_STRINGSORT = 0x00001000;

        internal struct LPNLSVERSIONINFO
        {
            public uint dwNLSVersionInfoSize;
            public uint dwNLSVersion;
            public uint dwDefinedVersion;
        }

        /// <summary>
        /// Source-generated P/Invoke with UTF-16 strings; SetLastError keeps the native error code
        /// available through Marshal.GetLastPInvokeError. A zero return means the mapping failed,
        /// and every caller here then returns its input.
        /// </summary>
        [LibraryImport("kernel32", SetLastError = true, StringMarshalling = StringMarshalling.Utf16)]
        internal static partial int LCMapString(uint Locale,
                     uint dwMapFlags,
                     string lpSrcStr,
                     int cchSrc,
                     out string lpDestStr,
                     int cchDest);

        /// <summary>
        /// Name-based variant: the locale is a string such as those in LOCALE_NAME_*, and every
        /// caller in this class passes IntPtr.Zero for the three trailing pointers.
        /// </summary>
        [LibraryImport("Kernel32", SetLastError = true, StringMarshalling = StringMarshalling.Utf16)]
        internal static partial int LCMapStringEx(string lpLocaleName,
                       uint dwMapFlags,
                       string lpSrcStr,
                       int cchSrc,
                       out string lpDestStr,
                       int cchDest,
                       IntPtr lpVersionInformation,
                       IntPtr lpReserved,
                       IntPtr sortHandle);

        /// <summary>
        /// Corrects conversion errors in S2T or T2S for "后(后代)" and "一"
        /// </summary>
        /// <param name="src">The source</param>
        /// <param name="bS2T">S2T or T2S</param>
        /// <returns>Corrected string</returns>
        public static string CorrectLast(string src, bool bS2T)
        {
            // Input that StrUtils.IsNullOrEmpty accepts yields string.Empty rather than the input
            // itself.
            if (StrUtils.IsNullOrEmpty(src))
            {
                return string.Empty;
            }
            string sNew;
            if (bS2T)
            {
                // Pairs are applied in array order to the running result, so LastErrorS2T[i]
                // becomes LastCorrectS2T[i]; for example, text containing 干部 ends up with 幹部. Both
                // arrays must stay the same length and stay aligned index by index.
                sNew = src.Replace(LastErrorS2T[0], LastCorrectS2T[0]);
                for (int i = 1; i < LastErrorS2T.Length; i++)
                {
                    sNew = sNew.Replace(LastErrorS2T[i], LastCorrectS2T[i]);
                }
            }
            else
            {
                sNew = src.Replace(LastErrorT2S[0], LastCorrectT2S[0]);
                for (int i = 1; i < LastErrorT2S.Length; i++)
                {
                    sNew = src.Replace(LastErrorT2S[i], LastCorrectT2S[i]);
                }
            }
            return sNew;
        }




        /// <summary>
        /// Primary language and sublanguage codes used by MAKELANGID.
        /// </summary>
        internal static readonly ushort LANG_CHINESE = 0x04;
        internal static readonly ushort SUBLANG_CHINESE_HONGKONG = 0x03;
        internal static readonly ushort SUBLANG_CHINESE_MACAU = 0x05;
        internal static readonly ushort SUBLANG_CHINESE_SINGAPORE = 0x04;
        internal static readonly ushort SUBLANG_CHINESE_SIMPLIFIED = 0x02;
        internal static readonly ushort SUBLANG_CHINESE_TRADITIONAL = 0x01;

        /// <summary>
        /// Parallel tables for CorrectLast: entry i of an error table is rewritten to entry i of
        /// its matching correct table, so adding a word means adding it to both tables at the same
        /// index.
        /// </summary>
        private static readonly string[] LastErrorS2T = new string[] { "一", "干部", "后來", "樹干", "干凈", "白云", "奮斗", "憂郁", "復蘇", "復雜", "終于", "大于", "小于", "了解", "沖突", "征聘", "放松", "里面", "舍棄", "標簽", "杰出", "日歷", "模范", "頭發", "面條", "多余", "詞匯", "奸污", "制造", "胡須", "備注", "呼吁", "委托", "船只", "聯系", "老板", "游戲", "雜志", "夸張", "并且", "采取", "圣誕", "丑陋", "山岳", "雇主", "死于", "生于" };
        private static readonly string[] LastCorrectS2T = new string[] { "一", "幹部", "後來", "樹幹", "乾淨", "白雲", "奮鬥", "憂鬱", "復甦", "複雜", "終於", "大於", "小於", "瞭解", "衝突", "徵聘", "放鬆", "裡面", "捨棄", "標籤", "傑出", "日曆", "模範", "頭髮", "麵條", "多餘", "詞彙", "姦污", "製造", "鬍鬚", "備註", "呼籲", "委託", "船隻", "聯繫", "老闆", "遊戲", "雜誌", "誇張", "並且", "採取", "聖誕", "醜陋", "山嶽", "僱主", "死於", "生於" };
        private static readonly string[] LastErrorT2S = new string[] { "一", "後" };
        private static readonly string[] LastCorrectT2S = new string[] { "一", "后" };

        /// <summary>
        /// Puts the sublanguage at bit 10 and up, with the primary language in the low bits. For
        /// example, LANG_CHINESE 0x04 with SUBLANG_CHINESE_SIMPLIFIED 0x02 gives (2 &lt;&lt; 10) |
        /// 4 = 2048 + 4, and with SUBLANG_CHINESE_TRADITIONAL 0x01 it gives 1024 + 4.
        /// </summary>
        internal static uint MAKELANGID(ushort usPrimaryLanguage, ushort usSubLanguage)
        {
            return (uint)((usSubLanguage << 10) | usPrimaryLanguage);
        }

        /// <summary>
        /// Keeps only the low 16 bits of the language ID and places the sort ID above them, so a
        /// sort ID of 0 leaves the language ID unchanged: MAKELCID(1028, 0) = 1028.
        /// </summary>
        internal static uint MAKELCID(uint wLanguageID, ushort wSortID)
        {
            return (uint)wSortID << 16 | (ushort)wLanguageID;
        }

        /// <summary>
        /// Combines both packing steps; the two Make...LocaleID helpers below call it with sort ID
        /// 0.
        /// </summary>
        internal static uint MakeLocaleID(ushort usPrimaryLanguage, ushort usSubLanguage, ushort wSortID)
        {
            return MAKELCID(MAKELANGID(usPrimaryLanguage, usSubLanguage), wSortID);
        }

        public static uint MakeSimplifiedChineseLocaleID()
        {
            return MakeLocaleID(LANG_CHINESE, SUBLANG_CHINESE_SIMPLIFIED, 0);//lcid=2052,
        }

        public static uint MakeTraditionalChineseLocaleID()
        {
            return MakeLocaleID(LANG_CHINESE, SUBLANG_CHINESE_TRADITIONAL, 0);//lcid=1028
        }

        /// <summary>
        /// 转换为简体中文，使用系统默认区域设置
        /// </summary>
        /// <param name="pSource">源字符串</param>
        /// <returns>简体中文字符串</returns>
        public static string T2S(string pSource)
        {
            // Uses the system default LCID and returns the raw mapping, without the CorrectLast
            // pass that T2SEx applies. pSource.Length is evaluated first, so a null input throws
            // NullReferenceException; the source length also serves as the destination capacity.
            if (LCMapString(ChineseConverter.LOCALE_SYSTEM_DEFAULT,
                ChineseConverter.LCMAP_SIMPLIFIED_CHINESE,
                pSource,
                pSource.Length,
                out string pDest,
                pSource.Length
                ) != 0)
            {
                // Converted text is returned only when the call returns nonzero; a zero result falls
                // back to the unchanged input.
                return pDest;
            }
            else
            {
                return pSource;
            }
        }

        /// <summary>
        /// 转换为简体中文，可使用自定义区域设置
        /// </summary>
        /// <param name="pSource">原始字符</param>
        /// <param name="locale">区域设置ID</param>
        /// <returns>简体中文</returns>
        public static string T2S(string pSource, uint locale)
        {
            // Same return-value rule as the system-default overload: nonzero gives pDest, otherwise
            // the input is returned.
            if (LCMapString(locale,
                ChineseConverter.LCMAP_SIMPLIFIED_CHINESE,
                pSource,
                pSource.Length,
                out string pDest,
                pSource.Length
                ) != 0)
            {
                return pDest;
            }
            else
            {
                return pSource;
            }
        }

        /// <summary>
        /// 转换为简体中文字符串，使用繁体中文区域设置
        /// </summary>
        /// <param name="pSource">原始字符</param>
        /// <returns>简体中文字符</returns>
        public static string T2STraditionalChineseLocale(string pSource)
        {
            // The traditional LCID only selects the locale, while the requested direction is still
            // simplified.
            return T2S(pSource, MakeTraditionalChineseLocaleID());
        }

        /// <summary>
        /// 转换为简体中文字符串，使用简体中文区域设置
        /// </summary>
        /// <param name="pSource">原始字符</param>
        /// <returns>简体中文字符</returns>
        public static string T2SSimplifiedChineseLocale(string pSource)
        {
            return T2S(pSource, MakeSimplifiedChineseLocaleID());
        }

        /// <summary>
        /// 转换为繁体中文字符串，使用系统默认区域设置
        /// </summary>
        /// <param name="pSource">原始字符</param>
        /// <returns>繁体中文字符</returns>
        public static string S2T(string pSource)
        {
            // Works like T2S but with the traditional mapping flag; as there, no CorrectLast pass
            // runs and a zero return yields the input.
            if (LCMapString(ChineseConverter.LOCALE_SYSTEM_DEFAULT,
                ChineseConverter.LCMAP_TRADITIONAL_CHINESE,
                pSource,
                pSource.Length,
                out string pDest,
                pSource.Length
                ) != 0)
            {
                return pDest;
            }
            else
            {
                return pSource;
            }
        }

        /// <summary>
        /// 转换为繁体中文，使用任意Locale设置
        /// </summary>
        /// <param name="pSource">原始字符</param>
        /// <param name="locale">区域设置ID</param>
        /// <returns>繁体中文字符</returns>
        public static string S2T(string pSource, uint locale)
        {
            // Any LCID can be passed, for example MakeSimplifiedChineseLocaleID(); the result is
            // the raw mapping or, on a zero return, pSource.
            if (LCMapString(
                locale,
                ChineseConverter.LCMAP_TRADITIONAL_CHINESE,
                pSource,
                pSource.Length,
                out string pDest,
                pSource.Length) != 0)
            {
                return pDest;
            }
            else
            {
                return pSource;
            }
        }

        /// <summary>
        /// 转换为繁体中文字符串，使用繁体中文区域设置
        /// </summary>
        /// <param name="pSource">原始字符</param>
        /// <returns>繁体中文字符</returns>
        public static string S2TTraditionalChineseLocale(string pSource)
        {
            return S2T(pSource, MakeTraditionalChineseLocaleID());
        }

        /// <summary>
        /// 转换为繁体中文字符串，使用简体中文区域设置
        /// </summary>
        /// <param name="pSource">原始字符</param>
        /// <returns>繁体中文字符</returns>
        public static string S2TSimplifiedChineseLocale(string pSource)
        {
            return S2T(pSource, MakeSimplifiedChineseLocaleID());
        }

        /// <summary>
        /// 转换为简体中文字符串，是T2S扩展。使用系统默认区域设置。
        /// </summary>
        /// <param name="pSource">原始字符</param>
        /// <returns>简体中文字符</returns>
        public static string T2SEx(string pSource)
        {
            // To LCMapStringEx, a null locale name means the user default locale, the same value
            // as LOCALE_NAME_USER_DEFAULT.
            return T2SEx(pSource, null);
        }

        /// <summary>
        /// 转换为简体中文字符串，是T2S扩展，使用区域名。
        /// </summary>
        /// <param name="pSource">原始字符</param>
        /// <param name="locale">区域名</param>
        /// <returns>简体中文字符</returns>
        public static string T2SEx(string pSource, string locale)
        {
            // Accepts any locale name, including null or empty; a null pSource throws at
            // pSource.Length before the native call.
            if (LCMapStringEx(
                locale,
                ChineseConverter.LCMAP_SIMPLIFIED_CHINESE,
                pSource,
                pSource.Length,
                out string pDest,
                pSource.Length,
                IntPtr.Zero,
                IntPtr.Zero,
                IntPtr.Zero
                ) != 0)
            {
                // Only a successful mapping is post-processed, with CorrectLast running its
                // simplified table (bS2T false) over the converted text.
                pDest = CorrectLast(pDest, false);
                return pDest;
            }
            else
            {
                return pSource;
            }
        }

        /// <summary>
        /// 转换为简体中文字符串，是T2S扩展，使用区域ID，如ChineseConverter.UINT_LOCALE_NAME_USER_DEFAULT。
        /// </summary>
        /// <param name="pSource">原始字符</param>
        /// <param name="locale">区域ID</param>
        /// <returns>简体中文字符</returns>
        public static string T2SEx(string pSource, uint locale)
        {
            // Maps the selector to a locale name: 0 gives the invariant name, 1 gives null for the
            // user default, and every other value, such as 2 or even an LCID like 2052, gives the
            // system default name.
            switch (locale)
            {
                case ChineseConverter.UINT_LOCALE_NAME_INVARIANT:
                    return T2SEx(pSource, ChineseConverter.LOCALE_NAME_INVARIANT);
                case ChineseConverter.UINT_LOCALE_NAME_USER_DEFAULT:
                    return T2SEx(pSource, ChineseConverter.LOCALE_NAME_USER_DEFAULT);
                default:
                    return T2SEx(pSource, ChineseConverter.LOCALE_NAME_SYSTEM_DEFAULT);
            }
        }

        /// <summary>
        /// 转换为繁体中文字符串，是S2T扩展。使用系统默认区域设置。
        /// </summary>
        /// <param name="pSource">原始字符</param>
        /// <returns>繁体中文字符</returns>
        public static string S2TEx(string pSource)
        {
            // Uses the same null locale name as T2SEx(string), so the conversion runs under the
            // user default locale.
            return S2TEx(pSource, null);
        }

        /// <summary>
        /// 转换为繁体中文字符串，是S2T扩展，使用区域名。
        /// </summary>
        /// <param name="pSource">原始字符</param>
        /// <param name="locale">区域名</param>
        /// <returns>繁体中文字符</returns>
        public static string S2TEx(string pSource, string locale)
        {
            if (LCMapStringEx(locale,
                ChineseConverter.LCMAP_TRADITIONAL_CHINESE,
                pSource,
                pSource.Length,
                out string pDest,
                pSource.Length,
                IntPtr.Zero,
                IntPtr.Zero,
                IntPtr.Zero) != 0)
            {
                // The longer S2T table corrects the traditional output after a nonzero return; a
                // failed call skips it and returns pSource untouched.
                pDest = CorrectLast(pDest, true);
                return pDest;
            }
            else
            {
                return pSource;
            }
        }

        /// <summary>
        /// 转换为繁体中文字符串，是S2T扩展，使用区域ID，如ChineseConverter.UINT_LOCALE_NAME_USER_DEFAULT。
        /// </summary>
        /// <param name="pSource">原始字符</param>
        /// <param name="locale">区域ID</param>
        /// <returns>繁体中文字符</returns>
        public static string S2TEx(string pSource, uint locale)
        {
            // Uses the same selector mapping as T2SEx(string, uint): only 0 and 1 have their own
            // names, and anything else falls through to the system default.
            switch (locale)
            {
                case ChineseConverter.UINT_LOCALE_NAME_INVARIANT:
                    return S2TEx(pSource, ChineseConverter.LOCALE_NAME_INVARIANT);
                case ChineseConverter.UINT_LOCALE_NAME_USER_DEFAULT:
                    return S2TEx(pSource, ChineseConverter.LOCALE_NAME_USER_DEFAULT);
                default:
                    return S2TEx(pSource, ChineseConverter.LOCALE_NAME_SYSTEM_DEFAULT);
            }
        }
    }
}
