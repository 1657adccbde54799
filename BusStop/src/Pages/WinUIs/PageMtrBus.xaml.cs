/*
 * Shows MTR bus data as a chain of grids: the directions in Views1, the routes of the chosen
 * direction in Views2, the stops in Views3, and then the buses of the chosen stop. A map icon
 * turns the buses' coordinates into map stations. Most tap handlers first check
 * ViewModel.IsRunning and return while a load is in progress. They then clear messages, reset the
 * levels below the tapped one, and call a helper that reads data through MtrBusViewModel and
 * rebuilds the next grid with GridTextItemWinUI.MakeChildren. The view model holds the lists
 * (Dirs, Routes, Stops, Buses), titles and messages, while the page keeps the chosen direction and
 * the route and stop texts that UpdateTime_Clicked reuses to reread stops and buses. UI work is
 * wrapped in Rt.Ins.UIAsync and awaited through Task.WhenAny, and the catch and finally blocks
 * reset the busy flags.
 */
using Microsoft.Maui.Controls.Xaml;
using BusStop.HKTrafficLibs;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using QLibUI.Utils.UIs;
using EvroLio.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using IxraTec.ForAllLibs;
using TrafficDataLibs;
using TrafficDataLibs.BusLibs;
using STraffic.STrafficLibs;
using IxraTec.ForAllLibs.MtrForAllLibs.MTR.ViewModels;
using ClassLibs.ClassLib;
using GuiView.Libs.Models;
using GuiView.Libs.Views;
using HKTrafficFaceLibs.FaceLibs;
using SRuntime.Runtimes;
using STraffic.STrafficLibs.MtrLibs.MTR.MTRBus;
using GuiView.Libs.MtrForAllLibs.MTR.Models;
using IxraTec;
using HKTrafficFaceLibs.FaceLibs.Faces;
using Microsoft.Maui.ApplicationModel;
using GuiView.Libs;

namespace BusStop.Pages.WinUIs;

[XamlCompilation(XamlCompilationOptions.Compile)]
/// <summary>
/// PageMtrBus
/// </summary>
public partial class PageMtrBus : ContentPage
{

    #region Fields
    /// <summary>
    /// Resource key of the font size passed to GridTextItemWinUI.MakeChildren for the direction,
    /// route and stop grids built on this page.
    /// </summary>
    private const string FontSize_Body3 = "FontSize_Body3";

    /// <summary>
    /// IsRunning
    /// </summary>
    private volatile bool IsRunning;

    #endregion //Fields

    #region Constructors
    public PageMtrBus()
    {
        InitializeComponent();

        string msghd = PN + $".PageMtrBus ";

        try
        {
            // The page setup is queued on the main thread, and the UI work inside it is wrapped
            // once more in UIAsync bound to this page.
            Rt.Ins.UIMainThread(async () =>
            {
                // Awaiting Task.WhenAny over a single task waits for that task to end but does not
                // rethrow its exception, so a fault inside the wrapped work does not surface at
                // this await.
                await Task.WhenAny
                 (
                    Rt.Ins.UIAsync(this, async () =>
                    {
                        // The navigation bar's back button is hidden on every device. Only on a
                        // watch is a back button turned on through UIHelper, with Img's Clicked
                        // hooked to OnButtonBackClicked.
                        Rt.Ins.SetBackButtonNavigationBar(this, false);
                        if (DeviceInfo.Idiom == DeviceIdiom.Watch)
                        {
                            QLibUI.Utils.UIs.UIHelper.SetHasBackButton(this, true);
                            this.Img.Clicked += OnButtonBackClicked;
                        }

                        // Null tells OnPageLoad that no search item came in; the other constructor
                        // forwards its SearchAllDataItem to the same method.
                        await Task.WhenAny(OnPageLoad(null));
                    })
                 );
            });
        }
        catch
        {

        }

    }

    /// <summary>
    /// Does the same setup as the parameterless constructor, but without the extra UIAsync wrapper,
    /// and passes the given search item on to OnPageLoad.
    /// </summary>
    public PageMtrBus(SearchAllDataItem searchItem)
    {
        InitializeComponent();

        try
        {
            Rt.Ins.UIMainThread(async () =>
            {
                Rt.Ins.SetBackButtonNavigationBar(this, false);
                if (DeviceInfo.Idiom == DeviceIdiom.Watch)
                {
                    QLibUI.Utils.UIs.UIHelper.SetHasBackButton(this, true);
                    this.Img.Clicked += OnButtonBackClicked;
                }

                await Task.WhenAny(OnPageLoad(searchItem));
            });
        }
        catch
        {

        }

    }

    #endregion //Constructors

    #region Properties

    /// <summary>
    /// Prefix of the msghd headers that SetViews1_Tapped and SetViews3_Tapped write to the debug
    /// log when they catch an exception.
    /// </summary>
    private string PN { get; } = "PageMtrBus";

    private MethodTypeSearchFlags MethodType { get; set; } = MethodTypeSearchFlags.None;

