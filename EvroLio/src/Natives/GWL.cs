/*
 * Holds the Win32 window-long index STYLE (-16) for native window calls.
 */
namespace EvroLio.Natives
{
    public enum GWL
    {
        STYLE = -16,
    }
}
