/*
 * Holds Win32 list-view message values for native list-view calls.
 */
namespace EvroLio.Natives
{

    public enum LVM
    {
        FIRST = 0x1000,
        /// <summary>
        /// Derived from FIRST: 0x1000 + 31 = 0x101F.
        /// </summary>
        GETHEADER = FIRST + 31,
    }
}
