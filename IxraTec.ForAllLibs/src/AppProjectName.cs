/*
 * Names two app projects: HKTraffic and BusStop.
 */
namespace IxraTec.ForAllLibs
{
    public enum AppProjectName
    {
        HKTraffic,
        BusStop,
    }
}
