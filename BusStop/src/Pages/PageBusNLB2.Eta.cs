/*
 * Loads and shows arrival times for the route and stop chosen in the pickers, and restores or
 * saves the user's route and stop choices. ReadEta clears the time list and checks the network. It
 * takes the route id and stop id from the Tag2 objects of the selected picker items, awaits the
 * online read, and turns the results into ItemText5 rows plus one header message.
 * NormalSelectRoute, SelectRouteFromString and NormalSelectStop choose picker entries from stored
 * records or a search result, and OnBackPressSaveRecords writes those records back in Normal mode.
 * The methods share ViewModel.IsRunning, ViewModel.Title5, EtaMessage, SearchIndex and
 * SelectParam.
 */
using ClassLibs.ClassLib;
using GuiView.Libs.Views;
using HKTrafficFaceLibs.FaceLibs;
using HKTrafficFaceLibs.FaceLibs.BusLibs;
using HKTrafficFaceLibs.FaceLibs.Faces;
using EvroLio.Utils;
using SRuntime.Runtimes;
using STraffic.STrafficLibs;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TrafficDataLibs.BusLibs;
using TrafficDataLibs.BusLibs.NLB;
using TrafficLibs.BusLibs;
using IxraTec.ForAllLibs;
using static IxraTec.ForAllLibs.BusForAllLibs.ControllerStatic;
using IxraTec.ForAllLibs.ViewModels;
using Button = Microsoft.Maui.Controls.Button;

namespace BusStop.Pages;

