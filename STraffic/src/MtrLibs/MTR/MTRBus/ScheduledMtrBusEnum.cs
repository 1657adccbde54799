namespace STraffic.STrafficLibs.MtrLibs.MTR.MTRBus
{
    /// <summary>
    /// MTR Bus 實時班次或預定班次
    /// </summary>
    public enum ScheduledMtrBusEnum
    {
        /// <summary>
        /// Members take default values, so RealTime is 0 and the default of this enum; Scheduled is
        /// 1.
        /// </summary>
        RealTime,
        Scheduled
    }
}
