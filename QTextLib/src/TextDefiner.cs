namespace QTextLib
{
    /// <summary>
    /// Line breaks, result markers and character tables shared by the text tools.
    /// </summary>
    public class TextDefiner
    {
        /// <summary> Windows line break; every result line ends with it. </summary>
        public const string REnd_Line = "\r\n";
        /// <summary> Bare line feed, removed after REnd_Line has been replaced. </summary>
        public const string End_Line = "\n";

        /// <summary> Result marker: a parameter is missing or invalid (a step number may follow). </summary>
        public const string ErrorParam = "Error Param";
        /// <summary> Result marker: the text has no usable lines or the lines do not match. </summary>
        public const string ErrorText = "Error Text";
        /// <summary> Result marker: a column index is past the end of a line. </summary>
        public const string ErrorOutOfRange = "Error Out Of Range";
        /// <summary> CompareLine result when both texts are empty. </summary>
        public const string SameText = "Same Text";
        /// <summary> CompareLine result when only one text is empty. </summary>
        public const string NotSameText = "Not Same Text";

        /// <summary> Full-width Ａ-Ｚ, index-paired with HalfBigEnglishs. </summary>
        public static readonly char[] FullBigEnglishs = "ＡＢＣＤＥＦＧＨＩＪＫＬＭＮＯＰＱＲＳＴＵＶＷＸＹＺ".ToCharArray();
        /// <summary> Half-width A-Z. </summary>
        public static readonly char[] HalfBigEnglishs = CharDefs.EnglishUppers;
        /// <summary> Full-width ａ-ｚ, index-paired with HalfSmallEnglishs. </summary>
        public static readonly char[] FullSmallEnglishs = "ａｂｃｄｅｆｇｈｉｊｋｌｍｎｏｐｑｒｓｔｕｖｗｘｙｚ".ToCharArray();
        /// <summary> Half-width a-z. </summary>
        public static readonly char[] HalfSmallEnglishs = CharDefs.EnglishLowers;
        /// <summary> Full-width ０-９, index-paired with HalfNumbers. </summary>
        public static readonly char[] FullNumbers = "０１２３４５６７８９".ToCharArray();
        /// <summary> Half-width 0-9. </summary>
        public static readonly char[] HalfNumbers = "0123456789".ToCharArray();

        /// <summary>
        /// Variant forms common in Hong Kong text; CorrectConvertTS replaces each with the standard
        /// form at the same index of CorrectChineseWords before ChineseConverter runs.
        /// </summary>
        public static readonly string[] ErrorChineseWords = { "綫", "衞", "麪" };
        /// <summary> Standard forms for ErrorChineseWords, same length and order. </summary>
        public static readonly string[] CorrectChineseWords = { "線", "衛", "麵" };
    }
}