    /// <summary>
    /// Built from Rt.Ins. It supplies the CantReadTheData message shown on failed reads and the
    /// navigation to the settings page.
    /// </summary>
    private IxraTec.ForAllLibs.RtsControl RtsCtrl { get; } = new(Rt.Ins);

    /// <summary>
    /// mtr packet
    /// </summary>
    public MtrBusViewModel ViewModel { get; private set; } = new(Rt.Ins, RtConstants.Ins.MTR_LRT_FileNameSpace + RtConstants.Ins.MTR_BusRoute_FileName, RtConstants.Ins.MTR_LRT_FileNameSpace + RtConstants.Ins.MTR_BusStop_FileName);

    /// <summary>
    /// ParamSearch
    /// </summary>
    private SearchAllDataItem ParamSearch { get; set; } = null;
    #endregion //Properties

    #region Functions

    #region Override Functions

    /// <summary>
    /// OnBackButtonPressed
    /// </summary>
    /// <returns></returns>
    protected override bool OnBackButtonPressed()
    {
        // Only defers to the base page; the watch back button is wired separately in the
        // constructors.
        return base.OnBackButtonPressed();
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
    }

    #endregion //Override Functions

    #region On Event Functions

    /// <summary>
    /// Tbi_Setting_Clicked
    /// </summary>
    public ICommand TbiSetting_Clicked_Command => new Command(() =>
    {
        // The property is expression-bodied, so every read builds a new Command. Its action opens
        // PageSettings through RtsCtrl, and a failure only clears the view-model busy flag.
        try
        {

            RtsCtrl.GotoSettingaPage(new PageSettings());

        }
        catch
        {
            ViewModel.IsRunning = false;
        }
    });
    #endregion //On Event Functions

    #region Views_ Event Functions

    private async void Views1_Item_Tapped(object? sender, EventArgs e)
    {
        string msghd = PN + $".Views1_Item_Tapped ";

        try
        {
            // While ViewModel.IsRunning is true the tap is ignored and no message is shown.
            if (ViewModel.IsRunning == true) { return; }

            await Task.WhenAny
            (
                Rt.Ins.UIAsync(this, async () =>
                {
                    // Messages and the lower levels are cleared before SetViews1_Tapped reads the
                    // new direction, so routes and stops of the earlier direction do not stay on
                    // screen beside it.
                    ClearAllOptions();

                    //initialize Views
                    InitView1_2();

                    await Task.WhenAny(SetViews1_Tapped(sender));

                })
            );

        }
        catch
        {
            ViewModel.IsRunning = false;
        }
    }

    private async void Views2_Item_Tapped(object? sender, EventArgs e)
    {
        string msghd = PN + $".Views2_Item_Tapped ";

        try
        {
            // Same guard as the Views1 handler: a tap during a load does nothing.
            if (ViewModel.IsRunning == true) { return; }

            await Rt.Ins.UIAsync
            (
                async () =>
                {
                    await Views2.OnTapped(sender, false, "lbText");

                    // The stop grid and time view are emptied, and the route and stop texts are
                    // blanked. UpdateTime_Clicked will therefore do nothing until a new stop is
                    // chosen.
                    this.Views3.ClearAndHide();
                    this.ViewTime.ResetAllWidthHeightRequest();

                    this.View2Text = string.Empty;
                    this.View3Text = string.Empty;

                    // The sender must resolve to a TextItemLabelTapped, and the view model must
                    // read a non-blank route number from it. If either fails, CantReadTheData is
                    // shown and the busy flag is cleared.
                    TextItemLabelTapped? tt = RtsControl.GetTappedSender<TextItemLabelTapped>(sender);
                    if (tt == null)
                    {
                        ViewModel.Message = RtsCtrl.CantReadTheData;
                        ViewModel.IsRunning = false;
                        return;
                    }

                    string routenum = ViewModel.GetTappedRouteNumber2(tt);
                    if (string.IsNullOrWhiteSpace(routenum))
                    {
                        ViewModel.Message = RtsCtrl.CantReadTheData;
                        ViewModel.IsRunning = false;
                        return;
                    }

                    // Views2Tapped checks the busy flag once more before handing the route number
                    // to ShowView2.
                    await Task.WhenAny( Views2Tapped(routenum) );

                });

        }
        catch
        {
            ViewModel.IsRunning = false;
        }
    }

    private async void Views3_Item_Tapped(object? sender, EventArgs e)
    {
        string msghd = PN + $".Views3_Item_Tapped ";

        try
        {
            if (ViewModel.IsRunning == true) { return; }

            await Rt.Ins.UIAsync(async () =>
            {
                // Messages and the bus list are cleared before the stop is read, so the buses of
                // the earlier stop never appear under the new stop's title.
                ClearAllOptions();

                //initialize Views
                InitView3_1();

                await Task.WhenAny(SetViews3_Tapped(sender));

            });

        }
        catch
        {
            ViewModel.IsRunning = false;
        }
    }

