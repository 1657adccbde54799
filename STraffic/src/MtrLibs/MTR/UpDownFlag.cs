/*
 * Two-value direction flag; Up is first, so it is the default.
 */
namespace STraffic.STrafficLibs.MtrLibs.MTR;

public enum UpDownFlag
{
    Up, Down
}
