/*
 * Handles the page's navigation and picker events. The refresh and title-bar back buttons leave
 * the page, either by popping it or through the back-button handler, depending on a runtime flag.
 * A direction change clears the stop-dependent lists, saves the choice and reloads the route. A
 * route or stop choice saves the full route, fills the bus label from the selected item's
 * RouteData and reloads the stops. Work that touches the view is queued through UIHelper.UIAsync
 * and wrapped in Task.WhenAny, which never rethrows a fault from the task it returns.
 */
using BusStop.HKTrafficLibs;
using ClassLibs.ClassLib;
using GuiView;
using HKTrafficFaceLibs.FaceLibs;
using HKTrafficFaceLibs.FaceLibs.Faces;
using Mapsui.Widgets;
using QLibUI.Utils.UIs;
using STraffic.STrafficLibs;
using SRuntime.Runtimes;
using System;
using System.Threading.Tasks;
using IxraTec.ForAllLibs.AllSearchForAllLibs;
using IxraTec.ForAllLibs.AllSearchForAllLibs.Classes;
using IxraTec.ForAllLibs.BusForAllLibs;
using IxraTec.ForAllLibs.RunTimes;
using IxraTec.ForAllLibs.ViewModels;
using static BusStop.HKTrafficLibs.Rt;
using static QLibUI.Utils.UIs.AppHelper;
using TrafficDataLibs.BusLibs;

namespace BusStop.Pages;

