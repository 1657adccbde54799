/*
 * Column indexes for a record laid out like TextLatLon.ToString: three texts at 0 to 2, latitude
 * 3, longitude 4.
 */
namespace STraffic.STrafficLibs
{
    /// <summary>
    /// Text latitude longitude constants
    /// </summary>
    public class TextLatLonConstants
    {
        public const int IndexEN = 0;

        public const int IndexTC = 1;

        public const int IndexSC = 2;

        public const int IndexLat = 3;

        public const int IndexLon = 4;
    }
}
