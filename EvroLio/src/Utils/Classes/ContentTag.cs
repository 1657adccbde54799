/*
 * Holds an arbitrary content object with an arbitrary tag, and treats two instances as equal when
 * both values match.
 */
namespace EvroLio.Utils.Classes
{
    public class ContentTag : IFaces.IContentTag, IEquatable<ContentTag>
    {
        object? content;
        public object? Content
        {
            get { return content; }
            set { content = value; }
        }
        object? tag;
        public object? Tag
        {
            get { return tag; }
            set { tag = value; }
        }
        public ContentTag()
        {

        }
        public ContentTag(object? content, object? tag)
        {
            this.Content = content;
            this.Tag = tag;
        }
        public override int GetHashCode()
        {
            // Null members count as 0 and the two hashes are XORed, so content hash 6 with tag
            // hash 3 gives 6 ^ 3 = 5, and null content with a null tag gives 0.
            if (this.Content == null && this.Tag == null) return 0;


            int x = 0, y = 0;
            if (Content != null) x = Content.GetHashCode();
            if (Tag != null) y = Tag.GetHashCode();
            return x ^ y;
        }
        public bool Equals(ContentTag? other)
        {
            if (other == null)
                return false;

            // object.Equals compares by value, consistent with GetHashCode.
            return (
                object.Equals(this.Content, other.Content) &&
                object.Equals(this.Tag, other.Tag)
            );
        }

        /// <summary>
        /// An object that is not a ContentTag becomes null through the cast and so compares
        /// unequal.
        /// </summary>
        public override bool Equals(object? obj)
        {
            return Equals(obj as ContentTag);
        }
    }
}
