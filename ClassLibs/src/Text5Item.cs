/*
 * View-model item with five text slots, an image link, three tag objects and a photo, set through
 * the base class's SetProperty. Ordering uses Text alone, while equality compares the fields one
 * by one. So two items can order as equal yet not be Equal. A copy constructor duplicates the
 * texts and shares the object references.
 */
using ClassLibs.ClassLib;
using EvroLio.Utils;

namespace ClassLibs.ClassLib
{
    public class Text5Item : ViewModelUICultureBase, IText5Item
        , IEquatable<Text5Item>, IComparable<Text5Item>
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

        public string ImageLink { get => imageLink; set => SetProperty(ref imageLink, value); }
        private string imageLink;

        public object Tag { get => tag; set => SetProperty(ref tag, value); }
        private object tag;

        public object Tag2 { get => tag2; set => SetProperty(ref tag2, value); }
        private object tag2;

        public object Tag3 { get => tag3; set => SetProperty(ref tag3, value); }
        private object tag3;

        public object Photo { get => photo; set => SetProperty(ref photo, value); }
        private object photo;


        public Text5Item(): base()
        {
            Text = string.Empty;
            Text2 = string.Empty;
            Text3 = string.Empty;
            Text4 = string.Empty;
            Text5 = string.Empty;
            ImageLink = string.Empty;

            // Tag2 and Tag3 are not set here and start null.
            Tag = null;

            Photo = null;
        }

        public Text5Item(Text5Item other)
        {
            // Throws when other or any text field is null. Tag2 and Tag3 are copied by reference.
            Text = other.Text.Copy();
            Text2 = other.Text2.Copy();
            Text3 = other.Text3.Copy();
            Text4 = other.Text4.Copy();
            Text5 = other.Text5.Copy();
            ImageLink = other.ImageLink;

            Tag = other.Tag;
            Tag2 = other.Tag2;
            Tag3 = other.Tag3;

            // The photo object is shared, not duplicated.
            Photo = other.Photo;
        }

        public override string ToString()
        {
            return string.Empty + Text;
        }

        public override bool Equals(object obj)
        {
            if (obj == null) { return false; }

            Text5Item other = obj as Text5Item;
            if (other == null) { return false; }

            return Equals(other);
        }

        public int CompareTo(Text5Item obj)
        {
            if (obj == null) { return 1; }

            // A null Text here reads as empty, and a null Text on obj ranks below any string.
            return (string.Empty + Text).CompareTo(obj.Text);
        }

        public override int GetHashCode()
        {
            int init = 17;
            int eq = 23;
            // With the field hashes summing to S, the result is (17 + S) * 23 XOR 23, because *
            // binds tighter than ^. Overflow wraps silently in the default unchecked context.
            return (init + 
                GetHash(Text) + GetHash(Text2) + GetHash(Text3) + GetHash(Text4) + GetHash(Text5) 
                + GetHash(ImageLink)
                + GetHash(Tag) + GetHash(Tag2) + GetHash(Tag2)
                + GetHash(Photo)
               ) * 23 ^ eq.GetHashCode();
        }

        public bool Equals(Text5Item x)
        {
            if (x == null) { return false; }

            // Strings compare by value with ==, but the object-typed Tag, Tag2, Tag3 and Photo
            // compare by reference. So two tags holding equal boxed numbers count as different.
            if (x.Text == Text && x.Text2 == Text2 && x.Text3 == Text3 && x.Text4 == Text4 && x.Text5 == Text5
                && x.ImageLink == ImageLink
                && x.Tag == Tag && x.Tag2 == Tag2 && x.Tag3 == Tag3
                && x.Photo == Photo) { return true; }

            return false;

        }
    }
}
