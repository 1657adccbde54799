/*
 * Rectangle side values, each one bit: 16, 32, 64 and 256, skipping 128.
 */
namespace EvroLio.Utils;

public enum RectFlag  : int
{
    Left = 1 << 4,
    Top = 1 << 5,
    Right = 1 << 6,
    Bottom = 1 << 8
}
