using System.Runtime.CompilerServices;

namespace EvroLio.Utils;

/// <summary>
/// Unknown is zero so a default field means no encoding chosen; values are codes, not code pages.
/// </summary>
public enum EncodingFlags : int
{
    /// <summary> 未知編碼 </summary>
    Unknown = 0,

    /// <summary> ASCII </summary>
    ASCII = 1,

    /// <summary> Default </summary>
    Default = 2,

    /// <summary> Unicode </summary>
    Unicode = 3,

    /// <summary> UTF32 </summary>
    UTF32 = 4,

    /// <summary> UTF7 </summary>
    UTF7 = 5,

    /// <summary> UTF8 </summary>
    UTF8 = 6

}
