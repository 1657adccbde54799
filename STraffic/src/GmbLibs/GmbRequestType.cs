/*
 * Minibus request type; its only value is regional route listing, 0.
 */
namespace STraffic.STrafficLibs.GmbLibs;

public enum GmbRequestType
{ 
    RoutesRegional = 0,

}
