/*
 * Holds a bindable row of display data: Text, Text1 to Text9 and two object tags, where each
 * setter stores its value and then raises a change notification named after the property. Items
 * are ordered by Text, through the static Sort for whole lists and through CompareTo for single
 * pairs. Equals and GetHashCode make the class its own IEqualityComparer<UITextForAll>. An
 * instance can therefore be passed to anything that takes one, such as a Distinct call or a
 * HashSet, to judge duplicates field by field.
 */
using System;
using EvroLio.Utils.Classes;
using System.Collections.Generic;

namespace STraffic.STrafficLibs
{
    /// <summary>
    /// The ui text for all
    /// </summary>
    [Serializable]
    public class UITextForAll : NotifyPropertyChangedBase, IUITextForAll, IEqualityComparer<UITextForAll>
    {
        /// <summary>
        /// 值
        /// </summary>
        private string text;

        /// <summary>
        /// 值 1
        /// </summary>
        private string text1;

        /// <summary>
        /// 值 2
        /// </summary>
        private string text2;

        /// <summary>
        /// 值 3
        /// </summary>
        private string text3;

        /// <summary>
        /// 文字 4
        /// </summary>
        private string text4;

        /// <summary>
        /// 文字 5
        /// </summary>
        private string text5;

        /// <summary>
        /// 文字 6
        /// </summary>
        private string text6;

        /// <summary>
        /// 文字 7
        /// </summary>
        private string text7;

        /// <summary>
        /// 文字 8
        /// </summary>
        private string text8;

        /// <summary>
        /// 文字 9
        /// </summary>
        private string text9;

        /// <summary>
        /// 標記
        /// </summary>
        private object tag;

        /// <summary>
        /// 標記 2
        /// </summary>
        private object tag2;

        /// <summary>
        /// 值
        /// </summary>
        public string Text
        {
            get => this.text;
            set
            {
                // Storing before notifying means listeners that read Text in response already see
                // the new value. Every other setter follows the same order.
                this.text = value;
                base.OnPropertyChanged(nameof(this.Text));
            }
        }

        /// <summary>
        /// 値 1
        /// </summary>
        public string Text1
        {
            get => this.text1;
            set
            {
                this.text1 = value;
                base.OnPropertyChanged(nameof(this.Text1));
            }
        }

        /// <summary>
        /// 文字 2
        /// </summary>
        public string Text2
        {
            get => this.text2;
            set
            {
                this.text2 = value;
                base.OnPropertyChanged(nameof(this.Text2));
            }
        }

        /// <summary>
        /// 文字 3
        /// </summary>
        public string Text3
        {
            get => this.text3;
            set
            {
                this.text3 = value;
                base.OnPropertyChanged(nameof(this.Text3));
            }
        }

        /// <summary>
        /// 文字 4
        /// </summary>
        public string Text4
        {
            get => this.text4;
            set
            {
                this.text4 = value;
                base.OnPropertyChanged(nameof(this.Text4));
            }
        }

        /// <summary>
        /// 文字 5
        /// </summary>
        public string Text5
        {
            get => this.text5;
            set
            {
                this.text5 = value;
                base.OnPropertyChanged(nameof(this.Text5));
            }
        }

        /// <summary>
        /// 文字 6
        /// </summary>
        public string Text6
        {
            get => this.text6;
            set
            {
                this.text6 = value;
                base.OnPropertyChanged(nameof(this.Text6));
            }
        }

        /// <summary>
        /// 文字 7
        /// </summary>
        public string Text7
        {
            get => this.text7;
            set
            {
                this.text7 = value;
                base.OnPropertyChanged(nameof(this.Text7));
            }
        }

        /// <summary>
        /// 文字 8
        /// </summary>
        public string Text8
        {
            get => this.text8;
            set
            {
                this.text8 = value;
                base.OnPropertyChanged(nameof(this.Text8));
            }
        }

        /// <summary>
        /// 文字 9
        /// </summary>
        public string Text9
        {
            get => this.text9;
            set
            {
                this.text9 = value;
                base.OnPropertyChanged(nameof(this.Text9));
            }
        }

        /// <summary>
        /// 標記
        /// </summary>
        public object Tag
        {
            get => this.tag;
            set
            {
                this.tag = value;
                base.OnPropertyChanged(nameof(this.Tag));
            }
        }

        /// <summary>
        /// 標記 2
        /// </summary>
        public object Tag2
        {
            get => this.tag2;
            set
            {
                this.tag2 = value;
                base.OnPropertyChanged(nameof(this.Tag2));
            }
        }

        public override string ToString()
        {
            // Concatenating onto string.Empty turns a null Text into an empty string instead of
            // returning null.
            return string.Empty + this.Text;
        }

        /// <summary>
        /// 取得 src 字串
        /// </summary>
        /// <param name="src">來源</param>
        /// <returns>字串</returns>
        [Obsolete("tmp not use", true)]
        public static string Tostring(UITextForAll src)
        {
            // A null item gives an empty string. Otherwise the result is Text, a comma and the
            // tag's text, e.g. Text "A" with a null Tag gives "A,".
            if (src == null)
            {
                return string.Empty;
            }

            return string.Empty + src.Text
                      + "," + (src.Tag?.ToString());
        }

