/*
 * Holds one stop record (direction text, stop ID and stop name) plus the two Type values Reader
 * passes in. Those types are kept private and used only by DirectionToEswn. That property creates
 * an RTRes from them and compares the raw Direction with the localized text for each compass
 * direction on every read. Equality and hashing use only the three strings, so stops with the same
 * text but different resource types compare equal.
 */
using System.Diagnostics.CodeAnalysis;
using EvroLio.Utils.Classes;
using EvroLio.Utils;
using HKTrafficFaceLibs.FaceLibs;

namespace STraffic.STrafficLibs.TramwaysLibs;

/// <summary>
/// 站
/// 方向,站ID,站名
/// </summary>
[SuppressMessage("Naming", "CA1720:识别类型名称", Justification = "<挂起>")]
public class TramStop : NotifyPropertyChangedBase, IEqualityComparer<TramStop>
{
    #region 私有变量

    private string direction;
    private string stopNumber;
    private string stopName;

    /// <summary>
    /// 资源类型
    /// </summary>
    private Type resourcesClass;

    /// <summary>
    /// 主界面类型
    /// </summary>
    private Type typeOfMainPage;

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

    private Type ResourcesClass
    {
        get { return resourcesClass; }
        set
        {
            resourcesClass = value;
            OnPropertyChanged(nameof(ResourcesClass));
        }
    }

    private Type TypeOfMainPage
    {
        get { return typeOfMainPage; }
        set
        {
            typeOfMainPage = value;
            OnPropertyChanged(nameof(TypeOfMainPage));
        }
    }

    /// <summary>
    /// 方位轉換
    /// </summary>
    public ResESWN DirectionToEswn
    {
        // Recomputed on every read: a new RTRes is made from the stored types and Direction is
        // trimmed. Blank text gives None; otherwise ParseEswn compares the text with the localized
        // names. All three culture branches call ParseEswn the same way, so the culture matters
        // only through what res.Get returns.
        get
        {
            var res = RTRes.Create(ResourcesClass, TypeOfMainPage);
            string dir = string.Empty + Direction;
            dir = dir.Trim();
            if (string.IsNullOrWhiteSpace(dir))
                return ResESWN.None;

            //current locale
            var culture = RTRunner.Ins.UICulture;
            return culture switch
            {
                UICultureFlags.zh_CN => ParseEswn(dir, res),
                UICultureFlags.zh_TW => ParseEswn(dir, res),
                _ => ParseEswn(dir, res),
            };
        }
    }

    /// <summary>
    /// Checks east, south, west and north in that order with exact string equality and returns the
    /// first match. Text matching none of them, including a different letter case, gives None.
    /// Example: if res.Get(ResESWN.Westbound) returns the same text as dir, the result is
    /// Westbound.
    /// </summary>
    private static ResESWN ParseEswn(string dir, RTRes res)
    {
        if (dir == res.Get(ResESWN.Eastbound))
            return ResESWN.Eastbound;
        if (dir == res.Get(ResESWN.Southbound))
            return ResESWN.Southbound;
        if (dir == res.Get(ResESWN.Westbound))
            return ResESWN.Westbound;
        if (dir == res.Get(ResESWN.Northbound))
            return ResESWN.Northbound;
        return ResESWN.None;
    }

    /// <summary>
    /// 构造
    /// </summary>
    public TramStop(Type resourcesClass, Type typeOfMainPage)
    {
        // There is no parameterless constructor, so every TramStop carries these types. They are
        // stored as given, null included.
        ResourcesClass = resourcesClass;
        TypeOfMainPage = typeOfMainPage;
    }

    /// <summary>
    /// Copies the resource types as well as the three strings. other must not be null.
    /// </summary>
    public TramStop(TramStop other)
        : this(other.ResourcesClass, other.TypeOfMainPage)
    {
        Direction = other.Direction;
        StopNumber = other.StopNumber;
        StopName = other.StopName;
    }

    /// <summary>
    /// Compares only Direction, StopNumber and StopName; the resource types are ignored.
    /// </summary>
    public bool Equals(TramStop x, TramStop y)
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
    /// Sum of the hashes of the same three fields Equals uses, so field order does not change the
    /// result.
    /// </summary>
    public int GetHashCode(TramStop obj)
    {
        if (obj is null)
            return 0;
        return (17 + GetHash(obj.Direction) + GetHash(obj.StopNumber) + GetHash(obj.StopName)) * 23;
    }
}
