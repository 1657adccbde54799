/*
 * Static helpers for comparison, formatting and sorting. One set works on Text5Item lists: it
 * formats an item as "Text,Tag" and sorts by Text.
 */
namespace ClassLibs.ClassLib
{
    public class ClassLibStatic
    {
        public static int SortByNameAscending(string name1, string name2)
        {
            // This comparison is culture-sensitive, and a null name1 throws.
            return name1.CompareTo(name2);
        }

        /// <summary>
        /// 大寫、小寫字母不分大小寫
        /// 空字串在最前面
        /// </summary>
        /// <param name="self"></param>
        /// <param name="other"></param>
        /// <returns></returns>
        public static int CompareText(string self, string other)
        {
            // The comparison is ordinal and ignores case, so no culture rules apply. A null
            // argument sorts before any string, including an empty one.
            return string.Compare(self, other, StringComparison.OrdinalIgnoreCase);
        }

        #region "Text5Item"

        public static string Tostring(Text5Item src)
        {
            if (src == null)
                return string.Empty;

            // Text "A" with Tag 5 gives "A,5"; a null Tag gives "A,".
            return string.Empty + src.Text + "," + src.Tag?.ToString();
        }

        public static List<string> TostringList(List<Text5Item> src)
        {
            List<string> t = new List<string>();
            // A null list throws; null entries become empty strings.
            foreach (Text5Item item in src)
            {
                t.Add(Tostring(item));
            }

            return t;
        }

        public static void Sort(List<Text5Item> list)
        {
            list.Sort((x, y) =>
            {
                if (x.Text == null && y.Text == null) { return 0; }
                // Items with a null Text go first, and the rest use culture-sensitive CompareTo.
                // List.Sort does not keep the order of equal items.
                if (x.Text == null) { return -1; }
                if (y.Text == null) { return 1; }

                return x.Text.CompareTo(y.Text);
            });
        }

        #endregion
    }
}
