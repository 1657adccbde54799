namespace QTextLib
{
    /// <summary>
    /// One column value of a line, kept with the line's index so the lines can be rebuilt in
    /// sorted order. The numeric keys are filled only when the whole column is numeric.
    /// </summary>
    class NumberStringValue
    {
        /// <summary> Index of the line the value came from. </summary>
        public int Index { get; set; }
        /// <summary> The value as text. </summary>
        public string Str { get; set; }
        /// <summary> The value as Int32. </summary>
        public int Num { get; set; }
        /// <summary> The value as Int64. </summary>
        public long Num2 { get; set; }
        /// <summary> The value as double, for values with a fractional form. </summary>
        public double Num3 { get; set; }
    }
}
