using System.Runtime.CompilerServices;

namespace EvroLio.Utils;

/// <summary>
/// Start and End may be chosen separately; Normal is zero, the default.
/// </summary>
public enum TrimFlag : int
{
    /// <summary> 正常 </summary>
    Normal = 0,
    /// <summary> 起始位置 </summary>
    Start = 1,
    /// <summary> 最後位置 </summary>
    End = 2,
    /// <summary> 兩端 (same as Normal, which trims both ends) </summary>
    Trim = Normal,
    /// <summary> 兩端 (same as Normal, which trims both ends) </summary>
    All = Normal,
    /// <summary> 起始位置 (same as Start) </summary>
    TrimStart = Start,
    /// <summary> 最後位置 (same as End) </summary>
    TrimEnd = End
}
