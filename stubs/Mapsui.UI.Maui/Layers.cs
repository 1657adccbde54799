// Stand-in for the Mapsui map control (not a renderer): it draws nothing and loads no tiles.
// Namespaces Mapsui.Layers, Mapsui.Tiling, Mapsui.Tiling.Layers, Mapsui.Limiting.
using System.Collections;

namespace Mapsui.Layers
{
    public interface ILayer
    {
        object Tag { get; set; }
    }

    /// <summary>The map's layers; enumerating gives a snapshot, so callers may remove meanwhile.</summary>
    public class LayerCollection : IEnumerable<ILayer>
    {
        private readonly List<ILayer> layers = new List<ILayer>();

        public int Count => layers.Count;
        public void Add(ILayer layer) => layers.Add(layer);
        public bool Remove(ILayer layer) => layers.Remove(layer);
        public void Clear() => layers.Clear();

        public IEnumerator<ILayer> GetEnumerator() => layers.ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

namespace Mapsui.Tiling.Layers
{
    /// <summary>A tile layer that loads no tiles.</summary>
    public class TileLayer : Mapsui.Layers.ILayer
    {
        public object Tag { get; set; }
    }
}

namespace Mapsui.Tiling
{
    public static class OpenStreetMap
    {
        public static Mapsui.Tiling.Layers.TileLayer CreateTileLayer() => new Mapsui.Tiling.Layers.TileLayer();
    }
}

namespace Mapsui.Limiting
{
    public interface IViewportLimiter { }

    public class ViewportLimiterWithoutLimits : IViewportLimiter { }
}
