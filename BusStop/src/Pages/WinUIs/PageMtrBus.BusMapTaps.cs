/*
 * Handles taps on bus entries. Each tap goes through a chain of checks: it finds the tapped
 * ModelBusesHeader, reads the BusContent in its Tag, then reads the coordinates from that content.
 * If every check passes, it builds a single Station and pushes a map page focused on it. Otherwise
 * it shows CantGetStationLocationInfo in MessageBusLocation. Both handlers share the busy flags on
 * the page and on ViewModel. While either flag is set, new taps are ignored. Every exit path
 * clears both flags.
 */
namespace BusStop.Pages.WinUIs;
using GuiView.Libs.MtrForAllLibs.MTR.Models;
using HKTrafficFaceLibs.FaceLibs;
using IxraTec.ForAllLibs;
using HKTrafficLibs;
using EvroLio.Utils;
using STraffic.STrafficLibs.MtrLibs.MTR.MTRBus;

public partial class PageMtrBus
{
    /// <summary>
    /// Handles a tap on a header. The header is found from the event args. Each step is awaited
    /// through Task.WhenAny over one task, which waits for the step to finish but does not rethrow
    /// a failure from it.
    /// </summary>
    async void OnTapped(object sender, TappedEventArgs e)
    {
        await Task.WhenAny(Rt.Ins.UIAsync(this, async () =>
        {
            // Either busy flag blocks the tap. This stops a second tap from starting another
            // lookup, or pushing a second map page, while one is in progress.
            if (this.ViewModel.IsRunning || this.IsRunning)
                return;
            // Layout sizes and the old message are cleared before each attempt, so a message from
            // an earlier failure does not stay on screen.
            this.ViewTime.ResetAllWidthHeightRequest();
            this.ViewModel.MessageBusLocation = string.Empty;
            await Task.WhenAny(Rt.Ins.UIAsync(this, async () =>
            {
                // A tap that resolves to no header ends the attempt with the location message and
                // both flags cleared.
                var hdr = RtsControl.GetTapped<ModelBusesHeader>(e);
                if (hdr is null)
                    await Task.WhenAny(Rt.Ins.UIAsync(this, () => {
                        this.ViewModel.MessageBusLocation = this.CantGetStationLocationInfo;
                        this.ViewModel.IsRunning = false;
                        this.IsRunning = false;
                    }));
                else {
                    // A Tag that is missing or is not a BusContent gives null through the as cast.
                    // This is treated the same as a missing header.
                    var bc = hdr.Tag as BusContent;
                    if (bc is null)
                        await Task.WhenAny(Rt.Ins.UIAsync(this, () => {
                            this.ViewModel.MessageBusLocation = this.CantGetStationLocationInfo;
                            this.ViewModel.IsRunning = false;
                            this.IsRunning = false;
                        }));
                    else {
                        var loc = bc.Coordinates;
                        if (loc is null)
                            await Task.WhenAny(Rt.Ins.UIAsync(this, () => {
                                this.ViewModel.MessageBusLocation = this.CantGetStationLocationInfo;
                                this.ViewModel.IsRunning = false;
                                this.IsRunning = false;
                            }));
                        else {
                            // The page flag is set only after all the null checks pass. From here
                            // on, any further taps return at the guard until the reset at the end
                            // of this block.
                            await Task.WhenAny(Rt.Ins.UIAsync(this,
                                () => this.IsRunning = true));
                            await Task.WhenAny(Rt.Ins.UIAsync(this, async () =>
                            {
                                var lat = loc.Latitude;
                                var lng = loc.Longitude;
                                // Coordinates that are present but NaN count as unknown. No map is
                                // opened for them.
                                if (double.IsNaN(loc.Latitude) || double.IsNaN(loc.Longitude))
                                    await Task.WhenAny(Rt.Ins.UIAsync(this, () => {
                                        this.ViewModel.MessageBusLocation = this.CantGetStationLocationInfo;
                                        this.ViewModel.IsRunning = false;
                                        this.IsRunning = false;
                                    }));
                                else {
                                    // Only strictly positive latitude and longitude open the map.
                                    // For example, 22.3 and 114.2 pass. A longitude of 0 or -0.1
                                    // fails and shows the location message instead.
                                    if (lat > 0 && lng > 0) {
                                        // The list holds exactly one station, built from the
                                        // header and the checked coordinates. That same station is
                                        // also passed as the focus of the map.
                                        var stations = new List<Station>()
                                        {
                                            this.CreateStation(hdr, lat, lng),
                                        };
                                        var station = stations[0];
                                        if (!CollectionHelper.IsNullOrEmpty(stations)) {
                                            // The page title joins the localized MtrBus menu text
                                            // and View3Text with " - ".
                                            var pg = Rt.CreatePageMap($"{Rt.Ins.Res.Get(ResMenuTraffices.MtrBus)} - {this.View3Text}",
                                                ResMenuTraffices.MtrBus, stations, station);
                                            PushPageHelper.Ins.PushPage(pg, false);
                                        }
                                        else
                                            await Task.WhenAny(Rt.Ins.UIAsync(this, () => {
                                                this.ViewModel.MessageBusLocation = this.CantGetStationLocationInfo;
                                                this.ViewModel.IsRunning = false;
                                                this.IsRunning = false;
                                            }));
                                    }
                                    else {
                                        await Task.WhenAny(Rt.Ins.UIAsync(this, () => {
                                            this.ViewModel.MessageBusLocation = this.CantGetStationLocationInfo;
                                            this.ViewModel.IsRunning = false;
                                            this.IsRunning = false;
                                        }));
                                    }
                                }
                                // Runs after every inner branch, including the one that pushed the
                                // map page. This clears both busy flags so the next tap is
                                // accepted once the map has been pushed.
                                await Task.WhenAny(Rt.Ins.UIAsync(this, () => {
                                    this.ViewModel.IsRunning = false;
                                    this.IsRunning = false;
                                }));
                            }));
                        }
                    }
                }
            }));
        }));
    }

