/*
 * Orders ItemText5 items by their Text2 text. When the text has more than one space-separated
 * part, only the first part is compared: its brackets and the constructor's unit string are
 * removed, and a one-character result is zero-padded. The keys are then compared as ordinal,
 * case-insensitive strings.
 */
using ClassLibs.ClassLib;

namespace IxraTec.ForAllLibs.Comparers
{
    public class ItemText5Comparer : IComparer<ItemText5>
    {
        private string Minute { get; set; }
        public ItemText5Comparer(string minute)
        {
            Minute = minute;
        }

        /// <summary>
        /// With Minute "m", "(5m) Stop" gives the key "05" and "(12m) Stop" gives "12", so 5 sorts
        /// first. A one-part text such as "Stop" is compared whole.
        /// </summary>
        public int Compare(ItemText5? x, ItemText5? y)
        {
            string x2 = (string.Empty + x.Text2).Trim();
            string y2 = (string.Empty + y.Text2).Trim();
            string[] strx = x2.Split(' ');
            string[] stry = y2.Split(' ');

            string x3 = x2;
            string y3 = y2;
            if (strx != null && stry != null)
            {
                if (strx.Length > 1)
                {
                    x3=(string.Empty+strx[0]).Trim().Replace("(", string.Empty);
                    x3 = x3.Replace(")", string.Empty);
                    x3 = x3.Replace(Minute, string.Empty);
                    if (x3.Length == 1) x3 = "0" + x3;
                }
                if (stry.Length > 1)
                {
                    y3 = (string.Empty + stry[0]).Trim().Replace("(", string.Empty);
                    y3 = y3.Replace(")", string.Empty);
                    y3 = y3.Replace(Minute, string.Empty);
                    if (y3.Length == 1) y3 = "0" + y3;
                }
            }
            return string.Compare(x3, y3, StringComparison.OrdinalIgnoreCase );
        }
    }
}
