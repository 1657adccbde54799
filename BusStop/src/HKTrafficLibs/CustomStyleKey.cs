namespace BusStop.HKTrafficLibs
{
    /// <summary>
    /// Keys of app resources the pages look up in code.
    /// </summary>
    internal static class CustomStyleKey
    {
        /// <summary>Colour of the "please select a route" tip once the route list has loaded (PageBus).</summary>
        internal const string BusNoTips = nameof(BusNoTips);
    }
}
