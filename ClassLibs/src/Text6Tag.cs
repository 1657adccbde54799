/*
 * View-model item with six text slots, an image link, a tag and a photo, set through the base
 * class's SetProperty. Equality compares every field and the hash is built from the same fields,
 * while ordering and the static helpers look at Text only. A copy constructor duplicates the texts
 * and shares the image link, tag and photo.
 */
using EvroLio.Utils;

namespace ClassLibs.ClassLib
{
    public class Text6Tag : ViewModelUICultureBase, IText6Tag
        , IEquatable<Text6Tag>, IComparable<Text6Tag>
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

        public string ImageLink { get => imageLink; set => SetProperty(ref imageLink, value); }
        private string imageLink;

        public object Tag { get => tag; set => SetProperty(ref tag, value); }
        private object tag;
        
        public object Photo { get => photo; set => SetProperty(ref photo, value); }
        private object photo;

        public Text6Tag()
        {
            Text = string.Empty;
            Text2 = string.Empty;
            Text3 = string.Empty;
            Text4 = string.Empty;
            Text5 = string.Empty;
            Text6 = string.Empty;

            ImageLink = string.Empty;

            // Both object fields start null, so a new item equals another new item under Equals.
            Tag = null;

            Photo = null;
        }

        public Text6Tag(Text6Tag other)
        {
            // other must not be null; each text goes through Copy.
            Text = other.Text.Copy();
            Text2 = other.Text2.Copy();
            Text3 = other.Text3.Copy();
            Text4 = other.Text4.Copy();
            Text5 = other.Text5.Copy();
            Text6 = other.Text6.Copy();

            ImageLink = other.ImageLink;

            Tag = other.Tag;

            Photo = other.Photo;

        }

        public override string ToString()
        {
            return string.Empty + Text;
        }

        public static string Tostring(Text6Tag src)
        {
            if (src == null)
                return string.Empty;

            // Text "c" with a null Tag gives "c,".
            return string.Empty + src.Text + "," + src.Tag?.ToString();
        }

        public static List<string> TostringList(List<Text6Tag> src)
        {
            List<string> t = new List<string>();
            foreach (Text6Tag item in src)
            {
                // A null list throws; a null entry adds "".
                t.Add(Tostring(item));
            }

            return t;
        }

        public static void Sort(List<Text6Tag> list)
        {
            list.Sort((x, y) =>
            {
                if (x.Text == null && y.Text == null) { return 0; }
                if (x.Text == null) { return -1; }
                // Null texts come first. Equal texts may change places because List.Sort is
                // unstable.
                if (y.Text == null) { return 1; }

                return x.Text.CompareTo(y.Text);
            });
        }

        public override bool Equals(object obj)
        {
            if (obj == null) { return false; }

            Text6Tag other = obj as Text6Tag;
            if (other == null) { return false; }

            return Equals(other);
        }

        public int CompareTo(Text6Tag comparePart)
        {
            if (comparePart == null) { return 1; }

            // A null Text here counts as empty; a null Text on comparePart gives 1.
            return (string.Empty + Text).CompareTo(comparePart.Text);
        }

        public override int GetHashCode()
        {
            int init = 17;
            int eq = 23;
            // The field hashes are summed starting from 17. Since * binds tighter than ^, the
            // result is that total times 23, XORed with 23. Overflow wraps in the default
            // unchecked context.
            return (init + 
                GetHash(Text) + GetHash(Text2) + GetHash(Text3) + GetHash(Text4) + GetHash(Text5) + GetHash(Text6)
                + GetHash(ImageLink) + GetHash(Tag) 
                + GetHash(Photo)
               ) * 23 ^ eq.GetHashCode();
        }

        public bool Equals(Text6Tag x)
        {
            if (x == null) { return false; }

            // Texts and ImageLink compare by value, but Tag and Photo compare by reference. So two
            // items with separate but equal boxed tags are not equal.
            if (x.Text == Text && x.Text2 == Text2 && x.Text3 == Text3 && x.Text4 == Text4 && x.Text5 == Text5 && x.Text6 == Text6
                && x.ImageLink == ImageLink
                && x.Tag == Tag 
                && x.Photo == Photo) { return true; }

            return false;

        }
    }
}
