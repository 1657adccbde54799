/*
 * Holds the Win32 menu-item flags ENABLED (0) and GREYED (1).
 */
namespace EvroLio.Natives
{

    public enum MF
    {
        ENABLED = 0x00000000,
        GREYED = 0x00000001,
    }
}
