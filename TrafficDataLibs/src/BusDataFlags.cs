/*
 * Enumerations shared by the bus library: response status codes, the kinds of bus data,
 * application functions, window kinds and the steps of an all-stop search. In BusDataTypes several
 * names can stand for one value, so each alias selects the same member.
 */
namespace TrafficDataLibs.BusLibs
{
    public enum JsonErrorCode
    {
        None = 0,
        Success = 200,
        InResponseBody = 422,
        TooManyRequests = 429,
        InternalServerError = 500,
    }
    public enum BusDataTypes
    {
        None = 0,
        Company,
        RouteList,
        Route,
        Stop,
        RouteStop,
        AllStop,
        AllStopList,
        ETA,
        StopDataAdvanceList,
        StopOne,
        DATA_BUS_STOP_NLB,
        TRAFFIC_NEWS,

        // Other names the files use for the same data.
        Companies = Company,
        RoutesList = RouteList, DATA_BUS_ROUTE = RouteList,
        RouteStops = RouteStop, DATA_BUS_STOP_ID_NUM = RouteStop,
        Stops = AllStop, DATA_BUS_STOP_MULTI = AllStop,
        ETAS = ETA, ETA_STOP_BUS = ETA, BUS_ETA = ETA,
        StopsAdvance = StopDataAdvanceList, STOP_ADVANCE_FILE = StopDataAdvanceList,
        DATA_BUS_STOP = StopOne,
    }
    public enum FuncTypes
    {
        None = 0,
        Mark6Update,
        StockIndex,
        BusData,
        TestFunction,
    }
    public enum WndTypes
    {
        MainWindow = 0,
        WindowBus = 1,
    }
    public enum WindowBusFuncTypes
    {
        None = 0,
        Button_Stop_Click = 1,
        Button_Search_Click = 2,
    }
    public enum SearchAllStopFlags
    {
        None = 0,
        Selection = 1,
        Load = 2,
        Search = 3,
        ReadDirection = 4,
        OnNavigate = 5,
    }
}
