/*
 * Names the WGS84 and HK80 latitude and longitude double fields.
 */
namespace IxraTec.ForAllLibs.GmbForAllLibs
{
    public enum GmbSearchRouteStopDoubleTypeEnum
    {
        Wgs84Latitude,
        Wgs84Longitude,
        HK80Latitude,
        HK80Longitude,
    }
}
