
/*
 * Exposes a MapRT, a write-only timer switch and a layer lookup result.
 */
namespace MapsuiMauiLibs.Maps
{
    public interface ITimerTickMapsui
    {
        MapRT MapRt { get; }
        bool IsRunTimer { set; }
        ILayerResult IsFindUserLayer { get; set; }
    }
}
