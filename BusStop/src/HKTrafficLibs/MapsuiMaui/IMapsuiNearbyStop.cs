/*
 * Contract for opening the page for a chosen nearby-stop search item.
 */
using GuiView.Libs.Models;

namespace BusStop.HKTrafficLibs.MapsuiMaui;
public interface IMapSuiNearbyStop
{
    void GotoPage(SearchAllDataItem item);
}
