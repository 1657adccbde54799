/*
 * Shows a Mapsui map of stops near one chosen stop, with the chosen stop as a highlighted pin and
 * each nearby coordinate as a coloured location pin. The parameterless constructor queues
 * SetControl on the UI thread to build the map, centre it on Hong Kong and wire the map and pin
 * events. The parameter constructor chains to it, then queues delayed nested stages that centre on
 * the stop, add the pins and store the data grouped by location in Spliteds. OnMapPinClicked reads
 * Spliteds to fill a location pin's callout and lay out icon button pins on screen. Tapping a
 * button pin's callout opens the page for that search item.
 */
using BusStop.HKTrafficLibs;
using BusStop.HKTrafficLibs.MapsuiMaui;
using ClassLibs.ClassLib;
using GuiView.Libs.Models;
using HKTrafficFaceLibs.FaceLibs;
using Mapsui;
using Mapsui.UI.Maui;
using MapsuiMauiLibs.Maps;
using EvroLio.Utils;
using QLibUI.Utils.UIs;
using SRuntime.Runtimes;
using IxraTec.ForAllLibs.AllSearchForAllLibs.Classes;

namespace BusStop.Pages;

public partial class PageMapNbs : ContentPage
{
    /// <summary>
    /// Supplies the coordinate grouping used when building pins (DupLatLon, SplitToSameLocations)
    /// and the lookup from a tapped pin's position back to its group (Find).
    /// </summary>
    private NearbyStopMapParamHelper Helper { get; } = new();

    /// <summary>
    /// Holds the map settings, colours, sizes and the two SubTitle marker strings that tell the
    /// stop pin and button pins apart from location pins.
    /// </summary>
    private MapSuiNearbyStop MapRun { get; } = new();

    public PageMapNbs()
	{
        InitializeComponent();

        try
        {
            // Exceptions are swallowed, so the page still constructs if queuing the map setup
            // fails.
            Rt.Ins.UIMainThread(SetControl);
        }
        catch { }
    }