    /// <summary>
    /// Resource text used as the start of each map station's Address; it is read from Rt.Ins.Res on
    /// every access.
    /// </summary>
    private string Schedule => Rt.Ins.Res.Get("Schedule");

    private async void ViewTime_Item_Tapped(object? sender, EventArgs e)
    {
        try
        {
            // Both flags are checked: the view-model flag covers list loads and the page flag
            // covers the map action.
            if (ViewModel.IsRunning == true) { return; }
            if (IsRunning == true) { return; }

            await Task.WhenAny
            (
                Rt.Ins.UIAsync
                (
                    this, async () =>
                    {
                        ClearAllOptions();

                        //initialize Views
                        ViewModel.Message = string.Empty;

                    })
            ).ConfigureAwait(false);

        }
        catch
        {
            ViewModel.IsRunning = false;
            IsRunning = false;
            return;
        }
        finally
        {
            ViewModel.IsRunning = false;
            IsRunning = false;
        }
    }

    /// <summary>
    /// Unlike the other tap handlers, this one makes no busy check. It clears the message, and its
    /// finally resets both busy flags.
    /// </summary>
    private async void Views4_Item_Tapped(object? sender, EventArgs e)
    {
        try
        {
            await Task.WhenAny
            (
                Rt.Ins.UIAsync(this, async () =>
                {
                    //initialize Views
                    ViewModel.Message = string.Empty;

                })
            ).ConfigureAwait(false);

        }
        catch
        {
            ViewModel.IsRunning = false;
            IsRunning = false;
            return;
        }
        finally
        {
            ViewModel.IsRunning = false;
            IsRunning = false;
        }
    }

    private async void MapIcon_Clicked(object? sender, EventArgs e)
    {
        try
        {
            await Task.WhenAny
            (
                Rt.Ins.UIAsync
                (
                    this, async () =>
                    {

                        // These returns leave only the inner lambda, so a click during a load or
                        // another map action draws no map.
                        if (this.ViewModel.IsRunning == true) { return; }
                        if (this.IsRunning == true) { return; }

                        await Task.WhenAny
                        (
                            Rt.Ins.UIAsync(this, () =>
                            {
                                //initialize Views
                                this.ViewModel.MessageBusLocation = string.Empty;

                            })
                        );

                        await Task.WhenAny
                        (
                            Rt.Ins.UIAsync(this, async () =>
                            {
                                await Task.WhenAny
                                (
                                    Rt.Ins.UIAsync(this, async () =>
                                    {
                                        // Buses holds the bus headers of the stop chosen last.
                                        // When it is null, CantGetStationLocationInfo is shown and
                                        // no map opens.
                                        IList<ModelBusesHeader>? buses2 = this.ViewModel.Buses;
                                        if (buses2 != null)
                                        {
                                            await Task.WhenAny
                                            (
                                                Rt.Ins.UIAsync(this, () =>
                                                {
                                                    // The page flag is raised before the stations are
                                                    // gathered, so a second map click meanwhile is
                                                    // refused by the checks above.
                                                    this.IsRunning = true;
                                                })
                                            );

                                            await Task.WhenAny
                                            (
                                                Rt.Ins.UIAsync(this, async () =>
                                                {
                                                    List<Station> stations = new();
                                                    foreach (ModelBusesHeader mm in buses2)
                                                    {
                                                        // Only headers whose Tag is a BusContent carrying
                                                        // BusLocation coordinates can become stations; any
                                                        // other header is passed over silently.
                                                        if (mm.Tag is BusContent cont)
                                                        {
                                                            if (cont.Coordinates is BusLocation loc)
                                                            {
                                                                double? lat = loc.Latitude;
                                                                double? lon = loc.Longitude;
                                                                // NaN, zero and negative coordinates are dropped.
                                                                // For example, latitude 22.3 with longitude 114.2
                                                                // becomes a station, while 0 with 114.2 is skipped
                                                                // because lat > 0 fails.
                                                                if (!double.IsNaN(loc.Latitude) && !double.IsNaN(loc.Longitude) && lat > 0 && lon > 0)
                                                                {
                                                                    // lat and lon were copied from the non-nullable
                                                                    // Latitude and Longitude, so .Value always exists
                                                                    // here.
                                                                    stations.Add(CreateStation(mm, lat.Value, lon.Value));
                                                                }
                                                            }
                                                        }
                                                    }

                                                    // If no header had usable coordinates,
                                                    // CantGetStationLocationInfo is shown instead of
                                                    // opening an empty map.
                                                    if (!CollectionHelper.IsNullOrEmpty(stations))
                                                    {
                                                        // The map title is the MTR bus resource text,
                                                        // then " - ", then the stop text chosen in View3.
                                                        // For example, a stop text of "X" gives "<resource>
                                                        // - X".
                                                        string title = Rt.Ins.Res.Get(ResMenuTraffices.MtrBus) + " - " + View3Text;
                                                        // The map page is built from the title and the
                                                        // station list, and PushPageHelper is given the same
                                                        // MtrBus key and stations when it pushes the page.
                                                        PageMap pgMap = Rt.CreatePageMap(title, ResMenuTraffices.MtrBus, stations, null);
                                                        PushPageHelper.Ins.PushPage(pgMap, ResMenuTraffices.MtrBus, stations, null);

                                                    }
                                                    else
                                                    {
                                                        await Task.WhenAny
                                                        (
                                                            Rt.Ins.UIAsync(this, () =>
                                                            {
                                                                this.ViewModel.MessageBusLocation = CantGetStationLocationInfo;
                                                                this.ViewModel.IsRunning = false;
                                                                this.IsRunning = false;
                                                                return;
                                                            })
                                                        );
                                                    }

                                                    // Both flags are reset once the stations have been
                                                    // handled, whether a map was pushed or the message
                                                    // was shown.
                                                    await Task.WhenAny
                                                    (
                                                        Rt.Ins.UIAsync(this, () =>
                                                        {
                                                            this.ViewModel.IsRunning = false;
                                                            this.IsRunning = false;
                                                            return;
                                                        })
                                                    );

                                                })
                                            );
                                        }
                                        else
                                        {
                                            await Task.WhenAny
                                            (
                                                Rt.Ins.UIAsync(this, () =>
                                                {
                                                    this.ViewModel.MessageBusLocation = CantGetStationLocationInfo;
                                                    this.ViewModel.IsRunning = false;
                                                    this.IsRunning = false;
                                                    return;
                                                })
                                            );

                                        }
                                    })
                                );
                            })
                        );

                        // Flags are reset again after the whole map branch, which also covers the
                        // path where Buses was null.
                        await Task.WhenAny
                        (
                            Rt.Ins.UIAsync(this, () =>
                            {
                                this.ViewModel.IsRunning = false;
                                this.IsRunning = false;
                                return;
                            })
                        );
                    })
            ).ConfigureAwait(false);

        }
        catch
        {
            ViewModel.IsRunning = false;
            IsRunning = false;
            return;
        }
        finally
        {
            ViewModel.IsRunning = false;
            IsRunning = false;
        }
    }

