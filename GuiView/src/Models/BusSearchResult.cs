/*
 * Groups a SearchResultType, a BusSearchResultRouteType and a RouteRouteStopStop result into one
 * settable record, with no checks or defaults.
 */
using SRuntime.Runtimes;
using TrafficDataLibs.BusLibs;
using HKTrafficFaceLibs.FaceLibs;

namespace GuiView.Libs.Models
{
    public class
        BusSearchResult
    {
        public
            SearchResultType TypeResult { get; set; }
        public
            BusSearchResultRouteType RouteType { get; set; }
        public
            RouteRouteStopStop Result
        { 
            get; set; 
        }
    }
}
