/*
 * Time span units, zero to five, ordered by name, not size.
 */
namespace EvroLio.Utils;

public enum TimeSpanFlag : int
{
    Day = 0,
    Hour,
    Millisecond,
    Minute,
    Second,
    Tick
}
