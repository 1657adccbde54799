using System.Collections.Generic;
using System.Text;
using EvroLio.Utils;

namespace QTextLib
{
    /// <summary>
    /// Builds, sorts and writes back NumberStringValue lists for sorting lines by one column.
    /// </summary>
    static class NumberStringValueWk
    {
        /// <summary>
        /// One value per item, Index being its position. With bNumeric the trimmed text is also
        /// parsed into Num, Num2 and Num3, and bNumHasDouble is set when a value is not a whole
        /// Int64 number.
        /// </summary>
        public static List<NumberStringValue> ToList(List<string> src, bool bNumeric, ref bool bNumHasDouble)
        {
            List<NumberStringValue> lstRes = new List<NumberStringValue>();
            if (CollectionHelper.IsNullOrEmpty(src))
            {
                return lstRes;
            }
            for (int i = 0; i < src.Count; i++)
            {
                NumberStringValue item = new NumberStringValue { Index = i, Str = src[i] };
                if (bNumeric)
                {
                    string txt = StrUtils.Trim(src[i]);
                    item.Num = StrUtils.ToInt32(txt);
                    item.Num2 = StrUtils.ToInt64(txt);
                    item.Num3 = StrUtils.ToDoubleTry(txt);
                    if (!StrUtils.IsLongNumeric(txt))
                    {
                        bNumHasDouble = true;
                    }
                }
                lstRes.Add(item);
            }
            return lstRes;
        }
        /// <summary>
        /// Sorts the list in place by the key sortType names, ascending or, with bDecrease,
        /// descending.
        /// </summary>
        public static void Sort(List<NumberStringValue> src, NumberStringValueSortType sortType, bool bDecrease)
        {
            if (CollectionHelper.IsNullOrEmpty(src))
            {
                return;
            }
            switch (sortType)
            {
                case NumberStringValueSortType.Num:
                    CollectionHelper.Sort(src, item => item.Num, bDecrease);
                    break;
                case NumberStringValueSortType.Num2:
                    CollectionHelper.Sort(src, item => item.Num2, bDecrease);
                    break;
                case NumberStringValueSortType.Num3:
                    CollectionHelper.Sort(src, item => item.Num3, bDecrease);
                    break;
                default:
                    CollectionHelper.Sort(src, item => item.Str ?? "", bDecrease);
                    break;
            }
        }
        /// <summary>
        /// Writes lines[item.Index] for each item in list order, each followed by "\r\n".
        /// </summary>
        public static string ListToString(List<NumberStringValue> src, List<string> lines)
        {
            StringBuilder sbldRes = new StringBuilder("");
            if (CollectionHelper.IsNullOrEmpty(src) || CollectionHelper.IsNullOrEmpty(lines))
            {
                return sbldRes.ToString();
            }
            foreach (NumberStringValue item in src)
            {
                if (item.Index >= 0 && item.Index < lines.Count)
                {
                    sbldRes.Append(lines[item.Index] + TextDefiner.REnd_Line);
                }
            }
            return sbldRes.ToString();
        }
    }
}