    private async void UpdateTime_Clicked(object? sender, EventArgs e)
    {
        // A running load keeps its busy flag: this return is outside the finally below.
        if (ViewModel.IsRunning == true) { return; }
        try
        {
            // Both the route text and the stop text must be set. They are blanked on a new
            // direction or route tap, so the button stays idle until a stop is chosen again.
            if (string.IsNullOrWhiteSpace(View2Text)) { return; }
            if (string.IsNullOrWhiteSpace(View3Text)) { return; }

            //UpdateTime_Clicked
            if (!InitView2_1()) { return; }

            //initialize Views
            InitView2_2();

            await Task.WhenAny
            (
                Rt.Ins.UIAsync(this, async () =>
                {
                    await Task.WhenAny
                    (
                        Rt.Ins.UIAsync(this, async () =>
                        {
                            // The busy flag is raised before the stop list is reread, so the tap
                            // handlers ignore taps until it is cleared below or in finally.
                            ViewModel.IsRunning = true;

                            // SetStopList takes the direction last chosen in Views1. A null task
                            // or a false result both show NoBusStopList and end the refresh.
                            var task = this.ViewModel.SetStopList(this.mDirection);
                            if (task == null)
                            {
                                await Task.WhenAny
                                (
                                    Rt.Ins.UIAsync(this, () =>
                                    {
                                        this.ViewModel.Message = NoBusStopList;
                                        this.ViewModel.IsRunning = false;
                                        return;
                                    })
                                );
                                return;
                            }

                            bool IsGetRouteResult = await task;
                            if (task == null)
                            {
                                await Task.WhenAny
                                (
                                    Rt.Ins.UIAsync(this, () =>
                                    {
                                        this.ViewModel.Message = NoBusStopList;
                                        this.ViewModel.IsRunning = false;
                                        return;
                                    })
                                );
                                return;
                            }

                            // A read that ran but reported failure gets the same NoBusStopList
                            // message as a missing task.
                            if (!IsGetRouteResult)
                            {
                                await Task.WhenAny
                                (
                                    Rt.Ins.UIAsync(this, () =>
                                    {
                                        this.ViewModel.Message = NoBusStopList;
                                        this.ViewModel.IsRunning = false;
                                        return;
                                    })
                                );
                                return;
                            }

                            // Views3 is rebuilt from the reread Stops before the stored stop text
                            // is applied again.
                            await Task.WhenAny
                            (
                                Rt.Ins.UIAsync(this, async () =>
                                {
                                    await Task.WhenAny(SetViews3Tapped());
                                })
                            );

                            await Task.WhenAny
                            (
                                Rt.Ins.UIAsync(this, async () =>
                                {
                                    await Task.WhenAny
                                    (
                                        Rt.Ins.UIAsync(this, async () =>
                                        {
                                            // InitView3_1 clears only Buses, so the reread Stops
                                            // stay. InitView3_2 then reapplies the stop text from
                                            // View3Text, and SetBusesList looks up that stop's
                                            // buses. A blank result shows CantReadTheData.
                                            IList<TextItem>? stops = this.ViewModel.Stops;
                                            if (stops != null)
                                            {
                                                InitView3_1();
                                                InitView3_2(View3Text);

                                                string busesResult = this.ViewModel.SetBusesList(View3Text);
                                                if (string.IsNullOrWhiteSpace(busesResult))
                                                {
                                                    this.ViewModel.Message = RtsCtrl.CantReadTheData;
                                                    ViewModel.IsRunning = false;
                                                    return;
                                                }

                                                // SetView3Tapped builds Views3 from ViewModel.Stops
                                                // once more.
                                                await Task.WhenAny(SetView3Tapped(busesResult));
                                            }
                                            else
                                            {
                                                ViewModel.Message = RtsCtrl.CantReadTheData;
                                                ViewModel.IsRunning = false;
                                            }
                                        })
                                    );
                                })
                            );

                            await Task.WhenAny
                            (
                                Rt.Ins.UIAsync(this, () =>
                                {
                                    this.ViewModel.IsRunning = false;
                                    return;
                                })
                            );

                            return;
                        })
                    );
                })
            ).ConfigureAwait(false);

        }
        catch
        {
            ViewModel.IsRunning = false;
            return;
        }
        finally
        {
            ViewModel.IsRunning = false;
        }
    }

