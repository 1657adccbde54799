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
    End = 2
}
