/*
 * Pairs a search select type with an NLB route-and-stop search value and a same-index flag.
 */
using TrafficDataLibs.BusLibs.NLB;

namespace HKTrafficFaceLibs.FaceLibs.BusLibs
{
    public class SelectNLBTypeParam
    {
        public SearchSelectType SelectType { get; set; }
        public RouteIdStopNLB SearchRouteIdStopNLB { get; set; }
        public bool SameIndex { get; set; }
    }
}