    /// <summary>
    /// Checks the busy flag again, because a load may have started between the tap and this call.
    /// </summary>
    private async Task Views2Tapped(string num)
    {
        if (ViewModel.IsRunning == true) { return; }

        await Task.WhenAny
        (
            Rt.Ins.UIAsync
            (
                this, () =>
                {
                    // Reads the stops of the route for the chosen direction (web), then lists them
                    // in Views3 (ShowV2Async -> ShowViews3).
                    ShowView2(num);
                }
            )
        );
    }
    private async Task Views3Tapped(string uiText)
    {
        if (ViewModel.IsRunning == true) { return; }

        await Task.WhenAny
        (
            Rt.Ins.UIAsync
            (
                this, () =>
                {
                    ViewModel.IsRunning = true;

                    ViewModel.IsRunning = false;

                }
            )
        );
    }

    /// <summary>
    /// Rebuilds Views3 from ViewModel.Stops inside a UI call bound to this page.
    /// </summary>
    private async Task SetView3Tapped(string busesResult)
    {
        await Task.WhenAny
        (
            Rt.Ins.UIAsync
            (
                this, async () =>
                {
                    await Task.WhenAny(MakeViews3());

                }
            )
        );
    }

    #endregion //Views_ Event Functions

    #region Tool Functions

    #region Init Functions

    /// <summary>
    /// Clears the messages the last action left (LbMsg, LbBusLocationMessage).
    /// </summary>
    private void ClearAllOptions()
    {
        ViewModel.Message = string.Empty;
        ViewModel.MessageBusLocation = string.Empty;
    }

    /// <summary>
    /// Before the routes of a new direction are read: the route and stop views, the bus list and
    /// the remarks are emptied and hidden, and their titles go back to the defaults.
    /// </summary>
    private void InitView1_2()
    {
        Views2.ClearAndHide();
        Views3.ClearAndHide();
        ViewTime.ResetAllWidthHeightRequest();
        LbFooterRemarks.IsVisible = false;
        // ClearViews and ClearMsg take the same four flags in the same order. Dirs and Title1 are
        // kept so the direction list and its title stay, and the route, stop and bus levels are
        // reset.
        ClearViews(false, true, true, true);
        ClearMsg(false, true, true, true);
    }

    /// <summary>
    /// Sets Buses to null, resets titles 3 and 4, then stores the network state text in MessageNet.
    /// It returns false when the view model reports a net error. UpdateTime_Clicked stops on false;
    /// SetViews1_Tapped does not look at the result.
    /// </summary>
    private bool InitView2_1()
    {
        ClearViews(false, false, false, true);

        ClearMsg(false, false, true, true);

        ViewModel.MessageNet = Rt.Ins.IsNetConnectedString();
        if (ViewModel.IsNetError()) { return false; }

        return true;
    }

    /// <summary>
    /// Before a refresh, the stop and bus titles return to their defaults and the messages and
    /// ViewIndexText are blanked.
    /// </summary>
    private void InitView2_2()
    {
        ViewModel.TitleDefault3();
        ViewModel.TitleDefault4();

        ViewModel.Message = string.Empty;

        if (IsUseFooterVisible)
        {

        }

        ViewModel.MessageBusLocation = string.Empty;

        this.ViewIndexText = string.Empty;
        // The route, stop and bus lists are all emptied. This stops a refresh from mixing results
        // from the earlier direction.
        ViewModel.ClearRouteStopBusesList(RouteStopBusesIndex.All);
    }

