using System.Runtime.CompilerServices;

namespace EvroLio.Utils;
/// <summary>
/// The result of comparing two values: which argument is larger, or zero when equal.
/// </summary>
public enum MaxParam : int
{
    /// <summary> 相等 </summary>
    Equal = 0,
    /// <summary> 第一 </summary>
    First = 1,
    /// <summary> 第二 </summary>
    Second = 2
}
