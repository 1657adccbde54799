/*
 * Describes one map tap for page handlers: the active menu, tap count, resolution, screen and
 * world positions, and any Station or TrafficSnapshotImage taken from the tapped layer. It is
 * filled by MapsuiInfoEventArgsHelper.
 */
using HKTrafficFaceLibs.FaceLibs.SnapshotImagesLibs;
using HKTrafficFaceLibs.FaceLibs;
using MapsuiMauiLibs.Maps;

namespace TrafficMapLibs.MapLibs.Views
{
    public class MapsuiInfoEventArgs : IMapsuiInfoEventArgs
    {
        public ResMenuTraffices TrafficeMenu { get; set; }
        public TrafficSnapshotImage TrafficImage { get; set; }
        public Station StationValue { get; set; }
        public Mapsui.MPoint WorldPosition { get; set; }
        public Mapsui.MPoint ScreenPosition { get; set; }
        public double Resolution { get; set; }
        public int NumTaps { get; set; }
    }
}
