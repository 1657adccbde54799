using EvroLio.Utils;

namespace HKTrafficFaceLibs.FaceLibs
{
    /// <summary>
    /// State shown in a bus page title.
    /// </summary>
    public enum BusTitleType
    {
        None, Reading, Error, NoNet, NoArrivalTime
    }
    /// <summary>
    /// Chooses whether day, time or neither is shown.
    /// </summary>
    public enum DayTimeFlags
    {
        None, Day, Time,
        Date = Day,
    }
}
