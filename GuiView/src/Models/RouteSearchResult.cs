/*
 * Pairs a RouteData with its BusSearchResultRouteType as one settable record;
 * BusSearchResultRoutesAndStops holds it as RouteResult.
 */
using SRuntime.Runtimes;
using TrafficDataLibs.BusLibs;

namespace GuiView.Libs.Models
{
    public class
        RouteSearchResult
    {
        public
            BusSearchResultRouteType RouteType { get; set; }
        public
            RouteData Route { get; set; }
    }
}
