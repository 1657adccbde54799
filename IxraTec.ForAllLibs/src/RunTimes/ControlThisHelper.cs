/*
 * Turns the route and stop chosen in two pickers into a NearbyStopSource holding a Station with
 * the stop's coordinates, name, route number, origin, destination and a route key. Both public
 * methods check the selections the same way and return null as soon as a piece is missing or of
 * the wrong type. They differ only in where route data comes from. CbStopToStationLatLon reads a
 * RouteData with separate origin and destination fields. CbStopToStationLatLonNLB reads a RouteNLB
 * and splits its RouteName. In both methods the company then decides which stop type the selected
 * item must carry, and ToTypeFlag turns the company into the source flag.
 */
using ClassLibs.ClassLib;
using HKTrafficFaceLibs.FaceLibs;
using Microsoft.Maui.Controls;
using EvroLio.Utils;
using SRuntime.Runtimes;
using STraffic.STrafficLibs;
using TrafficDataLibs.BusLibs;
using TrafficDataLibs.BusLibs.NLB;
using IxraTec.ForAllLibs.AllSearchForAllLibs;
using IxraTec.ForAllLibs.BusForAllLibs;

namespace IxraTec.ForAllLibs.RunTimes;

public class ControlThisHelper : BusControllerMasterBase
{
    /// <summary>
    /// Returns null when the company maps to None or the route picker's selection is not a TextTag
    /// holding RouteData. It also returns null when the trimmed route, origin or destination is
    /// empty, or when the stop picker's index falls outside its items.
    /// </summary>
    public NearbyStopSource? CbStopToStationLatLon(Picker cbRoute, Picker cbStop, company_id Company, direction direction, RTRes rtRes)
    {
        ResMenuTraffices? cid = RTRunner.To(Company);
        NearbyStopSource? nearbyStopSource = null;
        if (cid == ResMenuTraffices.None) { return null; }
        if (cbRoute.SelectedItem is not TextTag tag) { return null; }
        if (tag.Tag2 is not RouteData routeData) { return null; }
        string? route = RTRunner.Trim(routeData.Route);
        string? orig = RTRunner.Trim(routeData.CultureOrig);
        string? dest = RTRunner.Trim(routeData.CultureDest);
        if (String.IsNullOrEmpty(route)) { return null; }
        if (String.IsNullOrEmpty(orig)) { return null; }
        if (String.IsNullOrEmpty(dest)) { return null; }
        // With route "1A", origin "X" and destination "Y", the key is "1A:X-Y". It is stored in
        // the Station's ParkingNo.
        string? pno = route + ":" + orig + "-" + dest;
        if (String.IsNullOrEmpty(pno)) { return null; }
        int selectedIndex = cbStop.SelectedIndex;
        if (selectedIndex < 0) { return null; }
        // The stop is looked up in the picker's full item list by SelectedIndex. Checking the
        // index against Count keeps the indexer from throwing when the two disagree.
        var allItems = BusControllerMasterBase.GetAllItems(cbStop);
        if (allItems.IsNullOrEmpty()) { return null; }
        if (selectedIndex >= allItems.Count) { return null; }
        TextTag? textTag = allItems[selectedIndex];
        if (textTag == null) { return null; }
        // Tag2 must hold StopDataAdvance for KMB, CTB and GMB and StopNLB for NLB. If the type
        // does not match, or the company is any other value, nearbyStopSource stays null and null
        // is returned.
        switch (Company)
        {
            case company_id.KMB: case company_id.CTB: case company_id.GMB:
                if (textTag.Tag2 is StopDataAdvance stopData)
                {
                    // nearbyStopSource2 refers to the same object, so the Station assigned below
                    // ends up on the returned value.
                    nearbyStopSource = new NearbyStopSource { SourceType = ToTypeFlag(Company) };
                    NearbyStopSource nearbyStopSource2 = nearbyStopSource;
                    // Description and Direction both get the direction text from rtRes, and
                    // Provider gets the company text. Tag and Tag2 copy the picker item's tags so
                    // callers can reach the raw stop data.
                    Station station = new Station
                    {
                        Description = rtRes.Get(direction),
                        Direction = rtRes.Get(direction),
                        Provider = rtRes.Get(Company),
                        Latitude = stopData.Lat,
                        Longitude = stopData.Lon,
                        Address = stopData.StopName,
                        ParkingNo = pno,
                        Num = route,
                        Orig = orig,
                        Dest = dest,
                        Tag = textTag.Tag,
                        Tag2 = textTag.Tag2
                    };
                    nearbyStopSource2.Station = station;
                }
                break;
            case company_id.NLB:
                if (textTag.Tag2 is StopNLB nlbStop)
                {
                    // NLB coordinates are nullable. A stop missing either coordinate produces no
                    // Station and the method returns null.
                    if (nlbStop.Latitude != null && nlbStop.Longitude != null)
                    {
                        var lat = (double)nlbStop.Latitude;
                        var lon = (double)nlbStop.Longitude;
                        nearbyStopSource = new NearbyStopSource { SourceType = ToTypeFlag(Company) };
                        NearbyStopSource nearbyStopSource2 = nearbyStopSource;
                        Station station = new Station
                        {
                            Description = rtRes.Get(direction),
                            Direction = rtRes.Get(direction),
                            Provider = rtRes.Get(Company),
                            Latitude = lat,
                            Longitude = lon,
                            Address = nlbStop.StopName,
                            ParkingNo = pno,
                            Num = route,
                            Orig = orig,
                            Dest = dest,
                            Tag = textTag.Tag,
                            Tag2 = textTag.Tag2
                        };
                        nearbyStopSource2.Station = station;
                    }
                }
                break;
        }
        return nearbyStopSource;
    }
    /// <summary>
    /// Only KMB, CTB, GMB and NLB have a flag. Every other company yields SearchDataTypeFlags.None.
    /// </summary>
    SearchDataTypeFlags ToTypeFlag(company_id cid)
    {
        switch (cid)
        {
            case company_id.KMB:
                return SearchDataTypeFlags.KMB;
            case company_id.CTB:
                return SearchDataTypeFlags.CTB;
            case company_id.GMB:
                return SearchDataTypeFlags.Gmb;
            case company_id.NLB:
                return SearchDataTypeFlags.NLB;
            default: return SearchDataTypeFlags.None;
        }
    }

