/*
 * Defines the MTR Bus service states: normal, suspended or error.
 */
namespace STraffic.STrafficLibs.MtrLibs.MTR.MTRBus
{
    /// <summary>
    /// 正常、暫停或錯誤
    /// </summary>
    public enum SuspendedMtrBusEnum
    {
        Normal,
        Suspended,
        /// <summary>
        /// Set explicitly to 3, so no member has the value 2.
        /// </summary>
        Error = 3,
    }
}
