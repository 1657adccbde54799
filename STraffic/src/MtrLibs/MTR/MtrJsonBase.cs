/*
 * Adds the report time (curr_time) and system time (sys_time) to the status base. Both are kept as
 * raw strings with no parsing, and each raises a property-changed notification when set, like
 * Status.
 */
using EvroLio.Utils.Classes;

using Newtonsoft.Json;

namespace STraffic.STrafficLibs.MtrLibs.MTR;

[JsonObject]
public class MtrJsonBase : JsonResultBase
{
    private string curr_time;
    /// <summary>
    /// 報告時間
    /// </summary>
    [JsonProperty("curr_time")]
    public string CurrTime
    {
        get => curr_time;
        set
        {
            curr_time = value;
            OnPropertyChanged(nameof(CurrTime));
        }
    }

    private string sys_time;
    /// <summary>
    /// 系統時間
    /// </summary>
    [JsonProperty("sys_time")]
    public string SysTime
    {
        get => sys_time;
        set
        {
            sys_time = value;
            OnPropertyChanged(nameof(SysTime));
        }
    }


}
