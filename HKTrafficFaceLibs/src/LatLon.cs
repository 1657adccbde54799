/*
 * Adds index, description and distance text to the coordinates of LatLonBase. Equality, ordering
 * and hashing rest on these five values, which ToString joins with commas.
 */
using ClassLibs.ClassLib;
using EvroLio.Utils;

namespace HKTrafficFaceLibs.FaceLibs;

public class LatLon : LatLonBase, IEquatable<LatLon>, IComparable<LatLon>
{
    public string Index
    {
        get
        {
            return index;
        }
        set
        {
            SetProperty(ref index, value);
        }
    }

    public LatLon()
    {
    }

    /// <summary>
    /// Runs the parameterless constructor first, then assigns the coordinates directly and passes
    /// each text value through StrUtils.Copy.
    /// </summary>
    public LatLon(LatLon other) : this()
    {
        Latitude = other.Latitude;

        Longitude = other.Longitude;

        Description = StrUtils.Copy(other.Description);

        Index = StrUtils.Copy(other.Index);

        Distance = StrUtils.Copy(other.Distance);
    }

    public string Distance
    {
        get
        {
            return distance;
        }
        set
        {
            SetProperty(ref distance, value);
        }
    }

    public string Description
    {
        get
        {
            return description;
        }
        set
        {
            SetProperty(ref description, value);
        }
    }

    /// <summary>
    /// Text fields start empty rather than null, so ToString writes empty slots between the commas.
    /// </summary>
    private string index = string.Empty;

    private string distance = string.Empty;

    private string description = string.Empty;

    public override string ToString()
    {
        const string comma = ",";

        // Example: latitude 22.3, longitude 114.2, index A1, and empty description and distance
        // give "22.3,114.2,A1,,".
        return (string.Empty) +
            Latitude.ToString() + comma +
            Longitude.ToString() + comma +
            Index + comma +
            Description + comma +
            Distance;
    }

    public override int GetHashCode()
    {
        return ViewModelBase.GetHash(new object?[] { Latitude, Longitude, Index, Description, Distance });
    }

    public bool Equals(LatLon? other)
    {
        if (null == other)
        {
            return false;
        }

        // Equality is an exact match of the two comma-joined strings.
        return ToString().Equals(other.ToString());
    }

    public int CompareTo(LatLon? other)
    {
        if (null == other)
        {
            // Null ranks below every instance.
            return 1;
        }

        return ClassLibStatic.CompareText(ToString(), other.ToString());
    }

    public override bool Equals(object? obj)
    {
        return Equals(obj as LatLon);
    }
}
