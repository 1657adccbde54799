/*
 * A bindable model of a map point that serves for both charging stations and bus stops, with every
 * own property set through the base class's SetProperty. The copy constructor fills a new instance
 * from the base and own members of another, and TypeToShortString fills ShortType from Type
 * through SRun's parser and abbreviation map. Identity is built on ToString: Equals and CompareTo
 * compare those texts, and GetHashCode hashes the same field list, so a field added to one of
 * these should be added to the others.
 */
using ClassLibs.ClassLib;
using Microsoft.Maui.Graphics;
using EvroLio.Utils;

namespace HKTrafficFaceLibs.FaceLibs;

/// <summary>
/// Charging station or bus stop point. Equality and ordering use the full labelled ToString text,
/// not only Id.
/// </summary>
public class Station : DistrictBase, IEquatable<Station>, IComparable<Station>
{
    /// <summary>
    /// Every setter here hands its backing field to SetProperty instead of assigning it directly.
    /// </summary>
    public string Name
    {
        get
        {
            return name;
        }
        set
        {
            SetProperty(ref name, value);
        }
    }

    public string Id
    {
        get
        {
            return id;
        }
        set
        {
            SetProperty(ref id, value);
        }
    }

    public string Area
    {
        get
        {
            return area;
        }
        set
        {
            SetProperty(ref area, value);
        }
    }

    public string Address
    {
        get
        {
            return address;
        }
        set
        {
            SetProperty(ref address, value);
        }
    }

    public string ParkingNo
    {
        get
        {
            return parkingNo;
        }
        set
        {
            SetProperty(ref parkingNo, value);
        }
    }

    public string Type
    {
        get
        {
            return type;
        }
        set
        {
            SetProperty(ref type, value);
        }
    }

    public string Provider
    {
        get
        {
            return provider;
        }
        set
        {
            SetProperty(ref provider, value);
        }
    }

    public string Img
    {
        get
        {
            return img;
        }
        set
        {
            SetProperty(ref img, value);
        }
    }

    public string Num
    {
        get
        {
            return num;
        }
        set
        {
            SetProperty(ref num, value);
        }
    }

    public Color BackgroundColor
    {
        get
        {
            return backgroundColor;
        }
        set
        {
            SetProperty(ref backgroundColor, value);
        }
    }

    public string ShortType
    {
        get
        {
            return shortType;
        }
        set
        {
            SetProperty(ref shortType, value);
        }
    }

    public string Orig
    {
        get
        {
            return orig;
        }
        set
        {
            SetProperty(ref orig, value);
        }
    }

    public string Dest
    {
        get
        {
            return dest;
        }
        set
        {
            SetProperty(ref dest, value);
        }
    }

    public string Direction
    {
        get
        {
            return direction;
        }
        set
        {
            SetProperty(ref direction, value);
        }
    }

    /// <summary>
    /// All string fields start empty rather than null, so ToString and the comparisons see empty
    /// text for values that were never set.
    /// </summary>
    private string name = string.Empty;

    private string orig = string.Empty;

    private string dest = string.Empty;

    private string direction = string.Empty;

    private string id = string.Empty;

    private string area = string.Empty;

    private string address = string.Empty;

    private string parkingNo = string.Empty;

    private string type = string.Empty;

    private string provider = string.Empty;

    private string img = string.Empty;

    private string num = string.Empty;

    /// <summary>
    /// Default marker background colour used until one is set.
    /// </summary>
    private Color backgroundColor = Color.FromArgb("#042d3f");

    private string shortType = string.Empty;

    public Station()
    {
    }

    /// <summary>
    /// Copy constructor; also removes every double-quote character from ParkingNo in the copy.
    /// </summary>
    public Station(Station other)
    {
        // Base-class members come first, then this class's own; strings go through StrUtils.Copy,
        // while coordinates, ColorType and the flags are assigned directly.
        Latitude = other.Latitude;

        Longitude = other.Longitude;

        Index = StrUtils.Copy(other.Index);

        Description = StrUtils.Copy(other.Description);

        Distance = StrUtils.Copy(other.Distance);

        District = StrUtils.Copy(other.District);

        TitleIndex = StrUtils.Copy(other.TitleIndex);

        Title = StrUtils.Copy(other.Title);

        TitleNum = StrUtils.Copy(other.TitleNum);

        TitleOrig = StrUtils.Copy(other.TitleOrig);

        TitleDest = StrUtils.Copy(other.TitleDest);

        ColorType = other.ColorType;

        IsTitleVisable = other.IsTitleVisable;

        Expanded = other.Expanded;

        Num = StrUtils.Copy(other.Num);

        Name = StrUtils.Copy(other.Name);

        Orig = StrUtils.Copy(other.Orig);

        Dest = StrUtils.Copy(other.Dest);

        Direction = StrUtils.Copy(other.Direction);

        Id = StrUtils.Copy(other.Id);

        Area = StrUtils.Copy(other.Area);

        Address = StrUtils.Copy(other.Address);

        // The quote removal acts on the new instance only, so the source keeps its quotes; for
        // example 12"A becomes 12A.
        ParkingNo = StrUtils.Copy(other.ParkingNo);
        // The guard skips the Replace for empty or whitespace values.
        if (!string.IsNullOrWhiteSpace(ParkingNo))
        {
            ParkingNo = ParkingNo.Replace("\"", string.Empty);
        }

        Type = StrUtils.Copy(other.Type);

        Provider = StrUtils.Copy(other.Provider);

        Img = StrUtils.Copy(other.Img);

        ShortType = StrUtils.Copy(other.ShortType);

        BackgroundColor = other.BackgroundColor;

        // Tag and Tag2 are assigned directly rather than through StrUtils.Copy.
        Tag = other.Tag;

        Tag2 = other.Tag2;
    }

