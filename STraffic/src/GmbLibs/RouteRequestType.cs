/*
 * Chooses whether a route is requested by code (0) or ID (1).
 */
namespace STraffic.STrafficLibs.GmbLibs;

public enum RouteRequestType
{ 
    Code = 0,
    ID = 1,
}
