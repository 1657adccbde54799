namespace QTextLib
{
    /// <summary>
    /// Half-width English letters, used by ReplaceAllEnglish.
    /// </summary>
    public static class CharDefs
    {
        /// <summary> a-z </summary>
        public static readonly char[] EnglishLowers = "abcdefghijklmnopqrstuvwxyz".ToCharArray();
        /// <summary> A-Z </summary>
        public static readonly char[] EnglishUppers = "ABCDEFGHIJKLMNOPQRSTUVWXYZ".ToCharArray();
    }
}