    /// <summary>
    /// Sets Buses to null twice over, through ClearViews and through
    /// ClearRouteStopBusesList(Buses), and resets title 4. Routes and Stops are left as they are.
    /// </summary>
    private void InitView3_1()
    {
        ClearViews(false, false, false, true);
        ClearMsg(false, false, false, true);

        // Unlike InitView2_2, only the bus list is cleared here: the stop list is read next.
        ViewModel.ClearRouteStopBusesList(RouteStopBusesIndex.Buses);
        ViewModel.TitleDefault4();
    }

    /// <summary>
    /// Records the chosen stop. View3Text takes uiText and Title3 becomes "&lt;Stop text&gt;: X"
    /// for a uiText of "X". Buses is nulled so the new stop's list replaces the old one.
    /// </summary>
    private void InitView3_2(string uiText)
    {
        ViewModel.Message = string.Empty;

        if (IsUseFooterVisible)
        {

        }

        ViewModel.MessageBusLocation = string.Empty;

        View3Text = uiText;
        ViewModel.Title3 = SetTitle(Rt.Ins.Res.Get("Stop"), uiText);
        ViewModel.Buses = null;
    }

    /// <summary>
    /// Each true flag sets one list to null: v1 Dirs, v2 Routes, v3 Stops, v4 Buses. False leaves
    /// that list untouched.
    /// </summary>
    private void ClearViews(bool v1, bool v2, bool v3, bool v4)
    {
        if (v1)
        {
            ViewModel.Dirs = null;
        }

        if (v2)
        {
            ViewModel.Routes = null;
        }

        if (v3)
        {
            ViewModel.Stops = null;
        }

        if (v4)
        {
            ViewModel.Buses = null;
        }
    }
    /// <summary>
    /// Each true flag restores one title: msg1 to msg4 call TitleDefault1 to TitleDefault4 on the
    /// view model.
    /// </summary>
    private void ClearMsg(bool msg1, bool msg2, bool msg3, bool msg4)
    {
        if (msg1)
        {
            ViewModel.TitleDefault1();
        }

        if (msg2)
        {
            ViewModel.TitleDefault2();
        }

        if (msg3)
        {
            ViewModel.TitleDefault3();
        }

        if (msg4)
        {
            ViewModel.TitleDefault4();
        }
    }

    /// <summary>
    /// Joins a label and a value with ": ". For example, "Route" and "12" give "Route: 12".
    /// </summary>
    private string SetTitle(string type, string content)
    {
        return $"{type}: {content}";
    }

    /// <summary>
    /// The station is labelled with the Schedule resource text and the bus index.
    /// </summary>
    private Station CreateStation(ModelBusesHeader hdr, double lat, double lon)
    {
        // Latitude and Longitude are set after the initializer. MapIcon_Clicked passes only values
        // it has already checked to be positive and not NaN.
        Station station = new()
        {
            Index = hdr.Index,
            Address = Schedule + " " + hdr.Index
        };
        station.Latitude = lat;
        station.Longitude = lon;
        return station;
    }
    #endregion //Init Functions

    #region Views_ Functions

    private async Task MakeViews1()
    {
        await Rt.Ins.UIAsync
        (
            () =>
            {
                // Directions are laid out two per row, and a tap on any cell goes to
                // Views1_Item_Tapped.
                int columnCount = 2;
                GridTextItemWinUI.MakeChildren(this.Views1, ViewModel.Dirs, true, columnCount, FontSize_Body3, Views1_Item_Tapped);
            }
        );
    }

    private async Task MakeViews2()
    {
        await Rt.Ins.UIAsync
        (
           () =>
           {
               // Routes take one cell per row, and a tap goes to Views2_Item_Tapped.
               int columnCount = 1;
               GridTextItemWinUI.MakeChildren(this.Views2, ViewModel.Routes, true, columnCount, FontSize_Body3, Views2_Item_Tapped);
           }
        );
    }

    /// <summary>
    /// Text of the chosen direction. SetViews1_Tapped sets it together with Title1 and blanks it at
    /// the start of each direction tap.
    /// </summary>
    public string View1Text { get; set; }

    /// <summary>
    /// Text of the chosen route. It is blanked on each direction or route tap, and
    /// UpdateTime_Clicked needs it non-blank.
    /// </summary>
    public string View2Text { get; set; }

    /// <summary>
    /// Stop name. InitView3_2 sets it, and it feeds SetBusesList and the map title.
    /// </summary>
    public string View3Text { get; set; }
    public string ViewIndexText { get; set; }

