/*
 * Holds the numbered station list and selected station built by GetViewsItemToStationList.
 */
using HKTrafficFaceLibs.FaceLibs;

namespace IxraTec.ForAllLibs;

public class Views2StationListStation
{
    public List<Station>? Stations { get; set; }
    public Station? Station { get; set; }
}