    /// <summary>
    /// The checks and the Station built here match CbStopToStationLatLon. The route data must
    /// instead be a RouteNLB, and its fields are used without trimming.
    /// </summary>
    public NearbyStopSource? CbStopToStationLatLonNLB(Picker cbRoute, Picker cbStop, company_id Company, direction direction, RTRes rtRes)
    {
        ResMenuTraffices? cid = RTRunner.To(Company);
        NearbyStopSource? nearbyStopSource = null;
        if (cid == ResMenuTraffices.None) { return null; }
        if (cbRoute.SelectedItem is not TextTag tag) { return null; }
        if (tag.Tag2 is not RouteNLB routeData) { return null; }
        string? route = routeData.RouteNo;
        string? RouteName = routeData.RouteName;
        if (String.IsNullOrEmpty(RouteName)) { return null; }
        // RouteName is split on '>', and only the first two parts are kept: "A>B>C" gives origin
        // "A" and destination "B". A name with no '>' returns null. Spaces around '>' stay on orig
        // and dest.
        string[] OrigDest = RouteName.Split('>');
        if (OrigDest == null) { return null; }
        if (OrigDest.Length < 2) { return null; }
        string orig = OrigDest[0];
        string dest = OrigDest[1];
        if (String.IsNullOrEmpty(route)) { return null; }
        if (String.IsNullOrEmpty(orig)) { return null; }
        if (String.IsNullOrEmpty(dest)) { return null; }
        // The key uses the whole RouteName, so route "N1" with name "A>B" gives "N1:A>B".
        string? pno = route + ":" + RouteName;
        if (String.IsNullOrEmpty(pno)) { return null; }
        int selectedIndex = cbStop.SelectedIndex;
        if (selectedIndex < 0) { return null; }
        var allItems = BusControllerMasterBase.GetAllItems(cbStop);
        if (allItems.IsNullOrEmpty()) { return null; }
        if (selectedIndex >= allItems.Count) { return null; }
        TextTag? textTag = allItems[selectedIndex];
        if (textTag == null) { return null; }
        // The same company switch as in CbStopToStationLatLon. NLB stops still need both
        // coordinates.
        switch (Company)
        {
            case company_id.KMB: case company_id.CTB: case company_id.GMB:
                if (textTag.Tag2 is StopDataAdvance stopData)
                {
                    nearbyStopSource = new NearbyStopSource { SourceType = ToTypeFlag(Company) };
                    NearbyStopSource nearbyStopSource2 = nearbyStopSource;
                    Station station = new Station
                    {
                        Description = rtRes.Get(direction),
                        Direction = rtRes.Get(direction),
                        Provider = rtRes.Get(Company),
                        Latitude = stopData.Lat,
                        Longitude = stopData.Lon,
                        Address = stopData.StopName,
                        ParkingNo = pno,
                        Num = route,
                        Orig = orig,
                        Dest = dest,
                        Tag = textTag.Tag,
                        Tag2 = textTag.Tag2
                    };
                    nearbyStopSource2.Station = station;
                }
                break;
            case company_id.NLB:
                if (textTag.Tag2 is StopNLB nlbStop)
                {
                    if (nlbStop.Latitude != null && nlbStop.Longitude != null)
                    {
                        var lat = (double)nlbStop.Latitude;
                        var lon = (double)nlbStop.Longitude;
                        nearbyStopSource = new NearbyStopSource { SourceType = ToTypeFlag(Company) };
                        NearbyStopSource nearbyStopSource2 = nearbyStopSource;
                        Station station = new Station
                        {
                            Description = rtRes.Get(direction),
                            Direction = rtRes.Get(direction),
                            Provider = rtRes.Get(Company),
                            Latitude = lat,
                            Longitude = lon,
                            Address = nlbStop.StopName,
                            ParkingNo = pno,
                            Num = route,
                            Orig = orig,
                            Dest = dest,
                            Tag = textTag.Tag,
                            Tag2 = textTag.Tag2
                        };
                        nearbyStopSource2.Station = station;
                    }
                }
                break;
        }
        return nearbyStopSource;
    }
}
