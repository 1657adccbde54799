/*
 * Traffic snapshot camera point that extends DistrictBase with a key, region, image URL and
 * easting and northing grid values. Its copy constructor rebuilds every field, including the
 * inherited ones. ToString writes all nineteen values as labelled Name = value pairs after the
 * type's full name. Equals compares those strings, CompareTo orders them with string.CompareTo,
 * and GetHashCode hashes the same nineteen values; Tag and Tag2 take part in none of them.
 */
using ClassLibs.ClassLib;
using EvroLio.Utils;

namespace HKTrafficFaceLibs.FaceLibs.SnapshotImagesLibs;

/// <summary>
/// Traffic snapshot images
/// </summary>
public class TrafficSnapshotImage : DistrictBase, IEquatable<TrafficSnapshotImage>, IComparable<TrafficSnapshotImage>
{
    #region Public

    /// <summary>
    /// key
    /// </summary>
    public string Key
    {
        get
        {
            return key;
        }
        set
        {
            SetProperty(ref key, value);
        }
    }

    /// <summary>
    /// region
    /// </summary>
    public string? Region
    {
        // Region starts null and, unlike Key and Url, may stay null; ToString then prints nothing
        // after "Region = ".
        get
        {
            return region;
        }
        set
        {
            SetProperty(ref region, value);
        }
    }

    /// <summary>
    /// url
    /// </summary>
    public string Url
    {
        get
        {
            return url;
        }
        set
        {
            SetProperty(ref url, value);
        }
    }

    /// <summary>
    /// easting
    /// </summary>
    public double Easting
    {
        get
        {
            return easting;
        }
        set
        {
            SetProperty(ref easting, value);
        }
    }

    /// <summary>
    /// northing
    /// </summary>
    public double Northing
    {
        get
        {
            return northing;
        }
        set
        {
            SetProperty(ref northing, value);
        }
    }

    /// <summary>
    /// Splited Description
    /// </summary>
    public string SplitedDescription
    {
        // Returns the description up to the first '[', trimmed. For example, "Harbour Road
        // [Eastbound]" gives "Harbour Road".
        get
        {
            // Null, empty or whitespace-only descriptions give an empty string without splitting.
            if (string.IsNullOrWhiteSpace(Description))
            {
                return string.Empty;
            }

            // When there is no '[', the split yields the whole description as its only element,
            // which is then trimmed and returned.
            var splits = Description.Split(SplitDescriptionChar);
            if (CollectionHelper.IsNullOrEmpty(splits))
            {
                return string.Empty;
            }

            // A description that starts with '[' leaves an empty first element, so the result is
            // empty.
            return (string.Empty + splits[0]).Trim();
        }
    }

    /// <summary>
    /// Split description char
    /// </summary>
    private char SplitDescriptionChar
    {
        // Fixed at '[' by the initializer; with no setter it cannot change after construction.
        get;
    } = '[';

    #endregion Public

    #region Private

    /// <summary>
    /// key
    /// </summary>
    private string key = string.Empty;

    /// <summary>
    /// region
    /// </summary>
    private string? region = null;

    /// <summary>
    /// url
    /// </summary>
    private string url = string.Empty;

    /// <summary>
    /// easting
    /// </summary>
    private double easting;

    /// <summary>
    /// northing
    /// </summary>
    private double northing;

    #endregion Private

    #region Constructors

    /// <summary>
    /// constructor
    /// </summary>
    public TrafficSnapshotImage() : base()
    {
    }

    /// <summary>
    /// constructor
    /// </summary>
    /// <param name="other">other</param>
    public TrafficSnapshotImage(TrafficSnapshotImage other) : this()
    {
        // Chains to the parameterless constructor, then sets every inherited and own value from
        // other. Text passes through StrUtils.Copy, while numbers, flags and colour are assigned
        // directly.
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

        Key = StrUtils.Copy(other.Key);

        Region = StrUtils.Copy(other.Region);

        Url = StrUtils.Copy(other.Url);

        Easting = other.Easting;

        Northing = other.Northing;

        // Tag and Tag2 are shared references, not duplicated.
        Tag = other.Tag;

        Tag2 = other.Tag2;
    }

    #endregion Constructors

    #region Public

    /// <summary>
    /// to string
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
        // The separator is a char, which string concatenation writes as ",".
        const char comma = ',';

        // Every string begins with the type's full name and "Index = ", so comparing two of these
        // texts reaches Index before any other field. Null text properties print nothing after
        // their label.
        return (string.Empty) +
            typeof(TrafficSnapshotImage).FullName + ": " +
            "Index = " + Index + comma +
            "District = " + District + comma +
            "Description = " + Description + comma +
            "Latitude = " + Latitude.ToString() + comma +
            "Longitude = " + Longitude.ToString() + comma +
            "Distance = " + Distance + comma +
            "Key = " + Key + comma +
            "Region = " + Region + comma +
            "Easting = " + Easting.ToString() + comma +
            "Northing = " + Northing.ToString() + comma +
            "Url = " + Url + comma +
            "ColorType = " + ColorType.ToString() + comma +
            "IsTitleVisable = " + IsTitleVisable.ToString() + comma +
            "TitleIndex = " + TitleIndex + comma +
            "Title = " + Title + comma +
            "TitleNum = " + TitleNum + comma +
            "TitleOrig = " + TitleOrig + comma +
            "TitleDest = " + TitleDest + comma +
            "Expanded = " + Expanded.ToString();
    }

    /// <summary>
    /// get hashcode
    /// </summary>
    /// <returns></returns>
    public override int GetHashCode()
    {
        // Hashes the same nineteen values as ToString, in the same order; when a field is added to
        // one list, add it to the other so the two stay aligned.
        return ViewModelBase.GetHash(new object?[]
        {
            Index,
            District,
            Description,
            Latitude,
            Longitude,
            Distance,
            Key,
            Region,
            Easting,
            Northing,
            Url,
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

    /// <summary>
    /// equals
    /// </summary>
    /// <param name="other">other</param>
    /// <returns>same or not same</returns>
    public bool Equals(TrafficSnapshotImage? other)
    {
        if (null == other)
        {
            return false;
        }

        // Equal only when the two labelled strings match exactly; null is never equal.
        return ToString().Equals(other.ToString());
    }

    /// <summary>
    /// compare to
    /// </summary>
    /// <param name="other">other</param>
    /// <returns>compare result</returns>
    public int CompareTo(TrafficSnapshotImage? other)
    {
        if (null == other)
        {
            return 1;
        }

        // The base classes order with ClassLibStatic.CompareText, but this class uses
        // string.CompareTo, which compares by the current culture. A null other returns 1, which
        // places null first.
        return ToString().CompareTo(other.ToString());
    }

    /// <summary>
    /// Equals
    /// </summary>
    /// <param name="obj">obj</param>
    /// <returns>equals or not equals</returns>
    public override bool Equals(object? obj)
    {
        // Objects of any other type, including a plain DistrictBase, become null under the as cast
        // and are unequal.
        return Equals(obj as TrafficSnapshotImage);
    }

    #endregion Public
}
