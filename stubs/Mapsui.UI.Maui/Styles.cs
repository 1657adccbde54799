// Stand-in for the Mapsui map control (not a renderer): it draws nothing and loads no tiles.
// Namespace Mapsui.Styles: the style values the code sets; nothing reads them to draw.
namespace Mapsui.Styles;

public class Color
{
    public Color(int r, int g, int b, int a = 255) { R = r; G = g; B = b; A = a; }

    internal int R { get; }
    internal int G { get; }
    internal int B { get; }
    internal int A { get; }

    public static Color Blue => new Color(0, 0, 255);
    public static Color Green => new Color(0, 128, 0);
    public static Color Orange => new Color(255, 165, 0);
    public static Color Violet => new Color(238, 130, 238);
    public static Color Red => new Color(255, 0, 0);
}

public class Brush
{
    public Brush(Color color) { Color = color; }

    internal Color Color { get; }
}

public interface IStyle { }

public class Font
{
    public string FontFamily { get; set; }
    public bool Bold { get; set; }
    public double Size { get; set; } = 10;
}

public class LabelStyle : IStyle
{
    public enum LineBreakMode { WordWrap }

    public string Text { get; set; }
    public LineBreakMode WordWrap { get; set; }
    public Font Font { get; set; } = new Font();
    public Color ForeColor { get; set; }
    public Brush BackColor { get; set; }

    public string GetLabelText(IFeature feature) => Text;
}

public enum SymbolType { Rectangle }

public class SymbolStyle : IStyle
{
    public int BitmapId { get; set; } = -1;
    public SymbolType SymbolType { get; set; }
}

/// <summary>Gives registered bitmaps increasing ids; nothing draws them, so they are not kept.</summary>
public class BitmapRegistry
{
    private int nextId = -1;

    public static BitmapRegistry Instance { get; } = new BitmapRegistry();

    public int Register(object bitmapData) => Interlocked.Increment(ref nextId);
}

public enum CalloutType { Detail }

public enum ArrowAlignment { Left, Bottom }
