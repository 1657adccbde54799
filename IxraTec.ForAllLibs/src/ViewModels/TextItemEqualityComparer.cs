/*
 * Treats two TextItems as equal when their Text matches, ignoring their tags. Two nulls are equal,
 * and a single null is never equal.
 */
using ClassLibs.ClassLib;

namespace IxraTec.ForAllLibs.ViewModels
{
    public class TextItemEqualityComparer : IEqualityComparer<TextItem>
    {
        public bool Equals(TextItem? b1, TextItem? b2)
        {
            if (b2 is null && b1 is null) return true;
            if (b1 == null || b2 == null) return false;
            if (b1.Text == b2.Text) return true;
            return false;
        }
        /// <summary>
        /// A null Text hashes as the empty string, so items the comparer calls equal always share a
        /// hash.
        /// </summary>
        public int GetHashCode(TextItem obj) => (string.Empty + obj.Text).GetHashCode().GetHashCode();
    }
}
