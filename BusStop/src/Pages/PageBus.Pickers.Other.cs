/*
 * Refreshes the nearby-stop map for the stop held by the shared BusBooster on Rt.Ins, after a
 * delay. It first checks whether the booster's stored string key still names the same stop. If the
 * key matches both the new and the current stop, the map is redrawn in place with one search ring.
 * Otherwise fresh map parameters are built and a full nearby search runs. A missing stop, a
 * missing station or coordinates that fail IsLatLonOK end the call with ViewModel.IsRunning
 * cleared. SearchAll is created on first use and reused by later calls.
 */
using BusStop.HKTrafficLibs;
using ClassLibs.ClassLib;
using GuiView;
using HKTrafficFaceLibs.FaceLibs;
using HKTrafficFaceLibs.FaceLibs.Faces;
using HKTrafficFaceLibs.QLibHelper;
using Mapsui.Widgets;
using EvroLio.Ins;
using QLibUI.Utils.UIs;
using QUIAssembly.UIs;
using SkiaSharp;
using SkiaSharp.Views.Maui.Controls;
using STraffic.STrafficLibs;
using SRuntime.Runtimes;
using System;
using System.Threading.Tasks;
using IxraTec.ForAllLibs.AllSearchForAllLibs;
using IxraTec.ForAllLibs.AllSearchForAllLibs.Classes;
using IxraTec.ForAllLibs.BusForAllLibs;
using IxraTec.ForAllLibs.JSONs;
using IxraTec.ForAllLibs.RunTimes;
using IxraTec.ForAllLibs.ViewModels;
using static BusStop.HKTrafficLibs.CKLocationSharing;
using static BusStop.HKTrafficLibs.Data;
using static BusStop.HKTrafficLibs.Rt;
using static BusStop.HKTrafficLibs.RtDBHelper;
using static QLibUI.Utils.UIs.AppHelper;
using static TrafficDataLibs.BusLibs.EtaApis;
using TrafficLibs.TrafficClasses.Stops;
using TrafficLibs.TrafficClasses.Stations;
using SRuntime.SQLites;
using TrafficDataLibs.BusLibs;

namespace BusStop.Pages;

public partial class PageBus : ContentPage, HKTrafficFaceLibs.FaceLibs.Faces.ISelectBusTypeParam
{
    /// <summary>
    /// delay is in milliseconds and is awaited before anything is read, so the booster state used
    /// is the one at wake-up.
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
            // A same-stop check needs a stored key, a stored stop and fresh parameters; if any is
            // missing, MapParam is rebuilt.
            if (!string.IsNullOrWhiteSpace(booster.StringParam) && booster.Stop != null && newData != null)
            {
                if (newData.Stop != null)
                {
                    string stop = NearbyStopBoosterUtils.ToStopSourceTypeString(newData.Stop);
                    string stop2 = NearbyStopBoosterUtils.ToStopSourceTypeString(booster.Stop);

                    // Both stops must map to the stored key. With key "X", and both the new and
                    // the stored stop giving "X", same is set. If either gives something else, the
                    // parameters are rebuilt and the full search below runs.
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

        // Each of these three cases ends the call with the running flag cleared, so the page does
        // not stay busy.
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
            // The stored key is refreshed from the current stop, so the next call compares against
            // this stop.
            booster.SetStringParam();
            latlon = booster.CreateLatLon();
        }

        // The search object is kept on the page, so later calls reuse it.
        if (SearchAll == null)
        {
            SearchAll = BusStop.HKTrafficLibs.Rt.Ins.SSearchAllNew();
        }

        await Task.WhenAny(QLibUI.Utils.UIs.UIHelper.UIAsync(this, new Action(async () =>
        {
#pragma warning disable CS0618 // Type or member is obsolete
            LatLon latlon0 = new LatLon
            {
                lat = latlon.lat,
                lon = latlon.lon,
                lat84 = latlon.lat84,
                lon84 = latlon.lon84,
            };
#pragma warning restore CS0618 // Type or member is obsolete

            Stops1? stops = null;

            // For the same stop, its stops are reused and the map is redrawn with a single ring
            // (green and blue). The station's line is then updated, and a failure there is
            // ignored.
            if (same)
            {
                stops = booster.Stop.Stop;

                if (booster.Stop.Station is NearbySearchStationStop2 nearbyStation)
                {
                    // The ring radius comes from the station's own nearby-search setting, so the
                    // same-stop path only works for NearbySearchStationStop2 stations.
                    double searchRadius = nearbyStation.Config.Adapt.NearbySearchInMeter;
                    await Task.WhenAny(SearchAll.MapSearchAllNearbyStop(latlon0, BusIconBase, null, booster.Stop,
                   adapt: () => booster.CloneAdapt(), [(searchRadius, new Pair(Color.FromRgb(18, 158, 18), SKColors.Blue))], false));

                    try
                    {
                        nearbyStation?.UpdateLine(stops);
                    }
                    catch (Exception)
                    {
                    }
                }
                else
                {
                    System.Diagnostics.Debug.WriteLine($"saight is null!!!");
                }
                // Returning here keeps the full new-page search below from also running.
                return;//busmap update same line
            }

            System.Diagnostics.Debug.WriteLine($"busmap update new page");

            // For a new stop, a full search runs with only the adapt clone passed and the search's
            // own ring defaults.
            await Task.WhenAny(SearchAll.MapSearchAllNearbyStop(latlon0, BusIconBase, null, booster.Stop,
                           adapt: () => booster.CloneAdapt()));
        }
        )));
    }
    /// <summary>
}
