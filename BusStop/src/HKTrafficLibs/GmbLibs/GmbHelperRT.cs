/*
 * Supplies the two GMB data file paths from RtConstants to the GmbHelper base.
 */
using IxraTec.ForAllLibs.GmbForAllLibs;

namespace BusStop.HKTrafficLibs.GmbLibs
{
    internal class GmbHelperRT : GmbHelper
    {
        /// <summary>
        /// These initialisers run once when the object is created, so the platform at that moment
        /// fixes the path format.
        /// </summary>
        protected override string GMB_Route_FullFilename { get; } = RtConstants.Ins.Gmb_Route_FullFilename;

        protected override string GMB_RouteStop_FullFilename { get; } = RtConstants.Ins.Gmb_RouteStop_FullFilename;

    }
}
