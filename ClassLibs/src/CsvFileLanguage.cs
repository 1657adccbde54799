namespace ClassLibs.ClassLib
{
    /// <summary>
    /// Csv 檔案的語言
    /// </summary>
    public enum CsvFileLanguage
    {
        /// <summary>
        /// 英文
        /// </summary>
        EN,

        /// <summary>
        /// 台灣繁體
        /// </summary>
        TC,

        /// <summary>
        /// 大陸簡體
        /// </summary>
        SC,
    }
}
