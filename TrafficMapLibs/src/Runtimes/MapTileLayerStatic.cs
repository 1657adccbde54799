/*
 * Lazily creates one OpenStreetMap tile layer on first access and returns that same instance to
 * every later caller.
 */
using Mapsui.Tiling;
using Mapsui.Tiling.Layers;

namespace TrafficMapLibs.MapLibs.Runtimes
{
    public class MapTileLayerStatic
    {
        private static TileLayer MapTileLayerPv;

        public static TileLayer MapTileLayer
        {
            get { return MapTileLayerPv ??= OpenStreetMap.CreateTileLayer(); }
        }
    }
}
