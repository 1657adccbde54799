/*
 * Holds one Win32 window-positioning flag, SHOWWINDOW (0x0040), for native calls.
 */
namespace EvroLio.Natives
{

    public enum SWP
    {
        SHOWWINDOW = 0x0040,
    }
}
