/*
 * Holds up to ten display strings and four untyped tag objects for one selectable row, and raises
 * a change notification through the base class's OnPropertyChanged on every property set so that
 * bound views refresh. Equality, hashing and ordering rest on the ten strings alone and ignore the
 * tags, while ToString includes the tags. Equality is case-sensitive, but ordering is
 * case-insensitive and descending, so two items that differ only in letter case compare as 0 yet
 * are not Equal.
 */
using EvroLio.Utils.Classes;

namespace BusStop.HKTrafficLibs;

public class BuyChoosedModel : NotifyPropertyChangedBase, IEquatable<BuyChoosedModel>, IComparable<BuyChoosedModel>
{
    public string Text { get => text; set { text = value; OnPropertyChanged(); } }

    public string Text2 { get => text2; set { text2 = value; OnPropertyChanged(); } }

    public string Text3 { get => text3; set { text3 = value; OnPropertyChanged(); } }

    public string Text4 { get => text4; set { text4 = value; OnPropertyChanged(); } }

    public string Text5 { get => text5; set { text5 = value; OnPropertyChanged(); } }

    public string Text6 { get => text6; set { text6 = value; OnPropertyChanged(); } }

    public string Text7 { get => text7; set { text7 = value; OnPropertyChanged(); } }

    public string Text8 { get => text8; set { text8 = value; OnPropertyChanged(); } }

    public string Text9 { get => text9; set { text9 = value; OnPropertyChanged(); } }

    public string Text10 { get => text10; set { text10 = value; OnPropertyChanged(); } }

    public object Tag { get => tag; set { tag = value; OnPropertyChanged(); } }

	public object Tag2 { get => tag2; set { tag2 = value; OnPropertyChanged(); } }

	public object Tag3 { get => tag3; set { tag3 = value; OnPropertyChanged(); } }

	public object Tag4 { get => tag4; set { tag4 = value; OnPropertyChanged(); } }

	/// <summary>
	/// Text fields start as empty strings rather than null, so Equals and CompareTo on a freshly
	/// constructed item have a string to call through.
	/// </summary>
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

	/// <summary>
	/// Tags start null, and ToString then renders them as empty slots between commas.
	/// </summary>
	private object tag;

	private object tag2;

	private object tag3;

	private object tag4;

	public BuyChoosedModel()
    {
    }
    /// <summary>
    /// Copies every text and tag through the public setters, so each assignment raises its own
    /// notification; only the tag references are copied, so both items point at the same tag
    /// objects.
    /// </summary>
    public BuyChoosedModel(BuyChoosedModel other)
        : this()
    {
        Text = other.Text;
        Text2 = other.Text2;
        Text3 = other.Text3;
        Text4 = other.Text4;
        Text5 = other.Text5;
        Text6 = other.Text6;
        Text7 = other.Text7;
        Text8 = other.Text8;
        Text9 = other.Text9;
        Text10 = other.Text10;
        Tag = other.Tag;
        Tag2 = other.Tag2;
        Tag3 = other.Tag3;
        Tag4 = other.Tag4;
    }
    public override string ToString()
    {
        // Joins all fourteen values with commas in declaration order and inserts each value as it
        // is, without escaping.
        return $"{Text},{Text2},{Text3},{Text4},{Text5},{Text6},{Text7},{Text8},{Text9},{Text10},{Tag},{Tag2},{Tag3},{Tag4}";
    }

    public override int GetHashCode()
    {
        // Concatenating with string.Empty turns a null text into an empty string before hashing;
        // tags are left out, which matches Equals, where they are ignored as well.
        return GetHash(new object[]
        {
            string.Empty+Text,
    
            string.Empty+Text2,
         
            string.Empty+Text3,
         
            string.Empty+Text4,
         
            string.Empty+Text5,
         
            string.Empty+Text6,
         
            string.Empty+Text7,
         
            string.Empty+Text8,
          
            string.Empty+Text9,
         
            string.Empty+Text10
        });
    }

    /// <summary>
    /// Each of the ten texts is compared with string.Equals, which is ordinal and case-sensitive:
    /// "Abc" and "abc" are unequal here, although CompareTo returns 0 for them.
    /// </summary>
    public bool Equals(BuyChoosedModel other)
    {
        if (other == null)
        {
            return false;
        }

        return
            Text.Equals(other.Text) &&
            Text2.Equals(other.Text2) &&
            Text3.Equals(other.Text3) &&
            Text4.Equals(other.Text4) &&
            Text5.Equals(other.Text5) &&
            Text6.Equals(other.Text6) &&
            Text7.Equals(other.Text7) &&
            Text8.Equals(other.Text8) &&
            Text9.Equals(other.Text9) &&
            Text10.Equals(other.Text10);
    }

    /// <summary>
    /// The arguments are passed as (other, self), which reverses the usual order: for self "a" and
    /// other "b", Compare("b", "a") is positive, so "a" sorts after "b" and a sort runs descending,
    /// ignoring case.
    /// </summary>
    private int CompareText(string self, string other)
    {
        return string.Compare(other,self, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Orders by Text, then Text2, and so on up to Text10, returning the first nonzero result; a
    /// null other yields 1, which places this item after it.
    /// </summary>
    public int CompareTo(BuyChoosedModel other)
    {
        if (other == null)
        {
            return 1;
        }

        int t;
        t = CompareText(Text, other.Text);
        if (t != 0)
        {
            return t;
        }

        t = CompareText(Text2, other.Text2);
        if (t != 0)
        {
            return t;
        }

        t = CompareText(Text3, other.Text3);
        if (t != 0)
        {
            return t;
        }

        t = CompareText(Text4, other.Text4);
        if (t != 0)
        {
            return t;
        }

        t = CompareText(Text5, other.Text5);
        if (t != 0)
        {
            return t;
        }

        t = CompareText(Text6, other.Text6);
        if (t != 0)
        {
            return t;
        }

        t = CompareText(Text7, other.Text7);
        if (t != 0)
        {
            return t;
        }

        t = CompareText(Text8, other.Text8);
        if (t != 0)
        {
            return t;
        }

        t = CompareText(Text9, other.Text9);
        if (t != 0)
        {
            return t;
        }

        t = CompareText(Text10, other.Text10);

        return t;
    }

    /// <summary>
    /// Any object that is not a BuyChoosedModel becomes null through the as cast and so compares
    /// unequal.
    /// </summary>
    public override bool Equals(object? obj)
    {
        return Equals(obj as BuyChoosedModel);
    }
}
