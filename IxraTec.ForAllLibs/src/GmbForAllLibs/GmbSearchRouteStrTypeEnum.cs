/*
 * Names string fields: stop number, region, and three-language origin and destination.
 */
namespace IxraTec.ForAllLibs.GmbForAllLibs
{
    public enum GmbSearchRouteStrTypeEnum
    {
        StopNumber,
        Orig_tc,
        Orig_sc,
        Orig_en,
        Dest_tc,
        Dest_sc,
        Dest_en,
        Region,
    }
}