    /// <summary>
    /// Works the same way as OnTapped, step by step. The only difference is that the header comes
    /// from the list view in sender rather than from the event args.
    /// </summary>
    async void OnItemTapped(object sender, ItemTappedEventArgs e)
    {
        await Task.WhenAny(Rt.Ins.UIAsync(this, async () =>
        {
            // Shares the busy flags with OnTapped, so a tap on either path blocks the other.
            if (this.ViewModel.IsRunning || this.IsRunning)
                return;
            this.ViewTime.ResetAllWidthHeightRequest();
            this.ViewModel.MessageBusLocation = string.Empty;
            await Task.WhenAny(Rt.Ins.UIAsync(this, async () =>
            {
                // The lookup uses sender rather than e. A sender that yields no header ends the
                // attempt like a missing header in OnTapped.
                var hdr = RtsControl.GetListViewTapped<ModelBusesHeader>(sender);
                if (hdr is null)
                    await Task.WhenAny(Rt.Ins.UIAsync(this, () => {
                        this.ViewModel.MessageBusLocation = this.CantGetStationLocationInfo;
                        this.ViewModel.IsRunning = false;
                        this.IsRunning = false;
                    }));
                else {
                    var bc = hdr.Tag as BusContent;
                    if (bc is null)
                        await Task.WhenAny(Rt.Ins.UIAsync(this, () => {
                            this.ViewModel.MessageBusLocation = this.CantGetStationLocationInfo;
                            this.ViewModel.IsRunning = false;
                            this.IsRunning = false;
                        }));
                    else {
                        var loc = bc.Coordinates;
                        if (loc is null)
                            await Task.WhenAny(Rt.Ins.UIAsync(this, () => {
                                this.ViewModel.MessageBusLocation = this.CantGetStationLocationInfo;
                                this.ViewModel.IsRunning = false;
                                this.IsRunning = false;
                            }));
                        else {
                            // The page flag is set here, after the header, content and coordinate
                            // null checks pass. It stays set until the reset at the end of the
                            // block.
                            await Task.WhenAny(Rt.Ins.UIAsync(this,
                                () => this.IsRunning = true));
                            await Task.WhenAny(Rt.Ins.UIAsync(this, async () =>
                            {
                                var lat = loc.Latitude;
                                var lng = loc.Longitude;
                                if (double.IsNaN(loc.Latitude) || double.IsNaN(loc.Longitude))
                                    await Task.WhenAny(Rt.Ins.UIAsync(this, () => {
                                        this.ViewModel.MessageBusLocation = this.CantGetStationLocationInfo;
                                        this.ViewModel.IsRunning = false;
                                        this.IsRunning = false;
                                    }));
                                else {
                                    // Same positive-only rule as OnTapped. Zero or negative
                                    // coordinates give the location message.
                                    if (lat > 0 && lng > 0) {
                                        var stations = new List<Station>()
                                        {
                                            this.CreateStation(hdr, lat, lng),
                                        };
                                        var station = stations[0];
                                        if (!CollectionHelper.IsNullOrEmpty(stations)) {
                                            var pg = Rt.CreatePageMap($"{Rt.Ins.Res.Get(ResMenuTraffices.MtrBus)} - {this.View3Text}",
                                                ResMenuTraffices.MtrBus, stations, station);
                                            PushPageHelper.Ins.PushPage(pg, false);
                                        }
                                        else
                                            await Task.WhenAny(Rt.Ins.UIAsync(this, () => {
                                                this.ViewModel.MessageBusLocation = this.CantGetStationLocationInfo;
                                                this.ViewModel.IsRunning = false;
                                                this.IsRunning = false;
                                            }));
                                    }
                                    else {
                                        await Task.WhenAny(Rt.Ins.UIAsync(this, () => {
                                            this.ViewModel.MessageBusLocation = this.CantGetStationLocationInfo;
                                            this.ViewModel.IsRunning = false;
                                            this.IsRunning = false;
                                        }));
                                    }
                                }
                                // This final reset runs whether the map was pushed or the message
                                // was shown. It leaves both flags false.
                                await Task.WhenAny(Rt.Ins.UIAsync(this, () => {
                                    this.ViewModel.IsRunning = false;
                                    this.IsRunning = false;
                                }));
                            }));
                        }
                    }
                }
            }));
        }));
    }
}
