/*
 * Sets up Mapsui map controls and drives their view and pins. CreateMap gives a map the spherical
 * Mercator CRS, an unlimited viewport, an optional tile layer and a bottom-left scale bar. The
 * ToHome family projects lon/lat with FromLonLat, picks an index into the navigator's Resolutions
 * list, and passes the chosen units-per-pixel to MapRTBase.CenterOnAndZoomTo. Pin methods only
 * build pins, which callers must add themselves. CreateCallout styles a pin's callout, and
 * PinClickedBegin shows it on a single tap of a tagged pin. IndexMapResolutions is the only
 * settable instance state and feeds ToHomeHK.
 */
using Mapsui;
using Mapsui.Extensions;
using Mapsui.Limiting;
using Mapsui.Projections;
using Mapsui.Styles;
using Mapsui.Tiling;
using Mapsui.Tiling.Layers;
using Mapsui.UI.Maui;
using Mapsui.Widgets;
using Mapsui.Widgets.ScaleBar;
using Microsoft.Maui.Graphics;
using EvroLio.Utils;
using HorizontalAlignment = Mapsui.Widgets.HorizontalAlignment;
using VerticalAlignment = Mapsui.Widgets.VerticalAlignment;
using Pin = Mapsui.UI.Maui.Pin;
using Microsoft.Maui.Controls.Shapes;
using Color = Microsoft.Maui.Graphics.Color;

namespace MapsuiMauiLibs.Maps
{
    //.地图显示类
    public class SMapsuiMaui
    {
        #region Field

        /// <summary>
        /// Default zoom index for ToHome and ToHomeFormLonLat; it indexes Navigator.Resolutions and
        /// is not itself a units-per-pixel value.
        /// </summary>
        public const int MapResolutions = 14;
        public const int MapResolutions16 = 16;
        /// <summary>
        /// Default requested index for CalcResolution; any index past the list end is clamped to
        /// the last entry.
        /// </summary>
        public const int MaxMapResolutions = 50;
        /// <summary>
        /// Default arrow width and height for CreateCallout; one value is used for both.
        /// </summary>
        private const double CalloutArrowWidthHeight = 10;

        private bool XStatic { get; set; }

        #endregion

        #region Constructors v2

        /// <summary>
        /// Degrees longitude and latitude that MakeDefaultHKPoint projects into map units.
        /// </summary>
        public double HK_CenterPoint_Lon { get; } = 114.094;
        public double HK_CenterPoint_Lat { get; } = 22.3456;

        #endregion

        #region Method

        /// <summary>
        /// Zoom index used by ToHomeHK; it goes through CalcResolution, so 18 on a 10-entry
        /// Resolutions list becomes 9.
        /// </summary>
        public int IndexMapResolutions { set; get; } = 18;
        /// <summary>
        /// Applied as MaxWidth to every callout styled by CreateCallout.
        /// </summary>
        private static readonly double CalloutMaxWidth = 600;

        /// <summary>
        /// Returns without change if the view or its Map is null; the tile layer is added only when
        /// it is non-null and addOpenStreetMap is true, while the scale bar is added on every call.
        /// </summary>
        public void CreateMap(MapView map, TileLayer tileLayer, bool addOpenStreetMap = true)
        {
            var xstatic = this.XStatic;

            if( map == null ) return;
            if( map.Map == null ) return;
            // EPSG:3857 matches the SphericalMercator projection used by FromLonLat and ToLonLat,
            // so points from those helpers land where expected.
            map.Map.CRS = "EPSG:3857";
            // This limiter puts no bounds on pan or zoom, so the view can leave the tile coverage.
            map.Map.Navigator.Limiter = new ViewportLimiterWithoutLimits();
            #region 0.增加OpenstreetMap地图
            if( tileLayer != null )
            {
                if( addOpenStreetMap )
                {
                    //.加地图层
                    map.Map.Layers.Add(tileLayer);
                }
            }
            #endregion
            #region 增加地图 ScaleBar
            //.增加ScaleBar
            var scaleBarWidget = new ScaleBarWidget(map.Map)
            {
                TextAlignment = Alignment.Center
            };
            scaleBarWidget.HorizontalAlignment = HorizontalAlignment.Left;
            scaleBarWidget.VerticalAlignment = VerticalAlignment.Bottom;

            // Widgets is a queue, so each call adds another scale bar rather than replacing one.
            map.Map.Widgets.Enqueue(scaleBarWidget);
            #endregion

        }

