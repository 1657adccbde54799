/*
 * Runs the page's loading steps: BusStops turns a bus location into a map page with one station,
 * and ShowView2 prepares the views, loads the stop list for the current direction, then builds
 * Views3. Failure paths set a message on ViewModel and clear its IsRunning flag on the UI thread
 * through Rt.Ins.UIAsync. Awaits go through Task.WhenAny, so a faulted task is waited for without
 * its exception being rethrown.
 */
using BusStop.HKTrafficLibs;
using GuiView.Libs.MtrForAllLibs.MTR.Models;
using HKTrafficFaceLibs.FaceLibs;
using EvroLio.Utils;
using STraffic.STrafficLibs.MtrLibs.MTR.MTRBus;
using IxraTec.ForAllLibs;

namespace BusStop.Pages.WinUIs;

public partial class PageMtrBus : ContentPage
{
    async void BusStops(BusLocation loc, ModelBusesHeader hdr)
    {
        // A NaN coordinate means no location was obtained, so the user is told there is no bus
        // location.
        if (double.IsNaN(loc.Latitude) || double.IsNaN(loc.Longitude))
        {
            await Task.WhenAny(Rt.Ins.UIAsync(this, () =>
            {
                ViewModel.Message = NoBusLocation;

                ViewModel.IsRunning = false;

            }));
            return;
        }

        double lat = loc.Latitude;
        double lon = loc.Longitude;

        // Only coordinates above zero on both axes pass, so 22.3, 114.2 goes on while 0 or any
        // negative value reports that no stop is around.
        if (lat <= 0 || lon <= 0)
        {
            await Task.WhenAny(Rt.Ins.UIAsync(this, () =>
            {
                ViewModel.Message = NoBusStopAround;

                ViewModel.IsRunning = false;

            }));
            return;
        }

        var stations = new List<Station>() { CreateStation(hdr, lat, lon) };

        Station center = stations[0];

        if (!stations.IsNullOrEmpty())
        {
            // The map title joins the resource text for MtrBus, a dash and View3Text, and the
            // single station is also the map centre.
            var sPage = Rt.CreatePageMap(
                Rt.Ins.Res.Get(ResMenuTraffices.MtrBus) + " - " + View3Text,
                ResMenuTraffices.MtrBus,
                stations,
                center);

            PushPageHelper.Ins.PushPage(sPage, false);
            return;
        }

        await Task.WhenAny(Rt.Ins.UIAsync(this, () =>
        {
            IsRunning = false;
            ViewModel.Message = NoBusStopAround;
        }));

    }

    async void ShowStopList(Task<bool> t)
    {
        await Task.WhenAny(Rt.Ins.UIAsync(this, async () =>
        {
            // Reading Result here assumes the caller passes a task that has already finished;
            // false means the stop list could not be loaded.
            if (!t.Result)
            {
                ViewModel.Message = NoBusStopList;

                ViewModel.IsRunning = false;
                return;
            }

            await Task.WhenAny(Rt.Ins.UIAsync(this, () => { }));

            if (ViewModel.Stops.IsNullOrEmpty())
            {
                ViewModel.Message = NoBusStopList;

                ViewModel.IsRunning = false;
            }
        }));
    }

    #region View2Async
    async void ShowView2(string num)
    {
        // The busy flag is set before the UI work is queued, so the page shows activity while the
        // views are prepared.
        ViewModel.IsRunning = true;

        await Task.WhenAny(Rt.Ins.UIAsync(this, async () =>
        {
            // When InitView2_1 returns false, the load stops here and only the busy flag is
            // cleared.
            if (!InitView2_1())
            {
                ViewModel.IsRunning = false;
                return;
            }

            InitView2_2();

            await Task.WhenAny(Rt.Ins.UIAsync(this, async () => await ShowV2Async(num)));
        }));
    }

    async Task ShowV2Async(string num)
    {
        View2Text = num;

        // Clearing Stops and Buses first keeps the previous route's data from showing while the
        // new list loads.
        ViewModel.Stops = null;

        ViewModel.Buses = null;

        var t = ViewModel.SetStopList(mDirection);

        // SetStopList may return no task, which is handled like a failed load.
        if (t == null)
        {
            ViewModel.Message = NoBusStopList;

            ViewModel.IsRunning = false;
            return;
        }

        // WhenAny completes when the task ends, even if it faults, so IsOK is checked next instead
        // of relying on an exception.
        await Task.WhenAny(t);

        if (!t.IsOK())
        {
            ViewModel.Message = NoBusStopList;

            ViewModel.IsRunning = false;
            return;
        }

        if (!t.Result)
        {
            ViewModel.Message = NoBusStopList;

            ViewModel.IsRunning = false;
            return;
        }

        await Task.WhenAny(Rt.Ins.UIAsync(this, async () =>
        {
            if (ViewModel.Stops.IsNullOrEmpty())
            {
                ViewModel.Message = NoBusStopList;

                ViewModel.IsRunning = false;
                return;
            }

            // Lists the stops in Views3 and clears the busy flag.
            ShowViews3();

            // The footer remarks are shown only when IsUseFooterVisible is set.
            if (!IsUseFooterVisible)
            {
                return;
            }
            LbFooterRemarks.IsVisible = true;
        }));
    }

    async void ShowViews3()
    {
        // IsRunning is cleared after MakeViews3 ends, whether it succeeded or faulted, because
        // WhenAny does not rethrow.
        await Task.WhenAny(MakeViews3());

        ViewModel.IsRunning = false;
    }
    #endregion View2Async
}
