/*
 * Builds Mapsui MAUI pins and styles their callouts. Each CreatePin overload turns its input into
 * a Position and funnels into CreatePinPrivate, which returns null when no MapView is given.
 * CreateUser also styles a Detail callout and adds the pin to the view's pin list through
 * MapRT.GetPins. PinTag and PinParamValue are plain holders for what a pin carries.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices.Sensors;
using Color = Microsoft.Maui.Graphics.Color;
using M = Microsoft.Maui.Controls;

using Mapsui;
using Mapsui.UI.Maui;
using System;

using Pin = Mapsui.UI.Maui.Pin;
using Mapsui.Styles;
using EvroLio.Utils;
using System.Runtime;
using Mapsui.Tiling.Layers;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls.Shapes;

namespace MapsuiMauiLibs.Maps;

public class PinTag
{
    public object Tag1 { get; set; }
    public object Tag2 { get; set; }

    public PinTag()
    {
    }
}

public class PinParamValue
{
    public double Latitude { get; set; }
    public double Longitude { get; set; }
    public string Title { get; set; } = string.Empty;
    public string SubTitle { get; set; } = string.Empty;
    public Color PinColor { get; set; }
    public object Tag { get; set; }
    /// <summary>
    /// The 0.8 default matches the CreatePin default.
    /// </summary>
    public float Scale { get; set; } = 0.8f;
}

public class MapsuiMauis
{
    /// <summary>
    /// The constructor is private, so the class is only used through its static methods.
    /// </summary>
    private MapsuiMauis()
    {
    }

    public static Pin CreateUser(MapView mapView, PinParamValue src, int fontSizeCallout = 20)
    {
        // The whole PinParamValue is passed as the tag, so the user pin's Tag is src itself, not
        // src.Tag as in CreatePin(mapView, src).
        var layer = CreatePin(mapView, src.Latitude, src.Longitude, src.Title, src.SubTitle, src.PinColor,
            src, src.Scale);

        if (layer != null)
        {
            CreateCallout(layer, calloutType: CalloutType.Detail, titleFontSize: fontSizeCallout);

            // If GetPins returns null, the pin is still built and returned but not added to the
            // map.
            MapRT.GetPins(mapView)?.Add(layer);
        }

        return layer;
    }

    public static Pin CreatePin(MapView mapView, PinParamValue src)
    {
        var point = new Position(src.Latitude, src.Longitude);

        return CreatePin(mapView, point, src.Title, src.SubTitle, src.PinColor, src.Tag, src.Scale);
    }

    public static Pin CreatePin(MapView mapView, double latitude, double longitude, string label, string address,
        Color pinColor, object tag = default, float scale = 0.8f)
    {
        var point = new Position(latitude, longitude);

        return CreatePin(mapView, point, label, address, pinColor, tag, scale);
    }

    public static Pin CreatePin(MapView mapView, Position pos, string label, string address, Color pinColor, object tag = default, float scale = 0.8f)
    {
        // The public overloads always pass their own scale, so the 0.60 default in
        // CreatePinPrivate applies only to calls that leave it out.
        return CreatePinPrivate(mapView, pos, label: label, address: address, pinColor,
            tag: tag, scale: scale, rotateWithMap: false);
    }

    static Pin CreatePinPrivate(MapView mapView,
                                    Position point,
                                    string label, string address, Color pinColor, 
                                    object tag,
                                    float scale = 0.60f,
                                    PinType pinType = PinType.Pin,
									bool rotateWithMap = false
                                    )
    {
        // Without a view no pin is built; CreateUser checks this null before styling a callout.
        if(mapView == null) { return null; }

		return new Pin(mapView)
        {
            Color = pinColor,
            Label = label,
            Position = point,
            Address = address,
            Tag = tag,
            Scale = scale,
            Type = pinType,
            RotateWithMap = rotateWithMap
        };
    }

    static readonly double CalloutMaxWidth = 600;
    static readonly double CalloutArrowWidthHeight = 10;

    public static void CreateCallout(Pin pin,
                            CalloutType calloutType = CalloutType.Detail,
                            int titleFontSize = 20,
							bool rotateWithMap = false
                            )
    {
        var nothingColor = Colors.White;
        var labelColor = Colors.Black;
        var subLabelColor = Colors.Black;

        // The anchor is offset by the pin's scaled height; for example, Height 40 with Scale 0.8
        // gives 32.
        pin.Callout.Anchor = new Microsoft.Maui.Graphics.Point(0, pin.Height * pin.Scale);
        pin.Callout.RectRadius = 3;
        pin.Callout.ArrowHeight = CalloutArrowWidthHeight;
        pin.Callout.ArrowWidth = CalloutArrowWidthHeight;
        pin.Callout.ArrowAlignment = ArrowAlignment.Left;
        pin.Callout.ArrowPosition = 0.5;
        pin.Callout.StrokeWidth = 1;
        pin.Callout.TitleFontColor = labelColor;
        pin.Callout.SubtitleFontColor = subLabelColor;
        // The border takes the pin's colour, so the pin's Color must already be set before this
        // method runs.
        pin.Callout.Color = pin.Color;
        pin.Callout.Padding = new Microsoft.Maui.Thickness(5, 5);
        pin.Callout.BackgroundColor = nothingColor;

        pin.Callout.RotateWithMap = rotateWithMap;
        pin.Callout.IsClosableByClick = true;      //該设置表示浮动窗口是否隐藏，只有单击时隐藏
        pin.Callout.Type = calloutType;
        pin.Callout.Content = 1;
        pin.Callout.Type = calloutType;
        pin.Callout.TitleFontSize = titleFontSize; //默认值18
        pin.Callout.TitleFontAttributes = M.FontAttributes.Bold;
        pin.Callout.TitleTextAlignment = Microsoft.Maui.TextAlignment.Start;
        // The subtitle is kept 2 points below the title; for example, a title of 20 gives a
        // subtitle of 18.
        pin.Callout.SubtitleFontSize = pin.Callout.TitleFontSize - 2; //默认值16

        pin.Callout.SubtitleTextAlignment = Microsoft.Maui.TextAlignment.Start;
        pin.Callout.Spacing = 5; //标题和副标题之间的距离
        pin.Callout.MaxWidth = CalloutMaxWidth;
    }
}

#region diable
// https://github.com/Mapsui/Mapsui/discussions/2603 (one marker)
[Obsolete("Maui not used", true)]
public class PinCreator
{
    public PinCreator()
    {
    }
}
#endregion
