/*
 * Pairs a display string with two object tags under change notification, and only Text defines
 * identity. ToString shows Text alone, and Equals, CompareTo and GetHashCode use it while ignoring
 * both tags. Static helpers turn items into "text,tag" strings, one at a time or for a whole list,
 * and sort a list by Text using culture-sensitive string comparison.
 */
using EvroLio.Utils;
using System;
using System.Collections.Generic;

namespace ClassLibs.ClassLib
{
    public interface ITextTag
    {
        string Text { get; set; }
        object Tag { get; set; }
        object Tag2 { get; set; }
    }

    public class TextTag : ViewModelUICultureBase, ITextTag, IEquatable<TextTag>, IComparable<TextTag>
    {
        private string _text;
        private object _tag;
        private object _tag2;

        /// <summary>
        /// 文字
        /// </summary>
        public string Text
        {
            get { return _text; }
            set { SetProperty(ref _text, value); }
        }

        /// <summary>
        /// 物件
        /// </summary>
        public object Tag
        {
            get { return _tag; }
            set { SetProperty(ref _tag, value); }
        }

        public object Tag2
        {
            get { return _tag2; }
            set { SetProperty(ref _tag2, value); }
        }

        public TextTag()
        {
            // Only Text raises PropertyChanged here, since the tags are already null, and no
            // handler can be attached yet.
            Text = string.Empty;
            Tag = null;
            Tag2 = null;
        }

        public TextTag(string text, object tag, object tag2)
        {
            Text = StrUtils.Copy(text);
            Tag = tag;
            Tag2 = tag2;
        }

        /// <summary>
        /// 顯示文字
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return $"{Text}";
        }

        /// <summary>
        /// 轉字串
        /// </summary>
        /// <param name="src">來源</param>
        /// <returns></returns>
        public static string Tostring(TextTag src)
        {
            if (src == null)
            {
                return string.Empty;
            }

            // Tag2 is not written, and a null Tag leaves a trailing comma, so Text "x" with no tag
            // gives "x,".
            return string.Empty + src.Text + "," + src.Tag?.ToString();
        }

        public static List<string> TostringList(List<TextTag> src)
        {
            List<string> list = new List<string>();
            // A null list throws when foreach starts, and a null element produces an empty string
            // entry.
            foreach (TextTag item in src)
            {
                list.Add(Tostring(item));
            }
            return list;
        }

        public static void Sort(List<TextTag> list)
        {
            // Items with a null Text sort before all others and tie with each other; a null
            // element in the list throws, because x.Text is read directly.
            list.Sort((x, y) => { return x.Text != null && y.Text != null ? x.Text.CompareTo(y.Text) : x.Text != null ? 1 : y.Text != null ? -1 : 0; });
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            TextTag other = obj as TextTag;
            if (other == null)
            {
                return false;
            }
            else
            {
                return Equals(other);
            }
        }

        /// <summary>
        /// Requires a non-null Text on this instance, because the comparison is invoked on it; Tag
        /// and Tag2 take no part.
        /// </summary>
        public int CompareTo(TextTag comparePart)
        {
            // A null value means that this object is greater.
            if (comparePart == null)
            {
                return 1;
            }
            else
            {
                // 本類別 實作這段
                return this.Text.CompareTo(comparePart.Text);
            }
        }

        public override int GetHashCode()
        {
            // Prefixing an empty string turns a null Text into "", so null and empty texts hash
            // alike.
            return (string.Empty + Text).GetHashCode();
        }

        public bool Equals(TextTag other)
        {
            // Matches on Text alone with ordinal string equality, so items with different tags are
            // equal; a null Text on this instance throws.
            if (other == null) { return false; }
            else
            {
                return this.Text.Equals(other.Text);
            }
        }
    }
}