    private async Task MakeViews3()
    {

        await Rt.Ins.UIAsync
        (
            () =>
            {
                // Traditional Chinese cultures (zh_Hant_HK and zh_Hant_TW) get two stop columns;
                // every other culture gets one.
                int columnCount = STraffic.STrafficLibs.RTRunner.Ins.GetUICulture() switch
                {
                    EvroLio.Utils.UICultureFlags.zh_Hant_HK or EvroLio.Utils.UICultureFlags.zh_Hant_TW => 2,
                    _ => 1
                };
                GridTextItemWinUI.MakeChildren(this.Views3, ViewModel.Stops, true, columnCount, FontSize_Body3, Views3_Item_Tapped);
            }
        );
    }
    #endregion //Views_ Functions

    #region Directions

    /// <summary>
    /// Direction chosen in Views1. It is set to None at the start of each Views1 tap, and
    /// UpdateTime_Clicked hands it to SetStopList.
    /// </summary>
    private Direction mDirection { get; set; }

    private string ToDirectionText
    {
        get
        {
            if (mDirection == Direction.O) { return string.Empty; }
            return mDirection switch
            {
                Direction.I => Rt.Ins.Res.Get(direction.inbound),//inbound
                _ => Rt.Ins.Res.Get(direction.outbound),//outbound
            };
        }
    }

    /// <summary>
    /// The direction chosen in Views1, whose items come from ViewModel.CreateDirections: each a
    /// TextItem whose Tag is its Direction.
    /// </summary>
    private sealed class ModelDir
    {
        public Direction Direction { get; init; }
    }

    private static class ModelDirControl
    {
        /// <summary>
        /// The direction of the tapped Views1 cell, or null when its TextItem holds none.
        /// </summary>
        public static ModelDir? GetTapped(object? sender)
        {
            // Only a TextItem whose Tag is a boxed Direction yields a ModelDir. A missing TextItem
            // or any other Tag gives null, and SetViews1_Tapped then leaves the direction at None.
            if (RtsControl.GetTappedSenderTextItem(sender)?.Tag is Direction dir)
            {
                return new ModelDir { Direction = dir };
            }
            return null;
        }

        /// <summary>
        /// The direction's text, as ViewModel.CreateDirections names it.
        /// </summary>
        public static string GetDirText(Direction dir)
        {
            return dir switch
            {
                Direction.I => Rt.Ins.Res.Get(direction.inbound),
                Direction.O => Rt.Ins.Res.Get(direction.outbound),
                _ => string.Empty,
            };
        }
    }

    #endregion //Directions

    #region Walking

    /// <summary>
    /// CantGetStationLocationInfo
    /// </summary>
    private string CantGetStationLocationInfo => Rt.Ins.Res.Get("CantGetStationLocationInfo");

    /// <summary>
    /// NoBusStopList
    /// </summary>
    private string NoBusStopList => Rt.Ins.Res.Get("NoBusStopList");

    /// <summary>
    /// NoBusLocation
    /// </summary>
    private string NoBusLocation => Rt.Ins.Res.Get("NoBusLocation");

    /// <summary>
    /// NoBusStopAround
    /// </summary>
    private string NoBusStopAround => Rt.Ins.Res.Get("NoBusStopAround");
    #endregion //Walking

    #region itemTappeds

    private async Task SetViews3_Tapped(object? sender)
    {
        string msghd = PN + $".SetViews3_Tapped ";

        try
        {
            // The tapped stop cell must carry its TextItem (ModelTimeSource). If it does not,
            // Rt.Ins.Invalid is shown and the busy flag is cleared.
            ModelTimeSource? t = ModelTimeSource.FromTapped(sender);
            if (t == null)
            {
                ViewModel.Message = Rt.Ins.Invalid;
                ViewModel.IsRunning = false;
                return;
            }

            // The stop name is kept in ViewModel.Time and passed on as the text whose buses are
            // listed.
            ViewModel.Time = t.ToShowText;
            await GetTimeTripBlockResult_ViewTime_Tapped(t, ViewModel.Time);
        }
        catch (Exception ex)
        {
            // The exception text is written to the debug log behind the msghd header, then copied
            // to the clipboard.
            string msg = ex.ToMessageString();
            DebugGeter.Get.WriteLine($"{PN}.{msghd} Exception={msg}");
            // The discard starts the clipboard write without awaiting it, so the handler does not
            // wait on the clipboard.
            _ = QLibUI.Utils.XFs.XFHelper.SetClipboardTextAsync(msg);
        }
    }

