/*
 * Models the MTR train-schedule response. Status, curr_time and sys_time come from the base
 * classes, and this class adds url, message, isdelay and a data section with UP and DOWN lists.
 * Every setter raises a property-changed notification. Three computed flags, excluded from JSON,
 * interpret the raw values as error status, success message and delay.
 */
using HKTrafficFaceLibs.FaceLibs.MtrLibs.MTR;

using EvroLio.Utils.Classes;

using STraffic.STrafficLibs.MtrLibs.LRT;

using Newtonsoft.Json;

namespace STraffic.STrafficLibs.MtrLibs.MTR;

[JsonObject]
public class JsonResult : MtrJsonBase
{
    private string message;
    private string url;
    [JsonProperty("url")]
    public string Url
    {
        get => url;
        set
        {
            url = value;
            OnPropertyChanged(nameof(Url));
        }
    }
    [JsonProperty("message")]
    public string Message
    {
        get => message;
        set
        {
            message = value;
            OnPropertyChanged(nameof(Message));
        }
    }

    private string isdelay;
    /// <summary>
    /// 有延誤或特別情況
    /// </summary>
    [JsonProperty("isdelay")]
    public string IsDelay
    {
        get => isdelay;
        set
        {
            isdelay = value;
            OnPropertyChanged(nameof(IsDelay));
        }
    }

    private MtrData mdata;
    [JsonProperty("data")]
    public MtrData Data
    {
        get => mdata;
        set
        {
            mdata = value;
            OnPropertyChanged(nameof(Data));
        }
    }
    public JsonResult()
    {
    }
    /// <summary>
    /// True when Status is zero or negative, which matches the base rule that only a positive
    /// status is OK. For example, 0 gives true and 1 gives false.
    /// </summary>
    [JsonIgnore]
    public bool IsErrorStatus
    {
        get
        {
            if (this.Status <= 0)
            {
                return true;
            }
            return false;
        }
    }
    /// <summary>
    /// Uses an exact, case-sensitive comparison, so "Successful" or a null Message yields false.
    /// </summary>
    [JsonIgnore]
    public bool IsSuccessfulMessage
    {
        get
        {
            if (this.Message == "successful")
            {
                return true;
            }
            return false;
        }
    }
    /// <summary>
    /// A missing or blank isdelay counts as delayed. Otherwise only "Y" after trimming counts, so "
    /// Y " gives true and "N" gives false.
    /// </summary>
    [JsonIgnore]
    public bool IsDelayMTR
    {
        get
        {
            if (string.IsNullOrWhiteSpace(IsDelay))
            {
                return true;
            }
            if (IsDelay.Trim() == "Y")
            {
                return true;
            }
            return false;
        }
    }
}

/// <summary>
/// Data section of the response. UP and DOWN start as empty lists, so they stay non-null when the
/// JSON omits them.
/// </summary>
[JsonObject]
public class MtrData : DataBase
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

    private List<UpDown> up = new();
    [JsonProperty("UP")]
    public List<UpDown> UP
    {
        get => up;
        set
        {
            up = value;
            OnPropertyChanged(nameof(UP));
        }
    }
    private List<UpDown> down = new();
    [JsonProperty("DOWN")]
    public List<UpDown> DOWN
    {
        get => down;
        set
        {
            down = value;
            OnPropertyChanged(nameof(DOWN));
        }
    }
}