    /// <summary>
    /// Chaining to this() means map creation and event wiring are queued before the work below.
    /// </summary>
    public PageMapNbs(NearbyStopMapParam param)
        : this()
    {
        try
        {
            Rt.Ins.UIMainThread(async () =>
            {
                // Yields briefly before any checks run; each nested stage below starts with the
                // same short delay.
                await Task.Delay(20);

                // A missing stop, station or data list, or unusable coordinates, end the work
                // silently, leaving only the Hong Kong home view from SetControl.
                if (param == null) return;
                if (param.Stop == null) return;
                if (param.Stop.Station == null) return;

                if (param.Datas.IsNullOrEmpty()) return;

                if (!SSearchHelper.Ins.IsLatLonOK(
                    param.Stop.Station.Latitude,
                    param.Stop.Station.Longitude))
                {
                    return;
                }

                await UIHelper.UIAsync(this, async () =>
                {
                    //Goto Now Stop
                    await Task.Delay(20);

                    // This call takes longitude before latitude, while CreatePin below takes
                    // latitude first.
                    MapRun.SMapsui.ToHomeFormLonLat(
                        mapView,
                        param.Stop.Station.Longitude,
                        param.Stop.Station.Latitude,
                        MapRun.SMapsui.IndexMapResolutions,
                        true);

                    await UIHelper.UIAsync(this, async () =>
                    {
                        await Task.Delay(20);

                        // SubTitleStopName marks the chosen stop's pin; OnMapPinClicked checks it
                        // to clear button pins instead of treating the pin as a location.
                        MapPinTag pinTag;

                        // The title lines depend on the source: Gmb joins five station fields, MTR
                        // and LRT join two, and the bus operators join three; the default matches
                        // the bus layout but ends with an extra newline.
                        switch (param.Stop.SourceType)
                        {
                            case SearchDataTypeFlags.Gmb:
                                pinTag = new()
                                {
                                    Title =
                                        param.Stop.Station.Provider + Environment.NewLine +
                                        param.Stop.Station.Name + Environment.NewLine +
                                        param.Stop.Station.Num + Environment.NewLine +
                                        param.Stop.Station.Description + Environment.NewLine +
                                        param.Stop.Station.Direction,
                                    Description = param.Stop.Station.Address,
                                    SubTitle = MapRun.SubTitleStopName,
                                    Tag = param.Stop.Station
                                };
                                break;

                            case SearchDataTypeFlags.MTR:
                            case SearchDataTypeFlags.LRT:
                                pinTag = new()
                                {
                                    Title =
                                        param.Stop.Station.Provider + Environment.NewLine +
                                        param.Stop.Station.Description,
                                    Description = param.Stop.Station.Address,
                                    SubTitle = MapRun.SubTitleStopName,
                                    Tag = param.Stop.Station
                                };
                                break;

                            case SearchDataTypeFlags.KMB:
                            case SearchDataTypeFlags.LWB:
                            case SearchDataTypeFlags.CTB:
                            case SearchDataTypeFlags.NLB:
                                pinTag = new()
                                {
                                    Title =
                                        param.Stop.Station.Provider + Environment.NewLine +
                                        param.Stop.Station.Direction + Environment.NewLine +
                                        param.Stop.Station.ParkingNo,
                                    Description = param.Stop.Station.Address,
                                    SubTitle = MapRun.SubTitleStopName,
                                    Tag = param.Stop.Station
                                };
                                break;

                            default:
                                pinTag = new()
                                {
                                    Title =
                                        param.Stop.Station.Provider + Environment.NewLine +
                                        param.Stop.Station.Direction + Environment.NewLine +
                                        param.Stop.Station.ParkingNo + Environment.NewLine,
                                    Description = param.Stop.Station.Address,
                                    SubTitle = MapRun.SubTitleStopName,
                                    Tag = param.Stop.Station
                                };
                                break;
                        }

                        Pin? nowPin =
                            MapRun.SMapsui.CreatePin(
                                mapView,
                                param.Stop.Station.Latitude,
                                param.Stop.Station.Longitude,
                                pinTag.Title,
                                pinTag.Description,
                                MapRun.ColorNearbyStopPin,
                                pinTag,
                                MapRun.NearbyStopPinSize);

                        // The chosen stop only gets a callout when IsLocationPinCreateCallout is
                        // enabled; location pins below always get one when created.
                        if (MapRun.IsLocationPinCreateCallout && nowPin != null)
                        {
                            MapRun.SMapsui.CreateCallout(
                                    nowPin,
                                    true, MapRun.PinCalloutType,
                                    MapRun.MapFontSize,
                                    MapRun.CalloutArrowAlignmentNormal,
                                    MapRun.CalloutArrowWidthHeight,
                                    false);
                        }

                        mapView.Pins.Add(nowPin);

                        //Load All Pin
                        var dups = Helper.DupLatLon(param.Datas);
                        // dups holds one LatLon per distinct position in Datas; Spliteds groups
                        // Datas by those positions, so a tapped location pin can later find every
                        // stop sharing its coordinates.
                        if (dups != null)
                        {
                            Spliteds = Helper.SplitToSameLocations(param.Datas, dups);

                            for (int i = 0; i < dups.Count; i++)
                            {
                                // Positions with unusable coordinates get no pin, but their group
                                // stays in Spliteds.
                                if (!SSearchHelper.Ins.IsLatLonOK(dups[i].Latitude, dups[i].Longitude))
                                    continue;

                                // Location pins get no Title or SubTitle; that empty SubTitle is
                                // how OnMapPinClicked and RestorePinColors recognise them.
                                pinTag = new()
                                {
                                    Tag = dups[i]
                                };

                                Pin? pin =
                                    MapRun.SMapsui.CreatePin(
                                        mapView,
                                        dups[i].Latitude,
                                        dups[i].Longitude,
                                        string.Empty,
                                        string.Empty,
                                        Microsoft.Maui.Graphics.Colors.MediumBlue,
                                        pinTag,
                                        MapRun.MapPinSize);

                                if (pin != null)
                                {
                                    // Replaces the MediumBlue default with a colour chosen from
                                    // the position's Description, the same rule RestorePinColors
                                    // applies later.
                                    MapRun.SetPinColor(
                                        dups[i].Description,
                                        pin,
                                        Rt.Ins.Res);

                                    MapRun.SMapsui.CreateCallout(
                                            pin,
                                            true, MapRun.PinCalloutType,
                                            MapRun.MapFontSize,
                                            MapRun.CalloutArrowAlignmentNormal,
                                            MapRun.CalloutArrowWidthHeight,
                                            false);
                                }

                                mapView.Pins.Add(pin);
                            }

                            // Every pin with a callout is subscribed, including the chosen stop;
                            // Callout_CalloutClicked ignores any pin not marked as a button.
                            if (!mapView.Pins.IsNullOrEmpty())
                            {
                                foreach (Pin itemPin in mapView.Pins)
                                {
                                    if (itemPin.Callout != null)
                                    {
                                        itemPin.Callout.CalloutClicked += Callout_CalloutClicked;
                                    }
                                }
                            }
                        }
                    });
                });
            });
        }
        catch { }
    }

