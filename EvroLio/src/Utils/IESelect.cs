using System.Runtime.CompilerServices;

namespace EvroLio.Utils;

/// <summary>
/// The value equals the version number, so it can be cast straight to an int version; Unknown is
/// minus one.
/// </summary>
public enum IEVersions : int
{
    /// <summary> 未知 </summary>
    Unknown = -1,
    /// <summary> 7 </summary>
    IE7  = 7,
    /// <summary> 8 </summary>
    IE8  = 8,
    /// <summary> 9 </summary>
    IE9  = 9,
    /// <summary> 10 </summary>
    IE10 = 10,
    /// <summary> 11 </summary>
    IE11 = 11,
    /// <summary> 12 </summary>
    IE12 = 12,
    /// <summary> 13 </summary>
    IE13 = 13,
    /// <summary> 14 </summary>
    IE14 = 14,
    /// <summary> 15 </summary>
    IE15 = 15
}
/// <summary>
/// The values follow the browser feature control number scheme: the version times a thousand picks
/// a document mode, while values like 8888 force standards mode.
/// </summary>
public enum IEFeatureVersions : int
{
    Unknown = 0,
    IE7_Standard = 7000,
    /// <summary>
    /// Introduced Standards mode, document mode 8
    /// </summary>
    IE8_Mode = 8000,
    IE8_Standard = 8888,
    /// <summary>
    /// Introduced Standards mode, document mode 9
    /// </summary>
    IE9_Mode = 9000,
    IE9_Standard = 9999,
    /// <summary>
    /// Introduced Standards mode, document mode 10
    /// </summary>
    IE10_Mode = 10000,
    IE10_Standard = 10001,
    /// <summary>
    /// Introduced Standards mode, document mode 11
    /// </summary>
    IE11_Mode = 11000,
    IE11_Edge_Mode = 11001,
    IE12Edge = 12001,
}
