// Stand-in for the Mapsui map control (not a renderer): it draws nothing and loads no tiles.
// Namespaces Mapsui.Projections and Mapsui.Extensions: plain math.
namespace Mapsui.Projections
{
    /// <summary>Spherical mercator (EPSG:3857) to and from longitude/latitude in degrees.</summary>
    public static class SphericalMercator
    {
        private const double Radius = 6378137;
        private const double D2R = Math.PI / 180;

        public static MPoint FromLonLat(MPoint lonLat)
        {
            var x = lonLat.X * D2R * Radius;
            var y = Math.Log(Math.Tan(Math.PI / 4 + lonLat.Y * D2R / 2)) * Radius;
            return new MPoint(x, y);
        }

        public static MPoint ToLonLat(MPoint point)
        {
            var (lon, lat) = ToLonLat(point.X, point.Y);
            return new MPoint(lon, lat);
        }

        public static (double lon, double lat) ToLonLat(double x, double y)
        {
            var lon = x / Radius / D2R;
            var lat = (2 * Math.Atan(Math.Exp(y / Radius)) - Math.PI / 2) / D2R;
            return (lon, lat);
        }
    }
}

namespace Mapsui.Extensions
{
    public static class DoubleExtensions
    {
        public static bool IsNanOrInfOrZero(this double target) =>
            double.IsNaN(target) || double.IsInfinity(target) || target == 0;
    }
}
