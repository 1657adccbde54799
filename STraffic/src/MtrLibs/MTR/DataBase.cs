/*
 * Base data model whose Name raises a property-changed notification whenever it is assigned.
 */
using EvroLio.Utils.Classes;

using Newtonsoft.Json;

namespace STraffic.STrafficLibs.MtrLibs.MTR;

[JsonObject]
public class DataBase : NotifyPropertyChangedBase
{
    public string name;
    public string Name
    {
        get => name;
        set
        {
            name = value;
            OnPropertyChanged(nameof(Name));
        }
    }
}
