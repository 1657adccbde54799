/*
 * Two abstract levels make up the reader base: DataReaderBase4 adds only a protected constructor.
 * DataReaderMasterBase4 holds per-instance shared state, and each subclass supplies the namespace,
 * the route numbers and the embedded-file reading.
 */
using System.Threading.Tasks;

namespace TrafficLibs.BusLibs;

public abstract class DataReaderBase4: DataReaderMasterBase4 {
    protected DataReaderBase4() {
    }
}

public abstract class DataReaderMasterBase4 {
    protected abstract string JsonFileNameSpace { get; }

    protected abstract Task<string?> GetEmbeddedFileText(string fileFullPath);

    protected readonly DataFilenameMarker FilenameMarker = new();

    public readonly BusSelectorV2 Selector = new();

    /// <summary>
    /// "1" Always Online
    /// "0" if file ready
    /// </summary>
    public string Service_Type { get; set; } = "1";

    protected string DeviceFileExt { get; } = "json";

    protected abstract string[] RouteNumbersLWB { get; }

    /// <summary>
    /// XStatic has only a getter, and the constructor never assigns it, so it reads false.
    /// </summary>
    protected bool XStatic { get; }
    protected bool IsReverseStop { get; set; }

    protected DataReaderMasterBase4() {
    }
}
