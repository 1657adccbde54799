/*
 * Holds one Win32 system-command value, CLOSE (0xF060), for window calls.
 */
namespace EvroLio.Natives
{
    public enum SC
    {
        CLOSE = 0xF060,
    }
}
