/*
 * Declares one read-write flag, IsGet, that nearby-map forms expose.
 */
namespace TrafficMapLibs.MapLibs
{
    public interface ISNearbyMapForms
    {
        bool IsGet { get; set; }
    }
}
