/*
 * Holds a latitude and longitude pair stored through SetProperty. Points are compared, ordered and
 * hashed by the text "latitude,longitude".
 */
using ClassLibs.ClassLib;

namespace HKTrafficFaceLibs.FaceLibs;

public class LatLonBase : ViewModelUICultureBase, IEquatable<LatLonBase>, IComparable<LatLonBase>
{
    public double Latitude
    {
        get
        {
            return latitude;
        }
        set
        {
            SetProperty(ref latitude, value);
        }
    }

    public double Longitude
    {
        get
        {
            return longitude;
        }
        set
        {
            SetProperty(ref longitude, value);
        }
    }

    private double latitude;

    private double longitude;

    public override string ToString()
    {
        const string comma = ",";

        // A point at 22.3, 114.2 gives "22.3,114.2" where the current culture uses a dot as its
        // decimal separator.
        return (string.Empty) + Latitude.ToString() + comma + Longitude.ToString();
    }

    public override int GetHashCode()
    {
        return ViewModelBase.GetHash(new object[] { Latitude, Longitude });
    }

    public bool Equals(LatLonBase? other)
    {
        if (null == other)
        {
            return false;
        }

        // A null other is unequal; otherwise the two ToString texts must match exactly.
        return ToString().Equals(other.ToString());
    }

    public int CompareTo(LatLonBase? other)
    {
        if (null == other)
        {
            // Null ranks below any point, so a non-null point compared with null returns 1.
            return 1;
        }

        return ClassLibStatic.CompareText(ToString(), other.ToString());
    }

    public override bool Equals(object? obj)
    {
        return Equals(obj as LatLonBase);
    }
}
