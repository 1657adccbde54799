/*
 * Runs the search, toolbar and route-loading side of PageBus, the bus arrival page. Search gathers
 * matches from the route picker texts and, when advance-search data is cached, from stops joined
 * to the routes that serve them. CbSearchResult_SelectedIndexChanged turns a chosen match into a
 * route selection, or into a stop position kept in SelectParam and SearchIndex. ReadRoute reads
 * routes through BusRecorder and BusReader, fills ItemsSource3 and then reselects a searched or
 * recorded route through SelectRouteFromString. ViewModel.IsRunning is the shared busy flag:
 * Search and the nearby-stop button do nothing while it is set, and ReadRoute and the nearby step
 * set and clear it.
 */
using BusStop.HKTrafficLibs;
using BusStop.Pages;
using ClassLibs.ClassLib;
using GuiView.Libs.Views;
using HKTrafficFaceLibs.FaceLibs;
using HKTrafficFaceLibs.FaceLibs.BusLibs;
using HKTrafficFaceLibs.FaceLibs.Faces;
using EvroLio.Utils;
using QLibUI.Utils.UIs;
using STraffic.STrafficLibs;
using STraffic.STrafficLibs.BusLibs;
using TrafficDataLibs.BusLibs;
using TrafficLibs.BusLibs;
using IxraTec.ForAllLibs;
using IxraTec.ForAllLibs.AllSearchForAllLibs.Classes;
using IxraTec.ForAllLibs.BusForAllLibs;
using IxraTec.ForAllLibs.ViewModels;
using IxraTec.ForAllLibs.RunTimes;

namespace BusStop.Pages;


