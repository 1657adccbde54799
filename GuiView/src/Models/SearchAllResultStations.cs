/*
 * Groups a SearchResultType, a BusSearchResultRouteType and a Station into one settable record,
 * with no defaults or checks.
 */
using HKTrafficFaceLibs.FaceLibs;

using SRuntime.Runtimes;

namespace GuiView.Libs.Models
{
    public class
        SearchAllResultStations
    {
        public
            SearchResultType TypeResult { get; set; }
        public
            BusSearchResultRouteType RouteType { get; set; }
        public
            Station StationResult { get; set; }
    }
}
