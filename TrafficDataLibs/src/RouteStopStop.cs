/*
 * Containers that group route-stop records with stop details: one holds two lists, and the other
 * two each hold a single route, route stop and stop. Route_RouteStop_Stop is marked obsolete with
 * error set to true, so any use of it fails to compile; RouteRouteStopStop takes its place.
 */
using System;
using System.Collections.Generic;

namespace TrafficDataLibs.BusLibs
{
    public class RouteStopsStops
    { 
        public List<RouteStopData> RouteStops { get; set; }
        public List<StopDataAdvance> Stops { get; set; }

        public RouteStopsStops()
        {

        }
    }
    [Obsolete($"改用 {nameof(RouteRouteStopStop)}",true)]
    public class Route_RouteStop_Stop
    {
        public RouteData Route { get; set; }
        public RouteStopData RouteStop { get; set; }
        public StopDataAdvance Stop { get; set; }

        public Route_RouteStop_Stop()
        {

        }
    }
    public class RouteRouteStopStop
    {
        public RouteData Route { get; set; }
        public RouteStopData RouteStop { get; set; }
        public StopDataAdvance Stop { get; set; }

        public RouteRouteStopStop()
        {

        }
    }
}
