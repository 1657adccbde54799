/*
 * View-model item with ten text slots, an image link string, a tag and a photo object, set through
 * the base class's SetProperty. Equality, hashing and ordering read only Text, with a null Text on
 * this side read as empty. Static helpers format items as "Text,Tag" and sort lists with null
 * texts first.
 */
using ClassLibs.ClassLib;

namespace ClassLibs.ClassLib
{
    public class Text10Item : ViewModelUICultureBase, IItemText, IText10Item
        , IEquatable<Text10Item>, IComparable<Text10Item>
    {
        public string Text { get => text; set => SetProperty(ref text, value); }
        private string text;

        public string Text2 { get => text2; set => SetProperty(ref text2, value); }
        private string text2;

        public string Text3 { get => text3; set => SetProperty(ref text3, value); }
        private string text3;

        public string Text4 { get => text4; set => SetProperty(ref text4, value); }
        private string text4;

        public string Text5 { get => text5; set => SetProperty(ref text5, value); }
        private string text5;

        public string Text6 { get => text6; set => SetProperty(ref text6, value); }
        private string text6;

        public string Text7 { get => text7; set => SetProperty(ref text7, value); }
        private string text7;

        public string Text8 { get => text8; set => SetProperty(ref text8, value); }
        private string text8;

        public string Text9 { get => text9; set => SetProperty(ref text9, value); }
        private string text9;

        public string Text10 { get => text10; set => SetProperty(ref text10, value); }
        private string text10;

        public string LinkImage { get => linkImage; set => SetProperty(ref linkImage, value); }
        private string linkImage;
        
        public object Tag { get => tag; set => SetProperty(ref tag, value); }
        private object tag;

        public object Photo { get => photo; set => SetProperty(ref photo, value); }
        private object photo;

        public Text10Item(): base()
        {
            // Only Text through Text6 and LinkImage start empty; Text7 through Text10 and Tag stay
            // null.
            Text = string.Empty;
            Text2 = string.Empty;
            Text3 = string.Empty;
            Text4 = string.Empty;
            Text5 = string.Empty;
            Text6 = string.Empty;

            LinkImage = string.Empty;

            Photo = null;
        }

        public override string ToString()
        {
            return string.Empty + Text;
        }
        public static string Tostring(Text10Item src)
        {
            if (src == null)
                return string.Empty;

            // Text "A" with Tag 5 gives "A,5"; a null Tag leaves "A,".
            return string.Empty + src.Text + "," + src.Tag?.ToString();
        }

        public static List<string> TostringList(List<Text10Item> src)
        {
            List<string> t = new List<string>();
            // A null list throws; a null entry adds an empty string.
            foreach (Text10Item item in src)
            {
                t.Add(Tostring(item));
            }

            return t;
        }

        public static void Sort(List<Text10Item> list)
        {
            list.Sort((x, y) =>
            {
                if (x.Text == null && y.Text == null) { return 0; }
                // Null texts sort first. List.Sort is unstable, so items with equal Text may
                // change order.
                if (x.Text == null) { return -1; }
                if (y.Text == null) { return 1; }

                return x.Text.CompareTo(y.Text);
            });
        }

        public override bool Equals(object obj)
        {
            if (obj == null) { return false; }

            Text10Item other = obj as Text10Item;
            if (other == null) { return false; }

            return Equals(other);
        }

        /// <summary>
        /// The true flag makes any call a compile error. ClassLibStatic.SortByNameAscending has the
        /// same body.
        /// </summary>
        [Obsolete("Maui 改用 ClassLibStatic.SortByNameAscending", true)]
        public static int SortByNameAscending(string name1, string name2)
        {
            return name1.CompareTo(name2);
        }

        public int CompareTo(Text10Item comparePart)
        {
            if (comparePart == null) { return 1; }

            // A null Text here is read as empty. A null Text on the other item ranks below any
            // string, which gives 1.
            return (string.Empty + Text).CompareTo(comparePart.Text);
        }

        public override int GetHashCode()
        {
            return (string.Empty + Text).GetHashCode();
        }

        public bool Equals(Text10Item other)
        {
            if (other == null) { return false; }

            // This is an ordinal, case-sensitive match. A null Text on this item equals an empty
            // Text on the other, but a null Text on the other never matches.
            return (string.Empty + Text).Equals(other.Text);
        }
    }
}
