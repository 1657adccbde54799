/*
 * A MAUI page for choosing a bus route, direction and stop from pickers and then asking for
 * arrival times. Each constructor first runs InitializeComponent and queues navigation-bar setup
 * on the main thread; the company constructors also queue OnPageLoad. When the route picker
 * changes, the handler fills BusLabel from the route's number and its '>'-separated origin and
 * destination, then calls ReadStop. When the stop picker changes, the handler sets the stop name
 * and calls ReadEta. Search input and search results lead back into the same pickers. The
 * nearby-stop button keeps its result in the shared Rt.Ins.NlbBooster between clicks and reuses
 * that data when the selected stop has not changed.
 */
using HKTrafficFaceLibs.FaceLibs.Faces;
using EvroLio.Utils;
using QLibUI.Utils.UIs;
using SRuntime.Runtimes;
using STraffic.STrafficLibs;
using STraffic.STrafficLibs.BusLibs;
using TrafficDataLibs.BusLibs.NLB;
using TrafficDataLibs.BusLibs;
using IxraTec.ForAllLibs.AllSearchForAllLibs;
using IxraTec.ForAllLibs.AllSearchForAllLibs.Classes;
using IxraTec.ForAllLibs.BusForAllLibs;
using IxraTec.ForAllLibs.RunTimes;
using IxraTec.ForAllLibs;
using IxraTec.ForAllLibs.ViewModels;
using Mapsui.UI;
using Mapsui.UI.Maui;
using System.Windows.Input;
using BusStop.HKTrafficLibs;
using BusStop.HKTrafficLibs.BusLibs;
using ClassLibs.ClassLib;
using GuiView.Libs.Models;
using GuiView.Libs.Views;
using HKTrafficFaceLibs.FaceLibs;
using HKTrafficFaceLibs.FaceLibs.BusLibs;
using Microsoft.Maui.Controls.Xaml;
using Application = Microsoft.Maui.Controls.Application;
using Color = Microsoft.Maui.Graphics.Color;
using ListView = Microsoft.Maui.Controls.ListView;

