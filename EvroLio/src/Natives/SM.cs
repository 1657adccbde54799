/*
 * Holds four Win32 system-metric indexes, 0 through 3, for screen queries.
 */
namespace EvroLio.Natives
{
    public enum SM
    {
        CXSCREEN = 0,
        CYSCREEN = 1,
        CXVSCROLL = 2,
        CYHSCROLL = 3,
    }
}
