/*
 * Names Win32 window style bits, matching the standard WS_ and WS_EX_ constant values.
 */
namespace EvroLio.Natives
{
    #region Enums

    public enum WSEx : int
    {
        Transparent = 0x00000020,
        Composited = 0x02000000
    }
    public enum WS : int
    {
        HSCROLL = 0x00100000,
        VSCROLL = 0x00200000,
    }
    #endregion

}