public partial class PageBus : ContentPage, HKTrafficFaceLibs.FaceLibs.Faces.ISelectBusTypeParam
{
    private async void ClearMessageAndStopRunning()
    {
        // Passing BusTitleType.None is awaited before IsRunning is cleared, so the busy flag drops
        // only after the message call has finished.
        await ErrorMessageAsync(HKTrafficFaceLibs.FaceLibs.BusTitleType.None);
        ViewModel.IsRunning = false;
    }
    private async void ImgRefresh_Clicked(object sender, EventArgs e)
    {
        if (sender is ImageButton b)
        {
            // Awaited so the press animation plays out before the page is left.
            await QLibUI.Utils.UIs.UIHelper.ImageButtonAnimation(b, 100);
        }
        // The handler leaves the page rather than reloading data. It follows the same pop-or-back
        // rule as imgBackTitleBar_Clicked, but runs through UIAsync.
        await Task.WhenAny(QLibUI.Utils.UIs.UIHelper.UIAsync(this, new Action(async () =>
        {
            // When the runtime flag is set, the page is removed through the runtime's pop helper.
            // Otherwise the page's own back-button handling decides what happens.
            if (BusStop.HKTrafficLibs.Rt.Ins.IsBackPressUsePopPage)
            {
                await BusStop.HKTrafficLibs.Rt.Ins.PopPageAsync(this);
            }
            else
            {
                OnBackButtonPressed();
            }
        })));
    }
    private async void imgBackTitleBar_Clicked(object sender, EventArgs e)
    {
        if (BusStop.HKTrafficLibs.Rt.Ins.IsBackPressUsePopPage)
        {
            await BusStop.HKTrafficLibs.Rt.Ins.PopPageAsync(this);
        }
        else
        {
            OnBackButtonPressed();
        }
    }
    private async void cbStop_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Cleared before the index check, so the ETA text is emptied even when the picker is reset
        // to -1 and nothing reloads.
        EtaMsg = string.Empty;
        if (sender is Picker picker)
        {
            // A picker reports -1 when its selection is cleared, for example when its items are
            // replaced. Returning here avoids reloading with no selection.
            if (picker.SelectedIndex < 0)
            {
                return;
            }
            else if (picker.SelectedIndex >= 0)
            {
                // Drops the lists from the previous stop so stale rows are not shown while the
                // route reloads; the search's route-stop list is dropped too, so the next search
                // reads the new direction's files.
                ViewModel.ItemsSource4 = null;
                ViewModel.ItemsSource5 = null;
                ViewModel.ItemTimes = null;
                ViewModel.ItemsSource6 = null;
                RouteStopsForSearch = null;

                // Direction is read from cbDirection, not from the sender, and must be set before
                // ReadRoute runs so the route loads for the new direction.
                Direction = ControllerStatic.GetDirection(cbDirection, BusStop.HKTrafficLibs.Rt.Ins);

                // Saving rule: with IsSetRecord true, the choice is stored only in BusV1 mode;
                // with it false, the choice is always stored.
                if (IsSetRecord)
                {
                    if (MethodType == MethodTypeSearchFlags.BusV1)
                    {
                        // Stores ViewModel.SelectedIndex2 as the direction record under the
                        // current Company.
                        BusStop.HKTrafficLibs.PrefersBus.Ins.SetDirectionRecord(Company, ViewModel.SelectedIndex2);
                    }
                }
                else
                {
                    BusStop.HKTrafficLibs.PrefersBus.Ins.SetDirectionRecord(Company, ViewModel.SelectedIndex2);
                }
            }
            // Runs only after the lists are cleared and Direction is updated, so ReadRoute never
            // mixes rows from the previous direction.
            await Task.WhenAny(QLibUI.Utils.UIs.UIHelper.UIAsync(this, new Action(async () =>
            {
                await ReadRoute();
            })));
        }
    }
    private async void cbRoutes_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (sender is Picker picker)
        {
            if (picker.SelectedIndex < 0)
            {
                return;
            }
            EtaMsg = string.Empty;
            // The Android and WinUI blocks are identical. On any other platform neither block
            // runs, so nothing is saved, the label is left alone and ReadStop still runs.
            if (AppHelper.Platforms.Android)
            {
                if (picker.SelectedItem is ClassLibs.ClassLib.TextTag t1)
                {
                    if (IsSetRecord)
                    {
                        if (MethodType == MethodTypeSearchFlags.BusV1)
                        {
                            // The record is keyed by Company and the Direction set by the
                            // direction handler, so a stale Direction stores the route under the
                            // wrong direction.
                            PrefersBus.Ins.SetFullRouteRecord(Company, Direction, t1.Text);
                        }
                    }
                    else
                    {
                        PrefersBus.Ins.SetFullRouteRecord(Company, Direction, t1.Text);
                    }

                    // An item without RouteData in Tag2 returns before ReadStop, leaving the label
                    // and the stop list as they were.
                    if (t1.Tag2 is RouteData data)
                    {
                        // Route number, origin and destination are trimmed through RTRunner before
                        // being shown on the label.
                        BusLabel.BusNumber = RTRunner.Trim(data.Route);
                        BusLabel.OrigName = RTRunner.Trim(data.CultureOrig);
                        BusLabel.DestName = RTRunner.Trim(data.CultureDest);
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    return;
                }
            }
            if (AppHelper.Platforms.WinUI)
            {
                if (picker.SelectedItem is ClassLibs.ClassLib.TextTag t1)
                {
                    if (IsSetRecord)
                    {
                        if (MethodType == MethodTypeSearchFlags.BusV1)
                        {
                            PrefersBus.Ins.SetFullRouteRecord(Company, Direction, t1.Text);
                        }
                    }
                    else
                    {
                        PrefersBus.Ins.SetFullRouteRecord(Company, Direction, t1.Text);
                    }

                    if (t1.Tag2 is RouteData data)
                    {
                        BusLabel.BusNumber = RTRunner.Trim(data.Route);
                        BusLabel.OrigName = RTRunner.Trim(data.CultureOrig);
                        BusLabel.DestName = RTRunner.Trim(data.CultureDest);
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    return;
                }
            }
            // Reached only when the item passed the checks above, or on a platform that has
            // neither branch.
            await Task.WhenAny(QLibUI.Utils.UIs.UIHelper.UIAsync(this, new Action(async () =>
            {
                await ReadStop();
            })));
        }
    }
    /// <summary>
    /// Works like cbRoutes_SelectedIndexChanged, but a missing RouteData does not stop the reload,
    /// and failures are caught and written to debug output.
    /// </summary>
    private async void cbStop_SelectedIndexChanged2(object sender, EventArgs e)
    {
        try
        {
            NearbyStopBooster booster = Rt.Ins.BusBooster;
            if (sender is Picker p)
            {
                if (p.SelectedIndex < 0)
                {
                    return;
                }
                else
                {
                    // The ETA text is cleared only after a real selection, so a reset to -1 keeps
                    // the current message.
                    EtaMsg = string.Empty;
                    if (AppHelper.Platforms.Android)
                    {
                        if (p.SelectedItem is ClassLibs.ClassLib.TextTag tag)
                        {
                            if (IsSetRecord)
                            {
                                if (MethodType == MethodTypeSearchFlags.BusV1)
                                {
                                    PrefersBus.Ins.SetFullRouteRecord(Company, Direction, tag.Text);
                                }
                            }
                            else
                            {
                                PrefersBus.Ins.SetFullRouteRecord(Company, Direction, tag.Text);
                            }

                            // Without RouteData the label keeps its previous values, yet ReadStop
                            // still runs below.
                            if (tag.Tag2 is RouteData data)
                            {
                                BusLabel.BusNumber = RTRunner.Trim(data.Route);
                                BusLabel.OrigName = RTRunner.Trim(data.CultureOrig);
                                BusLabel.DestName = RTRunner.Trim(data.CultureDest);
                            }
                        }
                    }
                    if (AppHelper.Platforms.WinUI)
                    {
                        if (p.SelectedItem is ClassLibs.ClassLib.TextTag tag)
                        {
                            if (IsSetRecord)
                            {
                                if (MethodType == MethodTypeSearchFlags.BusV1)
                                {
                                    PrefersBus.Ins.SetFullRouteRecord(Company, Direction, tag.Text);
                                }
                            }
                            else
                            {
                                PrefersBus.Ins.SetFullRouteRecord(Company, Direction, tag.Text);
                            }

                            if (tag.Tag2 is RouteData data)
                            {
                                BusLabel.BusNumber = RTRunner.Trim(data.Route);
                                BusLabel.OrigName = RTRunner.Trim(data.CultureOrig);
                                BusLabel.DestName = RTRunner.Trim(data.CultureDest);
                            }
                        }
                    }

                    // ReadStop runs for every selection index of zero or more, whatever the
                    // platform.
                    await Task.WhenAny(UIHelper.UIAsync(this, new Action(async () =>
                    {
                        await ReadStop();
                    })));
                }
            }
        }
        catch (Exception ex)
        {
            // The lambda passed as an Action is async void, so an exception raised inside ReadStop
            // does not reach this catch. Only failures in the handler's own steps are logged here.
            System.Diagnostics.Debug.WriteLine($"ex ==> {ex}");
        }
    }
}
