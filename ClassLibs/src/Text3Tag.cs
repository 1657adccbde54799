/*
 * View-model item with three text slots and two tag objects, set through the base class's
 * SetProperty. Equality, hashing and ordering use only Text: equality compares ordinally and
 * ordering compares culture-sensitively. Static helpers format items as "Text,Tag" and sort lists
 * with null texts first.
 */
using ClassLibs.ClassLib;
using EvroLio.Utils;

namespace ClassLibs.ClassLib
{
    public class Text3Tag : ViewModelUICultureBase, IText3Tag
        , IEquatable<Text3Tag>, IComparable<Text3Tag>
    {
        public string Text { get => text; set => SetProperty(ref text, value); }
        private string text;

        public string Text2 { get => text2; set => SetProperty(ref text2, value); }
        private string text2;

        public string Text3 { get => text3; set => SetProperty(ref text3, value); }
        private string text3;

        public object Tag { get => tag; set => SetProperty(ref tag, value); }
        private object tag;

        public object Tag2 { get => tag2; set => SetProperty(ref tag2, value); }
        private object tag2;

        public Text3Tag()
        {
            Text = string.Empty;
            Text2 = string.Empty;
            Text3 = string.Empty;

            Tag = null;
            Tag2 = null;
        }

        /// <summary>
        /// Only the text goes through Copy; both tags are kept by reference.
        /// </summary>
        public Text3Tag(string text, object tag, object tag2)
        {
            Text = text.Copy();
            Text2 = string.Empty;
            Text3 = string.Empty;

            Tag = tag;
            Tag2 = tag2;
        }

        public override string ToString()
        {
            return string.Empty + Text;
        }

        public static string Tostring(Text3Tag src)
        {
            if (src == null)
                return string.Empty;

            // Text "x" with a null Tag gives "x,".
            return string.Empty + src.Text + "," + src.Tag?.ToString();
        }

        public static List<string> TostringList(List<Text3Tag> src)
        {
            List<string> t = new List<string>();
            foreach (Text3Tag item in src)
            {
                t.Add(Tostring(item));
            }

            return t;
        }

        public static void Sort(List<Text3Tag> list)
        {
            list.Sort((x, y) =>
            {
                if (x.Text == null && y.Text == null) { return 0; }
                // Null texts come first, then the rest in culture-sensitive order. Equal texts may
                // swap, since List.Sort is unstable.
                if (x.Text == null) { return -1; }
                if (y.Text == null) { return 1; }

                return x.Text.CompareTo(y.Text);
            });
        }

        public override bool Equals(object obj)
        {
            if (obj == null) { return false; }

            Text3Tag other = obj as Text3Tag;
            if (other == null) { return false; }

            return Equals(other);
        }

        /// <summary>
        /// The true flag turns any call into a compile error.
        /// </summary>
        [Obsolete("Maui 改用 ClassLibStatic.SortByNameAscending", true)]
        public static int SortByNameAscending(string name1, string name2)
        {
            return name1.CompareTo(name2);
        }

        public int CompareTo(Text3Tag comparePart)
        {
            if (comparePart == null) { return 1; }

            // Text must be non-null here, unlike in the hash, which reads null as empty. A null
            // Text on comparePart ranks below any string.
            return Text.CompareTo(comparePart.Text);
        }

        public override int GetHashCode()
        {
            // Prefixing string.Empty turns a null Text into "", so the hash never throws.
            return (string.Empty + Text).GetHashCode();
        }

        public bool Equals(Text3Tag other)
        {
            if (other == null) { return false; }

            // This is an ordinal, case-sensitive match, and it needs a non-null Text on this item.
            return Text.Equals(other.Text);
        }
    }
}
