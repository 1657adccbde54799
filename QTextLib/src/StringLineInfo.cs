namespace QTextLib
{
    /// <summary>
    /// What StringLineInfoWk records about one line of delimited text.
    /// </summary>
    public class StringLineInfo
    {
        /// <summary> Number of fields the line splits into. </summary>
        public int ColumnCount { get; set; }
    }
}
