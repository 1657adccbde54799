/*
 * Holds a list of routes and a list of stops; both lists start empty rather than null.
 */
using TrafficDataLibs.BusLibs;

namespace GuiView.Libs.Models
{
    public class BusRoutesAndStops
    {
        public List<RouteData>
            Routes { get; set; } = new List<RouteData>();
        public List<StopData>
            Stops { get; set; } = new List<StopData>();
    }
}