    /// <summary>
    /// Stays null when no positions were found; each inner list holds the items at one position, in
    /// the order SplitToSameLocations returns them.
    /// </summary>
    private List<List<SearchAllDataItem>>? Spliteds { get; set; }

    /// <summary>
    /// The map is redrawn each time the page appears; failures are swallowed because this is async
    /// void.
    /// </summary>
    protected override async void OnAppearing()
    {
        base.OnAppearing();

        try
        {
            await Rt.Ins.UIAsync(() =>
            {
                mapView?.Refresh(ChangeType.Discrete);
            });
        }
        catch { }
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
    }

    protected override bool OnBackButtonPressed()
    {
        return base.OnBackButtonPressed();
    }

    /// <summary>
    /// Single tap on a pin. Stop and button pins just show their callout. A location pin is
    /// highlighted, its label is filled from the stops at that position, and button pins are placed
    /// for them.
    /// </summary>
    private void OnMapPinClicked(object sender, PinClickedEventArgs e)
    {
        try
        {
            if (e.Handled)
                return;

            if (e.NumOfTaps == 1)
            {
                // Hides all callouts first, so at most the tapped pin's callout is shown
                // afterwards.
                MapRun.SMapsui.HideCallouts(mapView);

                // Without grouped data there is nothing to expand, so the tapped pin behaves as a
                // plain pin.
                if (Spliteds.IsNullOrEmpty())
                {
                    e.Pin.ShowCallout();
                    return;
                }

                if (e.Pin == null)
                    return;

                var mptag = e.Pin.Tag as MapPinTag;
                if (mptag == null)
                {
                    e.Pin.ShowCallout();
                    return;
                }

                // Dispatches on the SubTitle marker: the chosen stop's pin removes any button
                // pins, while a button pin keeps them so the user can pick another.
                if (!string.IsNullOrEmpty(mptag.SubTitle))
                {
                    if (mptag.SubTitle == MapRun.SubTitleStopName)
                    {
                        MapRun.ClearButtonPins(mapView);
                        e.Pin.ShowCallout();
                        return;
                    }
                    else if (mptag.SubTitle == MapRun.SubTitlePinButton)
                    {
                        e.Pin.ShowCallout();
                        return;
                    }
                }

                // A new location was chosen: other location pins get their normal colours back,
                // the previous buttons go, and this pin takes the selected colour.
                RestorePinColors();
                MapRun.ClearButtonPins(mapView);
                e.Pin.Color = MapRun.SelectedColorPin;

                var latLon = mptag.Tag as LatLon;
                if (latLon == null)
                {
                    e.Pin.ShowCallout();
                    return;
                }

                // Find returns the group in Spliteds for this position; an empty result leaves the
                // highlighted pin with its plain callout.
                var find = Helper.Find(Spliteds, latLon);
                if (find.IsNullOrEmpty())
                {
                    e.Pin.ShowCallout();
                    return;
                }

                // All items are accumulated into one ItemText5 by repeated SetCalloutText calls,
                // so the label lists every stop at this position.
                if (MapRun.IsLocationPinSetLabelText)
                { 
                    ItemText5 nowTxt = new();
                    foreach (var item in find)
                    {
                        var stopdata = item.Tag as SearchAllResultStations;
                        if (stopdata == null) continue;

                        var stop = stopdata.StationResult;
                        if (stop == null) continue;

                        MapRun.SetCalloutText(
                            nowTxt,
                            item.SearchDataType,
                            item,
                            stop,
                            true,
                            false);
                    }

                    if (nowTxt == null)
                        return;

                    // With no Text2 the handler returns here, so no button pins are created and
                    // e.Handled stays false.
                    if (string.IsNullOrWhiteSpace(nowTxt.Text2))
                        return;

                    // Trims any trailing newline characters left after the last item's line.
                    nowTxt.Text2 = nowTxt.Text2.TrimEnd(Environment.NewLine.ToCharArray());

                    e.Pin.Label = string.Empty + nowTxt.Text;
                    e.Pin.Address = string.Empty + nowTxt.Text2;
                }

                // Runs whether or not the label was rewritten above.
                CreateButtonPins(find);

                if (MapRun.IsLocationPinSetLabelText)
                {
                    e.Pin.ShowCallout();
                }
            }

            // Reached for taps other than single taps, and for single taps only when no early
            // return was taken.
            e.Handled = true;
        }
        catch { }
    }

