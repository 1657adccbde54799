/*
 * Pairs an inbound and an outbound string, visible only inside this assembly.
 */
namespace TrafficLibs.BusLibs;

internal class InOutBound {
    internal string InBound { get; set; }

    internal string OutBound { get; set; }
}