    /// <summary>
    /// Derives ShortType from the Type text ahead of any '(' part. For example "DC Quick Charging
    /// (CCS)" gives "DQC", and unknown text gives "None".
    /// </summary>
    public void TypeToShortString()
    {
        // SplitType drops any bracketed suffix first, because CorrectStationType matches only
        // whole labels.
        var stationType = SRun.CorrectStationType(SplitType());

        // Stored as the enum member name, for example SemiQuick gives SQ, the same abbreviation
        // ToFeatureString shows.
        ShortType = SRun.ToShortStation(stationType).ToString();
    }

    /// <summary>
    /// Returns the trimmed text before the first '('. A Type of "Quick (x)" gives "Quick", and a
    /// Type with no '(' is returned whole after trimming.
    /// </summary>
    public string SplitType()
    {
        if (string.IsNullOrWhiteSpace(Type))
        {
            return string.Empty;
        }

        // Everything from the first '(' onward is dropped, including any text after a closing ')';
        // for example "AC (x) y" gives "AC".
        var splits = Type.Split('(');
        if (CollectionHelper.IsNullOrEmpty(splits))
        {
            return string.Empty;
        }

        if (splits.Length == 0)
        {
            return string.Empty;
        }

        return (splits[0]).Trim();
    }

    /// <summary>
    /// Labelled field dump that drives Equals and CompareTo; Tag, Tag2 and BackgroundColor are not
    /// part of it.
    /// </summary>
    public override string ToString()
    {
        const char comma = ',';

        // Latitude and Longitude use their default ToString, so their text in this dump follows
        // the current culture.
        return (string.Empty) +
            typeof(Station).FullName + ": " +
            "Id = " + Id + comma +
            "Index = " + Index + comma +
            "Name = " + Name + comma +
            "Num = " + Num + comma +
            "Direction = " + Direction + comma +
            "Description = " + Description + comma +
            "District = " + District + comma +
            "Orig = " + Orig + comma +
            "Dest = " + Dest + comma +
            "Area = " + Area + comma +
            "Provider = " + Provider + comma +
            "Address = " + Address + comma +
            "ParkingNo = " + ParkingNo + comma +
            "Type = " + Type + comma +
            "ShortType = " + ShortType + comma +
            "IsTitleVisable = " + IsTitleVisable.ToString() + comma +
            "ColorType = " + ColorType.ToString() + comma +
            "Latitude = " + Latitude.ToString() + comma +
            "Longitude = " + Longitude.ToString() + comma +
            "Img = " + Img + comma +
            "TitleIndex = " + TitleIndex + comma +
            "Title = " + Title + comma +
            "TitleNum = " + TitleNum + comma +
            "TitleOrig = " + TitleOrig + comma +
            "TitleDest = " + TitleDest + comma +
            "Expanded = " + Expanded.ToString();
    }

    public override int GetHashCode()
    {
        // Hashes the same fields, in the same order, that ToString writes, so stations that are
        // equal by ToString feed the same values here.
        return ViewModelBase.GetHash(new object?[]
        {
            Id,
            Index,
            Name,
            Num,
            Direction,
            Description,
            District,
            Orig,
            Dest,
            Area,
            Provider,
            Address,
            ParkingNo,
            Type,
            ShortType,
            IsTitleVisable,
            ColorType,
            Latitude,
            Longitude,
            Img,
            TitleIndex,
            Title,
            TitleNum,
            TitleOrig,
            TitleDest,
            Expanded
        });
    }

    public bool Equals(Station? other)
    {
        if (null == other)
        {
            return false;
        }

        // This is an ordinal comparison of the two dumps, so two stations that differ only in Tag,
        // Tag2 or BackgroundColor are equal.
        return ToString().Equals(other.ToString());
    }

    /// <summary>
    /// Null other returns 1. Otherwise this uses the culture-sensitive string CompareTo, unlike the
    /// base class's CompareText.
    /// </summary>
    public int CompareTo(Station? other)
    {
        if (null == other)
        {
            return 1;
        }

        // The dumps share the type-name prefix and start with the Id field, so sorting orders
        // stations mainly by their Id text.
        return ToString().CompareTo(other.ToString());
    }

    public override bool Equals(object? obj)
    {
        // Null, or any object that is not a Station, becomes null through the as cast and so gives
        // false.
        return Equals(obj as Station);
    }
}
