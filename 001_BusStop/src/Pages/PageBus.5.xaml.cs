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
    /// <summary>
    /// Shows the error message without a title, then clears the busy flag once the message has been
    /// awaited.
    /// </summary>
    private async void azg()
    {
        await ErrorMessageAsync(HKTrafficFaceLibs.FaceLibs.BusTitleType.None);
        ViewModel.IsRunning = false;
    }
    private async void ImgRefresh_Clicked(object sender, EventArgs e)
    {
        if (sender is ImageButton b)
        {
            await QLibUI.Utils.UIs.UIHelper.ImageButtonAnimation(b, 100);
        }
        // The back action runs through the UI helper. It pops the page when the runtime asks for
        // it, and otherwise falls back to the default back handling.
        await Task.WhenAny(QLibUI.Utils.UIs.UIHelper.UIAsync(this, new Action(async () =>
        {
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
        // Clears the previous ETA text before the new selection is processed, including when the
        // handler returns early on no selection.
        EtaMsg = string.Empty;
        if (sender is Picker picker)
        {
            // SelectedIndex is -1 while the picker is being cleared or refilled, so nothing is
            // reset or saved in that case.
            if (picker.SelectedIndex < 0)
            {
                return;
            }
            else if (picker.SelectedIndex >= 0)
            {
                // Drops the lists from the previous stop so stale rows are not shown while the
                // route reloads.
                ViewModel.ItemsSource4 = null;
                ViewModel.ItemsSource5 = null;
                ViewModel.ItemTimes = null;
                ViewModel.ItemsSource6 = null;

                // Direction is read again from the direction picker before it is saved and before
                // ReadRoute uses it.
                Direction = ControllerStatic.GetDirection(cbDirection, BusStop.HKTrafficLibs.Rt.Ins);

                // With IsSetRecord on, the direction is remembered only for BusV1 searches. With
                // it off, it is always remembered.
                if (IsSetRecord)
                {
                    if (MethodType == MethodTypeSearchFlags.BusV1)
                    {
                        BusStop.HKTrafficLibs.PrefersBus.Ins.SetDirectionRecord(Company, ViewModel.SelectedIndex2);
                    }
                }
                else
                {
                    BusStop.HKTrafficLibs.PrefersBus.Ins.SetDirectionRecord(Company, ViewModel.SelectedIndex2);
                }
            }
            // ReadRoute runs through the UI helper, and the page does not depend on whether that
            // work has finished.
            await Task.WhenAny(QLibUI.Utils.UIs.UIHelper.UIAsync(this, new Action(async () =>
            {
                await ReadRoute();
            })));
        }
    }
    /// <summary>
    /// Saves the chosen route and updates the title label, then reloads the stops. The Android and
    /// WinUI branches are identical.
    /// </summary>
    private async void cbRoutes_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (sender is Picker picker)
        {
            if (picker.SelectedIndex < 0)
            {
                return;
            }
            EtaMsg = string.Empty;
            if (Platforms.Android)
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

                    // Without RouteData in Tag2 the handler returns before ReadStop, so the label
                    // and the stop list keep their previous values.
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
                    // A selected item that is not a TextTag also ends the handler without loading
                    // stops.
                    return;
                }
            }
            if (Platforms.WinUI)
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
            // On platforms other than Android and WinUI, this step is reached without saving the
            // route or updating the label.
            await Task.WhenAny(QLibUI.Utils.UIs.UIHelper.UIAsync(this, new Action(async () =>
            {
                await ReadStop();
            })));
        }
    }
    /// <summary>
    /// Waits the given delay, then redraws the nearby-stop map. The previous search is reused only
    /// when the booster's saved stop string matches both the new stop and the stored stop;
    /// otherwise the map parameters are rebuilt.
    /// </summary>
    private async Task TimeLoop(int delay)
    {
        bool same = false;
        await Task.Delay(delay);
        ControlThisHelper thisHelper = new ControlThisHelper();
        NearbyStopBooster booster = Rt.Ins.BusBooster;
        if (booster.MapParam == null)
        {
            booster.MapParam = CreateNewMapParam(thisHelper);
        }
        else
        {
            NearbyStopMapParam newData = CreateNewMapParam(thisHelper);
            if (!string.IsNullOrWhiteSpace(booster.StringParam) && booster.Stop != null && newData != null)
            {
                if (newData.Stop != null)
                {
                    string stop = NearbyStopBoosterUtils.ToStopSourceTypeString(newData.Stop);
                    string stop2 = NearbyStopBoosterUtils.ToStopSourceTypeString(booster.Stop);

                    // Both comparisons must hold. If the stored StringParam matches the new stop
                    // but the booster's own stop differs, the search is still redone.
                    if (booster.StringParam == stop && booster.StringParam == stop2)
                    {
                        same = true;
                    }
                    else
                    {
                        booster.MapParam = CreateNewMapParam(thisHelper);
                    }
                }
                else
                {
                    booster.MapParam = CreateNewMapParam(thisHelper);
                }
            }
            else
            {
                booster.MapParam = CreateNewMapParam(thisHelper);
            }
        }

        HKTrafficFaceLibs.FaceLibs.LatLon latlon;

        // Each early exit clears IsRunning so the busy indicator does not stay on when there is no
        // stop, no station or no usable coordinates.
        if (booster.Stop == null)
        {
            ViewModel.IsRunning = false;
            return;
        }
        else if (booster.Stop.Station == null)
        {
            ViewModel.IsRunning = false;
            return;
        }
        else if (!booster.IsLatLonOK())
        {
            ViewModel.IsRunning = false;
            return;
        }
        else
        {
            // Records the current stop as the string key, so the next call can detect an unchanged
            // selection.
            booster.SetStringParam();
            latlon = booster.CreateLatLon();
        }

        // Created lazily and then kept, so later redraws reuse the same search object.
        if (SearchAll == null)
        {
            SearchAll = BusStop.HKTrafficLibs.Rt.Ins.SSearchAllNew();
        }

        await Task.WhenAny(QLibUI.Utils.UIs.UIHelper.UIAsync(this, new Action(async () =>
        {
#pragma warning disable CS0618 // Type or member is obsolete
            // Copies the coordinates into the older LatLon type that MapSearchAllNearbyStop takes.
            // The raw pair and the 84 pair are carried over as they are.
            LatLon latlon0 = new LatLon
            {
                lat = latlon.lat,
                lon = latlon.lon,
                lat84 = latlon.lat84,
                lon84 = latlon.lon84,
            };
#pragma warning restore CS0618 // Type or member is obsolete

            Stops1? tsu = null;

            // On an unchanged stop, only the stored search radius is redrawn with a fixed ring
            // colour pair, and the route line is then updated in place.
            if (same)
            {
                tsu = booster.Stop.Stop;

                if (booster.Stop.Station is NearbySearchStationStop2 saight)
                {
                    double na = saight.Config.Adapt.NearbySearchInMeter;
                    // The last argument is false here, while the new-stop call below leaves the
                    // optional arguments at their defaults.
                    await Task.WhenAny(SearchAll.MapSearchAllNearbyStop(latlon0, BusIconBase, null, booster.Stop,
                   adapt: () => booster.CloneAdapt(), [(na, new Pair(Color.FromRgb(18, 158, 18), SKColors.Blue))], false));

                    // Exceptions from UpdateLine are swallowed, so a failed line refresh leaves
                    // the map as drawn without breaking the redraw.
                    try
                    {
                        saight?.UpdateLine(tsu);
                    }
                    catch (Exception)
                    {
                    }
                }
                else
                {
                    System.Diagnostics.Debug.WriteLine($"saight is null!!!");
                }
                // Returns so the full new-page search below is not also run for the same stop.
                return;//busmap update same line
            }

            System.Diagnostics.Debug.WriteLine($"busmap update new page");

            await Task.WhenAny(SearchAll.MapSearchAllNearbyStop(latlon0, BusIconBase, null, booster.Stop,
                           adapt: () => booster.CloneAdapt()));
        }
        )));
    }
    /// <summary>
    /// Same as cbRoutes_SelectedIndexChanged, except that a missing TextTag or RouteData does not
    /// stop ReadStop from running. Any exception is written to debug output only.
    /// </summary>
    private async void cbStop_SelectedIndexChanged2(object sender, EventArgs e)
    {
        try
        {
            // The booster is read here, but this handler does not use it further.
            NearbyStopBooster booster = Rt.Ins.BusBooster;
            if (sender is Picker p)
            {
                if (p.SelectedIndex < 0)
                {
                    return;
                }
                else
                {
                    EtaMsg = string.Empty;
                    if (Platforms.Android)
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
                    if (Platforms.WinUI)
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

                    await Task.WhenAny(UIHelper.UIAsync(this, new Action(async () =>
                    {
                        await ReadStop();
                    })));
                }
            }
        }
        catch (Exception ex)
        {
            System.Diagnostics.Debug.WriteLine($"ex ==> {ex}");
        }
    }
}
