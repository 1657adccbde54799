/*
 * Request kind for minibus queries; its only value is Route, 0.
 */
namespace STraffic.STrafficLibs.GmbLibs;

public enum GmbRequest
{
    Route = 0,

}
