// Stand-in for the Mapsui map control (not a renderer): it draws nothing and loads no tiles.
// Namespaces Mapsui.Widgets and Mapsui.Widgets.ScaleBar: widgets are kept, not drawn.
namespace Mapsui.Widgets
{
    public enum HorizontalAlignment { Left }

    public enum VerticalAlignment { Bottom }

    public enum Alignment { Center }

    public abstract class Widget
    {
        public HorizontalAlignment HorizontalAlignment { get; set; }
        public VerticalAlignment VerticalAlignment { get; set; }
        public double MarginX { get; set; }
        public double MarginY { get; set; }
    }

    public class Hyperlink : Widget
    {
        public string Text { get; set; }
        public string Url { get; set; }
        public double PaddingX { get; set; }
        public double PaddingY { get; set; }
        public Mapsui.Styles.Color BackColor { get; set; }
    }
}

namespace Mapsui.Widgets.ScaleBar
{
    public class ScaleBarWidget : Widget
    {
        public ScaleBarWidget(Map map) { }

        public Alignment TextAlignment { get; set; }
    }
}