    private async Task SetViews1_Tapped(object? sender)
    {
        string msghd = PN + $".SetViews1_Tapped ";

        try
        {
            bool IsOk = false;

            // The direction is reset to None first. If the tapped item is not a ModelDir, the page
            // is left with no direction and an empty title.
            this.mDirection = Direction.None;
            ViewModel.Title1 = this.View1Text = "";

            ModelDir? d = ModelDirControl.GetTapped(sender);
            if (d == null) { return; }

            mDirection = d.Direction;
            // For example, a tapped Direction.I puts the inbound resource text into both Title1
            // and View1Text.
            ViewModel.Title1 = this.View1Text = ModelDirControl.GetDirText(this.mDirection);

            // Route and stop texts are blanked, so UpdateTime_Clicked stays idle until a new route
            // and stop are chosen.
            this.View2Text = "";
            this.View3Text = "";

            // Clears the bus list and titles 3 and 4 and stores the network text; its true or
            // false result is not used here.
            InitView2_1();

            // DoLoadViews2_ClickView1 raises ViewModel.IsRunning, and the reset further down
            // lowers it again.
            await DoLoadViews2_ClickView1(this.View1Text);

            // Only a real direction (not None) lets the route, stop and bus views and their titles
            // be cleared. Clearing happens after DoLoadViews2_ClickView1 has run.
            if (this.mDirection != Direction.None)
            {
                IsOk = true;
            }

            if (IsOk == false)
            {
                return;
            }

            // Routes, stops and buses are set to null and titles 2 to 4 restored. The busy flag
            // raised while loading the routes is then cleared.
            ClearViews(false, true, true, true);
            ClearMsg(false, true, true, true);
            ViewModel.IsRunning = false;
        }
        catch (Exception ex)
        {
            string msg = ex.ToMessageString();
            DebugGeter.Get.WriteLine($"{PN}.{msghd} Exception={msg}");
            _ = QLibUI.Utils.XFs.XFHelper.SetClipboardTextAsync(msg);

            // Any exception also clears the busy flag, so later taps are not locked out.
            ViewModel.IsRunning = false;
        }
    }

    /// <summary>
    /// Lists the buses of the chosen stop: RefreshBusesList_Tapped -> ViewModel.SetBusesList.
    /// </summary>
    private Task GetTimeTripBlockResult_ViewTime_Tapped(ModelTimeSource source, string uiText)
    {
        // The stop is remembered in ModelTimeSource, which Img_Clicked clears, before the buses
        // are refreshed. The method returns Task.CompletedTask right after calling
        // RefreshBusesList_Tapped.
        this.ModelTimeSource = source;
        RefreshBusesList_Tapped(source, uiText);
        return Task.CompletedTask;
    }

    /// <summary>
    /// Reads the routes of the chosen direction from the bundled route file and lists them in
    /// Views2. The caller clears the busy flag.
    /// </summary>
    private async Task DoLoadViews2_ClickView1(string view1Text)
    {
        // The busy flag is raised before the routes are read, so taps are ignored during the read.
        // The routes then feed the one-column Views2 grid.
        ViewModel.IsRunning = true;
        await ViewModel.CreateRoutes2Async(this.mDirection);
        await MakeViews2();
    }

    /// <summary>
    /// The stop list was read again: Views3 is rebuilt from it.
    /// </summary>
    private Task SetViews3Tapped()
    {
        return MakeViews3();
    }

    #endregion //itemTappeds

    #region OnClicks

    /// <summary>
    /// Img_Clicked
    /// </summary>
    private async void Img_Clicked(object? sender, EventArgs e)
    {
        await Task.WhenAny
        (
            Rt.Ins.UIAsync
            (
                async () =>
                {
                    ClearAllOptions();

                    //initialize Views
                    ViewModel.Message = string.Empty;

                    // Forgets the stop remembered by GetTimeTripBlockResult_ViewTime_Tapped.
                    this.ModelTimeSource = null;
                }
            )
        );
    }

    /// <summary>
    /// Last stop chosen in Views3. It is null until a stop is tapped, and null again after
    /// Img_Clicked.
    /// </summary>
    private ModelTimeSource? ModelTimeSource { get; set; } = null;

    /// <summary>
    /// Volatile flag read by InitView2_2 and InitView3_2; it starts true.
    /// </summary>
    private volatile bool IsUseFooterVisible = true;

    private async void FooterClicked(object? sender, EventArgs e)
    {
        try
        {
            // Runs an empty UI action. Only the catch does any work, and it resets both busy
            // flags.
            await Task.WhenAny
            (
                 Rt.Ins.UIAsync(async () =>
                 {
                 })
            ).ConfigureAwait(false);

        }
        catch
        {
            ViewModel.IsRunning = false;
            IsRunning = false;
            return;
        }
        finally
        {

        }
    }

    #endregion //OnClicks

    #endregion //Tool Functions
    #endregion //Functions
}

/// <summary>
/// The stop chosen in PageMtrBus's Views3: the tapped cell's TextItem from ViewModel.Stops, whose
/// Text is the stop name that ViewModel.SetBusesList looks up.
/// </summary>
internal sealed class ModelTimeSource
{
    /// <summary>
    /// Stop text copied from the tapped TextItem; it stays empty unless FromTapped sets it.
    /// </summary>
    public string ToShowText { get; init; } = string.Empty;

    public static ModelTimeSource? FromTapped(object? sender)
    {
        // Returns null when the sender carries no TextItem, which SetViews3_Tapped turns into the
        // Rt.Ins.Invalid message.
        TextItem? ti = RtsControl.GetTappedSenderTextItem(sender);
        if (ti == null) { return null; }
        return new ModelTimeSource { ToShowText = ti.Text };
    }
}
