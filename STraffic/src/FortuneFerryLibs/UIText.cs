/*
 * A timetable row item that adds a ferry key to the inherited text fields and defines equality,
 * hashing and ordering over them. Equals compares every text field along with ImageLink, Tag,
 * Photo and MenuKey, and GetHashCode combines the same fields. CompareTo orders by Text alone.
 */
using STraffic.STrafficLibs.Values;
using ClassLibs.ClassLib;
using HKTrafficFaceLibs.FaceLibs;
using EvroLio.Utils;

namespace STraffic.STrafficLibs.FortuneFerryLibs;

public class UIText : Text5Item, IEquatable<UIText>, IComparable<UIText>
{
    private FortuneFerryKey menuKey;

	public FortuneFerryKey MenuKey { get => menuKey; set { menuKey = value; OnPropertyChanged(); } }

	public UIText() : base()
	{

	}

	/// <summary>
	/// Copies each string through StrUtils.Copy; Tag and Photo are assigned as they are.
	/// </summary>
	public UIText(UIText other) : this()
	{
        MenuKey = other.MenuKey;

        Text = StrUtils.Copy(other.Text);
        Text2 = StrUtils.Copy(other.Text2);
        Text3 = StrUtils.Copy(other.Text3);
        Text4 = StrUtils.Copy(other.Text4);
        Text5 = StrUtils.Copy(other.Text5);
        ImageLink = StrUtils.Copy(other.ImageLink);

        Tag = other.Tag;
        Photo = other.Photo;
    }

    public bool Equals(UIText? other)
    {
        if (other == null)
            return false;

        if (other.Text == Text && other.Text2 == Text2 &&
            other.Text3 == Text3 && other.Text4 == Text4 && other.Text5 == Text5 &&
            other.ImageLink == ImageLink && other.Tag == Tag && other.Photo == Photo &&
            other.MenuKey == MenuKey)
            return true;

        return false;
    }

    /// <summary>
    /// A null other sorts before this item. Prefixing Text keeps CompareTo from being called on a
    /// null Text.
    /// </summary>
    public int CompareTo(UIText? other)
    {
        if (other == null)
            return 1;
        else
            return (_.DefaultValue + Text).CompareTo(other.Text);
    }

    public override bool Equals(object? obj)
    {
        return Equals(obj as UIText);
    }

    /// <summary>
    /// Adds the field hashes to 17, multiplies the sum by 23 and XORs the result with 23's hash.
    /// Multiplication binds tighter than XOR, and the int arithmetic wraps on overflow in the
    /// default unchecked context.
    /// </summary>
    public override int GetHashCode()
    {
        int x = 17;
        int y = 23;
        return (x + GetHash(Text) + GetHash(Text2) + GetHash(Text3) + GetHash(Text4) + GetHash(Text5)
            + GetHash(ImageLink) + GetHash(Tag) + GetHash(Photo) + GetHash(MenuKey))
            * y ^ y.GetHashCode();
    }
}
