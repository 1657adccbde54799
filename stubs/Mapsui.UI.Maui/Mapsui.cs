// Stand-in for the Mapsui map control (not a renderer): it draws nothing and loads no tiles.
// Namespace Mapsui: points, boxes, the map, its navigator and viewport, and tap info.
using System.Collections.Concurrent;
using Mapsui.Layers;
using Mapsui.Limiting;
using Mapsui.Styles;
using Mapsui.Tiling.Layers;
using Mapsui.Widgets;

namespace Mapsui;

public class MPoint
{
    public MPoint() { }
    public MPoint(double x, double y) { X = x; Y = y; }

    public double X { get; set; }
    public double Y { get; set; }

    /// <summary>Straight-line distance in map units (metres in spherical mercator).</summary>
    public double Distance(MPoint p)
    {
        var dx = X - p.X;
        var dy = Y - p.Y;
        return Math.Sqrt(dx * dx + dy * dy);
    }
}

public class MRect
{
    internal MRect(double minX, double minY, double maxX, double maxY)
    {
        MinX = Math.Min(minX, maxX); MaxX = Math.Max(minX, maxX);
        MinY = Math.Min(minY, maxY); MaxY = Math.Max(minY, maxY);
    }

    internal double MinX { get; }
    internal double MinY { get; }
    internal double MaxX { get; }
    internal double MaxY { get; }
    internal double Width => MaxX - MinX;
    internal double Height => MaxY - MinY;
    internal MPoint Centroid => new MPoint((MinX + MaxX) / 2, (MinY + MaxY) / 2);
}

public enum MBoxFit { Fill }

public enum ChangeType { Continuous, Discrete }

public interface IFeature { }

public class MapInfo
{
    public double Resolution { get; set; }
    public MPoint ScreenPosition { get; set; }
    public MPoint WorldPosition { get; set; }
    public ILayer Layer { get; set; }
    public IFeature Feature { get; set; }
    public IStyle Style { get; set; }
}

public class MapInfoEventArgs : EventArgs
{
    public MapInfo MapInfo { get; set; }
    public int NumTaps { get; set; }
    public bool Handled { get; set; }
}

/// <summary>
/// What the screen shows: centre and resolution (map units per pixel) over a size. The getters are
/// for a host or a test to see where the map was sent.
/// </summary>
public class Viewport
{
    public double CenterX { get; internal set; }
    public double CenterY { get; internal set; }
    public double Resolution { get; internal set; } = 1;
    public double Width { get; internal set; }
    public double Height { get; internal set; }

    /// <summary>Screen pixels (origin top left, y down) to map units (y up); no rotation.</summary>
    public MPoint ScreenToWorld(MPoint screen)
    {
        var x = CenterX + (screen.X - Width / 2) * Resolution;
        var y = CenterY - (screen.Y - Height / 2) * Resolution;
        return new MPoint(x, y);
    }
}

public class Navigator
{
    public IViewportLimiter Limiter { get; set; }

    /// <summary>
    /// The resolutions of the OpenStreetMap tile levels 0 to 19, as a map with an OSM tile layer
    /// has them: level z is 156543.03392804097 / 2^z.
    /// </summary>
    public IReadOnlyList<double> Resolutions { get; } =
        Enumerable.Range(0, 20).Select(z => 156543.03392804097 / Math.Pow(2, z)).ToArray();

    public Viewport Viewport { get; } = new Viewport();

    public void CenterOnAndZoomTo(MPoint center, double resolution)
    {
        if (center == null) return;
        Viewport.CenterX = center.X;
        Viewport.CenterY = center.Y;
        Viewport.Resolution = resolution;
    }

    /// <summary>Centres on the box and picks the resolution that shows all of it.</summary>
    public void ZoomToBox(MRect box)
    {
        if (box == null) return;
        var resolution = Viewport.Resolution;
        if (Viewport.Width > 0 && Viewport.Height > 0)
        {
            resolution = Math.Max(box.Width / Viewport.Width, box.Height / Viewport.Height);
        }
        CenterOnAndZoomTo(box.Centroid, resolution);
    }

    internal void SetSize(double width, double height)
    {
        Viewport.Width = width;
        Viewport.Height = height;
    }
}

public class Map
{
    public string CRS { get; set; }
    public Navigator Navigator { get; } = new Navigator();
    public LayerCollection Layers { get; } = new LayerCollection();
    public ConcurrentQueue<Widget> Widgets { get; } = new ConcurrentQueue<Widget>();

    /// <summary>The whole spherical mercator world when a tile layer is on the map, else null.</summary>
    public MRect Extent => Layers.Any(l => l is TileLayer)
        ? new MRect(-20037508.342789244, -20037508.342789244, 20037508.342789244, 20037508.342789244)
        : null;
}