public partial class PageBusNLB2 : ISelectNLBTypeParam
{
    public async Task ReadEta()
    {
        // Marks the page busy, and every return path below sets IsRunning back to false. Title5
        // and EtaMessage are cleared so that only a message found in this read becomes the header.
        ViewModel.IsRunning = true;
        ViewModel.Title5 = string.Empty;

        EtaMessage = string.Empty;
        ClearViewTime(false);

        if (!Bus.IsNetConnectedChecking(HKTrafficLibs.Rt.Ins))
        {
            ViewModel.IsRunning = false;
            Bus.SetText(lbMsg, BusTitleType.NetError, HKTrafficLibs.Rt.Ins);
            return;
        }

        Bus.SetText(lbMsg, BusTitleType.Read, HKTrafficLibs.Rt.Ins);
        EtaParamThis.RouteNumber = GetBusNumber(cbRoute, HKTrafficLibs.Rt.Ins);
        EtaParamThis.CompanyID = Company;
        EtaParamThis.Direction = Direction;

        var stopItem = HKTrafficLibs.Rt.Ins.GetSelectedItem(cbStop);
        EtaParamThis.Tag = stopItem;

        if (stopItem is not null)
        {
            // Prepending string.Empty turns a null Text into an empty string before Trim.
            string stopName = (string.Empty + stopItem.Text).Trim();
            string shortStopName = GetSliptStopName(stopName);

            //keep record.
            if (IsSetRecord)
            {
                // When IsSetRecord is true the stop is recorded only in Normal mode; when it is
                // false it is always recorded.
                if (MethodType == MethodTypeSearchFlags.Normal)
                {
                    HKTrafficLibs.PrefersBus.Ins.SetBusStopRecord(EtaParamThis.CompanyID, shortStopName);
                }
            }
            else
            {
                HKTrafficLibs.PrefersBus.Ins.SetBusStopRecord(EtaParamThis.CompanyID, shortStopName);
            }
        }

        string? stopId = null;
        string? routeId = null;

        var route = cbRoute.SelectedItem as TextTag;

        if (route is not null)
        {
            var routeNLB = route.Tag2 as RouteNLB;

            if (routeNLB is not null)
            {
                routeId = routeNLB.RouteId;
            }
        }

        // The online read needs a route id, so a route item without a RouteNLB in Tag2 ends the
        // read with the no-data message.
        if (string.IsNullOrWhiteSpace(routeId))
        {
            ViewModel.IsRunning = false;
            Bus.SetText(lbMsg, BusTitleType.WithoutData, HKTrafficLibs.Rt.Ins);
            return;
        }

        var stop = cbStop.SelectedItem as TextTag;

        if (stop is not null)
        {
            var stopNLB = stop.Tag2 as StopNLB;

            if (stopNLB is not null)
            {
                stopId = stopNLB.StopId;
            }

            // With no selected stop, or no StopNLB behind it, nothing is fetched and the list
            // stays cleared, but the final Read2 text is still set.
            if (stopNLB is not null)
            {
                var tasker = BusReader.ReadEtaOnlineNLB(Company, Direction, routeId, stopId, RTRunner.Ins.UICulture);

                await tasker;

                // A null result is reported as no data and leaves the list empty.
                if (tasker == null || tasker.Result == null)
                {
                    ViewModel.IsRunning = false;
                    Bus.SetText(lbMsg, BusTitleType.WithoutData, HKTrafficLibs.Rt.Ins);
                    return;
                }

                //try to read some messages.
                List<ItemText5> messages = new();
                ItemText5? theMsg5 = null;

                // Takes the first result message that is non-empty after trimming and removing
                // "<br/>" and "<br />"; for example "Delay<br/>" gives "Delay". The loop then
                // stops, so later messages are ignored.
                foreach (var item in tasker.Result)
                {
                    if (string.IsNullOrWhiteSpace(EtaMessage) && item.Message is not null)
                    {
                        EtaMessage = RTRunner.Trim(item.Message.Message);
                        EtaMessage = EtaMessage.Replace("<br/>", string.Empty);
                        EtaMessage = EtaMessage.Replace("<br />", string.Empty);

                        if (!string.IsNullOrEmpty(EtaMessage))
                        {
                            theMsg5 = new ItemText5() { Text = EtaMessage, Tag = null };
                            break;
                        }
                    }
                }

                // Adds one row for each ETA entry of each result, with the route name as Text and
                // the arrival as Text2. Tag holds that result's trimmed message.
                foreach (var item in tasker.Result)
                {
                    if (!CollectionHelper.IsNullOrEmpty(item.ListEta))
                    {
                        foreach (var item2 in item.ListEta)
                        {
                            DataTimeTrimer dateTime = new(HKTrafficLibs.Rt.Ins, item2.Time, false, true);
                            ItemText5 text = new() { Tag = RTRunner.Trim(item.Message.Message), ChangeTextColor = -1 };

                            //try to compare the timespan by convert to bus datetime.
                            if (dateTime.Minutes is not null)
                            {
                                text.Text = item2.RouteName;
                                text.Text2 = dateTime.ConcatMinutesString();
                                text.ChangeTextColor = 1;
                            }
                            else
                            {
                                text.Text = item2.RouteName;
                                text.Text2 = dateTime.Time;
                                text.ChangeTextColor = 1;
                            }

                            messages.Add(text);
                        }
                    }
                }

                // The header is shown only when the chosen message is not blank.
                if (theMsg5 is not null)
                {
                    ViewModel.Title5 = theMsg5.Text;

                    if (!string.IsNullOrWhiteSpace(ViewModel.Title5))
                    {
                        ViewTime.ShowHeader(true);
                    }
                }

                // An empty result gets one localized placeholder row, and the no-arrival text is
                // added to the title.
                if (messages.Count <= 0)
                {
                    messages.Add(new ItemText5() { Text = HKTrafficLibs.Rt.Ins.Res.Get(BusLang.auto_lb_42) });//无预定班次 No scheduled departures
                    SetViewTimeTitleText();
                }

                ViewTime.ItemsSource = messages;
            }
        }

        Bus.SetText(lbMsg, BusTitleType.Read2, HKTrafficLibs.Rt.Ins);
        ViewModel.IsRunning = false;
    }

    private void NormalSelectRoute(Picker cbRoute, direction Direction)
    {
        // The recorded route is restored only when auto-select is turned on in preferences.
        if (HKTrafficLibs.PrefersBus.Ins.IsAutoSelectTheRecordedRoute)
        {
            string fullRoute = HKTrafficLibs.PrefersBus.Ins.GetFullRouteRecord(Company, Direction);
            SelectRouteFromString(fullRoute, cbRoute);
        }
    }

    /// <summary>
    /// Select Route from string.
    /// </summary>
    /// <param name="fullRoute"></param>
    /// <param name="cbRoute"></param>
    private void SelectRouteFromString(string fullRoute, Picker cbRoute)
    {

        if (!string.IsNullOrWhiteSpace(fullRoute) &&
            ViewModel.ItemsSource3 is not null)
        {
            // The index counts only non-null items and stops at the first item whose Text equals
            // fullRoute. With items "1","2","3", the value "2" gives 1, and "9" gives 3, which
            // fails the Count check and leaves the picker unchanged.
            int selectIndex = 0;

            foreach (var item in ViewModel.ItemsSource3)
            {
                if (item is not null)
                {
                    if (item.Text == fullRoute)
                    {
                        break;
                    }

                    selectIndex++;
                }
            }


            if (selectIndex < ViewModel.ItemsSource3.Count)
            {
                cbRoute.SelectedIndex = selectIndex;
            }
        }
    }

