using EvroLio.Natives;

namespace EvroLio.Utils.IOs;

/// <summary> 硬碟文件檔長度溢位 Check 旗標 </summary>
public enum FileLengthOverFlag
{
    /// <summary> 未曾測試過 </summary>
    Zero,
    /// <summary> GB 或 256 MB 以上 </summary>
    GBOrLargeThan256MB,
    /// <summary> 其他 </summary>
    Other
}
