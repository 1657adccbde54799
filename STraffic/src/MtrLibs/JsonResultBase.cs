/*
 * Base JSON model holding the numeric "status" value; each assignment to Status raises a
 * property-changed notification, so bound views see the new value.
 */
using EvroLio.Utils.Classes;

using Newtonsoft.Json;

namespace STraffic.STrafficLibs.MtrLibs;

[JsonObject]
public class JsonResultBase: NotifyPropertyChangedBase
{
    private int status;

    /// <summary>
    /// if Status>0 is Ok    
    /// </summary>
    [JsonProperty("status")]
    public int Status
    {
        get => status;
        set
        {
            status = value;
            OnPropertyChanged(nameof(Status));
        }
    }
}
