/*
 * Map point record that adds district, title text, colour, visibility and expansion state to the
 * coordinates, index, description and distance inherited from LatLon, with each value stored
 * through SetProperty. The copy constructor rebuilds every value from another instance. ToString
 * joins fourteen of those values with commas, and Equals and CompareTo compare that string.
 * GetHashCode hashes the same fourteen values. Tag and Tag2 are left out of ToString and the hash,
 * so two instances that differ only in them are equal.
 */
using ClassLibs.ClassLib;
using EvroLio.Utils;

namespace HKTrafficFaceLibs.FaceLibs;

public class DistrictBase : LatLon, IEquatable<DistrictBase>, IComparable<DistrictBase>
{
    #region Public

    public string District
    {
        get
        {
            return district;
        }
        set
        {
            SetProperty(ref district, value);
        }
    }

    public bool IsTitleVisable
    {
        get
        {
            return isTitleVisable;
        }
        set
        {
            SetProperty(ref isTitleVisable, value);
        }
    }

    public PointColorType ColorType
    {
        get
        {
            return colorType;
        }
        set
        {
            SetProperty(ref colorType, value);
        }
    }

    public object? Tag
    {
        get
        {
            return tag;
        }
        set
        {
            SetProperty(ref tag, value);
        }
    }

    public object? Tag2
    {
        get
        {
            return tag2;
        }
        set
        {
            SetProperty(ref tag2, value);
        }
    }

    public string? TitleIndex
    {
        get
        {
            return titleIndex;
        }
        set
        {
            SetProperty(ref titleIndex, value);
        }
    }

    public string? Title
    {
        get
        {
            return title;
        }
        set
        {
            SetProperty(ref title, value);
        }
    }

    public string? TitleNum
    {
        get
        {
            return titleNum;
        }
        set
        {
            SetProperty(ref titleNum, value);
        }
    }

    public string? TitleOrig
    {
        get
        {
            return titleOrig;
        }
        set
        {
            SetProperty(ref titleOrig, value);
        }
    }

    public string? TitleDest
    {
        get
        {
            return titleDest;
        }
        set
        {
            SetProperty(ref titleDest, value);
        }
    }

    public bool Expanded
    {
        get
        {
            return expanded;
        }
        set
        {
            SetProperty(ref expanded, value);
        }
    }

    #endregion Public

    #region Private

    private string district = string.Empty;

    /// <summary>
    /// Default colour for a new point; the copy constructor overwrites it with the colour of the
    /// source.
    /// </summary>
    private PointColorType colorType = PointColorType.Silver;

    /// <summary>
    /// Titles start visible, so a new instance shows its title unless this is set to false.
    /// </summary>
    private bool isTitleVisable = true;

    private object? tag;

    private object? tag2;

    private string? titleIndex;

    private string? title;

    private string? titleNum;

    private string? titleOrig;

    private string? titleDest;

    private bool expanded;

    #endregion Private

    #region Constructors

    public DistrictBase()
    {
    }

    public DistrictBase(DistrictBase other)
    {
        Latitude = other.Latitude;

        Longitude = other.Longitude;

        // Text values go through StrUtils.Copy, while coordinates, ColorType and the two flags are
        // assigned directly.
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

        // Tag and Tag2 are assigned as references, so the copy and the source hold the same tag
        // objects.
        Tag = other.Tag;

        Tag2 = other.Tag2;
    }

    #endregion Constructors

    #region Public

    public override string ToString()
    {
        const string comma = ",";

        // Null string properties add nothing between their commas. For example, a point at 22.3,
        // 114.2 with empty text starts "22.3,114.2,,,,,". The numbers come from double.ToString,
        // so the current culture's decimal separator appears in the result.
        return (string.Empty) +
            Latitude.ToString() + comma +
            Longitude.ToString() + comma +
            Index + comma +
            Description + comma +
            Distance + comma +
            District + comma +
            ColorType.ToString() + comma +
            IsTitleVisable.ToString() + comma +
            TitleIndex + comma +
            Title + comma +
            TitleNum + comma +
            TitleOrig + comma +
            TitleDest + comma +
            Expanded.ToString();
    }

    public override int GetHashCode()
    {
        // Hashes the same fourteen values that ToString writes, in the same order, so Tag and Tag2
        // stay out of the hash as well.
        return ViewModelBase.GetHash(new object?[]
        {
            Latitude,
            Longitude,
            Index,
            Description,
            Distance,
            District,
            ColorType,
            IsTitleVisable,
            TitleIndex,
            Title,
            TitleNum,
            TitleOrig,
            TitleDest,
            Expanded
        });
    }

    public bool Equals(DistrictBase? other)
    {
        // A null other is never equal. Otherwise equality is exact text equality of the two
        // ToString results, and each result comes from its instance's own ToString override.
        if (null == other)
        {
            return false;
        }

        return ToString().Equals(other.ToString());
    }

    public int CompareTo(DistrictBase? other)
    {
        // Null ranks below every instance, so a non-null value compared with null returns 1.
        if (null == other)
        {
            return 1;
        }

        return ClassLibStatic.CompareText(ToString(), other.ToString());
    }

    public override bool Equals(object? obj)
    {
        // Objects that are not a DistrictBase become null through the as cast and so compare
        // unequal.
        return Equals(obj as DistrictBase);
    }

    #endregion Public
}