        /// <summary>
        /// Adds the same left-bottom scale bar as CreateMap to an existing control; each call
        /// enqueues a new bar.
        /// </summary>
        public void AddWidgets(MapControl control)
        {
            var xstatic = this.XStatic;

            if( control == null ) return;
            if( control.Map == null ) return;
            #region 增加地图 ScaleBar
            //.增加ScaleBar
            var scaleBarWidget = new ScaleBarWidget(control.Map)
            {
                TextAlignment = Alignment.Center
            };
            scaleBarWidget.HorizontalAlignment = HorizontalAlignment.Left;
            scaleBarWidget.VerticalAlignment = VerticalAlignment.Bottom;

            control.Map.Widgets.Enqueue(scaleBarWidget);

            #endregion
        }

        /// <summary>
        /// Takes longitude first, then latitude, in degrees, and returns spherical Mercator x/y for
        /// this map's CRS.
        /// </summary>
        public MPoint FromLonLat(double lon, double lat)
        {
            var xstatic = this.XStatic;
            return global::Mapsui.Projections.SphericalMercator.FromLonLat(new MPoint(lon, lat));
        }

        /// <summary>
        /// Inverse of FromLonLat: the result's X is longitude and Y is latitude.
        /// </summary>
        public static MPoint ToLonLat(double x, double y)
        {
            return global::Mapsui.Projections.SphericalMercator.ToLonLat(new MPoint(x, y));
        }

        public MPoint MakeDefaultHKPoint()
        {
            return FromLonLat(HK_CenterPoint_Lon, HK_CenterPoint_Lat);
        }

        /// <summary>
        /// Because calcResolution stays true, an IndexMapResolutions value beyond the list is
        /// clamped instead of ignored.
        /// </summary>
        public void ToHomeHK(MapControl map)
        {
            ToHome(map, MakeDefaultHKPoint(), IndexMapResolutions);
        }

        /// <summary>
        /// Projects lon/lat, then follows ToHome's rules for the resolution index.
        /// </summary>
        public void ToHomeFormLonLat(MapControl mapView, double lon, double lat, int resolution = MapResolutions, bool calcResolution = true)
        {
            var pointDefault = FromLonLat(lon, lat);
            ToHome(mapView, pointDefault, resolution, calcResolution);
        }
        /// <param name="resolution">MapResolutions=14</param>
        public void ToHome(MapControl mapView, MPoint p, int resolution = MapResolutions, bool calcResolution = true)
        {
            // A missing view, map, navigator or resolution list makes the call a silent no-op.
            if( mapView == null ) return;
            if( mapView.Map == null ) return;
            if( mapView.Map.Navigator == null ) return;
            if( mapView.Map.Navigator.Resolutions == null ) return;

            var resolution2 = resolution;
            // With calcResolution, a too-large index is clamped to the last entry; otherwise an
            // out-of-range index cancels the move. For example, 20 on a 19-entry list becomes 18
            // in the first case and does nothing in the second.
            if( calcResolution )
            {
                resolution2 = CalcResolution(mapView, p, resolution);
            }
            else
            {
                if( mapView.Map.Navigator.Resolutions.IsNullOrEmpty() ) return;

                if( resolution2 < 0 )
                    return;

                if( resolution2 >= mapView.Map.Navigator.Resolutions.Count )
                    return;
            }

            // int.MaxValue is CalcResolution's signal that the point or map state was missing, so
            // no move happens.
            if( resolution2 == int.MaxValue )
                return;

            // Converts the chosen index into the units-per-pixel value the navigator expects.
            var unitsPerPixel = mapView.Map.Navigator.Resolutions[resolution2];

            MapRTBase.CenterOnAndZoomTo(mapView, p, unitsPerPixel);
        }

