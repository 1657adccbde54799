/*
 * View-model item holding a text and three tag objects. Equality, hashing and ordering read only
 * the text through ToString, where a null Text becomes "". Clone gives a shallow, member-by-member
 * copy, and the copy constructor duplicates the text and shares the tags.
 */
using ClassLibs.ClassLib;
using EvroLio.Utils;

namespace ClassLibs.ClassLib
{
    public class TextItem : ViewModelUICultureBase
        , IEquatable<TextItem>, IComparable<TextItem>, ICloneable
    {
        public string Text { get => text; set => SetProperty(ref text, value); }
        private string text;

        public object Tag { get => tag; set => SetProperty(ref tag, value); }
        private object tag;

        public object Tag2 { get => tag2; set => SetProperty(ref tag2, value); }
        private object tag2;

        public object Tag3 { get => tag3; set => SetProperty(ref tag3, value); }
        private object tag3;

        public TextItem() : base()
        {
            
        }

        public TextItem(string t) : this()
        {
            // Only the text is set; the tags stay null.
            Text = t.Copy();
        }

        public TextItem(string t, object tag) : this()
        {
            Text = t.Copy();
            Tag = tag;
        }

        public TextItem(TextItem other) : this()
        {
            Text = other.Text.Copy();
            Tag = other.Tag;
            Tag2 = other.Tag2;
            Tag3 = other.Tag3;
        }

        public override string ToString()
        {
            return string.Empty + Text;
        }

        public override int GetHashCode()
        {
            return (string.Empty + Text).GetHashCode();
        }

        public object Clone()
        {
            // MemberwiseClone copies every field as it is, so the clone shares the tag objects and
            // the Text string with this item.
            return MemberwiseClone();
        }

        public bool Equals(TextItem other)
        {
            if (other == null) { return false; }

            // This is an ordinal, case-sensitive match of the text. An item with a null Text
            // equals one with an empty Text.
            return ToString().Equals(other.ToString());
        }

        public int CompareTo(TextItem other)
        {
            if (other == null) { return 1; }

            return ToString().CompareTo(other.ToString());
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as TextItem);
        }

    }
}
