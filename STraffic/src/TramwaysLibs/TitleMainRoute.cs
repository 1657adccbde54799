/*
 * Holds the header row of the main-route CSV as three strings, and each setter raises a
 * property-change notification through NotifyPropertyChangedBase. The class is also its own
 * IEqualityComparer, so any instance can be passed where a comparer is needed. Its Equals compares
 * only the two arguments and ignores the instance it is called on.
 */
using System.Diagnostics.CodeAnalysis;
using EvroLio.Utils.Classes;

namespace STraffic.STrafficLibs.TramwaysLibs;

/// <summary>
/// 標題Id,標題:
/// 巴士號碼,起點站,終點站
/// </summary>

[SuppressMessage("Naming", "CA1720:识别类型名称", Justification = "<挂起>")]
public class TitleMainRoute : NotifyPropertyChangedBase, IEqualityComparer<TitleMainRoute>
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

    public TitleMainRoute() { }

    /// <summary>
    /// Copies through the public setters, so the new object raises one notification per field.
    /// other must not be null.
    /// </summary>
    public TitleMainRoute(TitleMainRoute other)
        : this()
    {
        TramNumber = other.TramNumber;
        StartPoint = other.StartPoint;
        EndPoint = other.EndPoint;
    }

    /// <summary>
    /// Compares the fields one by one with ordinal string equality. Two nulls are equal; exactly
    /// one null is not.
    /// </summary>
    public bool Equals(TitleMainRoute x, TitleMainRoute y)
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
    /// The three field hashes are added, so swapping values gives the same hash: fields A,B,C and
    /// C,B,A collide. Equals still tells them apart.
    /// </summary>
    public int GetHashCode(TitleMainRoute obj)
    {
        if (obj is null)
            return 0;
        return (17 + GetHash(obj.TramNumber) + GetHash(obj.StartPoint) + GetHash(obj.EndPoint)) * 23;
    }
}
