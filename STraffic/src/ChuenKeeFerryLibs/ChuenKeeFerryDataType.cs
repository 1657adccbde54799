/*
 * Chooses which code converter ParseType applies; RouteStartType is handled by its default branch.
 */
namespace STraffic.STrafficLibs.ChuenKeeFerryLibs;

public enum ChuenKeeFerryDataType
{
    RouteType
    , DateType
    ,RouteStartType
}
