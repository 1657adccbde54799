/*
 * Contract for a light-rail controller: a load step, two text formatters that take an index,
 * per-zone menu collections and the shared reader. A zone enum goes with it.
 */
using System.Collections.ObjectModel;
using STraffic.STrafficLibs.MtrLibs;
using STraffic.STrafficLibs.MtrLibs.LRT;

namespace STraffic.STrafficLibs.Controllers;

public interface ILrt
{
    void OnLoad();
    string FormatTextItemText(int i);
    string FormatTextItemTextA(int i);
    List<ObservableCollection<UIMenuText>> ZoneItems { get; }
    LrtReader Reader { get; }
}

public enum LrtZoneTypes
{
    /// <summary>
    /// The number aliases and Injump share values with the zone names, so One == Zone1 and Injump
    /// == Zone5A.
    /// </summary>
    None
    , Zone1, Zone2, Zone3, Zone4, Zone5, Zone5A
    , One = Zone1, Two = Zone2, Three = Zone3, Four = Zone4, Five = Zone5, Injump = Zone5A
}
