/*
 * Map item kinds: none, a station, or a traffic snapshot image.
 */
namespace IxraTec.ForAllLibs.ViewModels
{
    public enum MapItemType
    {
        None,
        Station,
        TrafficSnapshotImage,
    }
}
