/*
 * Drives a cascading lookup for one transit mode: district, route code, route variant, direction,
 * stop and finally arrival times, each level filling the list the next level picks from. Each
 * public ViewsNProc step marks the model busy, clears every list and title below its own level,
 * checks the network, reads data through the shared Reader, publishes the next list and then may
 * open the next level by itself. In Normal or None mode a level opens on its own when the choice
 * is unambiguous. In Search mode the first pass at each level opens the item matching the pending
 * search result taken from the page. One-shot flags make that search-driven choice happen only
 * once per level, after which the normal rules apply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ClassLibs.ClassLib;
using GuiView.Libs.Models;
using HKTrafficFaceLibs.FaceLibs;
using HKTrafficFaceLibs.FaceLibs.Faces;
using EvroLio.Utils;
using SRuntime.Runtimes;
using STraffic;
using STrafficLibs = STraffic.STrafficLibs;
using STraffic.STrafficLibs;
using STraffic.STrafficLibs.GmbLibs;
using STraffic.STrafficLibs.GmbLibs.Gmb;
using IxraTec.ForAllLibs.AllSearchForAllLibs;
using IxraTec.ForAllLibs.GmbForAllLibs;

namespace IxraTec.ForAllLibs.ViewModels
{
    /// <summary>
    /// View model behind the page; Region, the ItemsSource lists and the Message and Title texts
    /// carry state from one step to the next, so the steps must run in level order.
    /// </summary>
    public class GmbViewModel : RunTimeViewModelBase
    {
        /// <summary>
        /// The page supplies the current MethodType, the pending search parameter, whether the
        /// search label is shown, and the Stops collection that Views4Proc rebuilds.
        /// </summary>
        private IGmbPage gmbPage;
        public IGmbPage GmbPage
        {
            get => gmbPage;
            set => SetProperty(ref gmbPage, value);
        }

        /// <summary>
        /// Stop and nearby-station results both carry a GmbSearchRouteStop tag, which is why the
        /// search branches below treat them with the same matching code.
        /// </summary>
        public static bool IsStopOrNearbyStation(SearchRouteOrStop routeOrStop)
        {
            return routeOrStop.ResultType == SearchResultType.Stop || routeOrStop.ResultType == SearchResultType.NearbyStation;
        }


        /// <summary>
        /// One Reader instance serves every step for the life of the view model.
        /// </summary>
        private Reader ReaderJson { get; } = new Reader();
        /// <summary>
        /// Initialised to true with no setter, and no constructor here assigns it, so the
        /// auto-select branches that test it run whenever their list is non-empty.
        /// </summary>
        private bool IsAutoNext { get; } = true;

        private string message2 = string.Empty;
        private string message3 = string.Empty;
        private string message4 = string.Empty;
        private string message5 = string.Empty;
        private string message6 = string.Empty;
        private string messageSearch = string.Empty;
        private string messageError = string.Empty;
        /// <summary>
        /// Starts at -1 until Views5Proc sets a real height from the number of directions.
        /// </summary>
        private double view4Height = -1;

        public GmbViewModel(IRtThisRunner rtThisRunner, IGmbPage gmbPage)
            : base(rtThisRunner)
        {
            GmbPage = gmbPage;
        }

        /// <summary>
        /// A char plus a string gives the string ": ", which every label prefix below ends with.
        /// </summary>
        private static string ColonSpace => ':' + " ";
        /// <summary>
        /// Localised text shown by MessageNoArrivalTime whenever a step gives up.
        /// </summary>
        private string NoArrivalTime => RtThisRunner.Res.Get("NoArrivalTime");
        /// <summary>
        /// Label prefixes are re-read from resources on each access; for example, if the "District"
        /// resource reads "District", the prefix becomes "District: ".
        /// </summary>
        private string DistrictColonSpace => RtThisRunner.Res.Get("District") + ColonSpace;
        private string RouteColonSpace => RtThisRunner.Res.Get("Route") + ColonSpace;
        private string ScheduleColonSpace => RtThisRunner.Res.Get("Schedule") + ColonSpace;
        public string DirectionColonSpace => RtThisRunner.Res.Get("Direction") + ColonSpace;
        private string StopColonSpace => RtThisRunner.Res.Get("Stop") + ColonSpace;
        private string TimeColonSpace => RtThisRunner.Res.Get("Time") + ColonSpace;

        /// <summary>
        /// District names built by Init; the user's pick here feeds Views1Proc.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<TextItem>? itemsSource1;
        public System.Collections.ObjectModel.ObservableCollection<TextItem>? ItemsSource1
        {
            get => itemsSource1;
            set => SetProperty(ref itemsSource1, value);
        }

        /// <summary>
        /// Route codes for the chosen district, filled by Views1Proc and read by Views2Proc.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<TextItem>? itemsSource2;
        public System.Collections.ObjectModel.ObservableCollection<TextItem>? ItemsSource2
        {
            get => itemsSource2;
            set => SetProperty(ref itemsSource2, value);
        }

        /// <summary>
        /// Route variants for one route code; each item's Tag holds the RouteDefine that Views3Proc
        /// needs.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<TextItem>? itemsSource3;
        public System.Collections.ObjectModel.ObservableCollection<TextItem>? ItemsSource3
        {
            get => itemsSource3;
            set => SetProperty(ref itemsSource3, value);
        }

        /// <summary>
        /// Directions of one route variant; each item's Tag is a UITag that Views4Proc unpacks.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<UIRouteDirection>? itemsSource4;
        public System.Collections.ObjectModel.ObservableCollection<UIRouteDirection>? ItemsSource4
        {
            get => itemsSource4;
            set => SetProperty(ref itemsSource4, value);
        }

        /// <summary>
        /// Stops along one direction; each item's Tag holds the RouteStopDefine that Views5Proc
        /// needs.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<UIRouteStop>? itemsSource5;
        public System.Collections.ObjectModel.ObservableCollection<UIRouteStop>? ItemsSource5
        {
            get => itemsSource5;
            set => SetProperty(ref itemsSource5, value);
        }

        /// <summary>
        /// Arrival rows for one stop, filled by Views5Proc.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<UITextForAll>? itemsSource6;
        public System.Collections.ObjectModel.ObservableCollection<UITextForAll>? ItemsSource6
        {
            get => itemsSource6;
            set => SetProperty(ref itemsSource6, value);
        }

        public string Message2
        {
            get => message2;
            set => SetProperty(ref message2, value);
        }

        public string Message3
        {
            get => message3;
            set => SetProperty(ref message3, value);
        }

        public string Message4
        {
            get => message4;
            set => SetProperty(ref message4, value);
        }

        public string Message5
        {
            get => message5;
            set => SetProperty(ref message5, value);
        }

        public string Message6
        {
            get => message6;
            set => SetProperty(ref message6, value);
        }

        public string MessageSearch
        {
            get => messageSearch;
            set => SetProperty(ref messageSearch, value);
        }

        public string MessageError
        {
            get => messageError;
            set => SetProperty(ref messageError, value);
        }

        /// <summary>
        /// Shared failure path for the steps: most early exits put the localised no-arrival text
        /// into MessageError.
        /// </summary>
        public void MessageNoArrivalTime()
        {
            MessageError = NoArrivalTime;
        }

        /// <summary>
        /// Set only by Views1Proc from the chosen district name; the later steps stop when it is
        /// still None.
        /// </summary>
        private GmbRoutesRegionalType region;
        public GmbRoutesRegionalType Region
        {
            get => region;
            set => SetProperty(ref region, value);
        }

        private string stopNumber;
        /// <summary>
        /// Holds the trimmed route code passed to Views2Proc, set only after the route read returns
        /// a result, and reset to empty at the start of Views1Proc and Views2Proc.
        /// </summary>
        public string StopNumber
        {
            get => stopNumber;
            private set => SetProperty(ref stopNumber, value);
        }

        /// <summary>
        /// Cleared at the start of each step and set to the raw generated timestamp of the last
        /// arrival read in Views5Proc.
        /// </summary>
        private string ReadTimeString { get; set; }

        private bool IsLog { get; }
        private bool ShowDate { get; }

        /// <summary>
        /// Set by Views5Proc to 250 per direction in ItemsSource4, or 0 when there are none.
        /// </summary>
        public double View4Height
        {
            get => view4Height;
            set => SetProperty(ref view4Height, value);
        }

        private string views4LabelText;
        /// <summary>
        /// Has a private setter and is never assigned in this class, so it keeps its default.
        /// </summary>
        public string Views4LabelText
        {
            get => views4LabelText;
            private set => SetProperty(ref views4LabelText, value);
        }

        /// <summary>
        /// One-shot flags for Search mode. The ViewsNProc flags mark that a step has looked for the
        /// searched item at its level, and the Auto flags mark that AutoSelectN has used its
        /// searched item. This class never clears them, so search-driven selection happens at most
        /// once per level per instance.
        /// </summary>
        private volatile bool IsSearchRouteViews2Proc;
        private volatile bool IsSearchRouteAutoViews2Proc;
        private volatile bool IsSearchRouteViews3Proc;
        private volatile bool IsSearchRouteAutoViews3Proc;
        private volatile bool IsSearch4Proc;
        private volatile bool IsSearch4ProcAuto;

        /// <summary>
        /// Paired with ScheduleRowHeight: the route-variant panel is shown with a row height of
        /// 140, or hidden with a height of 0.
        /// </summary>
        private bool isVisibleSchedule;
        public bool IsVisibleSchedule
        {
            get => isVisibleSchedule;
            set => SetProperty(ref isVisibleSchedule, value);
        }

        /// <summary>
        /// Shown only when a direction list has more than one entry and the user must choose.
        /// </summary>
        private bool isVisibleSchedule2;
        public bool IsVisibleSchedule2
        {
            get => isVisibleSchedule2;
            set => SetProperty(ref isVisibleSchedule2, value);
        }


        private int scheduleRowHeight;
        public int ScheduleRowHeight
        {
            get => scheduleRowHeight;
            private set => SetProperty(ref scheduleRowHeight, value);
        }

        /// <summary>
        /// The Index string of the last stop passed to Views5Proc; it is set before that step's
        /// later checks, so it changes even when the step fails afterwards.
        /// </summary>
        public string RouteStopMapIndex { get; private set; }

        /// <summary>
        /// True while no step is running, so a tap may start one.
        /// </summary>
        public bool IsFree => !IsRunning;

        /// <summary>
        /// Each TitleDefaultN resets one title through SetTitle with its localised label prefix,
        /// and the steps then append the chosen value to it.
        /// </summary>
        public void TitleDefault1()
        {
            Title1 = SetTitle(Title1, DistrictColonSpace);
        }

        public void TitleDefault2()
        {
            Title2 = SetTitle(Title2, RouteColonSpace);
        }

        public void TitleDefault3()
        {
            Title3 = SetTitle(Title3, ScheduleColonSpace);
        }

        public void TitleDefault4()
        {
            Title4 = SetTitle(Title4, DirectionColonSpace);
        }

        public void TitleDefault5()
        {
            Title5 = SetTitle(Title5, StopColonSpace);
        }

        public void TitleDefault6()
        {
            Title6 = SetTitle(Title6, TimeColonSpace);
        }

        /// <summary>
        /// Builds the district list in the order Hong Kong Island, Kowloon, New Territories from
        /// the same resource lookups that Views1Proc compares against, so both places must resolve
        /// names the same way.
        /// </summary>
        public void Init()
        {
            var _ = ReadTimeString;
            DistrictType[] districtTypes = { DistrictType.HongKongIsland, DistrictType.Kowloon, DistrictType.NewTerritories };

            List<TextItem>? items = new List<TextItem>();

            foreach (DistrictType districtType in districtTypes)
            {
                var item = new TextItem { Text = RtThisRunner.Res.Get(districtType) };
                items.Add(item);
            }

            // Duplicates are dropped before publishing; a null or empty result clears the list
            // instead of showing an empty one.
            items = items.Distinct().ToList();
            if (CollectionHelper.IsNullOrEmpty(items))
            {
                ItemsSource1 = null;
                return;
            }

            ItemsSource1 = new System.Collections.ObjectModel.ObservableCollection<TextItem?>(items);

        }


        /// <summary>
        /// Each true flag nulls the list at that level; a step passes true for every level below
        /// its own. For example, Views3Proc passes (false, false, false, true, true, true), which
        /// clears directions, stops and arrivals and keeps districts, routes and variants.
        /// </summary>
        private void ClearViews(bool v1, bool v2, bool v3, bool v4, bool v5, bool v6)
        {
            if (v1)
            {
                ItemsSource1 = null;
            }

            if (v2)
            {
                ItemsSource2 = null;
            }

            if (v3)
            {
                ItemsSource3 = null;
            }

            if (v4)
            {
                ItemsSource4 = null;
            }

            if (v5)
            {
                ItemsSource5 = null;
            }

            if (v6)
            {
                ItemsSource6 = null;
            }
        }

        /// <summary>
        /// Flags map to titles 2 to 6 in order; title 1 is reset only by Views1Proc.
        /// </summary>
        private void ClearMsg(bool msg2, bool msg3, bool msg4, bool msg5, bool msg6)
        {
            if (msg2)
            {
                TitleDefault2();
            }

            if (msg3)
            {
                TitleDefault3();
            }

            if (msg4)
            {
                TitleDefault4();
            }

            if (msg5)
            {
                TitleDefault5();
            }

            if (msg6)
            {
                TitleDefault6();
            }
        }

        /// <summary>
        /// Runs the assignment through the runner's UI dispatch so bound controls update on the UI
        /// thread.
        /// </summary>
        public async Task ClearSearchMsg()
        {
            await RtThisRunner.UIAsync(() => { MessageSearch = string.Empty; });
        }

        /// <summary>
        /// Wrapping the single UI task in Task.WhenAny means awaiting it waits for completion but
        /// does not rethrow a failure from the UI dispatch.
        /// </summary>
        public async Task ClearErrorMsg()
        {
            await Task.WhenAny(RtThisRunner.UIAsync(() => { MessageError = string.Empty; }));
        }

        /// <summary>
        /// Used for normal auto-selection of route variants. An empty list hides the schedule
        /// panel; exactly one variant hides it and opens that variant directly; two or more show it
        /// at a row height of 140 so the user picks.
        /// </summary>
        private async Task AutoSelectOrig2(System.Collections.ObjectModel.ObservableCollection<TextItem> items)
        {
            if (IsAutoNext
                )
            {
                if (!CollectionHelper.IsNullOrEmpty(items)
                   )
                {
                    if (items.Count == 1)
                    {
                        IsVisibleSchedule = false;
                        ScheduleRowHeight = 0;
                        await Views3Proc(items[0]);
                    }
                    else
                    {
                        IsVisibleSchedule = true;
                        ScheduleRowHeight = 140;
                    }
                }
                else
                {
                    IsVisibleSchedule = false;
                    ScheduleRowHeight = 0;
                }
            }
        }

        /// <summary>
        /// Same one-or-many rule as AutoSelectOrig2, but without the IsAutoNext and empty checks,
        /// because its callers make them first.
        /// </summary>
        private async Task AutoSelectNormal2(System.Collections.ObjectModel.ObservableCollection<TextItem> items)
        {
            if (items.Count == 1)
            {
                IsVisibleSchedule = false;
                ScheduleRowHeight = 0;
                await Task.WhenAny(Views3Proc(items[0]));
            }
            else
            {
                IsVisibleSchedule = true;
                ScheduleRowHeight = 140;
            }
        }

        /// <summary>
        /// In Search mode the first call opens the searched variant; once
        /// IsSearchRouteAutoViews2Proc is set, later calls fall back to the one-or-many rule.
        /// </summary>
        private async Task AutoSelect2(System.Collections.ObjectModel.ObservableCollection<TextItem> items, TextItem? searchedItem)
        {
            if (IsAutoNext
                )
            {
                if (!CollectionHelper.IsNullOrEmpty(items)
                    )
                {
                    switch (GmbPage.MethodType)
                    {
                        case MethodTypeSearchFlags.None:
                        case MethodTypeSearchFlags.Normal:
                            await Task.WhenAny(AutoSelectNormal2(items));
                            break;
                        case MethodTypeSearchFlags.Search:
                            if (!IsSearchRouteAutoViews2Proc)
                            {
                                // Views2Proc passes only a found item here, so the null branch
                                // only shows the panel and waits for a user pick.
                                if (searchedItem is not null)
                                {
                                    IsVisibleSchedule = false;
                                    ScheduleRowHeight = 0;
                                    await Task.WhenAny(Views3Proc(searchedItem));
                                }
                                else
                                {
                                    IsVisibleSchedule = true;
                                    ScheduleRowHeight = 140;
                                }

                                // Set whether or not an item was opened, so the search target is
                                // used only once.
                                IsSearchRouteAutoViews2Proc = true;
                            }
                            else
                            {
                                await Task.WhenAny(AutoSelectNormal2(items));
                            }

                            break;
                    }
                }
                else
                {
                    IsVisibleSchedule = false;
                    ScheduleRowHeight = 0;
                }
            }
        }

        /// <summary>
        /// Direction counterpart of AutoSelectOrig2: exactly one direction opens at once through
        /// Views4Proc, more than one shows the direction panel, and an empty list hides it.
        /// </summary>
        private async Task AutoSelectOrig3(System.Collections.ObjectModel.ObservableCollection<UIRouteDirection> items)
        {
            if (IsAutoNext
                )
            {
                if (!CollectionHelper.IsNullOrEmpty(items)
                    )
                {
                    if (items.Count == 1)
                    {
                        IsVisibleSchedule2 = false;
                        UIRouteDirection? item = items[0];
                        await Views4Proc(item);
                    }
                    else
                    {
                        IsVisibleSchedule2 = true;
                    }
                }
                else
                {
                    IsVisibleSchedule2 = false;
                }
            }
        }

        private async Task AutoSelectNormal3(System.Collections.ObjectModel.ObservableCollection<UIRouteDirection> items)
        {
            if (items.Count == 1)
            {
                IsVisibleSchedule2 = false;
                await Task.WhenAny(Views4Proc(items[0]));
            }
            else
            {
                IsVisibleSchedule2 = true;
            }
        }

        /// <summary>
        /// In Search mode the first call opens the searched direction; later calls use the
        /// one-or-many rule of AutoSelectNormal3.
        /// </summary>
        private async Task AutoSelect3(System.Collections.ObjectModel.ObservableCollection<UIRouteDirection> items, UIRouteDirection? searchedItem)
        {
            if (IsAutoNext
                )
            {
                if (!CollectionHelper.IsNullOrEmpty(items)
                 )
                {
                    switch (GmbPage.MethodType)
                    {
                        case MethodTypeSearchFlags.None:
                        case MethodTypeSearchFlags.Normal:
                            await Task.WhenAny(AutoSelectNormal3(items));
                            break;
                        case MethodTypeSearchFlags.Search:
                            if (!IsSearchRouteAutoViews3Proc)
                            {
                                if (searchedItem is not null)
                                {
                                    IsVisibleSchedule2 = false;
                                    await Task.WhenAny(Views4Proc(searchedItem));
                                }
                                else
                                {
                                    IsVisibleSchedule2 = false;
                                }

                                IsSearchRouteAutoViews3Proc = true;
                            }
                            else
                            {
                                await Task.WhenAny(AutoSelectNormal3(items));
                            }

                            break;
                    }
                }
                else
                {
                    IsVisibleSchedule2 = false;
                }
            }
        }

        /// <summary>
        /// Unlike the upper levels, any non-empty stop list opens its first stop at once, so
        /// arrivals appear without a user pick.
        /// </summary>
        private async Task AutoSelectOrig4(System.Collections.ObjectModel.ObservableCollection<UIRouteStop> items)
        {
            if (IsAutoNext &&
                !CollectionHelper.IsNullOrEmpty(items) &&
                items.Count >= 1)
            {
                await Views5Proc(items[0]);
            }
        }

        private async Task AutoSelectNormal4(System.Collections.ObjectModel.ObservableCollection<UIRouteStop> items)
        {
            if (items.Count >= 1)
            {
                await Task.WhenAny(Views5Proc(items[0]));
            }
        }

        /// <summary>
        /// In Search mode the first call opens the searched stop if one is given; after
        /// IsSearch4ProcAuto is set, later calls open the first stop.
        /// </summary>
        private async Task AutoSelect4(System.Collections.ObjectModel.ObservableCollection<UIRouteStop> items, UIRouteStop? searchedItem)
        {
            if (IsAutoNext &&
                !CollectionHelper.IsNullOrEmpty(items))
            {

                switch (GmbPage.MethodType)
                {
                    case MethodTypeSearchFlags.None:
                    case MethodTypeSearchFlags.Normal:
                        await Task.WhenAny(AutoSelectNormal4(items));
                        break;
                    case MethodTypeSearchFlags.Search:
                        if (!IsSearch4ProcAuto)
                        {
                            if (searchedItem is not null)
                            {
                                await Task.WhenAny(Views5Proc(searchedItem));
                            }

                            IsSearch4ProcAuto = true;
                        }
                        else
                        {
                            await Task.WhenAny(AutoSelectNormal4(items));
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// Returns null when there is no search parameter, when its Tag is not a
        /// SearchAllResultStations, or when that has no StationResult; otherwise it packs the
        /// result type and station into a new SearchRouteOrStop.
        /// </summary>
        public SearchRouteOrStop? GetSearchRouteOrStop()
        {
            if (GmbPage.ParamSearch is null)
            {
                return null;
            }

            return GmbPage.ParamSearch.Tag is not SearchAllResultStations r ? null :
                r.StationResult is not { } st ? null :
                new SearchRouteOrStop
                {
                    ResultType = r.TypeResult,
                    StationResult = st
                };
        }

        /// <summary>
        /// Each route string is trimmed and tagged with the current Region, so Region must be set
        /// before this runs.
        /// </summary>
        private void Add(List<string> routes, List<TextItem> tmpItems)
        {
            foreach (var s in routes)
            {
                tmpItems.Add(new TextItem { Text = RTRunner.Trim(s), Tag = Region });
            }
        }

        /// <summary>
        /// First step: resets every level below districts, resolves Region from the chosen district
        /// name, reads that region's route list and publishes it. nullIsOffline and
        /// offlineFileFullPath are passed straight to ReadRoutes_Regional, and uiAction runs only
        /// after ItemsSource2 has been filled.
        /// </summary>
        public async Task Views1Proc(string? e, IRtThisRunner? nullIsOffline, string? offlineFileFullPath, Action uiAction)
        {
            IsRunning = true;
            Message1 = string.Empty;
            Message2 = string.Empty;
            Message3 = string.Empty;
            Message4 = string.Empty;
            Message5 = string.Empty;
            Message6 = string.Empty;

            await Task.WhenAny(ClearErrorMsg());

            ReadTimeString = string.Empty;
            StopNumber = string.Empty;

            // Keeps the district list so the user can choose again, and drops everything under it.
            ClearViews(false, true, true, true, true, true);

            TitleDefault1();
            TitleDefault2();
            TitleDefault3();
            TitleDefault4();
            TitleDefault5();
            TitleDefault6();

            // On a network error the step ends with NetMessage set and no no-arrival message.
            NetMessage = RtThisRunner.IsNetConnectedString();
            if (IsNetError())
            {
                IsRunning = false;
                return;
            }

            switch (e)
            {
                case null:
                    {
                        MessageNoArrivalTime();
                        IsRunning = false;
                        return;
                    }

                case { } str2:
                    {
                        // A blank or whitespace-only district name is treated like null.
                        if (string.IsNullOrWhiteSpace(str2))
                        {
                            MessageNoArrivalTime();
                            IsRunning = false;
                            return;
                        }

                        Title1 = DistrictColonSpace + str2;

                        // Message1 repeats the pick only while the search label is hidden; in the
                        // search flow it stays empty.
                        if (!GmbPage.LbSearchMsgIsVisible())
                        {
                            Message1 = str2;
                        }

                        // The three comparisons are independent; a name matching no localised
                        // district leaves Region at None, and the check below ends the step.
                        Region = GmbRoutesRegionalType.None;

                        if (str2 == RtThisRunner.Res.Get(DistrictType.HongKongIsland))
                        {
                            Region = GmbRoutesRegionalType.HKI;
                        }

                        if (str2 == RtThisRunner.Res.Get(DistrictType.Kowloon))
                        {
                            Region = GmbRoutesRegionalType.KLN;
                        }

                        if (str2 == RtThisRunner.Res.Get(DistrictType.NewTerritories))
                        {
                            Region = GmbRoutesRegionalType.NT;
                        }

                        break;
                    }
            }

            if (Region == GmbRoutesRegionalType.None)
            {
                MessageNoArrivalTime();
                IsRunning = false;
                return;
            }

            List<TextItem> tmpItems = new List<TextItem>();

            switch (Region)
            {
                case GmbRoutesRegionalType.HKI:
                case GmbRoutesRegionalType.KLN:
                case GmbRoutesRegionalType.NT:
                    // The reader may return no task at all; both that and a finished task with a
                    // null Result end the step.
                    var tRegional = ReaderJson.ReadRoutes_Regional(Region, nullIsOffline, offlineFileFullPath);
                    if (tRegional is null)
                    {
                        MessageNoArrivalTime();
                        IsRunning = false;
                        return;
                    }

                    await Task.WhenAny(tRegional);
                    if (tRegional is null || tRegional.Result is null)
                    {
                        MessageNoArrivalTime();
                        IsRunning = false;
                        return;
                    }

                    // When ShowDate is true, the feed's generation time goes on a new line under
                    // the route title.
                    if (ShowDate)
                    {
                        if (!string.IsNullOrWhiteSpace(tRegional.Result.Generated_timestamp))
                        {
                            Title2 += Environment.NewLine + RTRunner.Trim(tRegional.Result.Generated_timestamp);
                        }
                    }

                    if (tRegional.Result.Data is null)
                    {
                        MessageNoArrivalTime();
                        IsRunning = false;
                        return;
                    }

                    // Only the route list for the chosen region is used. For example, Region KLN
                    // reads Data.KLNRoutes, and an empty KLN list ends the step even if the other
                    // lists have entries.
                    switch (Region)
                    {
                        case GmbRoutesRegionalType.HKI:
                            if (CollectionHelper.IsNullOrEmpty(tRegional.Result.Data.HKIRoutes))
                            {
                                MessageNoArrivalTime();
                                IsRunning = false;
                                return;
                            }

                            Add(tRegional.Result.Data.HKIRoutes, tmpItems);
                            break;
                        case GmbRoutesRegionalType.KLN:
                            if (CollectionHelper.IsNullOrEmpty(tRegional.Result.Data.KLNRoutes))
                            {
                                MessageNoArrivalTime();
                                IsRunning = false;
                                return;
                            }

                            Add(tRegional.Result.Data.KLNRoutes, tmpItems);
                            break;
                        case GmbRoutesRegionalType.NT:
                            if (CollectionHelper.IsNullOrEmpty(tRegional.Result.Data.NTRoutes))
                            {
                                MessageNoArrivalTime();
                                IsRunning = false;
                                return;
                            }

                            Add(tRegional.Result.Data.NTRoutes, tmpItems);
                            break;
                    }

                    break;
            }

            if (CollectionHelper.IsNullOrEmpty(tmpItems))
            {
                MessageNoArrivalTime();
                ItemsSource2 = null;
                IsRunning = false;
                return;
            }

            // Duplicates are removed with TextItemEqualityComparer before sorting, so the sort
            // sees each entry once.
            tmpItems = tmpItems.Distinct(new TextItemEqualityComparer()).ToList();
            STraffic.STrafficLibs.RTRunner.Sort(tmpItems);

            ItemsSource2 = new System.Collections.ObjectModel.ObservableCollection<TextItem?>(tmpItems);
            uiAction();

            IsRunning = false;
        }

        /// <summary>
        /// Second step: takes a route code, reads its route variants within the current Region and
        /// lists them. In Search mode the first pass looks for the variant whose RouteId matches
        /// the search result.
        /// </summary>
        public async Task Views2Proc(string? e)
        {
            IsRunning = true;

            StopNumber = string.Empty;

            // Clears variants and everything below them, and resets titles 2 to 6, keeping
            // districts and routes.
            ClearViews(false, false, true, true, true, true);
            ClearMsg(false, true, true, true, true);
            await Task.WhenAny(ClearErrorMsg());

            ReadTimeString = string.Empty;
            Message2 = string.Empty;
            Message3 = string.Empty;
            Message4 = string.Empty;
            Message5 = string.Empty;
            Message6 = string.Empty;

            TitleDefault2();
            TitleDefault3();
            TitleDefault4();
            TitleDefault5();
            TitleDefault6();

            NetMessage = RtThisRunner.IsNetConnectedString();
            if (IsNetError())
            {
                IsRunning = false;
                return;
            }

            switch (e)
            {
                case null:
                {
                    MessageNoArrivalTime();
                    IsRunning = false;
                    return;
                }

                case { } str2:
                    // The code is trimmed before use, so "  " becomes empty and takes the
                    // no-arrival path.
                    var t2 = RTRunner.Trim(str2);
                {
                    if (string.IsNullOrWhiteSpace(t2))
                    {
                        MessageNoArrivalTime();
                        IsRunning = false;
                        return;
                    }

                    // Appends the code to the route title that TitleDefault2 has just reset.
                    Title2 += t2;

                    if (!GmbPage.LbSearchMsgIsVisible())
                    {
                        Message2 = t2;
                    }
                    break;
                    }
            }

            // Region comes from Views1Proc; without it the step stops here without setting the
            // no-arrival message.
            if (Region == GmbRoutesRegionalType.None)
            {
                IsRunning = false;
                return;
            }

            RouteRequestType routeRequestType = RouteRequestType.Code;

            // Requests the route by its code within the current Region.
            var t = ReaderJson.ReadRoutes(routeRequestType, Region, RTRunner.Trim(e));
            if (t == null)
            {
                MessageNoArrivalTime();
                IsRunning = false;
                return;
            }

            await Task.WhenAny(t);
            if (t == null || t.Result == null)
            {
                MessageNoArrivalTime();
                IsRunning = false;
                return;
            }

            StopNumber = RTRunner.Trim(e);
            if (CollectionHelper.IsNullOrEmpty(t.Result.Data))
            {
                MessageNoArrivalTime();
                IsRunning = false;
                return;
            }

            var items = new System.Collections.ObjectModel.ObservableCollection<TextItem>();

            foreach (var routeDefine in t.Result.Data)
            {
                // The RouteDefine is kept as the Tag because Views3Proc reads its directions from
                // it.
                items.Add(new TextItem { Text = routeDefine.Description, Tag = routeDefine });
            }

            if (CollectionHelper.IsNullOrEmpty(items))
            {
                MessageNoArrivalTime();
                ItemsSource3 = null;
                IsRunning = false;
                return;
            }

            ItemsSource3 = items;
            // None and Normal modes use the plain auto-select; Search mode uses the pending search
            // result only on its first pass.
            switch (GmbPage.MethodType)
            {
                case MethodTypeSearchFlags.None:
                case MethodTypeSearchFlags.Normal:
                    await Task.WhenAny(AutoSelectOrig2(items));
                    break;
                case MethodTypeSearchFlags.Search:
                    if (!IsSearchRouteViews2Proc)
                    {
                        var routeOrStop = GetSearchRouteOrStop();
                        if (routeOrStop is not null)
                        {
                            // A route search result is matched on RouteId only; the first variant
                            // with that id is chosen.
                            if (routeOrStop.ResultType == SearchResultType.Route)
                            {
                                if (routeOrStop.StationResult is not null)
                                {
                                    if (routeOrStop.StationResult.Tag is GmbSearchRoute route)
                                    {
                                        if (route.RouteId > 0 &&
                                            !CollectionHelper.IsNullOrEmpty(items))
                                        {
                                            TextItem? foundItem = null;
                                            foreach (var item in items)
                                            {
                                                if (item.Tag is RouteDefine routeItem && routeItem.RouteId == route.RouteId)
                                                {
                                                    foundItem = item;
                                                    break;
                                                }
                                            }

                                            if (foundItem is not null)
                                            {
                                                await Task.WhenAny(AutoSelect2(items, foundItem));
                                            }
                                        }
                                    }
                                }
                            }

                            // A stop or nearby-station result also carries a route id, matched the
                            // same way against the variants.
                            if (IsStopOrNearbyStation(routeOrStop))
                            {
                                if (routeOrStop.StationResult is not null)
                                {
                                    if (routeOrStop.StationResult.Tag is GmbSearchRouteStop routeStop)
                                    {
                                        if (routeStop.RouteId > 0 &&
                                            !CollectionHelper.IsNullOrEmpty(items))
                                        {
                                            TextItem? foundItem = null;
                                            foreach (var item in items)
                                            {
                                                if (item.Tag is RouteDefine routeItem && routeItem.RouteId == routeStop.RouteId)
                                                {
                                                    foundItem = item;
                                                    break;
                                                }
                                            }

                                            if (foundItem is not null)
                                            {
                                                await Task.WhenAny(AutoSelect2(items, foundItem));
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Set even when nothing matched, so later passes at this level behave as
                        // in Normal mode.
                        IsSearchRouteViews2Proc = true;
                    }
                    else
                    {
                        await Task.WhenAny(AutoSelectOrig2(items));
                    }

                    break;
            }

            IsRunning = false;
        }

        /// <summary>
        /// Third step: takes a route variant, whose Tag must be the RouteDefine set in Views2Proc,
        /// and lists its directions.
        /// </summary>
        public async Task Views3Proc(TextItem? e)
        {
            IsRunning = true;

            ClearViews(false, false, false, true, true, true);
            ClearMsg(false, false, true, true, true);
            await Task.WhenAny(ClearErrorMsg());

            ReadTimeString = string.Empty;
            Message3 = string.Empty;
            Message4 = string.Empty;
            Message5 = string.Empty;
            Message6 = string.Empty;

            TitleDefault3();
            TitleDefault4();
            TitleDefault5();
            TitleDefault6();

            NetMessage = RtThisRunner.IsNetConnectedString();
            if (IsNetError())
            {
                IsRunning = false;
                return;
            }

            switch (e)
            {
                case null:
                {
                    MessageNoArrivalTime();
                    IsRunning = false;
                    return;
                }

                case { } str1:
                {
                    // The Region check sits inside the non-null case, so a null item reaches the
                    // null branch first.
                    if (Region == GmbRoutesRegionalType.None)
                    {
                        MessageNoArrivalTime();
                        IsRunning = false;
                        return;
                    }

                    string str = RTRunner.Trim(str1.Text);
                    if (string.IsNullOrWhiteSpace(str))
                    {
                        MessageNoArrivalTime();
                        IsRunning = false;
                        return;
                    }

                    Title3 += str;

                    if (!GmbPage.LbSearchMsgIsVisible())
                    {
                        Message3 = str;
                    }

                    break;
                }
            }

            RouteDefine? routeDefine = null;

            // A variant without a RouteDefine tag cannot yield directions, so the step ends.
            if (e.Tag is RouteDefine routeDefine22)
            {
                routeDefine = routeDefine22;
            }

            if (routeDefine is null)
            {
                MessageNoArrivalTime();
                IsRunning = false;
                return;
            }

            if (CollectionHelper.IsNullOrEmpty(routeDefine.Directions))
            {
                MessageNoArrivalTime();
                IsRunning = false;
                return;
            }

            var items = new System.Collections.ObjectModel.ObservableCollection<UIRouteDirection>();
            foreach (var routeDirection in routeDefine.Directions)
            {
                // The UITag keeps the numeric RouteId, the Region and the raw Direction together,
                // which Views4Proc unpacks later.
                UITag tag = new UITag { RouteId = routeDefine.RouteId, Region = Region, Tag = routeDirection };
                // RouteId and RouteSeq are stored as strings, so the search matching below
                // compares string forms. For example, RouteSeq 1 becomes "1".
                items.Add(new UIRouteDirection { RouteId = routeDefine.RouteId.ToString(), Description = routeDefine.Description, Orig = routeDirection.Orig, Dest = routeDirection.Dest, RouteSeq = routeDirection.RouteSeq.ToString(), Remarks = routeDirection.Remarks, Tag = tag });
            }

            if (CollectionHelper.IsNullOrEmpty(items))
            {
                ItemsSource4 = null;
                MessageNoArrivalTime();
                IsRunning = false;
                return;
            }

            ItemsSource4 = items;
            switch (GmbPage.MethodType)
            {
                case MethodTypeSearchFlags.None:
                case MethodTypeSearchFlags.Normal:
                    await Task.WhenAny(AutoSelectOrig3(items));
                    break;
                case MethodTypeSearchFlags.Search:
                    if (!IsSearchRouteViews3Proc)
                    {
                        var routeOrStop = GetSearchRouteOrStop();
                        if (routeOrStop is not null)
                        {
                            if (routeOrStop.ResultType == SearchResultType.Route)
                            {
                                if (routeOrStop.StationResult is not null)
                                {
                                    if (routeOrStop.StationResult.Tag is GmbSearchRoute route)
                                    {
                                        if (route.RouteId > 0 &&
                                            !CollectionHelper.IsNullOrEmpty(items))
                                        {
                                            UIRouteDirection? foundItem = null;
                                            foreach (var item in items)
                                            {
                                                if (item.RouteId == route.RouteId.ToString())
                                                {
                                                    if (item.RouteSeq == route.RouteSeq.ToString())
                                                    {
                                                        // Origin and destination are compared in the current
                                                        // UI language: traditional Chinese, simplified
                                                        // Chinese, and English for any other culture.
                                                        switch (STraffic.STrafficLibs.RTRunner.Ins.GetUICulture())
                                                        {
                                                            case UICultureFlags.TraditionalChinese:
                                                                if (route.Orig_tc == item.Orig && route.Dest_tc == item.Dest)
                                                                {
                                                                    foundItem = item;
                                                                }

                                                                break;
                                                            case UICultureFlags.SimpleChinese:
                                                                if (route.Orig_sc == item.Orig && route.Dest_sc == item.Dest)
                                                                {
                                                                    foundItem = item;
                                                                }

                                                                break;
                                                            default:
                                                                if (route.Orig_en == item.Orig && route.Dest_en == item.Dest)
                                                                {
                                                                    foundItem = item;
                                                                }

                                                                break;
                                                        }

                                                        // This break ends the loop at the first item whose
                                                        // id and sequence both match, whether or not its
                                                        // names matched; when the names differ, foundItem
                                                        // stays null.
                                                        break;
                                                    }
                                                }
                                            }

                                            if (foundItem is not null)
                                            {
                                                await Task.WhenAny(AutoSelect3(items, foundItem));
                                            }
                                        }
                                    }
                                }
                            }

                            if (IsStopOrNearbyStation(routeOrStop))
                            {
                                if (routeOrStop.StationResult is not null)
                                {
                                    if (routeOrStop.StationResult.Tag is GmbSearchRouteStop routeStop)
                                    {
                                        if (routeStop.RouteId > 0 &&
                                            !CollectionHelper.IsNullOrEmpty(items))
                                        {
                                            UIRouteDirection? foundItem = null;
                                            foreach (var item in items)
                                            {
                                                // For stop results only items wrapping a Direction
                                                // are considered, and a match needs both RouteId and
                                                // RouteSeq.
                                                if (item.Tag is UITag tag &&
                                                    tag.Tag is Direction)
                                                {
                                                    if (item.RouteId == routeStop.RouteId.ToString())
                                                    {
                                                        if (item.RouteSeq == routeStop.RouteSeq.ToString())
                                                        {
                                                            foundItem = item;
                                                            break;
                                                        }
                                                    }
                                                }
                                            }

                                            if (foundItem is not null)
                                            {
                                                await Task.WhenAny(AutoSelect3(items, foundItem));
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Marks the search lookup for this level as done, matched or not.
                        IsSearchRouteViews3Proc = true;
                    }
                    else
                    {
                        await Task.WhenAny(AutoSelectOrig3(items));
                    }

                    break;
            }

            IsRunning = false;
        }

        /// <summary>
        /// Fourth step: unpacks the direction, shows it, reads the stops along it, rebuilds the
        /// page's Stops collection, then may open a stop.
        /// </summary>
        public async Task Views4Proc(UIRouteDirection? e)
        {
            IsRunning = true;

            ClearViews(false, false, false, false, true, true);
            ClearMsg(false, false, false, true, true);

            ReadTimeString = string.Empty;
            Message4 = string.Empty;
            Message5 = string.Empty;
            Message6 = string.Empty;

            TitleDefault4();
            TitleDefault5();
            TitleDefault6();

            NetMessage = RtThisRunner.IsNetConnectedString();
            if (IsNetError())
            {
                IsRunning = false;
                return;
            }

            if (Region == GmbRoutesRegionalType.None)
            {
                MessageNoArrivalTime();
                IsRunning = false;
                return;
            }

            if (e is null)
            {
                MessageNoArrivalTime();
                IsRunning = false;
                return;
            }

            // A missing UITag or a missing Direction inside it ends the step with the no-arrival
            // message.
            var tagUI = e.Tag.Get<UITag>();

            if (tagUI is null)
            {
                MessageNoArrivalTime();
                IsRunning = false;
                return;
            }

            Direction? tag = tagUI.Tag.Get<Direction>();

            if (tag is null)
            {
                MessageNoArrivalTime();
                IsRunning = false;
                return;
            }

            // Origin and destination are placed on separate lines around the localised word for
            // "to".
            var dirMsg = tag.Orig + Environment.NewLine + RtThisRunner.Res.Get(BusLang.To) + Environment.NewLine + tag.Dest;

            if (!GmbPage.LbSearchMsgIsVisible())
            {
                Message4 = dirMsg;
            }
            else
            {
                // In the search flow the direction is added to MessageSearch, on a new line when
                // the text already holds something.
                if (!string.IsNullOrWhiteSpace(MessageSearch))
                {
                    MessageSearch += Environment.NewLine + DirectionColonSpace + dirMsg;
                }
                else
                {
                    MessageSearch += DirectionColonSpace + dirMsg;
                }
            }

            // The route id comes from the UITag and the sequence from the Direction, and both are
            // passed to the reader as strings.
            var id = tagUI.RouteId.ToString();
            var seq = tag.RouteSeq.ToString();

            var t = ReaderJson.ReadRouteStop(id, seq);
            if (t == null)
            {
                MessageNoArrivalTime();
                IsRunning = false;
                return;
            }

            await Task.WhenAny(t);
            if (t == null || t.Result is null)
            {
                MessageNoArrivalTime();
                IsRunning = false;
                return;
            }

            if (CollectionHelper.IsNullOrEmpty(t.Result.Data))
            {
                MessageNoArrivalTime();
                IsRunning = false;
                return;
            }

            var items = new System.Collections.ObjectModel.ObservableCollection<UIRouteStop>();

            // Stops are numbered from 1 in feed order: the first stop gets "1", the second "2".
            var index = 1;
            foreach (var d in t.Result.Data)
            {
                items.Add(new UIRouteStop { RouteId = tagUI.RouteId, Region = Region, Index = index.ToString(), Name = d.Name, StopId = d.Id, RouteSeq = tag.RouteSeq, StopSeq = d.Seq, Tag = d });
                index++;
            }

            // The stop list is assigned on the UI thread; the check inside the lambda only returns
            // from the lambda, not from this step.
            await Task.WhenAny(RtThisRunner.UIAsync(() =>
            {
                if (CollectionHelper.IsNullOrEmpty(items))
                {
                    ItemsSource5 = null;
                    MessageNoArrivalTime();
                    IsRunning = false;
                    return;
                }

                ItemsSource5 = items;
            }));


            // Stops is rebuilt with one stop read at a time, each awaited in turn; stops whose
            // read returns no data are skipped, so Stops can hold fewer entries than the list.
            GmbPage.Stops.Clear();
            foreach (UIRouteStop uiRouteStop in items)
            {
                if( uiRouteStop.Tag is RouteStopDefine rsd)
                {
                    string? str = RTRunner.Trim(string.Empty + rsd.Id.ToString());
                    if (!string.IsNullOrWhiteSpace(str))
                    {
                        var tStop = ReaderJson.ReadStop(str);
                        if (tStop is not null)
                        {
                            await Task.WhenAny(tStop);

                            if (tStop is not null && tStop.Result is not null && tStop.Result.Data is not null)
                            {
                                // The stop record takes the route-stop's name and running index,
                                // so it lines up with the list shown in view 5.
                                tStop.Result.Data.Name = rsd.Name;
                                tStop.Result.Data.Index = uiRouteStop.Index;
                                GmbPage.Stops.Add(tStop.Result);
                            }
                        }
                    }
                }
            }

            _ = IsLog;

            // Normal mode opens the first stop. In Search mode a route result also opens the first
            // stop, while a stop result looks for the stop with both the same sequence and the
            // same id.
            switch (GmbPage.MethodType)
            {
                case MethodTypeSearchFlags.None:
                case MethodTypeSearchFlags.Normal:
                    await Task.WhenAny(AutoSelectOrig4(items));
                    break;
                case MethodTypeSearchFlags.Search:
                    if (!IsSearch4Proc)
                    {
                        var routeOrStop = GetSearchRouteOrStop();
                        if (routeOrStop is not null)
                        {
                            // ResultType holds one value, so at most one of the route and stop
                            // branches below runs.
                            if (routeOrStop.ResultType == SearchResultType.Route)
                            {
                                await Task.WhenAny(AutoSelectOrig4(items));
                            }

                            if (IsStopOrNearbyStation(routeOrStop))
                            {
                                if (routeOrStop.StationResult is not null)
                                {
                                    if (routeOrStop.StationResult.Tag is GmbSearchRouteStop routeStop)
                                    {
                                        if (routeStop.RouteId > 0 &&
                                            !CollectionHelper.IsNullOrEmpty(items))
                                        {
                                            UIRouteStop? foundItem = null;
                                            foreach (var item in items)
                                            {
                                                if (item.Tag is RouteStopDefine rsd)
                                                {
                                                    if (rsd.Seq == routeStop.StopSeq)
                                                    {
                                                        if (rsd.Id == routeStop.StopId)
                                                        {
                                                            foundItem = item;
                                                            break;
                                                        }
                                                    }
                                                }
                                            }

                                            if (foundItem is not null)
                                            {
                                                await Task.WhenAny(AutoSelect4(items, foundItem));
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Set after the first search pass, so later calls open the first stop as
                        // in Normal mode.
                        IsSearch4Proc = true;
                    }
                    else
                    {
                        await Task.WhenAny(AutoSelectOrig4(items));
                    }

                    break;
            }

            IsRunning = false;
        }

        /// <summary>
        /// Last step: reads arrival times for one stop, using the route and sequence stored on the
        /// stop item, and lists them.
        /// </summary>
        public async Task Views5Proc(UIRouteStop? e)
        {
            IsRunning = true;

            await Task.WhenAny(RtThisRunner.UIAsync(() =>
            {
                var u = RTRunner.Ins.GetUICulture();
                if (CollectionHelper.IsNullOrEmpty(ItemsSource4))
                {
                    View4Height = 0;
                }
                else
                {
                    // Example: two directions in ItemsSource4 give a height of 250 × 2 = 500.
                    View4Height = 250 * ItemsSource4.Count;
                }
            }));



            // Only the arrival list and the time title are reset; the stop list stays so another
            // stop can be chosen.
            ClearViews(false, false, false, false, false, true);
            ClearMsg(false, false, false, false, true);

            ReadTimeString = string.Empty;
            Message5 = string.Empty;
            Message6 = string.Empty;

            TitleDefault5();
            TitleDefault6();

            NetMessage = RtThisRunner.IsNetConnectedString();
            if (IsNetError())
            {
                IsRunning = false;
                return;
            }

            if (Region == GmbRoutesRegionalType.None)
            {
                MessageNoArrivalTime();
                IsRunning = false;
                return;
            }

            if (e is null)
            {
                MessageNoArrivalTime();
                IsRunning = false;
                return;
            }

            var param = e;
            RouteStopMapIndex = param.Index;
            // The stop's own sequence and id come from the RouteStopDefine tag set in Views4Proc.
            var tag = param.Tag.Get<RouteStopDefine>();

            if (tag is null)
            {
                MessageNoArrivalTime();
                IsRunning = false;
                return;
            }

            var id = param.RouteId.ToString();
            var routeSeq = param.RouteSeq.ToString();
            var stopSeq = tag.Seq.ToString();
            var stopId = tag.Id.ToString();
            // The arrival read is keyed by route id, route sequence and stop sequence; the stop id
            // is kept only to tag the rows.
            var t = ReaderJson.ReadEta(id, routeSeq, stopSeq);
            if (t == null)
            {
                MessageNoArrivalTime();
                IsRunning = false;
                return;
            }

            await Task.WhenAny(t);
            if (t == null || t.Result == null)
            {
                MessageNoArrivalTime();
                IsRunning = false;
                return;
            }

            // The stop name is appended on its own line under the stop title.
            Title5 += Environment.NewLine + param.Name;

            if (!GmbPage.LbSearchMsgIsVisible())
            {
                Message5 = param.Name;
            }

            // The generation time is kept raw in ReadTimeString and shown formatted in Message6,
            // and only when the feed supplies one.
            if (!string.IsNullOrWhiteSpace(t.Result.Generated_timestamp))
            {
                ReadTimeString = t.Result.Generated_timestamp;
                Message6 = STrafficLibs.RTRunner.ToDateTimeString(t.Result.Generated_timestamp, default(DayTimeFlags));
            }

            if (t.Result.Data == null)
            {
                MessageNoArrivalTime();
                IsRunning = false;
                return;
            }

            if (CollectionHelper.IsNullOrEmpty(t.Result.Data.EtaList))
            {
                MessageNoArrivalTime();
                IsRunning = false;
                return;
            }

            var items = new System.Collections.ObjectModel.ObservableCollection<UITextForAll>();
            // Each arrival row pairs the remark text with a time formatted by ToDateTimeString and
            // passed to DataTimeTrimer.
            foreach (var etaDefine in t.Result.Data.EtaList)
            {
                string text0;
                if (!string.IsNullOrWhiteSpace(etaDefine.Remarks))
                {
                    text0 = etaDefine.Remarks;
                }
                else
                {
                    text0 = etaDefine.Remarks;
                }

                var valT = STrafficLibs.RTRunner.ToDateTimeString(etaDefine.timestamp, default(DayTimeFlags));
                var picker = new DataTimeTrimer(RtThisRunner, valT, true, true, ' ');

                string text1;
                // When DataTimeTrimer yields a minutes value the row shows its minutes text;
                // otherwise it shows the trimmed time.
                if (picker.Minutes is not null)
                {
                    text1 = picker.ConcatMinutesString();
                }
                else
                {
                    text1 = picker.TrimTime;
                }

                // Every row carries the stop id string as its Tag.
                var item = new UITextForAll { Text = text0, Text1 = text1, Tag=stopId };
                items.Add(item);
            }

            var s = string.Empty;

            // An empty row list clears the arrival view and ends the step without setting
            // MessageError.
            if (CollectionHelper.IsNullOrEmpty(items))
            {
                ItemsSource6 = null;
                s += Environment.NewLine + RtThisRunner.Res.Get(BusLang.NoArrivalTime);
                IsRunning = false;
                return;
            }

            // Publishing the rows is the step's last state change before it marks itself free.
            ItemsSource6 = items;

            IsRunning = false;
        }
    }
}
