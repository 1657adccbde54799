/*
 * Groups a SearchResultType with a RouteSearchResult, a StopData and a RouteStopData in one
 * settable record. Only RouteResult is declared nullable.
 */
using HKTrafficFaceLibs.FaceLibs;

using TrafficDataLibs.BusLibs;

namespace GuiView.Libs.Models
{
    public class
        BusSearchResultRoutesAndStops
    {
        public
            SearchResultType TypeResult { get; set; }
        public
            RouteSearchResult? RouteResult { get; set; }
        public
            StopData Stop
        { get; set; }
        public
            RouteStopData RouteStop
        { get; set; }
    }
}
