using System;

namespace EvroLio.Utils
{
    /// <summary>
    /// Marked Flags, but Equal is zero, so it cannot be tested with HasFlag; LargeEqual skips bit
    /// 7.
    /// </summary>
    [Flags]
    public enum EqualFlag : int
    {
        /// <summary> 等於 </summary>
        Equal = 0,
        /// <summary> 小於 </summary>
        LessThan = 1 << 4,
        /// <summary> 小於等於 </summary>
        LessEqual = 1 << 5,
        /// <summary> 大於 </summary>
        LargeThan = 1 << 6,
        /// <summary> 大於等於 </summary>
        LargeEqual = 1 << 8
    }
}
