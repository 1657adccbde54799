/*
 * Describes a map tap: world and screen positions, current resolution and tap count.
 */
using Mapsui;

namespace MapsuiMauiLibs.Maps
{
    public interface IMapsuiInfoEventArgs
    {
        MPoint WorldPosition { get; set; }
        MPoint ScreenPosition  { get; set; }
        double Resolution { get; set; }
        int NumTaps { get; set; }
    }
}
