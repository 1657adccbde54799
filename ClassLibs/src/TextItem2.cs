/*
 * Holds two strings and three object tags with change notification, and takes identity from all
 * five. ToString joins Text, Text2 and each tag's ToString with commas, treating null as empty.
 * Equals, GetHashCode, CompareTo and the comparison operators all work on that joined string, so
 * items with different tag objects that print alike compare equal.
 */
using EvroLio.Utils;
using System;

namespace ClassLibs.ClassLib
{
    /// <summary>
    /// 兩個文字, 兩組Tag
    /// </summary>
    public class TextItem2 : ViewModelUICultureBase, IEquatable<TextItem2>, IComparable<TextItem2>
    {
        private string text;
        private string text2;
        private object tag;
        private object tag2;
        private object tag3;

        public string Text
        {
            get { return text; }
            set { SetProperty(ref text, value); }
        }

        public string Text2
        {
            get { return text2; }
            set { SetProperty(ref text2, value); }
        }

        public object Tag
        {
            get { return tag; }
            set { SetProperty(ref tag, value); }
        }

        public object Tag2
        {
            get { return tag2; }
            set { SetProperty(ref tag2, value); }
        }

        public object Tag3
        {
            get { return tag3; }
            set { SetProperty(ref tag3, value); }
        }

        public TextItem2()
        {
        }

        public TextItem2(string t) : this()
        {
            // Text2 and the tags stay null with this constructor and with the parameterless one.
            this.Text = StrUtils.Copy(t);
        }

        public TextItem2(string t, object tag) : this()
        {
            this.Text = StrUtils.Copy(t);
            this.Tag = tag;
        }

        public TextItem2(TextItem2 other) : this()
        {
            Text = StrUtils.Copy(other.Text);
            Text2 = StrUtils.Copy(other.Text2);
            // Tags are shared by reference with the source item.
            Tag = other.Tag;
            Tag2 = other.Tag2;
            Tag3 = other.Tag3;
        }

        public override string ToString()
        {
            var a = ','.ToString();
            return string.Empty + Text + a + Text2 + a + Tag?.ToString() + a + Tag2?.ToString() + a + Tag3?.ToString();
        }

        public override int GetHashCode()
        {
            // A single string argument binds to the GetHash(object) overload, so this returns the
            // joined string's own hash code.
            return GetHash(this.ToString());
        }

        public bool Equals(TextItem2 other)
        {
            if (other == null) { return false; }
            return ToString().Equals(other.ToString());
        }

        public int CompareTo(TextItem2 other)
        {
            if (other == null) { return 1; }
            // String.CompareTo is culture-sensitive, so the order of the joined strings follows
            // the current culture; a null other sorts before this.
            return this.ToString().CompareTo(other.ToString());
        }

        public override bool Equals(object obj)
        {
            if (Object.ReferenceEquals(this, obj)) { return true; }
            if (obj == null) { return false; }
            TextItem2 t = obj as TextItem2;
            if (t == null) { return false; }
            return ToString().Equals(t.ToString());
        }

        public static bool operator ==(TextItem2 left, TextItem2 right)
        {
            // Casting to object avoids calling this operator recursively. Two nulls are equal, and
            // a null left equals only a null right.
            if (((object)left) == null)
            {
                return ((object)right) == null;
            }

            return left.Equals(right);
        }

        public static bool operator !=(TextItem2 left, TextItem2 right)
        {
            return !(left == right);
        }

        public static bool operator <(TextItem2 left, TextItem2 right)
        {
            // Null counts as smallest: null < x is true for any non-null x, and x < null is false
            // because CompareTo returns 1.
            return left is null ? right is not null : left.CompareTo(right) < 0;
        }

        public static bool operator <=(TextItem2 left, TextItem2 right)
        {
            return left is null || left.CompareTo(right) <= 0;
        }

        public static bool operator >(TextItem2 left, TextItem2 right)
        {
            return left is not null && left.CompareTo(right) > 0;
        }

        public static bool operator >=(TextItem2 left, TextItem2 right)
        {
            // A null left is >= only a null right; with a non-null left and a null right,
            // CompareTo returns 1, so the result is true.
            return left is null ? right is null : left.CompareTo(right) >= 0;
        }
    }
}
