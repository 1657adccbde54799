namespace EvroLio.Utils;

/// <summary>
/// Bottom is 16, not 8, so the value 8 is unused; the combined edges still keep distinct bits.
/// </summary>
[Flags]
public enum Directions
{
    /// <summary> 左 </summary>
    Left = 1,
    /// <summary> 上 </summary>
    Top = 2,
    /// <summary> 右 </summary>
    Right = 4,
    /// <summary> 下 </summary>
    Bottom = 16,
    /// <summary> LT </summary>
    LeftTop = Left | Top,
    /// <summary> RT </summary>
    RightTop = Right | Top,
    /// <summary> LB </summary>
    LeftBottom = Left | Bottom,
    /// <summary> RB </summary>
    RightBottom = Right | Bottom,
}
