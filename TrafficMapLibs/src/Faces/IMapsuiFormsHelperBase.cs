/*
 * Declares the map-helper operations that pages call against a MapView and its MapRT. They place
 * or remove the user's pin and layer, add station, charging-station and snapshot-image pins or
 * layers, and measure distance for a coordinate.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Mapsui.UI.Maui;
using Mapsui.Projections;
using Mapsui.Tiling.Layers;
using HKTrafficFaceLibs.FaceLibs;
using HKTrafficFaceLibs.FaceLibs.SnapshotImagesLibs;
using SRuntime.Runtimes;
using MapsuiMauiLibs.Maps;

namespace TrafficMapLibs.MapLibs.Faces
{
    /// <summary>
    /// Mapsui表單幫助器介面
    /// </summary>
    public interface IMapsuiFormsHelperBase
    {
        /// <summary>
        /// Text used to label the user's own position.
        /// </summary>
        string YourLocationString();
        double? CalcMaxDistance(MapRT MapRt, double latitude, double longitude, double maxDistance);
        /// <summary>
        /// Places the user pin at the given coordinates; the overload below takes no coordinates
        /// and leaves the position to the implementation.
        /// </summary>
        Task<PinResult> AddUserPinAsync(MapView mapView, MapRT mapRt, double lat, double lon);
        Task<PinResult> AddUserPinAsync(MapView mapView, MapRT mapRt);
        void AddLayersToMapEvcs(MapView mapView, MapRT result, IList<Station> list);
        void AddLayersToMap_StationPins(MapView mapView, MapRT result, IList<Station> list, ResMenuTraffices trafficeTypes);
        void AddPinsToMap(MapView mapView, MapRT result, IList<TrafficSnapshotImage> list);
        void RemoveUserPin(MapView mapView);
        void RemoveUserLayer(MapView mapView, MapRT MapRt);
        void AddLayersToMap_Station(MapView mapView, MapRT result, IList<Station> list);
    }
}
