/*
 * JSON root that holds a list of DataDefine records, which starts empty so callers can add to it
 * without a null check.
 */
using Newtonsoft.Json;

namespace STraffic.STrafficLibs.AirportLibs.Airport;

[JsonObject()]
public class Data
{
    public List<DataDefine> Datas { get; set; } = new List<DataDefine>();
}