/// <summary>
/// 巴士到站預報頁面
/// </summary>
public partial class PageBus : ContentPage, ISelectBusTypeParam
{
    /// <summary>
    /// Turns the picked search result into a selection on the route picker; stop results also
    /// record which stop to open. The handler also fires when code resets SelectedIndex6 to -1 (as
    /// it does below), and those calls are dropped by the first guards.
    /// </summary>
    void CbSearchResult_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            UIHelper.UIMainThread(new Action(async () =>
            {
                if (ViewModel.SelectedIndex6 < 0) return; //由程式操作引起的通知
                if (UIHelper.IsItemsEmpty(cbRoute) == true) return; //由程式操作引起的通知

                // The index is checked against ItemsSource6 before use, so a list replaced by a
                // newer Search can't be indexed past its end.
                var Items = ViewModel.ItemsSource6;
                if (Items != null)
                {
                    SearchResult sr = null;
                    if (ViewModel.SelectedIndex6 >= 0 && ViewModel.SelectedIndex6 < Items.Count)
                    {
                        sr = Items[ViewModel.SelectedIndex6];
                    }
                    if (sr == null) return;

                    // Only the bus-stop case uses this case setting, to read the route picker
                    // texts the same way Search read them.
                    StrCase sc = StrCase.None;
                    if (IsSearchUpperCase == true)
                    {
                        sc = StrCase.Upper;
                    }
                    else
                    {
                        sc = StrCase.Lower;
                    }

                    switch (sr.TypeResult)
                    {
                        case SearchResultType.Route:
                            // A route result is matched again by its displayed text in
                            // cbSearchResult, trimmed, not by sr.Result; Bus.SelectCbRouteByString
                            // does the picker selection from that string.
                            Bus.SelectCbRouteByString(cbRoute, cbStop, cbSearchResult, (string.Empty + cbSearchResult.Items[ViewModel.SelectedIndex6]).Trim(), false, IsSearchUpperCase, SearchIndex, Rt.Ins);
                            break;

                        // Stop results carry their RouteStopData in Tag, set by Search when it
                        // joined stops to routes; without it nothing can be selected, so the
                        // handler returns and the search grid stays open.
                        case SearchResultType.BusStop:
                            RouteStopData rsd = sr.Tag as RouteStopData;
                            if (rsd == null) return;

                            // seq is one-based, while SearchIndex is zero-based: a seq of 5 gives
                            // SearchIndex 4. A missing or non-numeric seq leaves SearchIndex as it
                            // was.
                            string stopNo = StrUtils.Trim(rsd.seq == null ? string.Empty : rsd.seq.ToString());
                            if (EvroLio.Utils.StrUtils.IsNumeric(stopNo))
                            {
                                int val = EvroLio.Utils.StrUtils.ToInt32(stopNo);
                                SearchIndex = val - 1;
                            }

                            string key = STraffic.STrafficLibs.RTRunner.Trim(rsd.route);
                            if (string.IsNullOrWhiteSpace(key)) return;

                            // Route texts come back case-converted as the search used them, so
                            // the key is compared ignoring case and matches in either setting.
                            var strRoutes1 = ControllerStatic.GetAllItemsText(cbRoute, sc);
                            if (CollectionHelper.IsNullOrEmpty(strRoutes1)) return;

                            // Finds the first route item whose bus number equals the stop's route.
                            // For key "1A" and picker texts whose bus numbers are "1", "1a" and
                            // "1A", found1 is 1, because the comparison ignores case.
                            int found1 = -1;
                            for (int i = 0; i < strRoutes1.Count; i++)
                            {
                                string strText = RouteLabel.GetBusNumber(strRoutes1[i]);
                                if (string.IsNullOrWhiteSpace(strText)) continue;
                                if (string.Equals(strText, key, StringComparison.OrdinalIgnoreCase))
                                {
                                    found1 = i;
                                    break;
                                }
                            }

                            // An unknown route leaves the switch with nothing selected, but the
                            // code still falls through to the search-grid close below.
                            if (found1 < 0) break;

                            // A fresh SelectParam is made for each stop pick, so no Stop from an
                            // earlier pick is kept when sr.Result is not a StopDataAdvance.
                            SelectParam = new SelectBusTypeParam();

                            #region Open 40B定位
                            SelectParam.Route = rsd;
                            var tmp = sr.Result as StopDataAdvance;
                            if (tmp != null)
                            {
                                SelectParam.Stop = tmp;
                            }
                            #endregion

                            // Assigning the same SelectedIndex3 again would raise no change, so
                            // when the stop's route is already selected, ReadStop is called here
                            // directly and IsSameIndex tells it the route stays.
                            if (found1 == ViewModel.SelectedIndex3)
                            {
                                cbSearchResult.Unfocus();
                                // SelectedIndex6 is cleared before ReadStop is awaited, so the
                                // picker is ready for the next pick; the re-entrant call this
                                // raises returns at the first guard.
                                ViewModel.SelectedIndex6 = -1;
                                SelectParam.SelectType = SearchSelectType.Stop;
                                SelectParam.IsSameIndex = true;

                                await ReadStop();

                                break;
                            }
                            else
                            {
                                // Here only the route index moves; SelectParam stays marked Route
                                // with IsSameIndex false, and no stop is read in this branch.
                                cbSearchResult.Unfocus();
                                ViewModel.SelectedIndex6 = -1;
                                SelectParam.SelectType = SearchSelectType.Route;
                                SelectParam.IsSameIndex = false;
                                ViewModel.SelectedIndex3 = found1;
                            }
                            break;

                        // Result types other than Route and BusStop return before the grid-close
                        // step, so the search panel stays open.
                        default:
                            return;
                    }
                }
                else
                {
                    return;
                }

                // Reached after a route pick and after any stop pick that found its route, whether
                // or not that route was already selected.
                if (IsCloseGdSearchAfterSearck == true)
                {
                    await Task.WhenAny(new Task[]
                    {
                    UIHelper.UIAsync(this, new Action(() =>
                    {
                        gdSearch.IsVisible = false;
                    }))
                    });
                }
            }));
        }
        catch
        {
        }
    }

    private void UseCoordinateSearch_Toggled(object sender, ToggledEventArgs e)
    {

    }

    /// <summary>
    /// Animates the tapped icon only when the sender is an ImageButton, then opens the single-route
    /// map for the current route, stop, company and direction.
    /// </summary>
    private async void MapIcon_Clicked(object sender, EventArgs e)
    {
        try
        {
            await Task.WhenAny(new Task[]
            {
            UIHelper.UIAsync(this, new Action(async () =>
            {
                var imgBtn = sender as ImageButton;
                if (imgBtn != null)
                {
                    await UIHelper.ImageButtonAnimation(imgBtn);
                }

                Bus.CreatePageMapForAllSingle(cbRoute, cbStop, Company, Direction, Rt.Ins);
            }))
            });
        }
        catch
        {
        }
    }


    /// <summary>
    /// Both pickers must already hold items, so arrival times are only asked for once a route and
    /// its stops are loaded; otherwise the tap does nothing.
    /// </summary>
    private async void Button_UpdateTime_Clicked(object sender, EventArgs e)
    {
        try
        {
            if (cbRoute.Items == null) return;
            if (cbRoute.Items.Count <= 0) return;

            if (cbStop.Items == null) return;
            if (cbStop.Items.Count <= 0) return;

            await Task.WhenAny(new Task[]
            {
            UIHelper.UIAsync(this, new Action(async () =>
            {
                var imgBtn = sender as ImageButton;
                if (imgBtn != null)
                {
                    await UIHelper.ImageButtonAnimation(imgBtn);
                }
                await ReadEta();
            }))
            });
        }
        catch
        {
        }
    }

    /// <summary>
    /// The toggle of the search grid and its toolbar item is left entirely to
    /// Bus.ToolbarItem_Search_Clicked.
    /// </summary>
    private async void ToolbarItem_Search_Clicked(object sender, EventArgs e)
    {
        try
        {
            await Task.WhenAny(new Task[]
            {
            UIHelper.UIAsync(this, new Action(() =>
            {
                Bus.ToolbarItem_Search_Clicked(gdSearch, tbiSearch);
            }))
            });
        }
        catch
        {
        }
    }

    /// <summary>
    /// The stop list, the second list and the arrival times are dropped before ReadRoute, so
    /// nothing from the previous route is kept while routes are read again.
    /// </summary>
    private async void ToolbarItem_Reload_Clicked(object sender, EventArgs e)
    {
        try
        {
            await Task.WhenAny(new Task[]
            {
            UIHelper.UIAsync(this, new Action(async () =>
            {
                this.ViewModel.ItemsSource4 = null;
                ViewModel.ItemsSource5 = null;
                ViewModel.ItemTimes = null;
                await ReadRoute();
            }))
            });
        }
        catch
        {
        }
    }

    /// <summary>
    /// Passes the page's company, label toolbar item and label together with the bus preferences to
    /// the shared Bus handler.
    /// </summary>
    private async void ToolbarItem_BusLabel_Clicked(object sender, EventArgs e)
    {
        try
        {
            await Task.WhenAny(new Task[]
            {
            UIHelper.UIAsync(this, new Action(() =>
            {
                Bus.ToolbarItem_BusLabel_Clicked(Company, TbiBusLabel, BusLabel, PrefersBus.Ins);
            }))
            });
        }
        catch
        {
        }
    }

    /// <summary>
    /// A new PageSettings is built on each tap; the navigation mode comes from
    /// PushPageHelper.IsNavigationPageS.
    /// </summary>
    private async void ToolbarItem_Settings_Clicked(object sender, EventArgs e)
    {
        try
        {
            await Task.WhenAny(new Task[]
            {
            UIHelper.UIAsync(this, new Action(() =>
            {
                var pageSettings = new PageSettings();
                PushPageHelper.Ins.PushPage(pageSettings, PushPageHelper.IsNavigationPageS, null);
            }))
            });
        }
        catch
        {
        }
    }

    /// <summary>
    /// Saves the switch straight into Prefers, which Search reads to decide whether to read stop
    /// data files for stop matches.
    /// </summary>
    private void SwIsAdvanceSearch_Toggled(object sender, ToggledEventArgs e)
    {
        try
        {
            Prefers.Ins.IsAdvanceSearch = e.Value;
        }
        catch
        {
        }
    }

    private void ViewTime_Item_Tapped(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Sets IsRunning before the short delay, so a second tap during the delay or the search
    /// returns at the first check; the catch clears the flag when an exception reaches it.
    /// </summary>
    private async void NearbyStopIcon_Clicked(object sender, EventArgs e)
    {
        try
        {
            if (ViewModel.IsRunning) return;
            await Task.WhenAny(new Task[]
            {
            UIHelper.UIAsync(this, new Action(async () =>
            {
                // same starts false on each tap; the nearby step sets it from the shared booster's
                // state.
                NearbyTaskParam task = new NearbyTaskParam();
                task.Page = this;
                task.same = false;
                task.delay = 100;

                ViewModel.IsRunning = true;
                await Task.Delay(task.delay);
                await Task.WhenAny(new Task[]
                {
                        UIHelper.UIAsync(this, task.SearchNearbyAndOpenMap)
                });
            }))
            });
        }
        catch
        {
            ViewModel.IsRunning = false;
        }
    }

    /// <summary>
    /// The nearby-stop step NearbyStopIcon_Clicked runs after its short delay, as PageBusNLB2 does
    /// it: the booster's map parameter is kept while it still holds the selected stop (same), else
    /// rebuilt from the route and stop pickers; the stops near it are searched (or, for the same
    /// stop, the earlier results reused) and PageMapNbs is opened. Every exit clears IsRunning.
    /// </summary>
    private class NearbyTaskParam
    {
        /// <summary>
        /// The page whose pickers, SearchAll and ViewModel the nearby step reads and updates.
        /// </summary>
        public PageBus Page;
        public bool same;
        /// <summary>
        /// Milliseconds that NearbyStopIcon_Clicked waits before running the step.
        /// </summary>
        public int delay;

        /// <summary>
        /// Each read of this property builds a new async lambda; as an Action it runs as async
        /// void, so its awaits finish after the caller's call has returned.
        /// </summary>
        public Action SearchNearbyAndOpenMap => async () =>
        {
            var page = Page;
            var ctrlHpr = new ControlThisHelper();
            // The booster comes from Rt.Ins, not from the page, so its MapParam, StringParam and
            // Datas persist between taps and are shared with the other page that uses it.
            NearbyStopBooster booster = Rt.Ins.BusBooster;
            if (booster.MapParam == null)
            {
                booster.MapParam = page.CreateNewMapParam(ctrlHpr);
                same = false;
            }
            else
            {
                // A new parameter is always built from the current pickers, but it replaces
                // MapParam only when the stop differs; on a match it is dropped and the old
                // MapParam kept.
                var newParam = page.CreateNewMapParam(ctrlHpr);
                // Counts as the same stop only when the remembered StringParam is non-blank and
                // equals the source string of both the newly picked stop and the booster's stop;
                // any null or blank part forces a rebuild.
                if (!string.IsNullOrWhiteSpace(booster.StringParam) && booster.Stop != null
                    && newParam != null && newParam.Stop != null
                    && booster.StringParam == NearbyStopBoosterUtils.ToStopSourceTypeString(newParam.Stop)
                    && booster.StringParam == NearbyStopBoosterUtils.ToStopSourceTypeString(booster.Stop))
                {
                    same = true;
                }
                else
                {
                    booster.MapParam = page.CreateNewMapParam(ctrlHpr);
                    same = false;
                }
            }

            // Without a stop and station there is nothing to centre a search on, so the step ends
            // and clears the busy flag.
            if (booster.Stop == null || booster.Stop.Station == null)
            {
                page.ViewModel.IsRunning = false;
                return;
            }
            // Runs only once a stop with a station is known; StringParam is the value the
            // same-stop test above compares on the next tap.
            booster.SetStringParam();

            // SearchAll is made once per page and reused by later nearby searches.
            page.SearchAll ??= Rt.Ins.SSearchAllNew();
            // When the booster reports no usable position, no map is opened, but the busy flag is
            // still cleared below.
            if (booster.IsLatLonOK())
            {
                var latLon = booster.CreateLatLon();
                page.SearchAll.IsSkip = false;
                // Stored Datas are reused only for the same stop; a changed stop, or Datas still
                // null, runs a new search.
                if (!same || booster.Datas == null)
                {
                    booster.Datas = await Rt.Ins.SearchNearbyStops(page.SearchAll, latLon);
                }
                // A search that gives null opens no map and ends the step here.
                if (booster.Datas == null)
                {
                    page.ViewModel.IsRunning = false;
                    return;
                }
                if (same)
                {
                    booster.DupDatas();
                }
                PushPageHelper.Ins.PushPage(new PageMapNbs(booster.MapParam), false);
            }
            page.ViewModel.IsRunning = false;
        };
    }

    /// <summary>
    /// The map parameter carries only the stop, built by ControlThisHelper from the current route
    /// and stop pickers, company and direction; any other field is left at its default.
    /// </summary>
    private NearbyStopMapParam CreateNewMapParam(ControlThisHelper ctrlHpr)
    {
        NearbyStopMapParam p = new NearbyStopMapParam();
        p.Stop = ctrlHpr.CbStopToStationLatLon(cbRoute, cbStop, Company, Direction, Rt.Ins.Res);
        return p;
    }


    #region 搜尋

    /// <summary>
    /// Builds the search list: route matches first, then stop matches joined to each route that
    /// serves the stop. Nothing runs while IsRunning is set, and this method doesn't set the flag
    /// itself.
    /// </summary>
    private async Task Search(string searchBarTextParam)
    {
        if (ViewModel.IsRunning) return;

        await Task.WhenAny(new Task[]
        {
            UIHelper.UIAsync(this, new Action(async () =>
            {
                #region GetFiles
                RouteStopsStops rss = null;
                // Stop data is read from files only with advance search on, offline data allowed,
                // and either cached list still null; the results are kept in StopsForSearch and
                // RouteStopsForSearch, so later searches skip the reading.
                if (Prefers.Ins.IsAdvanceSearch == true
                    && (StopsForSearch == null || RouteStopsForSearch == null))
                {
                    if (UseOfflineFileData == true)
                    {
                        rss = await BusReader.SearchRouteStopsStops(DataFileType.RouteStops, DataFileType.StopsAdvance,
                        Company, Direction, ConfigAwait);
                        StopsForSearch = rss.Stops;
                        RouteStopsForSearch = rss.RouteStops;
                    }
                }
                #endregion

                // Both lists must be non-empty, so without advance-search data neither route nor
                // stop matching runs and Title6 is left unchanged.
                if (CollectionHelper.IsNullOrEmpty(StopsForSearch) == false &&
                    CollectionHelper.IsNullOrEmpty(RouteStopsForSearch) == false)
                {
                    // Old results are cleared before matching, so a search that ends early leaves
                    // an empty list, not the previous matches.
                    ViewModel.ItemsSource6 = null;
                    StrCase sc = StrCase.None;
                    if (IsSearchUpperCase == true)
                    {
                        sc = StrCase.Upper;
                    }
                    else
                    {
                        sc = StrCase.Lower;
                    }

                    
                    // Null input becomes an empty string through the concatenation, then is
                    // trimmed; blank text only shows the not-found title.
                    string searchBarText = (string.Empty + searchBarTextParam).Trim();
                    if (string.IsNullOrWhiteSpace(searchBarText))
                    {
                        ViewModel.Title6 = Res.Get(BusLang.MsgSelectNotFound);
                        return;
                    }
                    List<string> cbRouteStrList = null;
                    await Task.WhenAny(new Task[]
                    {
                        UIHelper.UIAsync(this, new Action(() =>
                        {
                            // Route texts are read with the same case setting that the matching
                            // below uses, so both sides are compared in one case.
                            cbRouteStrList = ControllerStatic.GetAllItemsText(cbRoute, sc);
                        }))
                    });

                    List<string> routeResultList = null;
                    List<SearchResult> result = new List<SearchResult>();
                    await Task.WhenAny(new Task[]
                    {
                        UIHelper.UIAsync(this, new Action(() =>
                        {
                            if (CollectionHelper.IsNullOrEmpty(cbRouteStrList) == false)
                            {
                                routeResultList = ControllerStatic.GetSearchResults(searchBarText, cbRouteStrList, IsSearchUpperCase);
                            }
                        }))
                    });

                    await Task.WhenAny(new Task[]
                    {
                        UIHelper.UIAsync(this, new Action(() =>
                        {
                            if (CollectionHelper.IsNullOrEmpty(routeResultList) == false)
                            {
                                foreach (string v in routeResultList)
                                {
                                    // A route match keeps the matched picker text as both Text and
                                    // Result; the selection handler picks it up again by that
                                    // text.
                                    result.Add(new SearchResult() { Text = v, TypeResult = SearchResultType.Route, Result = v });
                                }
                            }
                        }))
                    });

                    await Task.WhenAny(new Task[]
                    {
                        UIHelper.UIAsync(this, new Action(async () =>
                        {
                            List<SearchResult> tmpStops = null;

                            await Task.WhenAny(new Task[]
                            {
                                UIHelper.UIAsync(this, new Action(() =>
                                {
                                    // The stop matches are expected to hold StopDataAdvance in
                                    // Result; any other result type is skipped in the join below.
                                    tmpStops = ControllerStatic.GetSearchResults(searchBarText, StopsForSearch, IsSearchUpperCase);
                                }))
                            });

                            if (CollectionHelper.IsNullOrEmpty(tmpStops) == false &&
                                CollectionHelper.IsNullOrEmpty(RouteStopsForSearch) == false)
                            {
                                List<SearchResult> tmpSrs = new List<SearchResult>();
                                // For each route-stop record, the first matched stop with the same
                                // StopId is joined to it. Its text reads the localised Bus word,
                                // Hiven, the route, Colon and the stop text; for route "1A" and
                                // stop text "S", that is Bus word + Hiven + "1A" + Colon + "S".
                                foreach (RouteStopData rsd in RouteStopsForSearch)
                                {
                                    SearchResult found = null;
                                    foreach (SearchResult sr in tmpStops)
                                    {
                                        StopDataAdvance sd = sr.Result as StopDataAdvance;
                                        if (sd != null && rsd.stop == sd.StopId)
                                        {
                                            found = sr;
                                            break;
                                        }
                                    }
                                    if (found != null)
                                    {
                                        string text = Res.Get(BusLang.Bus) + BusConstants.Hiven.ToString() + rsd.route + BusConstants.Colon.ToString() + found.Text;
                                        bool hasSame = false;
                                        // Results are de-duplicated by Text against everything
                                        // added so far, route matches included, so a stop on a
                                        // route listed twice in RouteStopsForSearch appears once.
                                        foreach (SearchResult sr in result)
                                        {
                                            if (sr.Text == text)
                                            {
                                                hasSame = true;
                                                break;
                                            }
                                        }
                                        if (hasSame == false)
                                        {
                                            // TypeResult and Result come from the stop match, and
                                            // Tag holds the RouteStopData, which
                                            // CbSearchResult_SelectedIndexChanged reads for the
                                            // route and seq.
                                            result.Add(new SearchResult()
                                            {
                                                Text = text,
                                                TypeResult = found.TypeResult,
                                                Result = found.Result,
                                                Tag = rsd
                                            });
                                        }
                                    }
                                }
                            }
                        }))
                    });

                    await Task.WhenAny(new Task[]
                    {
                        UIHelper.UIAsync(this, new Action(() =>
                        {
                            if (CollectionHelper.IsNullOrEmpty(result) == true)
                            {
                                ViewModel.Title6 = Res.Get(BusLang.MsgSelectNotFound);
                                return;
                            }

                            // Sorted with SearchResultComparer before being bound, so ItemsSource6
                            // is shown in that order and the handler's SelectedIndex6 indexes this
                            // sorted list.
                            result.Sort(new SearchResultComparer());
                            ViewModel.ItemsSource6 = result;
                            // The title colour changes only when the Color_Search_Title resource
                            // is present; the found message is set either way.
                            var col = AppHelper.GetResource<Microsoft.Maui.Graphics.Color>("Color_Search_Title");
                            if (col != null)
                            {
                                cbSearchResult.TitleColor = col;
                            }
                            ViewModel.Title6 = Res.Get(BusLang.MsgSelectHasFound);
                        }))
                    });
                }
            }))
        });
    }
    #endregion

    /// <summary>
    /// Reloads the routes only while cbRoute has no items, as its name says; a filled route picker
    /// is left as it is.
    /// </summary>
    public async Task RouteNoItemsReload()
    {
        try
        {
            // Checked before reading, so an already-filled route picker is not reloaded; failures
            // are swallowed by the empty catch.
            var isEmpty = UIHelper.IsItemsEmpty(cbRoute);

            if (isEmpty)
            {
                await ReadRoute();
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Returns the position of the stop with compareId in ItemsSource4, or -1 when the list is null
    /// or has no such stop. Only items whose Tag2 is a StopDataAdvance are counted: with [item
    /// without tag, A, B], B gives 1, not 2.
    /// </summary>
    private int FindStopIndex(string compareId, Picker cbStop)
    {
        int found = -1;
        var source = ViewModel.ItemsSource4;
        if (source != null)
        {
            int index = 0;
            foreach (var v in source)
            {
                var sd = v.Tag2 as StopDataAdvance;
                if (sd != null)
                {
                    if (sd.StopId == compareId)
                    {
                        found = index;
                        break;
                    }
                    index++;
                }
            }
        }
        return found;

    }

    /// <summary>
    /// Does nothing unless the auto-select preference is on; the remembered full route for this
    /// company and direction is then selected by its exact text.
    /// </summary>
    private void NormalSelectRoute()
    {
        bool isRecorded = PrefersBus.Ins.IsAutoSelectTheRecordedRoute;
        if (isRecorded == true)
        {
            string route = PrefersBus.Ins.GetFullRouteRecord(Company, Direction);
            SelectRouteFromString(route);
        }
    }

    /// <summary>
    /// Selects the ItemsSource3 item whose Text equals fullRoute exactly and returns true; blank
    /// input or a null list returns false with nothing changed.
    /// </summary>
    private bool SelectRouteFromString(string fullRoute)
    {
        if (string.IsNullOrWhiteSpace(fullRoute) == false && ViewModel.ItemsSource3 != null)
        {
            int index = 0;
            RouteData rd = null;
            foreach (var v in ViewModel.ItemsSource3)
            {
                // Null items are skipped and not counted, so index counts non-null items up to the
                // match.
                if (v != null)
                {
                    if (v.Text == fullRoute)
                    {
                        var rd1 = v.Tag2 as RouteData;
                        // A match whose Tag2 is not RouteData stops the loop too, so the item is
                        // still selected, but Service_Type stays as it was.
                        if (rd1 == null) break;
                        rd = rd1;
                        break;
                    }
                    index++;
                }
            }
            if (rd != null)
            {
                BusReader.Service_Type = rd.service_type;
            }
            // When every item is non-null and none matches, index reaches Count and false is
            // returned, leaving the selection as it was.
            if (index < ViewModel.ItemsSource3.Count)
            {
                ViewModel.SelectedIndex3 = index;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Fixed at false, so the Thread.Sleep calls in ReadRoute are skipped.
    /// </summary>
    bool UseThreadSleep { get; } = false;

    /// <summary>
    /// For callers already on the UI thread, such as the last step of ReadRoute; the text and its
    /// colour both come from Bus.GetErrorTextNoThread.
    /// </summary>
    private void ErrorMessageNoThread(BusTitleType type)
    {
        var colorText = Bus.GetErrorTextNoThread(type);
        ViewModel.Message1 = colorText.Text;
        ViewModel.ColorMessage1 = colorText.Color;
    }

    /// <summary>
    /// Same result as ErrorMessageNoThread, but the message and colour are assigned inside
    /// UIHelper.UIAsync, so it can be awaited from the nested steps of ReadRoute.
    /// </summary>
    private async Task ErrorMessageAsync(BusTitleType type)
    {
        await UIHelper.UIAsync(this, new Action(async () =>
        {
            var colorText = Bus.GetErrorTextNoThread(type);
            await UIHelper.UIAsync(this, new Action(() =>
            {
                ViewModel.Message1 = colorText.Text;
                ViewModel.ColorMessage1 = colorText.Color;
            }));
        }));
    }

    /// <summary>
    /// Loads the routes for the current company and direction, from the offline file when the
    /// cached set is empty, then fills the route picker. Every path resets IsRunning before it
    /// returns.
    /// </summary>
    private async Task ReadRoute()
    {
        await Task.WhenAny(new Task[]
        {
            UIHelper.UIAsync(this, new Action(async () =>
            {
                // Set first so Search and the nearby button are blocked for the whole load; the
                // network check, the empty-route checks and the final step each clear it again.
                ViewModel.IsRunning = true;
                await Task.WhenAny(new Task[]
                {
                    UIHelper.UIAsync(this, new Action(async () =>
                    {
                        // The Reading message replaces any earlier one, and the arrival message
                        // and bus label are cleared, so nothing from the previous route stays
                        // while routes load.
                        await ErrorMessageAsync(BusTitleType.Reading);
                        EtaMessage = string.Empty;
                        BusLabel.ClearText();

                        await Task.WhenAny(new Task[]
                        {
                            UIHelper.UIAsync(this, new Action(async () =>
                            {
                                // Without a connection, nothing else is read; NoNetwork is shown
                                // and the busy flag is cleared.
                                if (Bus.IsNetConnectedChecking(Rt.Ins) == false)
                                {
                                    await ErrorMessageAsync(BusTitleType.NoNetwork);
                                    ViewModel.IsRunning = false;
                                    return;
                                }

                                await Task.WhenAny(new Task[]
                                {
                                    UIHelper.UIAsync(this, new Action(async () =>
                                    {
                                        var _direction = Direction;
                                        // The company's stored routes are reset before the empty
                                        // check below, which decides whether the file is read
                                        // again.
                                        BusRecorder.ResetRoutes(Company, PrefersBus.Ins);
                                        //接下來的步驟表面上彷彿不能用Thread看到，但使用時如果都不正常的話， 再考慮Thread的改用！
                                        if (UseThreadSleep) Thread.Sleep(100);

                                        await Task.WhenAny(new Task[]
                                        {
                                            UIHelper.UIAsync(this, new Action(async () =>
                                            {
                                                if (BusRecorder.IsNullOrEmptyRoutes(Company, Direction) == true)
                                                {
                                                    // With offline data off, the load stops here without
                                                    // a new message, so the Reading message set above
                                                    // stays in place.
                                                    if (UseOfflineFileData == false)
                                                    {
                                                        ViewModel.IsRunning = false;
                                                        return;
                                                    }

                                                    List<RouteData> routes = null;
                                                    routes = await BusReader.ReadRoutes(DataFileType.Routes,
                                                        Company, Direction, ConfigAwait);
                                                    // An empty or null file result is not stored, so the
                                                    // next check finds no routes and shows Error.
                                                    if (CollectionHelper.IsNullOrEmpty(routes) == false)
                                                    {
                                                        BusRecorder.SetRoutes(Company, Direction, routes);
                                                    }
                                                }

                                                if (UseThreadSleep) Thread.Sleep(300);
                                                await Task.WhenAny(new Task[]
                                                {
                                                    UIHelper.UIAsync(this, new Action(async () =>
                                                    {
                                                        if (BusRecorder.IsNullOrEmptyRoutes(Company, Direction) == true)
                                                        {
                                                            await ErrorMessageAsync(BusTitleType.Error);
                                                            ViewModel.IsRunning = false;
                                                            return;
                                                        }
                                                        await Task.WhenAny(new Task[]
                                                        {
                                                        UIHelper.UIAsync(this, new Action(async () =>
                                                        {
                                                            // Route items are built with the UI culture, so
                                                            // their texts depend on the app language;
                                                            // SelectRouteFromString later matches these texts
                                                            // exactly.
                                                            var routeItems = BusReader.ParseRoutesTextTag(STraffic.STrafficLibs.RTRunner.Ins.GetUICulture(), Company, Direction, 
                                                                BusRecorder.GetRoutes(Company, Direction), false, ConfigAwait);
                                                            // Routes exist but none could be turned into picker
                                                            // items, so NoBus is shown instead of Error.
                                                            if (CollectionHelper.IsNullOrEmpty(routeItems) == true)
                                                            {
                                                                await ErrorMessageAsync(BusTitleType.NoBus);
                                                                ViewModel.IsRunning = false;
                                                                return;
                                                            }
                                                            await Task.WhenAny(new Task[]
                                                            {
                                                            UIHelper.UIAsync(this, new Action(() =>
                                                            {
                                                                // The route picker is filled before NormalSelectRoute
                                                                // runs, because the remembered route is looked up in
                                                                // ItemsSource3. The old selection is cleared first: a
                                                                // new list keeps the picker's index, and picking that
                                                                // same index again would raise no change to load stops.
                                                                ViewModel.SelectedIndex3 = -1;
                                                                ViewModel.ItemsSource3 = routeItems;
                                                                // OK is set first; when the BusNoTips colour
                                                                // resource exists, the lines below replace it with
                                                                // the please-select-route prompt in that colour.
                                                                ErrorMessageNoThread(BusTitleType.OK);
                                                                var col = AppHelper.GetResource<Microsoft.Maui.Graphics.Color>(CustomStyleKey.BusNoTips);
                                                                if (col != null)
                                                                {
                                                                    ViewModel.Title3 = Res.Get(BusLang.MsgPleaseSelectRoute);
                                                                    cbRoute.TitleColor = col;
                                                                    ViewModel.Message1 = Res.Get(BusLang.MsgPleaseSelectRoute);
                                                                    ViewModel.ColorMessage1 = col;
                                                                    ViewModel.BackColorMessage1 = Microsoft.Maui.Graphics.Colors.Transparent;
                                                                    ViewModel.IsVisibleMessage1 = true;
                                                                }

                                                                // Once the list is loaded, this selects the searched
                                                                // route the first time; when there is none, it
                                                                // re-selects the route recorded for this company and
                                                                // direction, but only when that preference is on.
                                                                bool searched = false;
                                                                // IsParamSearchSelectedRoute is set even when the
                                                                // searched route isn't found, so later reloads fall
                                                                // back to NormalSelectRoute; ParamSearch is assumed
                                                                // non-null whenever MethodType is StationAllRoute.
                                                                if (MethodType == SRuntime.Runtimes.MethodTypeSearchFlags.StationAllRoute && !IsParamSearchSelectedRoute)
                                                                {
                                                                    searched = SelectRouteFromString(ParamSearch!.MakeFullRoute());
                                                                    IsParamSearchSelectedRoute = true;
                                                                }
                                                                if (!searched)
                                                                {
                                                                    NormalSelectRoute();
                                                                }
                                                                // Cleared only after the route is selected, so the
                                                                // stop loading that this selection may trigger
                                                                // starts while the page still counts as busy.
                                                                ViewModel.IsRunning = false;
                                                            }))
                                                            });
                                                        }))
                                                        });
                                                    }))
                                                });
                                            }))
                                        });
                                    }))
                                });
                            }))
                        });
                    }))
                });
            }))
        });
    }

}
