/*
 * Abstract bus data reader that only passes construction through to DataReader5.
 */
using TrafficLibs.BusLibs;

namespace STraffic.STrafficLibs.BusLibs;

public abstract class BusDatasReaderV5 : DataReader5
{
    protected BusDatasReaderV5() : base()
    {
    }
}