        /// <summary>
        /// 轉成字串集合
        /// </summary>
        /// <param name="src">來源</param>
        /// <returns>字串</returns>
        [Obsolete("tmp not use", true)]
        public static List<string> TostringList(List<UITextForAll> src)
        {
            // Each input item maps to one string in the same order, so the result has the same
            // count as the list. A null list throws when it is enumerated.
            var result = new List<string>();
            foreach (var item in src)
            {
                result.Add(Tostring(item));
            }

            return result;
        }

        /// <summary>
        /// Sort
        /// </summary>
        /// <param name="list">List</param>
        public static void Sort(List<UITextForAll> list)
        {
            // Items with a null Text go first, e.g. "B", null, "A" becomes null, "A", "B", and the
            // rest follow the current culture's string comparison. List.Sort is not stable, so
            // items with equal Text may swap places. The items themselves must not be null,
            // because x.Text is read directly.
            list.Sort(delegate(UITextForAll x, UITextForAll y)
            {
                if (x.Text == null && y.Text == null)
                {
                    return 0;
                }
                else if (x.Text == null)
                {
                    return -1;
                }
                else if (y.Text == null)
                {
                    return 1;
                }
                else
                {
                    // Both texts are non-null at this point, so the concatenation changes nothing.
                    // The comparison is culture-sensitive, so the resulting order can vary with
                    // the device's language.
                    return (string.Empty + x.Text).CompareTo(y.Text);
                }
            });
        }

        /// <summary>
        /// Sort the value by x y ascending
        /// </summary>
        /// <param name="name1">Name 1</param>
        /// <param name="name2">NAme 2</param>
        /// <returns>The sort number value</returns>
        [Obsolete("Maui 改用 STStatic.SortByNameAscending", true)]
        public int SortByNameAscending(string name1, string name2)
        {
            // Compares using the current culture, exactly as STStatic.SortByNameAscending does. A
            // null name1 throws, and a null name2 gives 1.
            return name1.CompareTo(name2);
        }

        /// <summary>
        /// Compares to.
        /// </summary>
        /// <param name="comparePart">Compare part.</param>
        /// <returns>The compare to.</returns>
        public int CompareTo(UITextForAll comparePart)
        {
            if (comparePart == null)
            {
                // A null argument gives 1, so a null item orders before this one.
                return 1;
            }
            // A null own Text takes part as an empty string and is compared by the current
            // culture's rules.
            return (string.Empty + this.Text).CompareTo(comparePart.Text);
        }

        /// <summary>
        /// 是否相同
        /// </summary>
        /// <param name="x">UIA1</param>
        /// <param name="y">UIA2</param>
        /// <returns>true - yes / false - no</returns>
        public bool Equals(UITextForAll x, UITextForAll y)
        {
            // Two nulls count as equal and a single null as unequal, so the field reads below
            // never touch a null item.
            if (y == null && x == null)
            {
                return true;
            }
            else if (x == null || y == null)
            {
                return false;
            }

            // The strings compare by value here. Tag and Tag2 are typed object, however, so ==
            // compares references: two separately boxed values of 5 count as different.
            if (x.Text == y.Text
                && x.Text1 == y.Text1
                && x.Text2 == y.Text2
                && x.Text3 == y.Text3
                && x.Text4 == y.Text4
                && x.Text5 == y.Text5
                && x.Text6 == y.Text6
                && x.Tag == y.Tag
                && x.Tag2 == y.Tag2)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Gets the hashcode
        /// </summary>
        /// <param name="obj">Object</param>
        /// <returns>hascode</returns>
        public int GetHashCode(UITextForAll obj)
        {
            if (obj == null)
            {
                // Null gets 0, which fits Equals treating two nulls as the same.
                return 0;
            }
            // Field hashes are summed onto a start of 17, so the order in which they are added has
            // no effect on the result.
            var hashCode = 17;

            hashCode += NotifyPropertyChangedBase.GetHash(obj.Text);
            // Text1 to Text6 are hashed and compared by Equals alike, so equal items hash alike.
            hashCode += NotifyPropertyChangedBase.GetHash(obj.Text2);
            hashCode += NotifyPropertyChangedBase.GetHash(obj.Text3);
            hashCode += NotifyPropertyChangedBase.GetHash(obj.Text4);
            hashCode += NotifyPropertyChangedBase.GetHash(obj.Text5);
            hashCode += NotifyPropertyChangedBase.GetHash(obj.Text6);

            hashCode += NotifyPropertyChangedBase.GetHash(obj.Tag);
            hashCode += NotifyPropertyChangedBase.GetHash(obj.Tag2);

            hashCode += NotifyPropertyChangedBase.GetHash(obj.Text1);
            // The sum is mixed by XOR with 23 times itself; for a sum of 20 that is 460 XOR 20,
            // which gives 472.
            return (hashCode * 23) ^ hashCode;
        }
    }
}
