/*
 * Names bus page title states and date-or-time flags. The many BusTitleType aliases collapse onto
 * five values, None through NoArrivalTime (0 to 4). A switch can therefore hold only one case
 * label per value, and ToString may print any alias of that value.
 */
using EvroLio.Utils;

namespace HKTrafficFaceLibs.FaceLibs
{
    public enum BusTitleType
    {
        None, Reading, Error, NoNet, NoArrivalTime,
        // Other names the pages use for the same states.
        MessageReading = Reading, Read = Reading, Read2 = Reading, Searching = Reading, Running = Reading,
        MessageNoNetConnect = NoNet, NoNetwork = NoNet, NoNetworkConnected = NoNet, NetError = NoNet, Message = NoNet,
        MessageNoResult = NoArrivalTime, NoResultsFound = NoArrivalTime, NoRecordFound = NoArrivalTime,
        WithoutData = NoArrivalTime, RouteListEmpty = NoArrivalTime, NoBus = NoArrivalTime,
        ErrorLoad = Error, SearchingTimeoutFail = Error,
        Default = None, Ready = None, OK = None, Free = None,
        // PageBusNLB2's no-network, read-error and no-items messages.
        Key1278 = NoNet, Key1279 = Error, Key1280 = NoArrivalTime,
    }
    /// <summary>
    /// Date is another name for Day, so both compare equal and either may print.
    /// </summary>
    public enum DayTimeFlags
    {
        None, Day, Time,
        Date = Day,
    }
}