    private void NormalSelectStop()
    {
        int searchIndex = -1;

        if (SelectParam is not null)
        {
            // A successful search first selects the stop from the search result.
            // SetCbStopSelection then adjusts that index by ref, and SelectParam is cleared so the
            // search result is applied only once.
            if (SelectParam.SelectType == SearchSelectType.Success)//is from search text view.
            {
                searchIndex = Bus.SelectStopSearchStopResultNLB(cbRoute, cbStop, SelectParam.SearchRouteIdStopNLB, IsSearchUpperCase);
                SearchIndex = searchIndex;

                Bus.SetCbStopSelection(ref FirstStopCall, ref searchIndex, Company, cbStop, HKTrafficLibs.Rt.Ins, HKTrafficLibs.PrefersBus.Ins);
                SearchIndex = searchIndex;
                SelectParam = null;
            }
            else
            {
                Bus.SetCbStopSelection(ref FirstStopCall, ref searchIndex, Company, cbStop, HKTrafficLibs.Rt.Ins, HKTrafficLibs.PrefersBus.Ins);
                SearchIndex = searchIndex;
            }
        }
        else
        {
            // With no search parameter, SearchIndex starts at -1 and the stop comes only from
            // SetCbStopSelection.
            Bus.SetCbStopSelection(ref FirstStopCall, ref searchIndex, Company, cbStop, HKTrafficLibs.Rt.Ins, HKTrafficLibs.PrefersBus.Ins);
            SearchIndex = searchIndex;
        }
    }

    /// <summary>
    /// Empties both list sources and hides and clears the header, so no rows from a previous read
    /// remain while a new one runs.
    /// </summary>
    private void ClearViewTime(bool dataViewItemsSource)
    {
        ViewModel.ItemsSource5 = null;
        ViewTime.ShowHeader(false);
        ViewTime.ClearTitleText();

        ViewTime.DataView.ItemsSource = null;
    }

    private void SetViewTimeTitleText()
    {
        ViewTime.ShowHeader(true);

        // Appends the no-arrival text on a new line unless the title already contains it, so
        // repeated calls don't duplicate it. For example, a title of "Delay" becomes "Delay", a
        // new line, then StrNoArrivalTime.
        if (string.IsNullOrWhiteSpace(ViewModel.Title5))
        {
            ViewModel.Title5 = StrNoArrivalTime;
        }
        else
        {
            if (!ViewModel.Title5.Contains(StrNoArrivalTime))
            {
                ViewModel.Title5 = ViewModel.Title5 + Environment.NewLine + StrNoArrivalTime;
            }
        }
    }

    /// <summary>
    /// Save record.
    /// </summary>
    private void OnBackPressSaveRecords()
    {
        // Records are written only in Normal mode; the direction index is always saved there.
        if (MethodType == MethodTypeSearchFlags.Normal)
        {
            HKTrafficLibs.PrefersBus.Ins.SetDirectionRecord(Company, ViewModel.SelectedIndex2);

            string? item = GetSelectedItemText(cbRoute, HKTrafficLibs.Rt.Ins);

            if (!string.IsNullOrWhiteSpace(item))
            {
                HKTrafficLibs.PrefersBus.Ins.SetFullRouteRecord(Company, Direction, item);
            }

            string? stop = GetSelectedItemText(cbStop, HKTrafficLibs.Rt.Ins);

            // The full stop text, the short stop name and the bus number are saved only when a
            // stop text is present. The stop text is trimmed before splitting, as in ReadEta.
            if (!string.IsNullOrWhiteSpace(stop))
            {
                HKTrafficLibs.PrefersBus.Ins.SetFullStopRecord(Company, Direction, stop);

                stop = (string.Empty + stop).Trim();
                string shortStopName = GetSliptStopName(stop);

                HKTrafficLibs.PrefersBus.Ins.SetBusStopRecord(Company, shortStopName);
                HKTrafficLibs.PrefersBus.Ins.SetBusNumberRecord(Company, GetBusNumber(cbRoute, HKTrafficLibs.Rt.Ins));
            }
        }
    }
}
