/*
 * Turns a Mapsui MapInfoEventArgs into MapsuiInfoEventArgs for the current traffic menu. It copies
 * the tap data and, when the tapped layer's Tag matches the kind the menu shows, builds a new
 * Station or TrafficSnapshotImage from it.
 */
using HKTrafficFaceLibs.FaceLibs;
using HKTrafficFaceLibs.FaceLibs.SnapshotImagesLibs;
using Mapsui.UI.Maui;
namespace TrafficMapLibs.MapLibs.Views
{
    public class MapsuiInfoEventArgsHelper
    {
        public MapsuiInfoEventArgs OnNativeMapInfo(ResMenuTraffices menus, Mapsui.MapInfoEventArgs e)
        {
            try
            {
                // With no MapInfo, the menu and tap count are kept while the positions and items
                // are null and the resolution is 0.
                if (e.MapInfo == null)
                {
                    return new MapsuiInfoEventArgs()
                    {
                        TrafficeMenu = menus,
                        NumTaps = e.NumTaps,
                        Resolution = 0.0d,
                        ScreenPosition = null,
                        WorldPosition = null,
                        StationValue = null,
                        TrafficImage = null,
                    };
                }
                var result = new MapsuiInfoEventArgs()
                {
                    TrafficeMenu = menus,
                    NumTaps = e.NumTaps,
                    Resolution = e.MapInfo.Resolution,
                    ScreenPosition = e.MapInfo.ScreenPosition,
                    WorldPosition = e.MapInfo.WorldPosition,
                };
                // A layer Tag is used only if its kind fits the menu; for example, KMB with a
                // TrafficSnapshotImage tag leaves both items null.
                if (e.MapInfo.Layer != null)
                {
                    switch (menus)
                    {
                        case ResMenuTraffices.CTB:
                        case ResMenuTraffices.KMB:
                        case ResMenuTraffices.LWB:
                        case ResMenuTraffices.NLB:
                        case ResMenuTraffices.MTR:
                        case ResMenuTraffices.LRT:
                        case ResMenuTraffices.Gmb:
                        case ResMenuTraffices.BusNearby:
                        case ResMenuTraffices.TramStation:
                        case ResMenuTraffices.EVCS:
                        case ResMenuTraffices.FortuneFerry:
                            if (e.MapInfo.Layer.Tag is Station station)
                            {
                                // Builds a new Station from the tag instead of passing the layer's
                                // own object.
                                result.StationValue = new Station(station);
                            }
                            break;
                        case ResMenuTraffices.TrafficSnapshotImages:
                            if (e.MapInfo.Layer.Tag is TrafficSnapshotImage traffic)
                            {
                                result.TrafficImage = new TrafficSnapshotImage(traffic);
                            }
                            break;
                        // Other menus leave both items null.
                        default: break;
                    }
                }
                else
                {
                    result.StationValue = null;
                    result.TrafficImage = null;
                }
                return result;
            }
            catch { }
            // Any exception yields null, so callers must check for null.
            return null;
        }
    }
}