namespace BusStop.Pages;
using static STraffic.STrafficLibs.RTRunner;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class PageBusNLB2
    : ContentPage
    , ISelectNLBTypeParam
{
    /// <summary>
    /// Binding source for the page. SelectedIndex2 holds the direction choice, ItemsSource6 and
    /// SelectedIndex6 hold search results, ItemsSource4 is cleared on reload, and IsRunning is the
    /// busy flag that blocks repeat nearby-stop searches.
    /// </summary>
    public BusViewModel ViewModel { get; private set; } = new(Rt.Ins);
    private BusDatasReaderV5 BusReader { get; } = Rt.Ins.ReaderV5;
    /// <summary>
    /// Controller owned by this page. Selecting a route from a search result, opening the map and
    /// the toolbar toggles all go through it, and Res reads from its Res.
    /// </summary>
    private BusController Bus { get; } = new();

    public EtaParamOld EtaParamThis { get; set; } = new();
    /// <summary>
    /// Starts at -1 and is passed to SelectCbRouteByString when a route search result is chosen.
    /// </summary>
    public int SearchIndex { get; set; } = -1;
    private string etaMessage = string.Empty;
    /// <summary>
    /// Backing field for ViewCellHeight. The property setter raises PropertyChanged so bound cell
    /// heights update.
    /// </summary>
    private double viewCellHeight = 60;
    private int OneListViewItemHeight { get; set; } = 60;

    /// <summary>
    /// Passed to the route and the stop search-result selection helpers as their upper-case flag.
    /// </summary>
    private bool IsSearchUpperCase { get; set; } = true;
    private bool UseOfflineData { get; } = true;

    private bool FirstStopCall = true;
    /// <summary>
    /// Getter-only and true. So in CbRoute_SelectedIndexChanged a route record is saved only when
    /// MethodType is Free, and the else branch could run only if this value were false.
    /// </summary>
    private bool IsSetRecord { get; } = true;
    public bool UseNearbyStopIcon { get; set; } = true;

    /// <summary>
    /// InitializeComponent must come first so that named controls such as Img exist. The rest is
    /// handed to UIMainThread, and any exception thrown while queuing it is swallowed.
    /// </summary>
    public PageBusNLB2()
    {
        InitializeComponent();

        try
        {
            UIHelper.UIMainThread(async () =>
            {
                await UIHelper.UIAsync(this, () =>
                {
                    Rt.Ins.SetBackButtonNavigationBar(this, false);
                    // On a watch, the back button is shown and Img is wired to
                    // OnButtonBackClicked, which saves records and then pops the page.
                    if (DeviceInfo.Idiom == DeviceIdiom.Watch)
                    {
                        UIHelper.SetHasBackButton(this, true);
                        Img.Clicked += OnButtonBackClicked;
                    }
                });
            });
        }
        catch { }
    }

    /// <summary>
    /// Chains to the parameterless constructor so controls exist first, then queues OnPageLoad for
    /// the company with no search item.
    /// </summary>
    public PageBusNLB2(company_id cid)
        : this()
    {
        try
        {
            UIHelper.UIMainThread(async () =>
            {
                await OnPageLoad(cid, null);
            });
        }
        catch { }
    }
    /// <summary>
    /// Same as the company-only constructor, but passes the search item to OnPageLoad.
    /// </summary>
    public PageBusNLB2(company_id cid, SearchAllDataItem searchItem)
        : this()
    {
        try
        {
            UIHelper.UIMainThread(async () =>
            {
                await OnPageLoad(cid, searchItem);
            });
        }
        catch { }
    }

    // ------------------------------- Page load

    private RTRes Res => Bus.Res;

    #region SearchString SearchCommand
    private ICommand button_Search_Command;
    private ICommand Button_Search_Command
    {
        get
        {
            // The command is built on first access and cached in the backing field, so later reads
            // return the same instance.
            if (button_Search_Command == null)
            {
                // Animates btnSearch when it exists, then runs Search on the search bar text. If
                // anything throws, IsRunning is reset so the busy state does not stay on.
                button_Search_Command = new Command(async () =>
                {
                    try
                    {
                        await UIHelper.UIAsync(this, async () =>
                        {
                            var ctrl = btnSearch;
                            if (ctrl != null)
                            {
                                await UIHelper.ImageButtonAnimation(ctrl);
                            }
                            await Search(SearchBarMain.Text);
                        });
                    }
                    catch
                    {
                        ViewModel.IsRunning = false;
                    }
                });
            }
            return button_Search_Command;
        }
    }
    #endregion SearchString SearchCommand

    #region property

    private bool IsDev { get; set; }
    private string StrNoArrivalTime => Rt.Ins.Res.Get(BusLang.Text7);

    private company_id Company { get; set; }
    private direction Direction { get; set; }
    /// <summary>
    /// Guards the one-time work in OnAppearing. It is set back to false on a back press, and also
    /// when that work throws, so the next appearance tries again.
    /// </summary>
    private bool IsOnAppearingCalled { get; set; }

    public string EtaMessage
    {
        get => etaMessage;
        // Raises PropertyChanged on every assignment, including when the value is unchanged.
        set
        {
            etaMessage = value;
            OnPropertyChanged(nameof(EtaMessage));
        }
    }
    public double ViewCellHeight
    {
        get => viewCellHeight;
        private set
        {
            viewCellHeight = value;
            OnPropertyChanged(nameof(ViewCellHeight));
        }
    }
    public SelectNLBTypeParam SelectParam { get; set; }
    private bool IsCloseGdSearchAfterSearck { get; set; }
    #endregion property

    private string EtaMsgThis = string.Empty;
    /// <summary>
    /// A notifying property separate from EtaMessage, with its own backing field EtaMsgThis.
    /// Bindings must use the right one of the two names.
    /// </summary>
    public string EtaMsg
    {
        get => EtaMsgThis;
        set
        {
            EtaMsgThis = value;
            OnPropertyChanged(nameof(EtaMsg));
        }
    }
    /// <summary>
    /// Decides whether a route selection is saved as a record. With IsSetRecord true, only Free
    /// writes one.
    /// </summary>
    private MethodTypeSearchFlags MethodType { get; set; }
    private SearchAllDataItem ParamSearch { get; set; }
    private bool IsParamSearchSelectedRoute { get; set; }
    private bool IsParamSearchSelectedStop { get; set; }

    // ------------------------------- Event

    #region Button event
    private void OnButtonBackClicked(object sender, EventArgs e)
    {
        try
        {
            // Records are saved before the pop is awaited, so they are stored while this page is
            // still the current one.
            Rt.Ins.UIMainThread(async () =>
            {
                OnBackPressSaveRecords();
                await QLibUI.Utils.UIs.UIHelper.UIAsync(this, () =>
                    IxraTec.ForAllLibs.PushPageHelper.Ins.Pop());
            });
        }
        catch { }
    }
    #endregion Button event

    #region picker - double click
    /// <summary>
    /// Applies only on a watch. The picker width is RootLayout width minus a 40-unit margin, minus
    /// the label width as well when devLabelWidth is set. Example: RootLayout 300 and label 80 give
    /// pWidth 260, which is over 80, so the width is 300-40-80 = 180. A 300-wide label fails that
    /// test and gives 260.
    /// </summary>
    private void SetPickerWidth(bool devLabelWidth, Picker picker, Label? label = null)
    {
        if (DeviceInfo.Idiom == DeviceIdiom.Watch)
        {
            var devWidth = 0D;
            if (label != null)
            {
                devWidth = label.Width;
            }
            // Clamps a negative label width to zero; MAUI reports -1 before layout has run.
            if (devWidth < 0)
            {
                devWidth = 0;
            }

            // Widths of 100 or less are skipped, which includes the -1 that MAUI reports before
            // layout. In that case WidthRequest is left unchanged.
            if (RootLayout.Width > 100)
            {
                if (devLabelWidth)
                {
                    var pWidth = RootLayout.Width - 40;
                    if (pWidth > devWidth)
                    {
                        picker.WidthRequest = RootLayout.Width - 40 - devWidth;
                    }
                    else
                    {
                        picker.WidthRequest = RootLayout.Width - 40;
                    }
                }
                else
                {
                    picker.WidthRequest = RootLayout.Width - 40;
                }
            }
        }
    }
    #endregion picker - double click

    private static void SetEvents(bool start)
    {
    }

    /// <summary>
    /// async void override. The body runs inside UIAsync and returns early when no company is set
    /// or the work has already run once.
    /// </summary>
    protected override async void OnAppearing()
    {
        base.OnAppearing();

        try
        {
            await UIHelper.UIAsync(this, () =>
            {
                if (Company == company_id.Null)
                {
                    return;
                }
                if (IsOnAppearingCalled)
                {
                    return;
                }
               

                var isShowRouteDataLabel = PrefersBus.Ins
                    .IsShowOrHideRouteDataLabel;
                IsOnAppearingCalled = true;
            });
        }
        catch
        {
            IsOnAppearingCalled = false;
        }
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
    }

    /// <summary>
    /// Clears IsOnAppearingCalled so that a later appearance repeats its setup. The cleanup is
    /// handed to UIMainThread and the base result is returned. SearchAll uses a null-conditional
    /// call because it exists only after a nearby-stop search.
    /// </summary>
    protected override bool OnBackButtonPressed()
    {
        IsOnAppearingCalled = false;

        UIHelper.UIMainThread(() =>
        {
            SetEvents(false);
            OnBackPressSaveRecords();
            SearchAll?.Cleanup();
        });

        return base.OnBackButtonPressed();
    }

    #region view time item tapped
    private void ViewTime_Item_Tapped(object sender, EventArgs e)
    {
    }
    #endregion view time item tapped

    #region cb
    private void CbCompany_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            var picker = sender as Picker;
            if (picker != null)
            {
                _ = picker.SelectedIndex;
            }
        }
        catch { }
    }
    private void CbDirection_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            // A negative index, such as while items are being reset, is ignored. A sender that is
            // not a Picker skips this guard.
            if (sender is Picker picker)
            {
                if (picker.SelectedIndex < 0)
                {
                    return;
                }
            }


            // Saves the chosen direction index into preferences, then rebuilds Direction from
            // cbDirection for the calls that follow, which pass Company and Direction.
            UIHelper.UIMainThread(() =>
            {
                PrefersBus.Ins.BusDirectionNLB = ViewModel.SelectedIndex2;
                Direction = IxraTec.ForAllLibs
                    .BusForAllLibs.ControllerStatic.GetDirection(cbDirection);
            });
        }
        catch { }
    }
    /// <summary>
    /// Only a Picker with a valid selection whose item is a TextTag continues. Everything after
    /// that runs in a main-thread lambda that ends by awaiting ReadStop.
    /// </summary>
    private void CbRoute_SelectedIndexChanged(object sender, EventArgs e)
    {
        Picker? picker;
        try
        {
            picker = sender as Picker;
            if (picker == null) return;
            if (picker.SelectedIndex < 0) return;

            UIHelper.UIMainThread(async () =>
            {
                var listItem = picker.SelectedItem as TextTag;
                if (listItem == null) return;

                // Saves the record before the Tag2 check, so an item without a RouteNLB tag is
                // still recorded.
                if (IsSetRecord)
                {
                    if (MethodType == MethodTypeSearchFlags.Free)
                    {
                        PrefersBus.Ins.SetFullRouteRecord(Company, Direction, listItem.Text);
                    }
                }
                else
                {
                    PrefersBus.Ins.SetFullRouteRecord(Company, Direction, listItem.Text);
                }

                // The route data travels in Tag2. If it is not a RouteNLB, the handler stops here
                // and leaves the labels and the time view unchanged.
                var itemInfo = listItem.Tag2 as RouteNLB;
                if (itemInfo == null) return;

                // The ETA text and time view are cleared before the labels and the stop reading
                // change, so values from the previous route are not shown.
                EtaMessage = string.Empty;
                ClearViewTime(false);

                {
                    var routeNo = Trim(itemInfo.RouteNo);
                    BusLabel.BusNumber = routeNo;

                    // Example: "A > B" splits into "A " and " B", which are trimmed to origin A
                    // and destination B. A name without '>' gives one part, which leaves the
                    // previous origin and destination in place. Parts after the second are
                    // ignored.
                    var parts = itemInfo.RouteName.Split('>');
                    if (!CollectionHelper.IsNullOrEmpty(parts))
                    {
                        if (parts.Length >= 2)
                        {
                            BusLabel.OrigName = Trim(parts[0]);
                            BusLabel.DestName = Trim(parts[1]);
                        }
                    }
                }

                // Passes false here. The bus-stop search-result path passes true.
                await ReadStop(false);
            });
        }
        catch { }
    }

    private void CbStop_SelectedIndexChanged(object sender, EventArgs e)
    {
        Picker? picker;
        try
        {
            picker = sender as Picker;
            if (picker == null) return;
            if (picker.SelectedIndex < 0) return;

            UIHelper.UIMainThread(async () =>
            {
                var listItem = picker.SelectedItem as TextTag;
                if (listItem == null) return;

                // The stop data travels in Tag2 as a StopNLB. Any other type ends the handler
                // before the label changes or ReadEta runs.
                var itemInfo = listItem.Tag2 as StopNLB;
                if (itemInfo == null) return;

                BusLabel.StopName = Trim(itemInfo.StopName);

                await ReadEta();
            });
        }
        catch { }
    }
    #endregion cb

    #region search



    private void SearchBar_SearchButtonPressed(object sender, EventArgs e)
    {
        try
        {
            UIHelper.UIMainThread(async () =>
            {
                // Only a SearchBar sender is searched; it uses its own Text, whereas the search
                // command reads SearchBarMain.
                if (sender is SearchBar bar)
                {
                    await Search(bar.Text);
                }
            });
        }
        catch
        {
            ViewModel.IsRunning = false;
        }
    }
    private void CbSearchResult_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            UIHelper.UIMainThread(async () =>
            {
                // Returns when nothing is selected or when the route picker has no items, because
                // both result types are applied to cbRoute.
                if (ViewModel.SelectedIndex6 < 0)
                {
                    return;
                }
                if (UIHelper.IsItemsEmpty(cbRoute))
                {
                    return;
                }

                var searchResult = ViewModel.ItemsSource6;
                if (searchResult is not null)
                {
                    SearchResult? result = null;

                    // Checks the index against the result count before reading, so a selection
                    // left over from an older result list yields null and returns.
                    if (
                        ViewModel.SelectedIndex6 >= 0 &&
                        ViewModel.SelectedIndex6 < searchResult.Count)
                    {
                        result = searchResult[ViewModel.SelectedIndex6];
                    }

                    if (result == null) return;

                    switch (result.TypeResult)
                    {
                        case SearchResultType.Route:
                            {
                                // The route is chosen by the trimmed display text of the selected
                                // result item, not by the result object. The concatenation with
                                // string.Empty turns a null item into an empty string.
                                Bus.SelectCbRouteByString(cbRoute, cbStop, cbSearchResult,
                                    (string.Empty + cbSearchResult.Items[ViewModel.SelectedIndex6]).Trim(),
                                    false, IsSearchUpperCase, SearchIndex, Rt.Ins);
                            }
                            break;
                        case SearchResultType.BusStop:
                            {
                                // A stop result must carry a RouteIdStopNLB in Tag. The helper
                                // selects the matching route in cbRoute, and returns null to
                                // abort.
                                var v = result.Tag as RouteIdStopNLB;
                                if (v == null) return;

                                SelectParam = ControllerStatic.SelectRouteSearchStopResultNLB(cbRoute, v, IsSearchUpperCase);
                                if (SelectParam == null) return;

                                // Stops are read here only when the helper reports SameIndex.
                                // Otherwise nothing more happens in this handler.
                                if (SelectParam.SameIndex)
                                {
                                    await ReadStop(true);
                                }
                            }
                            break;
                    }
                }
            });
            // This runs right after the selection work is queued, not after it finishes, so the
            // panel can hide before the pickers update.
            if (IsCloseGdSearchAfterSearck)
            {
                UIHelper.UIMainThread(() => gdSearch.IsVisible = false);
            }
        }
        catch { }
    }
    #endregion search

    private void UseCoordinateSearch_Toggled(object sender, ToggledEventArgs e)
    {
    }

    #region fun button

    private async void MapIcon_Clicked(object sender, EventArgs e)
    {
        try
        {
            await UIHelper.UIAsync(this, async () =>
            {
                var ctrl = sender as ImageButton;
                if (ctrl != null)
                {
                    await UIHelper.ImageButtonAnimation(ctrl);
                }
                // Opens the map from the current route and stop picker state together with Company
                // and Direction.
                Bus.CreatePageMapForAllSingle(cbRoute, cbStop,
                    Company, Direction, Rt.Ins);
            });
        }
        catch { }
    }
    private async void Button_UpdateTime_Clicked(object sender, EventArgs e)
    {
        try
        {
            // ReadEta is reached only when both the route and the stop pickers have items.
            if (cbRoute.Items == null) return;
            if (cbRoute.Items.Count <= 0) return;

            if (cbStop.Items == null) return;
            if (cbStop.Items.Count <= 0) return;

            await UIHelper.UIAsync(this, async () =>
            {
                var ctrl = sender as ImageButton;
                if (ctrl != null)
                {
                    await UIHelper.ImageButtonAnimation(ctrl);
                }
                await ReadEta();
            });
        }
        catch { }
    }
    private async void ToolbarItem_Search_Clicked(object sender, EventArgs e)
    {
        try
        {
            await UIHelper.UIAsync(this, () =>
            {
                // In dev mode the button calls ReadAllStops instead of toggling the search panel.
                if (IsDev)
                {
                    ReadAllStops();
                    return;
                }
                Bus.ToolbarItem_Search_Clicked(gdSearch, tbiSearch);
            });
        }
        catch { }
    }

    private async void ToolbarItem_Reload_Clicked(object sender, EventArgs e)
    {
        try
        {
            await UIHelper.UIAsync(this, async () =>
            {
                // Clears the previous list, the ETA text and the time view, then calls ReadRoute
                // with the NLB all-route list file name.
                ViewModel.ItemsSource4 = null;
                EtaMessage = string.Empty;
                ClearViewTime(true);
                await ReadRoute(RtConstants.Ins.NLB_AllRouteList_FileName);
            });
        }
        catch { }
    }

    private async void ToolbarItem_BusLabel_Clicked(object sender, EventArgs e)
    {
        try
        {
            await UIHelper.UIAsync(this, () =>
            {
                Bus.ToolbarItem_BusLabel_Clicked(Company, TbiBusLabel, BusLabel, PrefersBus.Ins);
            });
        }
        catch { }
    }

    private async void ToolbarItem_Settings_Clicked(object sender, EventArgs e)
    {
        try
        {
            await UIHelper.UIAsync(this, () =>
            {
                var page = new PageSettings();
                IxraTec.ForAllLibs.PushPageHelper.Ins
                    .PushPage(page, false);
            });
        }
        catch { }
    }

    #endregion fun button

    #region switch
    private void SwIsAdvanceSearch_Toggled(object sender, ToggledEventArgs e)
    {
        try
        {
            // Writes the switch value straight into the shared preferences.
            Prefers.Ins.IsAdvanceSearch = e.Value;
        }
        catch { }
    }
    #endregion switch

    #region Search Nearby Stations
    /// <summary>
    /// Created on the first nearby search that reaches it and reused afterwards;
    /// OnBackButtonPressed calls its Cleanup.
    /// </summary>
    private SSearchAll? SearchAll { get; set; }
    private NearbyStopMapParam CreateNewMapParam(ControlThisHelper ctrlHpr)
    {
        // Builds a map parameter whose Stop comes from the current route and stop selection,
        // company, direction and resources.
        return new NearbyStopMapParam()
        {
            Stop = ctrlHpr.CbStopToStationLatLonNLB(
                                cbRoute, cbStop, Company, Direction,
                                Rt.Ins.Res),
        };
    }
    private async void NearbyStopIcon_Clicked(object sender, EventArgs e)
    {
        try
        {
            // IsRunning blocks a second run while one is in progress. It is set inside, and each
            // exit path shown clears it.
            if (ViewModel.IsRunning) return;

            await UIHelper.UIAsync(this, async () =>
            {
                var same = false;
                var delay = 100;
                ViewModel.IsRunning = true;
                await Task.Delay(delay);
                await UIHelper.UIAsync(this, async () =>
                {
                    await Task.Delay(delay);

                    var ctrlHpr = new ControlThisHelper();
                    var booster = Rt.Ins.NlbBooster;
                    // same becomes true only when a MapParam already exists, StringParam is not
                    // blank, a Stop is held, and the string forms of both the new stop and the
                    // held stop equal StringParam. Every other case replaces MapParam with a fresh
                    // one.
                    if (booster.MapParam == null)
                    {
                        booster.MapParam = CreateNewMapParam(ctrlHpr);
                        same = false;
                    }
                    else
                    {
                        var newParam = CreateNewMapParam(ctrlHpr);
                        if (!string.IsNullOrWhiteSpace(booster.StringParam) &&
                            booster.Stop != null &&
                            newParam != null)
                        {
                            if (newParam.Stop != null)
                            {
                                var v1 = NearbyStopBoosterUtils.ToStopSourceTypeString(newParam.Stop);
                                var v2 = NearbyStopBoosterUtils.ToStopSourceTypeString(booster.Stop);

                                if (booster.StringParam == v1 &&
                                    booster.StringParam == v2)
                                {
                                    same = true;
                                }
                                else
                                {
                                    booster.MapParam = CreateNewMapParam(ctrlHpr);
                                    same = false;
                                }
                            }
                            else
                            {
                                booster.MapParam = CreateNewMapParam(ctrlHpr);
                                same = false;
                            }
                        }
                        else
                        {
                            booster.MapParam = CreateNewMapParam(ctrlHpr);
                            same = false;
                        }
                    }

                    // Aborts and clears the busy flag when the booster has no stop or the stop has
                    // no station.
                    if (booster.Stop == null)
                    {
                        ViewModel.IsRunning = false;
                        return;
                    }
                    if (booster.Stop.Station == null)
                    {
                        ViewModel.IsRunning = false;
                        return;
                    }

                    // Stores the current stop's string form, which the next click compares against
                    // to decide same.
                    booster.SetStringParam();

                    SearchAll ??= Rt.Ins.SSearchAllNew();
                    // When the coordinates fail IsLatLonOK, no search runs and no page opens; the
                    // flag is still cleared further down.
                    if (booster.IsLatLonOK())
                    {
                        var latLon = booster.CreateLatLon();
                        SearchAll.IsSkip = false;

                        // For an unchanged stop the cached Datas are reused when present.
                        // Otherwise a new nearby search runs with SearchAll at the booster's
                        // coordinates.
                        if (same)
                        {
                            if (booster.Datas != null)
                            {
                                // 用現有數據即可
                            }
                            else
                            {
                                booster.Datas = await Rt.Ins.SearchNearbyStops(SearchAll, latLon);
                            }
                        }
                        else
                        {
                            booster.Datas = await Rt.Ins.SearchNearbyStops(SearchAll, latLon);
                        }


                        // A null search result ends the run without opening the map.
                        if (booster.Datas == null)
                        {
                            ViewModel.IsRunning = false;
                            return;
                        }

                        // DupDatas runs only on the unchanged-stop path, before the map page is
                        // pushed with the booster's MapParam.
                        if (same)
                        {
                            booster.DupDatas();
                        }

                        PushPageHelper.Ins.PushPage(new PageMapNbs(booster.MapParam), false);
                    }

                    // Normal completion clears the busy flag here. The early returns clear it
                    // themselves, and the outer catch resets it if the call throws.
                    await UIHelper.UIAsync(this, () =>
                    {
                        ViewModel.IsRunning = false;
                    });
                });
            });
        }
        catch
        {
            ViewModel.IsRunning = false;
        }
    }
    #endregion Search Nearby Stations
}
