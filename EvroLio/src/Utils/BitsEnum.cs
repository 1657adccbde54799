using System.Runtime.CompilerServices;

namespace EvroLio.Utils;

/// <summary>
/// Storage units counted from KB at one; Unknown is zero, so an unset field reads as unknown.
/// </summary>
public enum BitsEnum : int
{
    /// <summary> 未知  </summary>
    Unknown = 0,
    /// <summary> KB  </summary>
    KB = 1,
    /// <summary> MB  </summary>
    MB = 2,
    /// <summary> GB  </summary>
    GB = 3,
    /// <summary> TB  </summary>
    TB = 4,
    /// <summary> PB  </summary>
    PB = 5,
    /// <summary> EB  </summary>
    EB = 6
}
