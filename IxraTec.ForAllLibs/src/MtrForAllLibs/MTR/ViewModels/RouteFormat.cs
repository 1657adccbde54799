/*
 * Route fields: route, origins and destinations in three languages, and Circular.
 */
namespace IxraTec.ForAllLibs.MtrForAllLibs.MTR.ViewModels
{
    public enum RouteFormat
    {
        Route, EngOrig, EngDest, ChtOrig, ChtDest, ChsOrig, ChsDest, Circular
    }
}
