/*
 * View-model item with five text slots, three tag objects, a color value and an id, each property
 * set through the base class's SetProperty. Identity rests on ToString: equality compares its
 * output exactly, ordering compares it ignoring case, and the hash covers the same fields. So the
 * three tag objects play no part in any of them.
 */
using ClassLibs.ClassLib;
using EvroLio.Utils;

namespace ClassLibs.ClassLib
{
    public class ItemText5 : ViewModelUICultureBase, IText, IText2, IText3, IText4, IText5, IChangeTextColor, IId
        , IEquatable<ItemText5>, IComparable<ItemText5>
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

        public object Tag { get => tag; set => SetProperty(ref tag, value); }
        private object tag;

        public object Tag2 { get => tag2; set => SetProperty(ref tag2, value); }
        private object tag2;

        public object Tag3 { get => tag3; set => SetProperty(ref tag3, value); }
        private object tag3;

        public int ChangeTextColor { get => changeTextColor; set => SetProperty(ref changeTextColor, value); }
        /// <summary>
        /// -1 is the default for both ChangeTextColor and Id. The default constructor sets the
        /// color again but leaves Id at this value.
        /// </summary>
        private int changeTextColor = -1;

        public int Id { get => id; set => SetProperty(ref id, value); }
        private int id = -1;


        public ItemText5()
        {
            Text = string.Empty;
            Text2 = string.Empty;
            Text3 = string.Empty;
            Text4 = string.Empty;
            Text5 = string.Empty;

            Tag = null;
            Tag2 = null;
            Tag3 = null;

            ChangeTextColor = -1;
        }

        /// <summary>
        /// The texts go through Copy while the tags are shared by reference; other must not be
        /// null.
        /// </summary>
        public ItemText5(ItemText5 other)
        {
            Text = other.Text.Copy();
            Text2 = other.Text2.Copy();
            Text3 = other.Text3.Copy();
            Text4 = other.Text4.Copy();
            Text5 = other.Text5.Copy();

            Tag = other.Tag;
            Tag2 = other.Tag2;
            Tag3 = other.Tag3;

            Id = other.Id;
            ChangeTextColor = other.ChangeTextColor;
        }

        public override string ToString()
        {
            string ks = ", ";
            string ks2 = ":";

            // With Id 3, Text "a", the other texts empty and color -1, this gives
            // "ClassLibs.ClassLib.ItemText5:3, a, , , , , -1".
            return string.Empty + typeof(ItemText5).FullName + ks2 + Id.ToString() + ks + Text + ks + Text2 + ks + Text3 + ks + Text4 + ks + Text5 + ks + ChangeTextColor.ToString();
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ItemText5);
        }

        public int CompareTo(ItemText5 other) //類別比大小
        {
            if (other == null)
                return 1;

            // Because case is ignored, items whose strings differ only in letter case compare as 0
            // here, yet Equals treats them as different.
            return ClassLibStatic.CompareText(this.ToString(), other.ToString());
        }

        public override int GetHashCode()
        {
            // Hashes the same fields that ToString prints, leaving out the tags.
            return GetHash(Id, Text, Text2, Text3, Text4, Text5, ChangeTextColor);
        }

        public bool Equals(ItemText5 other)
        {
            if (other == null)
                return false;

            return ToString().Equals(other.ToString());
        }
    }
}
