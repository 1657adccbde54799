/*
 * Extends the ten-slot TextItem10 record to fifteen slots, adding titles, texts, descriptions and
 * markers 11 to 15 with the same change-notifying setters. Identity widens to match: ToString
 * joins Text through Text15 with commas, and Equals, CompareTo and GetHashCode work from those
 * fifteen texts. Titles, descriptions, markers and tags are still ignored. The copy constructor
 * lets the base constructor copy slots 1 to 10 and the tags, then copies slots 11 to 15 itself.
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
    public class TitleTextDesc15 : TextItem10, IEquatable<TitleTextDesc15>, IComparable<TitleTextDesc15>
    {

        /// <summary>
        /// Slots 11 to 15 start as empty strings, as the base slots do.
        /// </summary>
        private string title11 = string.Empty;
        private string title12 = string.Empty;
        private string title13 = string.Empty;
        private string title14 = string.Empty;
        private string title15 = string.Empty;

        private string text11 = string.Empty;
        private string text12 = string.Empty;
        private string text13 = string.Empty;
        private string text14 = string.Empty;
        private string text15 = string.Empty;

        private string description11 = string.Empty;
        private string description12 = string.Empty;
        private string description13 = string.Empty;
        private string description14 = string.Empty;
        private string description15 = string.Empty;

        #region 屬性

        public string Title11
        {
            get { return title11; }
            set { SetProperty(ref title11, value); }
        }

        public string Title12
        {
            get { return title12; }
            set { SetProperty(ref title12, value); }
        }

        public string Title13
        {
            get { return title13; }
            set { SetProperty(ref title13, value); }
        }

        public string Title14
        {
            get { return title14; }
            set { SetProperty(ref title14, value); }
        }

        public string Title15
        {
            get { return title15; }
            set { SetProperty(ref title15, value); }
        }

        // 資料
        public string Text11
        {
            // Text11 through Text15 join the base texts in ToString, equality, ordering and
            // hashing, so changing one changes comparison results.
            get { return text11; }
            set { SetProperty(ref text11, value); }
        }

        public string Text12
        {
            get { return text12; }
            set { SetProperty(ref text12, value); }
        }

        public string Text13
        {
            get { return text13; }
            set { SetProperty(ref text13, value); }
        }

        public string Text14
        {
            get { return text14; }
            set { SetProperty(ref text14, value); }
        }

        public string Text15
        {
            get { return text15; }
            set { SetProperty(ref text15, value); }
        }

        // 描述
        public string Description11
        {
            get { return description11; }
            set { SetProperty(ref description11, value); }
        }

        public string Description12
        {
            get { return description12; }
            set { SetProperty(ref description12, value); }
        }

        public string Description13
        {
            get { return description13; }
            set { SetProperty(ref description13, value); }
        }

        public string Description14
        {
            get { return description14; }
            set { SetProperty(ref description14, value); }
        }

        public string Description15
        {
            get { return description15; }
            set { SetProperty(ref description15, value); }
        }

        // 標記
        private bool marker11 = false;
        /// <summary>
        /// Markers 11 to 15 default to false and never affect comparison.
        /// </summary>
        private bool marker12 = false;
        private bool marker13 = false;
        private bool marker14 = false;
        private bool marker15 = false;
        public bool Marker11
        {
            get { return marker11; }
            set { SetProperty(ref marker11, value); }
        }
        public bool Marker12
        {
            get { return marker12; }
            set { SetProperty(ref marker12, value); }
        }
        public bool Marker13
        {
            get { return marker13; }
            set { SetProperty(ref marker13, value); }
        }
        public bool Marker14
        {
            get { return marker14; }
            set { SetProperty(ref marker14, value); }
        }
        public bool Marker15
        {
            get { return marker15; }
            set { SetProperty(ref marker15, value); }
        }

        #endregion

        /// <summary>
        /// The implicit base call runs TextItem10's parameterless constructor, so slots 1 to 10
        /// start empty too.
        /// </summary>
        public TitleTextDesc15()
        {

        }

        /// <summary>
        /// 深複製
        /// </summary>
        public TitleTextDesc15(TitleTextDesc15 other)
            : base(other)
        {
            // By this point base(other) has already copied Text through Text10, titles,
            // descriptions and markers 1 to 10, and the four tags by reference; a null other
            // throws in the base constructor before reaching here.
            this.Text11 = StrUtils.Copy(other.Text11);
            this.Text12 = StrUtils.Copy(other.Text12);
            this.Text13 = StrUtils.Copy(other.Text13);
            this.Text14 = StrUtils.Copy(other.Text14);
            this.Text15 = StrUtils.Copy(other.Text15);

            this.Title11 = StrUtils.Copy(other.Title11);
            this.Title12 = StrUtils.Copy(other.Title12);
            this.Title13 = StrUtils.Copy(other.Title13);
            this.Title14 = StrUtils.Copy(other.Title14);
            this.Title15 = StrUtils.Copy(other.Title15);

            this.Description11 = StrUtils.Copy(other.Description11);
            this.Description12 = StrUtils.Copy(other.Description12);
            this.Description13 = StrUtils.Copy(other.Description13);
            this.Description14 = StrUtils.Copy(other.Description14);
            this.Description15 = StrUtils.Copy(other.Description15);

            this.Marker11 = other.Marker11;
            this.Marker12 = other.Marker12;
            this.Marker13 = other.Marker13;
            this.Marker14 = other.Marker14;
            this.Marker15 = other.Marker15;
        }

        /// <summary>
        /// 檔名,路徑
        /// </summary>
        public override string ToString()
        {
            var a = ','.ToString();
            // Produces fourteen commas for fifteen fields, so with only Text "a" set the result is
            // "a" followed by fourteen commas. A TextItem10 with the same first ten texts prints a
            // shorter string and so is not equal.
            return Text + a + Text2 + a + Text3 + a + Text4 + a + Text5 + a + Text6 + a + Text7 + a + Text8 + a + Text9 + a + Text10 + a + Text11 + a + Text12 + a + Text13 + a + Text14 + a + Text15;
        }

        public override int GetHashCode()
        {
            // Sums fifteen hashes: all-null texts give (17+0)*23 = 391, the same as a TextItem10
            // with all-null texts, and reordering the texts does not change the sum.
            return GetHash(Text, Text2, Text3, Text4, Text5, Text6, Text7, Text8, Text9, Text10, Text11, Text12, Text13, Text14, Text15);
        }

        public bool Equals(TitleTextDesc15 other)
        {
            if (other == null) { return false; }
            // Compares the fifteen-field strings produced by ToString.
            return this.ToString().Equals(other.ToString());
        }

        public int CompareTo(TitleTextDesc15 other)
        {
            if (other == null) { return 1; }
            // Null sorts first; otherwise ClassLibStatic.CompareText orders the fifteen-field
            // strings.
            return ClassLibStatic.CompareText(this.ToString(), other.ToString());
        }

        public override bool Equals(object obj)
        {
            // Anything that is not a TitleTextDesc15, including a plain TextItem10, becomes null
            // through the as cast and is unequal; this replaces TextItem10's Equals(object) for
            // this type.
            return Equals(obj as TitleTextDesc15);
        }
    }
}
