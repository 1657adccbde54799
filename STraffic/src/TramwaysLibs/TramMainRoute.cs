/*
 * Holds one main-route record: tram number, start point and end point, each setter raising a
 * property-change notification. Reader.ParseOneMainRoute fills it with trimmed, non-blank values.
 * The class is its own IEqualityComparer, comparing the three strings of its two arguments.
 */
using System.Diagnostics.CodeAnalysis;
using EvroLio.Utils.Classes;

namespace STraffic.STrafficLibs.TramwaysLibs;

/// <summary>
/// id,巴士號碼,起點站,終點站
/// </summary>

[SuppressMessage("Naming", "CA1720:识别类型名称", Justification = "<挂起>")]
public class TramMainRoute : NotifyPropertyChangedBase, IEqualityComparer<TramMainRoute>
{
    #region 私有变量

    private string tramNumber;
    private string startPoint;
    private string endPoint;

    #endregion

    /// <summary>
    /// 電車號
    /// </summary>
    public string TramNumber
    {
        get { return tramNumber; }
        set
        {
            tramNumber = value;
            OnPropertyChanged(nameof(TramNumber));
        }
    }

    /// <summary>
    /// 起點站
    /// </summary>
    public string StartPoint
    {
        get { return startPoint; }
        set
        {
            startPoint = value;
            OnPropertyChanged(nameof(StartPoint));
        }
    }

    /// <summary>
    /// 終點站
    /// </summary>
    public string EndPoint
    {
        get { return endPoint; }
        set
        {
            endPoint = value;
            OnPropertyChanged(nameof(EndPoint));
        }
    }

    public TramMainRoute() { }

    /// <summary>
    /// Copies the three fields through the setters, so three notifications fire. other must not be
    /// null.
    /// </summary>
    public TramMainRoute(TramMainRoute other)
        : this()
    {
        TramNumber = other.TramNumber;
        StartPoint = other.StartPoint;
        EndPoint = other.EndPoint;
    }

    /// <summary>
    /// A record equals another only when all three strings match exactly, case included. Two nulls
    /// are equal.
    /// </summary>
    public bool Equals(TramMainRoute x, TramMainRoute y)
    {
        if (y is null && x is null)
            return true;
        if (x is null || y is null)
            return false;
        if (x.TramNumber == y.TramNumber && x.StartPoint == y.StartPoint && x.EndPoint == y.EndPoint)
            return true;
        return false;
    }

    /// <summary>
    /// Sums the three field hashes, so records with the same values in a different order share a
    /// hash but are not equal.
    /// </summary>
    public int GetHashCode(TramMainRoute obj)
    {
        if (obj is null)
            return 0;
        return (17 + GetHash(obj.TramNumber) + GetHash(obj.StartPoint) + GetHash(obj.EndPoint)) * 23;
    }
}
