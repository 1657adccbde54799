using HKTrafficFaceLibs.FaceLibs;
using HKTrafficFaceLibs.FaceLibs.SnapshotImagesLibs;
using Mapsui.UI.Maui;
namespace TrafficMapLibs.MapLibs.Views
{
    /// <summary>
    /// Turns a raw Mapsui tap into the app's event args, copying the tapped feature so handlers
    /// cannot change the layer's Tag object.
    /// </summary>
    public class MapsuiInfoEventArgsHelper
    {
        public MapsuiInfoEventArgs OnNativeMapInfo(ResMenuTraffices menus, Mapsui.MapInfoEventArgs e)
        {
            try
            {
                // A tap with no map info still reports the menu and tap count, with zero
                // resolution and no positions.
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
                // The layer's Tag carries the domain object; which type is expected depends on the
                // current menu.
                if (e.MapInfo.Layer != null)
                {
                    switch (menus)
                    {
                        case ResMenuTraffices.ctb:
                        case ResMenuTraffices.kmb:
                        case ResMenuTraffices.lwb:
                        case ResMenuTraffices.nlb:
                        case ResMenuTraffices.mtr:
                        case ResMenuTraffices.lrt:
                        case ResMenuTraffices.gmb:
                        case ResMenuTraffices.nearby:
                        case ResMenuTraffices.tram:
                        case ResMenuTraffices.evcs:
                        case ResMenuTraffices.ferry:
                            // All stop-like menus share Station tags; a Tag of another type leaves
                            // StationValue null.
                            if (e.MapInfo.Layer.Tag is Station station)
                            {
                                result.StationValue = new Station(station);
                            }
                            break;
                        case ResMenuTraffices.SnapshotImages:
                            if (e.MapInfo.Layer.Tag is TrafficSnapshotImage traffic)
                            {
                                result.TrafficImage = new TrafficSnapshotImage(traffic);
                            }
                            break;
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
            // Any exception gives null, so callers must null-check the result.
            return null;
        }
    }
}
