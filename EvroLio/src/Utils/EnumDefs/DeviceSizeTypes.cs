using System.Security.Cryptography;

namespace EvroLio.Utils.EnumDefs
{
    /// <summary>
    /// Unknown is zero, so a new field reads as unknown until a size is set.
    /// </summary>
    public enum DeviceSizeTypes { Unknown = 0, Compact = 1, Medium = 2, Expanded = 3,
        // Other names the files use for the same sizes.
        Unknow = Unknown, Phone = Compact, Small = Compact,
        SevenInch = Medium, SmallLarge = Medium, TenInchAndOver = Expanded, Large = Expanded }
}
