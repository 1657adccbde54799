/*
 * Names string fields: region, stop number, index and three-language names.
 */
namespace IxraTec.ForAllLibs.GmbForAllLibs
{
    public enum GmbSearchRouteStopStrTypeEnum
    {
        Region,
        StopNumber,
        Index,
        Name_tc,
        Name_sc,
        Name_en,
    }
}