    /// <summary>
    /// Only button pins navigate: the callout's pin must carry SubTitlePinButton and a
    /// SearchAllDataItem tag, and any other callout is ignored.
    /// </summary>
    private void Callout_CalloutClicked(object? sender, CalloutClickedEventArgs e)
    {
        try
        {
            if (e.Handled)
                return;

            if (e.NumOfTaps == 1)
            {
                //任何Button都可以Goto的自定义功能

                var c = e.Callout;
                if (c == null) 
                    return;

                var p = c.Pin;
                if (p == null)
                    return;

                var nowtag = p.Tag as MapPinTag;
                if (nowtag == null)
                    return;

                if (nowtag.SubTitle != MapRun.SubTitlePinButton)
                    return;

                var searchItem = nowtag.Tag as SearchAllDataItem;
                if (searchItem == null) 
                    return;

                (MapRun as IMapSuiNearbyStop)?.GotoPage(searchItem);
            }

            e.Handled = true;
        }
        catch { }
    }

    /// <summary>
    /// Tapping empty map dismisses the button pins and every callout.
    /// </summary>
    private void OnMapClicked(object sender, MapClickedEventArgs e)
    {
        try
        {
            MapRun.ClearButtonPins(mapView);
            MapRun.SMapsui.HideCallouts(mapView);
            e.Handled = true;
        }
        catch
        {

        }
    }

    /// <summary>
    /// Has no subscription in SetMapEvents; it does nothing.
    /// </summary>
    private void OnMapInfo(object sender, MapInfoEventArgs e)
    {
        //Do Nothing
    }

    private void SetControl()
    {
        // The title is a resource looked up by the enum member's name.
        Title = Rt.Ins.Res.Get(string.Empty + SearchResultType.NearbyStation.ToString());

        Rt.Ins.SetBackButtonNavigationBar(this, false);

        if (DeviceInfo.Idiom == DeviceIdiom.Watch)
        {
            UIHelper.SetHasBackButton(this, true);
        }

        MapRun.CreateMap(mapView, Prefers.Ins, true, false);

        mapView.MyLocationEnabled = false;
        // Rotation is locked whenever the user's preference turns map rotation off.
        mapView.RotationLock = !Prefers.Ins.IsRotateMap;

        MapRun.SMapsui.ToHomeHK(mapView);

        if (DeviceInfo.Idiom == DeviceIdiom.Watch && mapView != null)
        {
            mapView.IsNorthingButtonVisible = false;
        }

        SetMapEvents();
    }

    private void SetMapEvents()
    {
        mapView.MapClicked += OnMapClicked;
        mapView.PinClicked += OnMapPinClicked; //All Callout will show
    }

