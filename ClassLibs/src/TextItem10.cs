/*
 * Holds one record of ten titles, ten data texts, ten descriptions, ten boolean markers and four
 * object tags, and each one raises PropertyChanged through the inherited SetProperty when its
 * value changes. Identity comes only from Text through Text10. ToString joins them with commas,
 * Equals compares those joined strings, CompareTo passes them to ClassLibStatic.CompareText, and
 * GetHashCode feeds the same ten values to GetHash. Titles, descriptions, markers and tags
 * therefore never affect equality, ordering or hashing. The copy constructor takes every field
 * from another instance, passing strings through StrUtils.Copy and sharing the tag objects.
 */
using EvroLio.Utils;
using System;

namespace ClassLibs.ClassLib
{
    /// <summary>
    /// 有 Title, 描述, 資料, 標記, Tag
    /// 一個文件包含的檔案
    /// 每一筆, 存成一個 TextItem 即可
    /// </summary>
    public class TextItem10 : ViewModelUICultureBase, IEquatable<TextItem10>, IComparable<TextItem10>
    {

        /// <summary>
        /// Title, text and description fields start as empty strings rather than null, so a fresh
        /// instance's ToString is nine commas and nothing else.
        /// </summary>
        private string title1 = string.Empty;
        private string title2 = string.Empty;
        private string title3 = string.Empty;
        private string title4 = string.Empty;
        private string title5 = string.Empty;
        private string title6 = string.Empty;
        private string title7 = string.Empty;
        private string title8 = string.Empty;
        private string title9 = string.Empty;
        private string title10 = string.Empty;

        private string text = string.Empty;
        private string text2 = string.Empty;
        private string text3 = string.Empty;
        private string text4 = string.Empty;
        private string text5 = string.Empty;
        private string text6 = string.Empty;
        private string text7 = string.Empty;
        private string text8 = string.Empty;
        private string text9 = string.Empty;
        private string text10 = string.Empty;

        private string description1 = string.Empty;
        private string description2 = string.Empty;
        private string description3 = string.Empty;
        private string description4 = string.Empty;
        private string description5 = string.Empty;
        private string description6 = string.Empty;
        private string description7 = string.Empty;
        private string description8 = string.Empty;
        private string description9 = string.Empty;
        private string description10 = string.Empty;

        #region 屬性

        // 標題
        public string Title1
        {
            get { return title1; }
            // Every setter goes through SetProperty, which stores the value and raises
            // PropertyChanged under the property's name only when the new value differs, so
            // assigning an equal string raises nothing.
            set { SetProperty(ref title1, value); }
        }

        public string Title2
        {
            get { return title2; }
            set { SetProperty(ref title2, value); }
        }

        public string Title3
        {
            get { return title3; }
            set { SetProperty(ref title3, value); }
        }

        public string Title4
        {
            get { return title4; }
            set { SetProperty(ref title4, value); }
        }

        public string Title5
        {
            get { return title5; }
            set { SetProperty(ref title5, value); }
        }

        public string Title6
        {
            get { return title6; }
            set { SetProperty(ref title6, value); }
        }

        public string Title7
        {
            get { return title7; }
            set { SetProperty(ref title7, value); }
        }

        public string Title8
        {
            get { return title8; }
            set { SetProperty(ref title8, value); }
        }

        public string Title9
        {
            get { return title9; }
            set { SetProperty(ref title9, value); }
        }

        public string Title10
        {
            get { return title10; }
            set { SetProperty(ref title10, value); }
        }

        // 資料

        /// <summary>
        /// 資料
        /// </summary>
        public string Text
        {
            // Text through Text10 are the only members used by ToString, Equals, CompareTo and
            // GetHashCode, so changing one of them changes where the item sorts and which items it
            // equals.
            get { return text; }
            set { SetProperty(ref text, value); }
        }

        /// <summary>
        /// 資料2
        /// </summary>
        public string Text2
        {
            get { return text2; }
            set { SetProperty(ref text2, value); }
        }

        /// <summary>
        /// 資料3
        /// </summary>
        public string Text3
        {
            get { return text3; }
            set { SetProperty(ref text3, value); }
        }

        /// <summary>
        /// 資料4
        /// </summary>
        public string Text4
        {
            get { return text4; }
            set { SetProperty(ref text4, value); }
        }

        /// <summary>
        /// 資料5
        /// </summary>
        public string Text5
        {
            get { return text5; }
            set { SetProperty(ref text5, value); }
        }

        /// <summary>
        /// 資料6
        /// </summary>
        public string Text6
        {
            get { return text6; }
            set { SetProperty(ref text6, value); }
        }

