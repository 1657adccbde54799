/*
 * Declares a delegate type and two interfaces of the same Map_Info(object, MapsuiInfoEventArgs)
 * shape for handling map taps.
 */
using TrafficMapLibs.MapLibs.Views;
namespace TrafficMapLibs.MapLibs.Views
{
    public delegate void Delegate_Map_Info(object sender, MapsuiInfoEventArgs e);
    public interface IMapInfoDelegate
    {
        void Map_Info(object sender, MapsuiInfoEventArgs e);
    }
    public interface IPageMapInfoDelegate
    {
        void Map_Info(object sender, MapsuiInfoEventArgs e);
    }
}
