/*
 * Bundles a search select type with a chosen route, a stop and a same-index flag; nothing checks
 * the values on set.
 */
using TrafficDataLibs.BusLibs;
using TrafficDataLibs.BusLibs.NLB;

namespace HKTrafficFaceLibs.FaceLibs.BusLibs
{
    public class SelectBusTypeParam
    {
        public SearchSelectType SelectType { get; set; }
        public RouteStopData Route { get; set; }
        public StopDataAdvance Stop { get; set; }
        public bool IsSameIndex { get; set; }
    }
}
