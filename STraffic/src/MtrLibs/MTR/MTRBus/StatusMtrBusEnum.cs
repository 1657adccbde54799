/*
 * Defines the possible MTR Bus status values.
 */
namespace STraffic.STrafficLibs.MtrLibs.MTR.MTRBus
{
    
    /// <summary>
    /// 狀態
    /// </summary>
    public enum StatusMtrBusEnum
    {
        Error,
        Normal,
        /// <summary>
        /// Alias of Error (0), so the lowercase name "error" parses to it too.
        /// </summary>
        error = Error,
    }
}
