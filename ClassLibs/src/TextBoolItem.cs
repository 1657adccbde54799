/*
 * View-model item pairing a text with a flag and a tag. Identity is the text alone: hashing,
 * equality and ordering all go through ToString, which maps a null Text to "". So Bool and Tag
 * never affect them.
 */
using ClassLibs.ClassLib;

namespace ClassLibs.ClassLib
{
    public class TextBoolItem : ViewModelUICultureBase
        , IEquatable<TextBoolItem>, IComparable<TextBoolItem>
    {
        public string Text { get => text; set => SetProperty(ref text, value); }
        private string text;
        public bool Bool { get => mBool; set => SetProperty(ref mBool, value); }
        private bool mBool;
        public object Tag { get => tag; set => SetProperty(ref tag, value); }
        private object tag;
        public TextBoolItem() : base()
        {

        }
        /// <summary>
        /// Chaining to this() runs the base constructor first. Bool and Tag are copied as they are,
        /// the tag by reference.
        /// </summary>
        public TextBoolItem(TextBoolItem other) : this()
        {
            Text = EvroLio.Utils.StrUtils.Copy(other.Text);
            Bool = other.Bool;
            Tag = other.Tag;
        }
        public override string ToString()
        {
            return string.Empty + Text;
        }

        public override int GetHashCode()
        {
            return GetHash(ToString());
        }
        public bool Equals(TextBoolItem other)
        {
            if (other == null) { return false; }

            return ToString().Equals(other.ToString());
        }
        public int CompareTo(TextBoolItem other)
        {
            if (other == null) { return 1; }

            // This order is culture-sensitive, unlike the ordinal string match in Equals.
            return ToString().CompareTo(other.ToString());
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as TextBoolItem);
        }
    }
}
