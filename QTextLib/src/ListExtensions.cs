using System.Collections.Generic;
using EvroLio.Utils;

namespace QTextLib
{
    /// <summary>
    /// Extension-method forms of the CollectionHelper list checks used by the text tools.
    /// </summary>
    public static class ListExtensions
    {
        /// <summary> True when the outer list is non-empty and every inner list has the same Count. </summary>
        public static bool IsAllItemSameCount<T>(this List<List<T>> src) => CollectionHelper.IsAllItemSameCount(src);

        /// <summary> True when no item is false (an empty list gives true). </summary>
        public static bool IsAllItemTrue(this List<bool> src) => CollectionHelper.IsAllItemTrue(src);

        /// <summary> One bool per non-null item: whether it passes StrUtils.IsNumeric. </summary>
        public static List<bool> ItemNumericToBoolList(this List<string> src) => CollectionHelper.ItemNumericToBoolList(src);
    }
}
