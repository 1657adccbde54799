namespace STraffic.STrafficLibs.ChuenKeeFerryLibs;

/// <summary>
/// Names must match the CSV codes; None means blank or unrecognised.
/// </summary>
public enum RouteType
{
    None
    , L,K
}
