using System.Runtime.CompilerServices;
using EvroLio.Natives;

namespace EvroLio.Utils;
/// <summary>
/// The value is the power of 1024 for the unit, e.g. MB is 2, so 1024^2 bytes.
/// </summary>
public enum ByteUnitFlag : int
{
    /// <summary> B Byte </summary>
    B = 0,
    /// <summary> KB KiB </summary>
    KB = 1,
    /// <summary> MB MiB </summary>
    MB = 2,
    /// <summary> GB GiB </summary>
    GB = 3,
    /// <summary> TB TiB </summary>
    TB = 4,
    /// <summary> PB PiB </summary>
    PB = 5,
    /// <summary> EB EiB </summary>
    EB = 6,
}
/// <summary>
/// Byte counts; GB1 is 1000 MiB, not 1024, so 1048576000 bytes, still within int range.
/// </summary>
public enum ByteUnits : int
{
    /// <summary> MB </summary>
    MB1 = 1 << 20,
    /// <summary> 10 MiB </summary>
    MB10 = (1 << 20) * 10,
    /// <summary> 100 MiB </summary>
    MB100 = (1 << 20) * 100,
    /// <summary> 1000 MiB </summary>
    GB1 = (1 << 20) * 1000,
}
