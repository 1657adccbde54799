using Mapsui.Layers;

namespace MapsuiMauiLibs.Maps
{
    /// <summary>
    /// The user's layer found on a map (the map pages' IsFindUserLayer).
    /// </summary>
    public class ILayerResult
    {
        public ILayer Layer { get; set; }
    }
}
