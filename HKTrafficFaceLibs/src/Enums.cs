/*
 * Declares the enums for map page kinds, resource keys and bus screen text keys. Most members take
 * positional values from zero. Inserting or reordering a member therefore renumbers every member
 * after it, which matters wherever these values are stored or cast to int.
 */
using System;

namespace HKTrafficFaceLibs.FaceLibs
{
    /// <summary>
    /// Map is 0, so an unset MapPageTypes field means Map.
    /// </summary>
    public enum MapPageTypes
    {
        Map, Route, Stop,
        // The kinds of map page title Rt.MakePageMapTitle tells apart.
        BusEtaTimes, NearByStation, Destination,
    }
    /// <summary>
    /// The members with Chinese names are ordinary identifiers and follow the same positional
    /// numbering as the rest.
    /// </summary>
    public enum ResKey
    {
        ReadTime, DestTerminal,
        NormalStation, Dai, Zone, Arrival, Departure, ArrivalOrDeparture,
        CargoPlane, Numbering, Code, Newest, Status,
        MondaysToSaturdaysExceptHolidays, OnlySaturdaysExceptHolidays, SundayAndHolidays,
        LicensedFerryService, KaitoService, Aberdeen, SokKwuWan,
        Bus, EVCS,
        District,
        LrtName, PlatformName, FlagArrive, FlagDepart, DateType_WW, DateType_S,
        香港仔開出時間, 松鶴樓天星朝朝尾朝船時, 小西灣開出時間, 乘客航線七條, 乘客航線八條,
    }
    /// <summary>
    /// nothing_internet_connected is value 0, so a default BusLang field means that key.
    /// </summary>
    public enum BusLang
    {
        nothing_internet_connected,
        Time, inbound, outbound, Search, Load,
        Company, Direction, Route,
        Stop, Reading, ReadingError, ErrorNoResult,
        Show, Hide,
        From, To,
        RouteDataLabel, CantReadTheData,
        SearchResult, NoItems,
        Goto,

        NoArrivalTime,
        StartingPoint, EndPoint,
        Schedule, Or, CircularLine,
        Numbering, Name, Area, Address, Provider, ParkingNo, Type,
        HKE, CLP, Others,
        OrigStation, DestTerminal, StopsCode,

        YourLocation,

        NumberOfPages,

        // Callout labels of the map helpers (016).
        District, GoToNearestStop, ConnectsTo, BusServiceProvider, StopName, StopCode,
        Location, ParkingLotId, ServiceProvider, Mode, EvcsAddress,

        ArriedTime, ArrivalTime, Bus, DirectionRight, ErrorLoadingMessage, ErrorNoItems, Key1268, Key1269,
        Key1625, Line, MESSAGE_NOTHING_RESULT, MessageNetworkConnect, MsgPleaseSelectRoute,
        MsgSelectHasFound, MsgSelectNotFound, NoDataForETA, NoNetConnected, NoRecordFoundMsg,
        OfflineCannotConnectNetMessage, Options, ReadingInfoMsg, SearchNothing, SelectRoute, Station,
        Terminus, Text7, TimeEta, UnableReadData, auto_lb_42, message, message_no_network,
        message_no_result0, message_no_result1, message_reading_database, mtrbus2, mtrbus3, mtrbus4,
        text_data_error, text_please_select,
    }
}
