using System.Collections.Generic;

namespace QTextLib
{
    /// <summary>
    /// Per-line field counts of a delimited text and their range, made by StringLineInfoWk.
    /// </summary>
    public class StringLineInfoGroup
    {
        /// <summary> One entry per line that was counted. </summary>
        public List<StringLineInfo> LinesInfo { get; } = new List<StringLineInfo>();
        /// <summary> Most fields over LinesInfo. </summary>
        public ColumnMinMax ColumnMinMax { get; } = new ColumnMinMax();

        /// <summary> True when index is not a column of the widest line. </summary>
        public bool IsIndexOutOfColumnMaxRange(int index)
        {
            return ColumnMinMax.IsIndexOutOfColumnMaxRange(index);
        }
        /// <summary> True when any of the indexes is not a column of the widest line. </summary>
        public bool IsIndexOutOfColumnMaxRange(List<int> indexes)
        {
            return ColumnMinMax.IsIndexOutOfColumnMaxRange(indexes);
        }
    }
}
