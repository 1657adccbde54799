/*
 * Declares a data-file kind enumeration and a holder pairing stop lists with route-stop lists.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using TrafficDataLibs.BusLibs;
using TrafficLibs.BusLibs;
namespace TrafficLibs.BusLibs
{
	public enum DataFileType {
		None,
		Routes,
		RouteStops,
		StopsAdvance
	}
	public class RouteStopStops {
		/// <summary>
		/// Both lists start null until assigned.
		/// </summary>
		public List<StopData> Stops { get; set; }
		public List<RouteStopData> RouteStops { get; set; }
	}
}