        /// <summary>
        /// Returns either a usable index or int.MaxValue when the point, map, navigator or
        /// resolution list is missing or empty. It only clamps upward: a request of 14 with 5
        /// resolutions returns 4.
        /// </summary>
        private int CalcResolution(MapControl mapView, MPoint p, int resolution = MaxMapResolutions)
        {
            var xstatic = this.XStatic;

            if( p == null )
                return int.MaxValue;

            if( mapView == null )
                return int.MaxValue;

            if( mapView.Map == null )
                return int.MaxValue;

            if( mapView.Map.Navigator == null )
                return int.MaxValue;

            if( mapView.Map.Navigator.Resolutions == null )
                return int.MaxValue;

            if( mapView.Map.Navigator.Resolutions.IsNullOrEmpty() )
                return int.MaxValue;

            var resolution2 = resolution;
            if( resolution2 >= mapView.Map.Navigator.Resolutions.Count )
            {
                resolution2 = mapView.Map.Navigator.Resolutions.Count - 1;
            }
            return resolution2;
        }

        /// <summary>
        /// Builds an Icon-type pin from raw image bytes that does not rotate with the map, or
        /// returns null when the view is null.
        /// </summary>
        public Mapsui.UI.Maui.Pin CreatePinIcon(MapView mapView, double latitude, double longitude, string label, string address,
            Color pinColor, byte[] icon, object tag = null, float scale = 1.2f)
        {
            var xstatic = this.XStatic;

            if( mapView == null ) return null;

            #region 创建自定义PIN

            // Position takes latitude first, the reverse of FromLonLat's lon, lat order.
            var positionPin = new Position(latitude, longitude);

            var pinCoffee = new Mapsui.UI.Maui.Pin(mapView)
            {
                Color = pinColor,
                Label = label,
                Position = positionPin,
                Address = address,
                Tag = tag,
                Icon = icon,
                Scale = scale,
                Type = Mapsui.UI.Maui.PinType.Icon,
                RotateWithMap = false
            };

            #endregion

            return pinCoffee;
        }
        /// <summary>
        /// Same as CreatePinIcon but uses the standard Pin shape and sets no icon bytes.
        /// </summary>
        public Mapsui.UI.Maui.Pin CreatePin(MapView mapView, double latitude, double longitude, string label, string address,
            Color pinColor, object tag = null, float scale = 1.2f)
        {
            var xstatic = this.XStatic;

            #region 创建自定义PIN

            var positionPin = new Mapsui.UI.Maui.Position(latitude, longitude);

            var pinCoffee = new Mapsui.UI.Maui.Pin(mapView)
            {
                Color = pinColor,
                Label = label,
                Position = positionPin,
                Address = address,
                Tag = tag,
                Scale = scale,
                Type = Mapsui.UI.Maui.PinType.Pin,
                RotateWithMap = false
            };

            #endregion

            return pinCoffee;
        }

        /// <summary>
        /// Passes scale explicitly, so CreatePinPrivate's own 0.6 default never applies through
        /// this overload; the icon stays null and rotation stays off.
        /// </summary>
        public Mapsui.UI.Maui.Pin CreatePin(MapView mapView, Position pos, string label, string address,
            Color pinColor, object tag = null, float scale = 1.2f, PinType pinType = PinType.Pin)
        {
            return CreatePinPrivate(mapView, pos, label, address, pinColor, tag, scale, pinType);
        }

        /// <summary>
        /// Shared builder for pins whose type, icon and rotation are chosen by the caller; returns
        /// null when the view is null.
        /// </summary>
        private Pin CreatePinPrivate(MapView mapView, Position point, string label, string address,
            Color pinColor, object tag, float scale = 0.6f, PinType pinType = PinType.Pin, byte[] icon = null, bool rotateWithMap = false)
        {
            var xstatic = this.XStatic;

            if( mapView == null ) return null;

            #region 创建自定义PIN

            var pinCoffee = new global::Mapsui.UI.Maui.Pin(mapView)
            {
                Color = pinColor,
                Label = label,
                Position = point,
                Address = address,
                Tag = tag,
                Icon = icon,
                Scale = scale,
                Type = pinType,
                RotateWithMap = rotateWithMap
            };

            #endregion

            return pinCoffee;
        }

        #region Callout

