using System.Runtime.CompilerServices;

namespace EvroLio.Utils;

/// <summary>
/// Implicit numbering from zero; inserting a member shifts every later value and changes stored
/// numbers.
/// </summary>
public enum MetaCharSet : int
{
    /// <summary> Unknow </summary>
    Unknown = 0,
    /// <summary> ISO8859_1 </summary>
    ISO8859_1,
    /// <summary> UTF8 </summary>
    UTF8,
    /// <summary> GB2312 </summary>
    GB2312,
    /// <summary> GBK </summary>
    GBK,
    /// <summary> BIG5 </summary>
    BIG5
}
