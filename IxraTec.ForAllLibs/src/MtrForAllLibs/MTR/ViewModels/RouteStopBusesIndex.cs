/*
 * Values 0 to 2 index Routes, Stops and Buses, while All is 100.
 */
namespace IxraTec.ForAllLibs.MtrForAllLibs.MTR.ViewModels
{
    public enum RouteStopBusesIndex
    {
        Routes = 0,
        Stops = 1,
        Buses = 2,
        All = 100,
    }
}
