/*
 * Holds the header row of the stop CSV (the direction, stop ID and stop name column texts), and
 * each setter raises a property-change notification. The class is its own IEqualityComparer: it
 * compares the three strings and ignores the instance it is called on.
 */
using System.Diagnostics.CodeAnalysis;
using EvroLio.Utils.Classes;

namespace STraffic.STrafficLibs.TramwaysLibs;

/// <summary>
/// 標題
/// 方向,站ID,站名
/// </summary>
[SuppressMessage("Naming", "CA1720:识别类型名称", Justification = "<挂起>")]
public class TitleStop : NotifyPropertyChangedBase, IEqualityComparer<TitleStop>
{
    #region 私有变量

    private string direction;
    private string stopNumber;
    private string stopName;

    #endregion

    public string Direction
    {
        get { return direction; }
        set
        {
            direction = value;
            OnPropertyChanged(nameof(Direction));
        }
    }

    /// <summary>
    /// 站ID
    /// </summary>
    public string StopNumber
    {
        get { return stopNumber; }
        set
        {
            stopNumber = value;
            OnPropertyChanged(nameof(StopNumber));
        }
    }

    public string StopName
    {
        get { return stopName; }
        set
        {
            stopName = value;
            OnPropertyChanged(nameof(StopName));
        }
    }

    public TitleStop() { }

    /// <summary>
    /// Copies through the setters, raising one notification per field. other must not be null.
    /// </summary>
    public TitleStop(TitleStop other)
        : this()
    {
        Direction = other.Direction;
        StopNumber = other.StopNumber;
        StopName = other.StopName;
    }

    /// <summary>
    /// Uses ordinal equality on all three strings. Two nulls are equal; exactly one null is not.
    /// </summary>
    public bool Equals(TitleStop x, TitleStop y)
    {
        if (y is null && x is null)
            return true;
        if (x is null || y is null)
            return false;
        if (x.Direction == y.Direction && x.StopNumber == y.StopNumber && x.StopName == y.StopName)
            return true;
        return false;
    }

    /// <summary>
    /// Adds the field hashes, so the order of values does not change the result, while Equals still
    /// does.
    /// </summary>
    public int GetHashCode(TitleStop obj)
    {
        if (obj is null)
            return 0;
        return (17 + GetHash(obj.Direction) + GetHash(obj.StopNumber) + GetHash(obj.StopName)) * 23;
    }
}
