/*
 * Abstract reader base. Its route, stop and NLB route lists are marked obsolete with the error
 * flag, so any code that uses them fails to compile. RouteIdStopNLB_FileList stays usable
 * alongside the selector, the filename marker and the service type. Subclasses supply the JSON
 * namespace, the route number array and how an embedded file's text is read.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using EvroLio.Utils;

using TrafficDataLibs.BusLibs;
using TrafficDataLibs.BusLibs.NLB;

namespace TrafficLibs.BusLibs;

public abstract class DataReaderBase {
    protected abstract string JsonFileNameSpace { get; }

    protected abstract Task<string?> GetEmbeddedFileText(string fileFullPath);

    /// <summary>
    /// 路线表
    /// </summary>
    [Obsolete("10640 不再使用", true)]
    public List<RouteData>? AllRouteList { get; protected set; }

    /// <summary>
    /// The true argument makes every reference to this member a compile error, not just a warning.
    /// </summary>
    [Obsolete("10640 不再使用", true)]
    public bool IsNullOrEmpty_AllRouteList => CollectionHelper.IsNullOrEmpty(AllRouteList);

    /// <summary>
    /// 站点表
    /// </summary>
    [Obsolete("10640 不再使用", true)]
    public List<StopData>? AllStopFileList { get; protected set; }

    [Obsolete("10640 不再使用", true)]
    public bool IsNullOrEmpty_AllStopFileList => CollectionHelper.IsNullOrEmpty(AllStopFileList);

    /// <summary>
    /// Clearing sets the list to null rather than emptying it; the IsNullOrEmpty check is true
    /// either way.
    /// </summary>
    [Obsolete("10640 不再使用", true)]
    protected void ClearAllStopFileList() => AllStopFileList = null;

    [Obsolete("10640 不再使用", true)]
    public List<RouteStopData>? RouteStopListFile { get; set; }

    [Obsolete("10640 不再使用", true)]
    public bool IsNullOrEmpty_RouteStopListFile => CollectionHelper.IsNullOrEmpty(RouteStopListFile);

    [Obsolete("10640 不再使用", true)]
    protected void ClearRouteStopListFile() => RouteStopListFile = null;

    /// <summary>
    /// This clears only RouteStopListFile and leaves every other list as it was.
    /// </summary>
    [Obsolete("10640 不再使用", true)]
    public void ClearSearchAllList() => ClearRouteStopListFile();

    [Obsolete("10640 不再使用", true)]
    public List<RouteNLB>? AllRouteListNLB { get; protected set; }

    [Obsolete("10640 不再使用", true)]
    public bool IsNullOrEmpty_AllRouteListNLB => CollectionHelper.IsNullOrEmpty(AllRouteListNLB);

    [Obsolete("10640 不再使用", true)]
    public List<StopData>? AllStopDataList { get; protected set; }

    [Obsolete("10640 不再使用", true)]
    public bool IsNullOrEmpty_AllStopDataList => CollectionHelper.IsNullOrEmpty(AllStopDataList);

    /// <summary>
    /// Subclasses fill this through the protected setter; outside code can only read it.
    /// </summary>
    public List<RouteIdStopNLB>? RouteIdStopNLB_FileList { get; protected set; }

    /// <summary>
    /// Delegates to CollectionHelper.IsNullOrEmpty so callers can test the list before reading it.
    /// </summary>
    public bool IsNullOrEmpty_RouteIdStopNLB_FileList => CollectionHelper.IsNullOrEmpty(RouteIdStopNLB_FileList);

    /// <summary>
    /// Getter-only and created once per instance, so every use within the same reader shares one
    /// marker.
    /// </summary>
    protected DataFilenameMarker FilenameMarker { get; } = new();

    public BusSelectorV2 Selector { get; } = new();

    protected string DeviceFileExt { get; } = "json";

    /// <summary>
    /// "1" Always Online
    /// "0" if file ready
    /// </summary>
    public string Service_Type { get; set; } = "1";

    /// <summary>
    /// Each subclass provides its own route number array.
    /// </summary>
    protected abstract string[] RouteNumbersLWB { get; }

    /// <summary>
    /// XStatic has no initializer, and the empty constructor never assigns it, so it reads false.
    /// </summary>
    protected bool XStatic { get; }
    protected bool IsReverseStop { get; set; }

    protected DataReaderBase() {
    }
}
