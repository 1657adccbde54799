/*
 * A list item holding text, a description, an image Uri and a tag, where each setter goes through
 * SetProperty from the ViewModelBase base. Equality and ordering both compare the comma-joined
 * ToString text, while the hash covers only Text, Description and ImageUri. The copy constructor
 * duplicates the two strings with StrUtils.Copy.
 */
using System.Text;

using EvroLio.Utils;

using ClassLibs.ClassLib;

namespace GuiView.Libs.Models
{
    public class
        ImageItem
        : ViewModelBase
        , IEquatable<ImageItem>
        , IComparable<ImageItem>
    {
        private string text;
        private string description;
        private Uri imageUri;
        private object tag;

        /// <summary>
        /// Text
        /// </summary>
        public string Text 
        { 
            get { return text; } 
            set { SetProperty(ref text, value); }
        }

        /// <summary>
        /// Description
        /// </summary>
        public string Description
        { 
            get { return description; } 
            set { SetProperty(ref description, value); } 
        }

        /// <summary>
        /// ImageUri
        /// </summary>
        public Uri ImageUri
        { 
            get { return imageUri; } 
            set{ SetProperty(ref imageUri, value); }
        }

        /// <summary>
        /// Tag
        /// </summary>
        public object Tag
        { 
            get { return tag; } 
            set { SetProperty(ref tag, value); }
        }

        public
            ImageItem()
            : base()
        {

        }
        public
            ImageItem(ImageItem other)
            : this()
        {
            Text = StrUtils.Copy(other.Text);
            Description = StrUtils.Copy(other.Description);
            // ImageUri and Tag are assigned as references, so the copy and the source share the
            // same Uri and tag object.
            ImageUri = other.ImageUri;
            Tag = other.Tag;
        }

        public override string ToString()
        {
            // A null ImageUri or Tag appends nothing, so Text "A" and Description "B" with no Uri
            // and no tag give "A,B,,".
            string s = ','.ToString();
            return  new StringBuilder()
                .Append(Text)
                .Append(s)
                .Append(Description)
                .Append(s)
                .Append(ImageUri?.ToString())
                .Append(s)
                .Append(Tag?.ToString())
                .ToString();
        }

        public int
            CompareTo(ImageItem other)
        {
            // A null other counts as smaller, so null items sort before every item.
            if(other is null)
            {
                return 1;
            }
            // The comparison is a culture-sensitive string comparison of the two ToString texts.
            return ToString().CompareTo(other.ToString());
        }

        public bool
            Equals(ImageItem? other)
        {
            if (other is null)
            {
                return false;
            }
            // Tag is part of the compared text, so two items that differ only in Tag are unequal.
            return ToString().Equals(other.ToString());
        }
        public override bool
            Equals(object? obj)
        {
            return Equals(obj as ImageItem);
        }
        public override int
            GetHashCode()
        {
            return GetHash(Text, Description, ImageUri);
        }
    }
}