    /// <summary>
    /// Places one icon pin per item in a screen grid of five per row. With ButtonPinStartX 20,
    /// ButtonPinMoveX 50 and ButtonPinStartY 100, slots 0 to 4 sit at x 20, 70, 120, 170, 220 on y
    /// 100, and slot 5 moves to x 72 (50 - 28 + 50) on y 160.
    /// </summary>
    private void CreateButtonPins(List<SearchAllDataItem> list)
    {
        int i = 0;

        double x = MapRun.ButtonPinStartX;
        double y = 0;

        // One ItemText5 is reused; SetCalloutText fills it for each item before its values are
        // copied into the tag.
        ItemText5 nowTxt = new();

        foreach (var item in list)
        {
            var stopdata = item.Tag as SearchAllResultStations;
            if (stopdata == null) 
                continue;

            var stop = stopdata.StationResult;
            if (stop == null) 
                continue;

            MapRun.SetCalloutText(
                nowTxt,
                item.SearchDataType,
                item,
                stop,
                false,
                true);

            MapPinTag tag = new()
            {
                Title = nowTxt.Text,
                Description = nowTxt.Text2,
                SubTitle = MapRun.SubTitlePinButton,
                Tag = item
            };

            // i counts only pins whose icon was created, so skipped items leave no gap in the
            // grid.
            if (i <= 0)
            {
                y = MapRun.ButtonPinStartY;
            }
            else
            {
                if (i % 5 == 0)
                {
                    x = MapRun.ButtonPinMoveX - 28;
                    x += MapRun.ButtonPinMoveX;
                    y += 60;
                }
                else
                {
                    x += MapRun.ButtonPinMoveX;
                }
            }

            // Converts the screen position to map coordinates at the current viewport, so the
            // buttons keep those map positions and shift on screen if the map is panned.
            var pos2 = SMapsuiMaui.ScreenToMPoint(
                                mapView.Map.Navigator.Viewport,
                                x,
                                y);

            var nowIcon = MapRun.CreateButtonIcon(item.SearchDataType, ".png");
            if (nowIcon != null)
            {
                // pos2.Y is passed where latitude goes and pos2.X where longitude goes, matching
                // CreatePin's argument order.
                Pin? nowPin =
                    MapRun.SMapsui.CreatePinIcon(
                        mapView,
                        pos2.Y,
                        pos2.X,
                        tag.Title,
                        tag.Description,
                        Microsoft.Maui.Graphics.Colors.Black,
                        nowIcon,
                        tag,
                        MapRun.ButtonPinScale);

                if (nowPin != null)
                {
                    MapRun.SMapsui.CreateCallout(
                            nowPin,
                            false, MapRun.PinCalloutType,
                            MapRun.FontSizeButtonCallout,
                            MapRun.CalloutArrowAlignmentButton,
                            MapRun.CalloutArrowWidthHeightButton,
                            false);

                    if (nowPin.Callout != null)
                    {
                        nowPin.Callout.CalloutClicked += Callout_CalloutClicked;
                    }

                    // Inserted at the front of the pin list rather than appended.
                    mapView.Pins.Insert(0, nowPin);
                }

                i++;
            }
        }
    }

    /// <summary>
    /// Resets location pins, those with an empty SubTitle, to the colour their Description gives;
    /// the chosen stop's pin and button pins keep their colours.
    /// </summary>
    private void RestorePinColors()
    {
        if (mapView == null) 
            return;

        if (mapView.Pins == null)
            return;

        if (mapView.Pins.Count <= 0)
            return;

        foreach (var pin in mapView.Pins)
        {
            if (pin == null)
                continue;

            var nowmptag = pin.Tag as MapPinTag;
            if (nowmptag == null)
                continue;

            if (string.IsNullOrWhiteSpace(nowmptag.SubTitle))
            {
                //Location Pin

                var latlon = nowmptag.Tag as LatLon;
                if (latlon == null)
                    continue;

                MapRun.SetPinColor(
                    latlon.Description,
                    pin,
                    Rt.Ins.Res);
            }
        }
    }
}
