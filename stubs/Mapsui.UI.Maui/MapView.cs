// Stand-in for the Mapsui map control (not a renderer): it draws nothing and loads no tiles.
// Namespace Mapsui.UI.Maui: the MAUI views the XAML holds, pins, callouts and tap events.
// A host raises what a touch would through the Raise* methods.
using Mapsui.Styles;

namespace Mapsui.UI.Maui;

public class MapControl : ContentView
{
    public MapControl()
    {
        SizeChanged += (s, e) => Map.Navigator.SetSize(Width, Height);
    }

    public Map Map { get; } = new Map();

    /// <summary>
    /// Nothing in this stub raises Info, because no touch reaches the map; Mapsui raises it when
    /// the map is tapped, with what lies under the tap. A host here can reach the map only through
    /// the Raise methods of MapView, which fire MapClicked, PinClicked or CalloutClicked and never
    /// Info.
    /// </summary>
    public event EventHandler<MapInfoEventArgs> Info;

    /// <summary>Nothing is drawn, so there is nothing to refresh.</summary>
    public void Refresh(ChangeType changeType = ChangeType.Discrete) { }
}

public class MapView : MapControl
{
    public IList<Pin> Pins { get; } = new System.Collections.ObjectModel.ObservableCollection<Pin>();
    public bool MyLocationEnabled { get; set; } = true;
    public bool IsNorthingButtonVisible { get; set; } = true;
    public bool IsMyLocationButtonVisible { get; set; } = true;
    public bool PanLock { get; set; }
    public bool RotationLock { get; set; }

    public event EventHandler<MapClickedEventArgs> MapClicked;
    public event EventHandler<PinClickedEventArgs> PinClicked;

    public void HideCallouts()
    {
        foreach (var pin in Pins.ToList())
        {
            pin?.Callout.Hide();
        }
    }

    /// <summary>Nothing is drawn, so there is nothing to redraw.</summary>
    public void RefreshGraphics() { }

    public MapClickedEventArgs RaiseMapClicked(int numOfTaps = 1)
    {
        var args = new MapClickedEventArgs(numOfTaps);
        MapClicked?.Invoke(this, args);
        return args;
    }

    /// <summary>A single tap that no handler marks handled toggles the pin's callout.</summary>
    public PinClickedEventArgs RaisePinClicked(Pin pin, int numOfTaps = 1)
    {
        var args = new PinClickedEventArgs(pin, numOfTaps);
        PinClicked?.Invoke(this, args);
        if (!args.Handled && numOfTaps == 1 && pin != null)
        {
            if (pin.IsCalloutVisible()) pin.Callout.Hide();
            else pin.ShowCallout();
        }
        return args;
    }

    /// <summary>A tap that no handler marks handled closes a callout closable by click.</summary>
    public CalloutClickedEventArgs RaiseCalloutClicked(Callout callout, int numOfTaps = 1)
    {
        var args = new CalloutClickedEventArgs(callout, numOfTaps);
        callout?.OnClicked(args);
        if (!args.Handled && callout != null && callout.IsClosableByClick)
        {
            callout.Hide();
        }
        return args;
    }
}

public readonly struct Position
{
    public Position(double latitude, double longitude)
    {
        Latitude = latitude;
        Longitude = longitude;
    }

    public double Latitude { get; }
    public double Longitude { get; }
}

public enum PinType { Pin, Icon }

public class Pin
{
    public Pin(MapView mapView)
    {
        Callout = new Callout(this);
    }

    public Microsoft.Maui.Graphics.Color Color { get; set; } = Colors.Red;
    public string Label { get; set; }
    public string Address { get; set; }
    public Position Position { get; set; }
    public object Tag { get; set; }
    public float Scale { get; set; } = 1;
    public PinType Type { get; set; }
    public byte[] Icon { get; set; }
    public bool RotateWithMap { get; set; }
    public double Height { get; set; } = 36;
    public Callout Callout { get; }

    public void ShowCallout() => Callout.Show();

    /// <summary>For a host that shows the map as text.</summary>
    public bool IsCalloutVisible() => Callout.Visible;
}

public class Callout
{
    public Callout(Pin pin) { Pin = pin; }

    public Pin Pin { get; }
    internal bool Visible { get; private set; }

    public Microsoft.Maui.Graphics.Point Anchor { get; set; }
    public double RectRadius { get; set; }
    public double ArrowHeight { get; set; }
    public double ArrowWidth { get; set; }
    public ArrowAlignment ArrowAlignment { get; set; }
    public double ArrowPosition { get; set; }
    public double StrokeWidth { get; set; }
    public Microsoft.Maui.Graphics.Color TitleFontColor { get; set; }
    public Microsoft.Maui.Graphics.Color SubtitleFontColor { get; set; }
    public Microsoft.Maui.Graphics.Color Color { get; set; }
    public Thickness Padding { get; set; }
    public Microsoft.Maui.Graphics.Color BackgroundColor { get; set; }
    public bool RotateWithMap { get; set; }
    public bool IsClosableByClick { get; set; }
    public CalloutType Type { get; set; }
    public int Content { get; set; }
    public double TitleFontSize { get; set; }
    public FontAttributes TitleFontAttributes { get; set; }
    public TextAlignment TitleTextAlignment { get; set; }
    public double SubtitleFontSize { get; set; }
    public TextAlignment SubtitleTextAlignment { get; set; }
    public double Spacing { get; set; }
    public double MaxWidth { get; set; }

    public event EventHandler<CalloutClickedEventArgs> CalloutClicked;

    internal void Show() => Visible = true;
    internal void Hide() => Visible = false;
    internal void OnClicked(CalloutClickedEventArgs args) => CalloutClicked?.Invoke(this, args);
}

public class MapClickedEventArgs : EventArgs
{
    public MapClickedEventArgs(int numOfTaps) { NumOfTaps = numOfTaps; }

    public int NumOfTaps { get; }
    public bool Handled { get; set; }
}

public class PinClickedEventArgs : EventArgs
{
    public PinClickedEventArgs(Pin pin, int numOfTaps) { Pin = pin; NumOfTaps = numOfTaps; }

    public Pin Pin { get; }
    public int NumOfTaps { get; }
    public bool Handled { get; set; }
}

public class CalloutClickedEventArgs : EventArgs
{
    public CalloutClickedEventArgs(Callout callout, int numOfTaps) { Callout = callout; NumOfTaps = numOfTaps; }

    public Callout Callout { get; }
    public int NumOfTaps { get; }
    public bool Handled { get; set; }
}
