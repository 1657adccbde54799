/*
 * Builds a map page showing every stop of the selected bus route, with the selected stop
 * highlighted, and pushes that page onto navigation. CreatePageMapForAllSingle reads the stop list
 * and selection from the stop picker and the route number from the route picker. It turns each
 * stop's data into a Station. The stop data comes from each item's Tag2, as StopDataAdvance for
 * CTB, KMB and LWB, or as StopNLB for NLB. Page creation and the push run through the runner's
 * UI-thread call, after all stations have been collected.
 */
using System;
using System.Collections.Generic;
using BusStop.Pages;
using ClassLibs.ClassLib;
using HKTrafficFaceLibs.FaceLibs;
using HKTrafficFaceLibs.FaceLibs.Faces;
using EvroLio.Utils;
using STraffic.STrafficLibs;
using TrafficDataLibs.BusLibs;
using IxraTec.ForAllLibs.BusForAllLibs;

#nullable enable
namespace BusStop.HKTrafficLibs.BusLibs
{
    internal class BusController : BusControllerBase
    {
        /// <summary>
        /// Resolved once from Rt.Ins.Res when the controller is constructed, and used to localise
        /// the direction and company names.
        /// </summary>
        public override RTRes Res { get; } = Rt.Ins.Res;

        public void CreatePageMapForAllSingle(Microsoft.Maui.Controls.Picker cbRoute, Microsoft.Maui.Controls.Picker cbStop, TrafficDataLibs.BusLibs.company_id Company, TrafficDataLibs.BusLibs.direction Direction, IRtThisRunner rtThisRunner)
        {
            // A company that RTRunner.To maps to ResMenuTraffices.None gets no map; the menu value
            // is also passed to the page factory later.
            var menu = STraffic.STrafficLibs.RTRunner.To(Company);
            if (menu == ResMenuTraffices.None)
                return;
            var indexStop = cbStop.SelectedIndex;
            // With no stop selected (SelectedIndex -1) there is nothing to centre the map on, so
            // nothing happens.
            if (indexStop < 0)
                return;
            var itemsByStops = ControllerStatic.GetAllItems(cbStop);
            if (itemsByStops.IsNullOrEmpty())
                return;
            var mapItemList = new List<Station>();
            // Index is 1-based and advances only when a station is added, so index - 1 is that
            // station's position in mapItemList; the red-mark check compares that position with
            // the picker's selected index.
            int index = 1;
            var busNumber = ControllerStatic.GetBusNumber(cbRoute, rtThisRunner);
            // Only CTB, KMB, LWB and NLB build stations; for any other company the list stays
            // empty and the method returns below.
            switch (Company)
            {
                case company_id.CTB:
                case company_id.KMB:
                case company_id.LWB:
                    {
                        foreach (var item in itemsByStops)
                        {
                            if (item.Tag2 is StopDataAdvance stop)
                            {
                                var station = new Station()
                                {
                                    Index = $"{index}",
                                    Description = Res.Get(Direction),
                                    Num = busNumber,
                                    Address = stop.StopName,
                                    Latitude = stop.Lat,
                                    Longitude = stop.Lon,

                                };
                                // Example: with the third stop selected (indexStop 2), the station
                                // whose Index is "3" is coloured red.
                                if (((index - 1) == indexStop))
                                    station.ColorType = PointColorType.Red;
                                mapItemList.Add(station);
                                index++;
                            }
                        }
                        break;
                    }
                case company_id.NLB:
                    {
                        foreach (var item in itemsByStops)
                        {
                            if (item.Tag2 is TrafficDataLibs.BusLibs.NLB.StopNLB stop)
                            {
                                // NLB stop coordinates are nullable; a stop missing either
                                // latitude or longitude is left off the map and does not consume
                                // an index.
                                if (stop.Latitude is double lat)
                                {
                                    if (stop.Longitude is double lon)
                                    {
                                        var station = new Station()
                                        {
                                            Index = $"{index}",
                                            Description = Res.Get(Direction),
                                            Num = busNumber,
                                            Address = stop.StopName,
                                            Latitude = lat,
                                            Longitude = lon,

                                        };
                                        if (((index - 1) == indexStop))
                                            station.ColorType = PointColorType.Red;
                                        mapItemList.Add(station);
                                        index++;
                                    }
                                }
                            }
                        }
                        break;
                    }
            }
            if (mapItemList.Count <= 0)
                return;
            // If the selection is past the end of the built list, the first station becomes the
            // map's focus instead, so the lookup below stays in range.
            if (indexStop >= mapItemList.Count)
                indexStop = 0;
            var posItem = mapItemList[indexStop];

            // Creating and pushing the page happens on the UI thread via the runner; mapItemList
            // and posItem are captured by the closure.
            rtThisRunner.UIMainThread(() =>
            {
                var txtKey = Res.Get(Company);
                var page1 = Rt.CreatePageMap(txtKey, menu, mapItemList, posItem);
                IxraTec.ForAllLibs.PushPageHelper.Ins.PushPage(page1);
            });
        }
    }
}