        /// <summary>
        /// 資料7
        /// </summary>
        public string Text7
        {
            get { return text7; }
            set { SetProperty(ref text7, value); }
        }

        /// <summary>
        /// 資料8
        /// </summary>
        public string Text8
        {
            get { return text8; }
            set { SetProperty(ref text8, value); }
        }

        /// <summary>
        /// 資料9
        /// </summary>
        public string Text9
        {
            get { return text9; }
            set { SetProperty(ref text9, value); }
        }

        /// <summary>
        /// 資料10
        /// </summary>
        public string Text10
        {
            get { return text10; }
            set { SetProperty(ref text10, value); }
        }


        // 描述

        public string Description1
        {
            // Descriptions, like titles, are carried and copied but play no part in ToString,
            // equality or ordering.
            get { return description1; }
            set { SetProperty(ref description1, value); }
        }

        public string Description2
        {
            get { return description2; }
            set { SetProperty(ref description2, value); }
        }

        public string Description3
        {
            get { return description3; }
            set { SetProperty(ref description3, value); }
        }

        public string Description4
        {
            get { return description4; }
            set { SetProperty(ref description4, value); }
        }

        public string Description5
        {
            get { return description5; }
            set { SetProperty(ref description5, value); }
        }

        public string Description6
        {
            get { return description6; }
            set { SetProperty(ref description6, value); }
        }

        public string Description7
        {
            get { return description7; }
            set { SetProperty(ref description7, value); }
        }

        public string Description8
        {
            get { return description8; }
            set { SetProperty(ref description8, value); }
        }

        public string Description9
        {
            get { return description9; }
            set { SetProperty(ref description9, value); }
        }

        public string Description10
        {
            get { return description10; }
            set { SetProperty(ref description10, value); }
        }

        // 標記

        private bool marker1 = false;
        /// <summary>
        /// Markers default to false and are ignored by equality and ordering, so toggling one never
        /// changes comparison results.
        /// </summary>
        private bool marker2 = false;
        private bool marker3 = false;
        private bool marker4 = false;
        private bool marker5 = false;
        private bool marker6 = false;
        private bool marker7 = false;
        private bool marker8 = false;
        private bool marker9 = false;
        private bool marker10 = false;
        public bool Marker1
        {
            get { return marker1; }
            set { SetProperty(ref marker1, value); }
        }
        public bool Marker2
        {
            get { return marker2; }
            set { SetProperty(ref marker2, value); }
        }
        public bool Marker3
        {
            get { return marker3; }
            set { SetProperty(ref marker3, value); }
        }
        public bool Marker4
        {
            get { return marker4; }
            set { SetProperty(ref marker4, value); }
        }
        public bool Marker5
        {
            get { return marker5; }
            set { SetProperty(ref marker5, value); }
        }
        public bool Marker6
        {
            get { return marker6; }
            set { SetProperty(ref marker6, value); }
        }
        public bool Marker7
        {
            get { return marker7; }
            set { SetProperty(ref marker7, value); }
        }
        public bool Marker8
        {
            get { return marker8; }
            set { SetProperty(ref marker8, value); }
        }
        public bool Marker9
        {
            get { return marker9; }
            set { SetProperty(ref marker9, value); }
        }
        public bool Marker10
        {
            get { return marker10; }
            set { SetProperty(ref marker10, value); }
        }

        #endregion

        /// <summary>
        /// Leaves every string empty, every marker false and every tag null, as set by the field
        /// initializers.
        /// </summary>
        public TextItem10()
        {

        }

