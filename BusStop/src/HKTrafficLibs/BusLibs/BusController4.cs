/*
 * Builds a map page from the stops listed in a stop picker, highlights the selected stop and
 * pushes the page on the UI thread. The company picks a menu entry, and the method returns early
 * if there is none. It also returns early when no stop is selected or the picker is empty. Each
 * picker item's Tag2 becomes a numbered Station. Which Tag2 type is read depends on the company,
 * and no other companies produce stations. The selected index then picks the station the map
 * centres on.
 */
using IxraTec.ForAllLibs.BusForAllLibs;

namespace BusStop.HKTrafficLibs.BusLibs;
using EvroLio.Utils;
using HKTrafficFaceLibs.FaceLibs;
using HKTrafficFaceLibs.FaceLibs.Faces;
using TrafficDataLibs.BusLibs;
using NLB = TrafficDataLibs.BusLibs.NLB;

internal class BusController4 : BusControllerBase4
{
    public void CreatePageMapForAllSingle(Picker cbRoute, Picker cbStop, company_id Company, direction direction, IRtThisRunner rtThisRunner)
    {
        // An unmapped company yields ResMenuTraffices.None, and no page is built for it.
        var menu = STraffic.STrafficLibs.RTRunner.To(Company);
        if (menu == ResMenuTraffices.None)
        {
            return;
        }

        int selectedIndex = cbStop.SelectedIndex;
        if (selectedIndex < 0)
        {
            return;
        }

        var items = GetAllItems(cbStop);
        if (items.IsNullOrEmpty())
        {
            return;
        }

        var mapItemList = new List<Station>();
        int index = 1;
        // One route number is read from the route picker and reused for every station.
        var route = IxraTec.ForAllLibs.BusForAllLibs.ControllerStatic.GetBusNumber(cbRoute, rtThisRunner);

        switch (Company)
        {
            case TrafficDataLibs.BusLibs.company_id.KMB:
            case TrafficDataLibs.BusLibs.company_id.CTB:
            case TrafficDataLibs.BusLibs.company_id.LWB:
            case TrafficDataLibs.BusLibs.company_id.GMB:
                {
                    // Items whose Tag2 is not StopDataAdvance are skipped without consuming an
                    // index.
                    foreach (var item in items)
                    {
                        if (item.Tag2 is StopDataAdvance stopData)
                        {
                            var station = new Station()
                            {
                                Latitude = stopData.Lat,
                                Longitude = stopData.Lon,
                                Index = index.ToString(),
                                Description = Res.Get(direction),
                                Direction = Res.Get(direction),
                                Provider = Res.Get(Company),
                                ParkingNo = stopData.StopName,
                                Num = route,
                                Address = stopData.StopName
                            };
                            // index is 1-based and advances only when a station is added, so index
                            // - 1 is that station's position in mapItemList.
                            if (index - 1 == selectedIndex)
                            {
                                station.ColorType = PointColorType.Red;
                            }
                            mapItemList.Add(station);
                            index++;
                        }
                    }
                    break;
                }
            case TrafficDataLibs.BusLibs.company_id.NLB:
                {
                    foreach (var item in items)
                    {
                        if (item.Tag2 is NLB.StopNLB stopData)
                        {
                            // NLB stops may lack coordinates; such stops are skipped and index
                            // does not advance.
                            if (stopData.Latitude == null || stopData.Longitude == null)
                            {
                                continue;
                            }
                            var station = new Station()
                            {
                                Latitude = stopData.Latitude.Value,
                                Longitude = stopData.Longitude.Value,
                                Index = index.ToString(),
                                Description = Res.Get(direction),
                                Direction = Res.Get(direction),
                                Provider = Res.Get(Company),
                                ParkingNo = stopData.StopName,
                                Num = route,
                                Address = stopData.StopName
                            };
                            if (index - 1 == selectedIndex)
                            {
                                station.ColorType = PointColorType.Red;
                            }
                            mapItemList.Add(station);
                            index++;
                        }
                    }

                    break;
                }
        }

        if (mapItemList.Count <= 0)
        {
            return;
        }

        // If stops were skipped, the list can be shorter than the picker. With 5 items, 2 lacking
        // coordinates and selection 4, only 3 stations remain, so the first station is used.
        if (selectedIndex >= mapItemList.Count)
        {
            selectedIndex = 0;
        }

        var posItem = mapItemList[selectedIndex];
        // Page creation and navigation run on the UI thread, capturing mapItemList and posItem.
        rtThisRunner.UIMainThread(async () =>
        {
            var companyRes = Res.Get(Company);
            var pageMap = Rt.CreatePageMap(companyRes, menu, mapItemList, posItem);
            await IxraTec.ForAllLibs.PushPageHelper.Ins.PushPageAsync(pageMap, false);
        });
    }

    /// <summary>
    /// Shares the single runtime resource instance from Rt.Ins.
    /// </summary>
    public override RTRes Res { get; } = Rt.Ins.Res;
}
