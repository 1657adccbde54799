/*
 * Specialises the V5 bus data reader for this runtime. It supplies the JSON file namespace from
 * RtConstants, loads embedded files through Rt.Ins and provides a fixed LWB route-number list.
 */
namespace BusStop.HKTrafficLibs.BusLibs;
using STraffic.STrafficLibs.BusLibs;
using TrafficDataLibs.BusLibs;

public class BusDatasReaderRuntimeV5 : STraffic.STrafficLibs.BusLibs.BusDatasReaderV5
{
    protected override string JsonFileNameSpace => RtConstants.Ins.Bus_FileNameSpace;

    protected override async Task<string?> GetEmbeddedFileText(string fileFullPath)
    {
        return await Rt.Ins.GetEmbeddedFileText(fileFullPath);
    }

    #region bus number lwb

    /// <summary>
    /// Fixed list of LWB route codes, created once per instance.
    /// </summary>
    protected override string[] RouteNumbersLWB { get; } =
    {
"A31",
"A32",
"A33",
"A33X",
"A34",
"A36",
"A37",
"A38",
"A41",
"A41P",
"A43",
"A43P",
"A47X",
"E31",
"E32",
"E32A",
"E33",
"E33P",
"E34A",
"E34B",
"E34P",
"E34X",
"E36",
"E36A",
"E36P",
"E36S",
"E37",
"E37C",
"E41",
"E42",
"E42C",
"E42P",
"E43",
"N30",
"N30P",
"N30S",
"N31",
"N42",
"N42A",
"N42P",
"N64",
"NA31",
"NA32",
"NA33",
"NA34",
"NA36",
"NA37",
"NA40",
"NA41",
"NA43",
"NA47",
"R8",
"R33",
"R34",
"R40",
"R41",
"R42",
"R42D",
"S1",
"S64",
"S64C",
"S64P",
"S64X",
"S65",
"X1",
"X33",
"X34",
"X36",
"X40",
"X43",
"X47"
    };
    #endregion
}