        /// <summary>
        /// 深複製
        /// </summary>
        public TextItem10(TextItem10 other) : this()
        {
            // These assignments run after this(), so each one replaces an initializer value, and
            // since no handler can be attached to an object still under construction, the
            // PropertyChanged they raise reaches no one. A null other throws
            // NullReferenceException on the first read.
            this.Text = StrUtils.Copy(other.Text);
            this.Text2 = StrUtils.Copy(other.Text2);
            this.Text3 = StrUtils.Copy(other.Text3);
            this.Text4 = StrUtils.Copy(other.Text4);
            this.Text5 = StrUtils.Copy(other.Text5);
            this.Text6 = StrUtils.Copy(other.Text6);
            this.Text7 = StrUtils.Copy(other.Text7);
            this.Text8 = StrUtils.Copy(other.Text8);
            this.Text9 = StrUtils.Copy(other.Text9);
            this.Text10 = StrUtils.Copy(other.Text10);

            this.Title1 = StrUtils.Copy(other.Title1);
            this.Title2 = StrUtils.Copy(other.Title2);
            this.Title3 = StrUtils.Copy(other.Title3);
            this.Title4 = StrUtils.Copy(other.Title4);
            this.Title5 = StrUtils.Copy(other.Title5);
            this.Title6 = StrUtils.Copy(other.Title6);
            this.Title7 = StrUtils.Copy(other.Title7);
            this.Title8 = StrUtils.Copy(other.Title8);
            this.Title9 = StrUtils.Copy(other.Title9);
            this.Title10 = StrUtils.Copy(other.Title10);

            this.Description1 = StrUtils.Copy(other.Description1);
            this.Description2 = StrUtils.Copy(other.Description2);
            this.Description3 = StrUtils.Copy(other.Description3);
            this.Description4 = StrUtils.Copy(other.Description4);
            this.Description5 = StrUtils.Copy(other.Description5);
            this.Description6 = StrUtils.Copy(other.Description6);
            this.Description7 = StrUtils.Copy(other.Description7);
            this.Description8 = StrUtils.Copy(other.Description8);
            this.Description9 = StrUtils.Copy(other.Description9);
            this.Description10 = StrUtils.Copy(other.Description10);

            // Markers are value types, so plain assignment already gives the new item its own
            // copy.
            this.Marker1 = other.Marker1;
            this.Marker2 = other.Marker2;
            this.Marker3 = other.Marker3;
            this.Marker4 = other.Marker4;
            this.Marker5 = other.Marker5;
            this.Marker6 = other.Marker6;
            this.Marker7 = other.Marker7;
            this.Marker8 = other.Marker8;
            this.Marker9 = other.Marker9;
            this.Marker10 = other.Marker10;

            // Tags are copied as references, so both items point at the same tag objects and a
            // change made to a tag through one is visible through the other.
            this.Tag = other.Tag;
            this.Tag2 = other.Tag2;
            this.Tag3 = other.Tag3;
            this.Tag4 = other.Tag4;
        }

        /// <summary>
        /// 檔名,路徑
        /// </summary>
        public override string ToString()
        {
            // Joins the ten data texts with commas, and null fields concatenate as empty, so a
            // null Text and an empty Text give the same string. Example: Text "a", Text2 "b" and
            // the rest empty give "a,b,,,,,,,,".
            var a = ','.ToString();
            return Text + a + Text2 + a + Text3 + a + Text4 + a + Text5 + a + Text6 + a + Text7 + a + Text8 + a + Text9 + a + Text10;
        }

        public override int GetHashCode()
        {
            // Hashes the same ten values that ToString uses. GetHash starts at 17, adds each hash
            // with null counting as 0, and multiplies by 23, so ten null texts give (17+0)*23 =
            // 391. Because the hashes are summed, swapping two texts leaves the hash unchanged.
            return GetHash(Text, Text2, Text3, Text4, Text5, Text6, Text7, Text8, Text9, Text10);
        }

        public bool Equals(TextItem10 other)
        {
            // Compares the virtual ToString results, so when either object is a TitleTextDesc15
            // its fifteen-field string is the one compared.
            if (other == null) { return false; }
            return this.ToString().Equals(other.ToString());
        }

        public int CompareTo(TextItem10 other)
        {
            // A null argument counts as smaller, so this item sorts after null; otherwise ordering
            // is left to ClassLibStatic.CompareText on the joined strings.
            if (other == null) { return 1; }
            return ClassLibStatic.CompareText(this.ToString(), other.ToString());
        }

        public override bool Equals(object obj)
        {
            // An object that is not a TextItem10 becomes null through the as cast and so is
            // unequal; a derived instance is accepted and compared by its ToString.
            return Equals(obj as TextItem10);
        }

       




        #region 屬性
        /// <summary>
        /// Tags are plain object slots held by reference, and none of them is part of ToString,
        /// Equals or hashing.
        /// </summary>
        private object tag;
        private object tag2;
        private object tag3;
        private object tag4;

        /// <summary>
        /// 標籤
        /// </summary>
        public object Tag
        {
            // Setting a tag checks it with object.Equals, so assigning an object that equals the
            // current one by its own Equals raises no PropertyChanged.
            get { return tag; }
            set { SetProperty(ref tag, value); }
        }

        /// <summary>
        /// 標籤2
        /// </summary>
        public object Tag2
        {
            get { return tag2; }
            set { SetProperty(ref tag2, value); }
        }

        /// <summary>
        /// 標籤3
        /// </summary>
        public object Tag3
        {
            get { return tag3; }
            set { SetProperty(ref tag3, value); }
        }

        /// <summary>
        /// 標籤4
        /// </summary>
        public object Tag4
        {
            get { return tag4; }
            set { SetProperty(ref tag4, value); }
        }
        #endregion
    }
}
