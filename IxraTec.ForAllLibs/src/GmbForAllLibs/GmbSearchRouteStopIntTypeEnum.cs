/*
 * Names four integer fields: route, route sequence, stop sequence and stop.
 */
namespace IxraTec.ForAllLibs.GmbForAllLibs
{
    public enum GmbSearchRouteStopIntTypeEnum
    {
        RouteId,
        RouteSeq,
        StopSeq,
        StopId,
    }
}