        /// <summary>
        /// Styles pin.Callout in place but does not show it. The callout has white background,
        /// black title and subtitle, border in the pin's colour, a centred arrow, and a subtitle
        /// two points smaller than the title. The pin must already have its Height and Scale set,
        /// because the anchor is derived from them.
        /// </summary>
        public void CreateCallout(Pin pin, bool isClosableByClick,
            CalloutType calloutType = CalloutType.Detail,
            int titleFontSize = 20,
            ArrowAlignment arrowAlignment = ArrowAlignment.Left,
            double arrowWidthHeight = CalloutArrowWidthHeight,
            bool rotateWithMap = false)
        {
            var xstatic = this.XStatic;

            #region Callout Style

            var White = Microsoft.Maui.Graphics.Colors.White;
            var Black = Microsoft.Maui.Graphics.Colors.Black;
            var backgroundColor = White;
            var titleColor = Black;
            var subTitleColor = Black;

            // Anchor y is the pin's scaled height, e.g. Height 40 and Scale 1.2 give 48,
            // offsetting the callout from the pin's base.
            pin.Callout.Anchor = new Microsoft.Maui.Graphics.Point(0, pin.Height * pin.Scale);

            pin.Callout.RectRadius = 3;

            //注意下面三个的设置值。。。ArrowAlignment.Bottom or ArrowAlignment.Top -- Height Goes here，
            //      ArrowAlignment.Left or ArrowAlignment.Right -- Width Goes here
            pin.Callout.ArrowHeight = arrowWidthHeight;
            // Width and height get the same value, so the arrow is sized alike whichever alignment
            // is chosen.
            pin.Callout.ArrowWidth = arrowWidthHeight;
            pin.Callout.ArrowAlignment = arrowAlignment;

            //注意下面ArrowPosition的设置值。。。
            pin.Callout.ArrowPosition = 0.5;

            pin.Callout.StrokeWidth = 1;
            pin.Callout.TitleFontColor = titleColor;
            pin.Callout.SubtitleFontColor = subTitleColor;
            // The callout border reuses the pin colour so the two match visually.
            pin.Callout.Color = pin.Color;
            pin.Callout.Padding = new Microsoft.Maui.Thickness(5, 5);
            pin.Callout.BackgroundColor = backgroundColor;

            pin.Callout.RotateWithMap = rotateWithMap;
            pin.Callout.IsClosableByClick = isClosableByClick;
            pin.Callout.Type = calloutType;

            pin.Callout.Content = 1;
            #endregion Callout Style


            #region Callout Content

            pin.Callout.Type = calloutType;

            pin.Callout.TitleFontSize = titleFontSize;
            pin.Callout.TitleFontAttributes = Microsoft.Maui.Controls.FontAttributes.Bold;
            pin.Callout.TitleTextAlignment = Microsoft.Maui.TextAlignment.Start;

            // Tracks the title size, e.g. 20 gives an 18-point subtitle.
            pin.Callout.SubtitleFontSize = pin.Callout.TitleFontSize - 2;
            pin.Callout.SubtitleTextAlignment = Microsoft.Maui.TextAlignment.Start;

            pin.Callout.Spacing = 5;
            pin.Callout.MaxWidth = CalloutMaxWidth;
            #endregion

        }

        /// <summary>
        /// Only a single tap on a pin carrying a Tag is claimed: the event is marked handled and
        /// that pin's callout shown. Other taps are left unhandled.
        /// </summary>
        public void PinClickedBegin(MapView mapView, PinClickedEventArgs e)
        {
            var xstatic = this.XStatic;


            // Multi-tap gestures such as double taps pass through untouched.
            if( e.NumOfTaps > 1 )
            {
                return;
            }

            if( e.Pin == null )
                return;

            if( e.Pin.Tag == null )
                return;

            e.Handled = true;

            e.Pin.ShowCallout();


        }

        /// <summary>
        /// Hides every open callout on the given view.
        /// </summary>
        public void HideCallouts(MapView mapView)
        {
            var xstatic = this.XStatic;

            mapView.HideCallouts();
        }

        /// <summary>
        /// imagePath must be the full manifest resource name inside the assembly that defines page;
        /// the stream is turned into bytes with the ToBytes extension.
        /// </summary>
        public byte[] LoadAssembly(Type page, string imagePath)
        {
            var xstatic = this.XStatic;

            var stream = page.Assembly.GetManifestResourceStream(imagePath);


            return stream.ToBytes();
        }
        /// <summary>
        /// Converts screen pixels to world units through the viewport, then to lon/lat; the
        /// result's X is longitude and Y latitude.
        /// </summary>
        public static MPoint ScreenToMPoint(Viewport viewport, double x, double y)
        {
            var position = new MPoint(x, y);

            var worldPosition = viewport.ScreenToWorld(position);

            return ToLonLat(worldPosition.X, worldPosition.Y);
        }
        #endregion

        #endregion

    }
}
