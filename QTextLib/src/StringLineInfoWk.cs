using System.Collections.Generic;
using EvroLio.Utils;

namespace QTextLib
{
    /// <summary>
    /// Counts the fields of each line of a delimited text.
    /// </summary>
    public static class StringLineInfoWk
    {
        /// <summary>
        /// Splits src into lines (trimmed when bTrimLine) and counts them as the list overload does.
        /// </summary>
        public static StringLineInfoGroup GetLineInfoGroup(string src, char lineSplit, bool bTrimLine,
            bool bRemoveNoTextLine)
        {
            List<string> lstLines = bRemoveNoTextLine ? src.ToListRemoveNoTextLine(bTrimLine) : src.ToList(bTrimLine);
            return GetLineInfoGroup(lstLines, lineSplit, bRemoveNoTextLine);
        }
        /// <summary>
        /// Records the field count of each line split on lineSplit, skipping null lines and, with
        /// bRemoveNoTextLine, blank lines, and keeps the largest count in ColumnMinMax.Max.
        /// </summary>
        public static StringLineInfoGroup GetLineInfoGroup(List<string> lines, char lineSplit, bool bRemoveNoTextLine)
        {
            StringLineInfoGroup infoGroup = new StringLineInfoGroup();
            if (CollectionHelper.IsNullOrEmpty(lines))
            {
                return infoGroup;
            }
            foreach (string line in lines)
            {
                if (line == null || (bRemoveNoTextLine && StrUtils.IsEmpty(line)))
                {
                    continue;
                }
                int nCount = line.Split(lineSplit).Length;
                infoGroup.LinesInfo.Add(new StringLineInfo { ColumnCount = nCount });
                if (nCount > infoGroup.ColumnMinMax.Max)
                {
                    infoGroup.ColumnMinMax.Max = nCount;
                }
            }
            return infoGroup;
        }
    }
}
