/*
 * Pairs a search result kind with an optional matched station.
 */
using HKTrafficFaceLibs.FaceLibs;

namespace IxraTec.ForAllLibs;

public class SearchRouteOrStop
{
    public SearchResultType ResultType { get; set; }

    public Station? StationResult { get; set; }
}
