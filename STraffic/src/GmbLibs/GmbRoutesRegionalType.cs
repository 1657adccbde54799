/*
 * Region filter for minibus routes, with None as the default.
 */
namespace STraffic.STrafficLibs.GmbLibs;

public enum GmbRoutesRegionalType
{
    None,
    HKI,KLN,NT
}
