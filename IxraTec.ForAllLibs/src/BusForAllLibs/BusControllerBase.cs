/*
 * Drives the route and stop pickers and the status label of a bus page. It reads the selected
 * company, shows network, reading and no-result messages, restores recorded route and stop
 * selections, turns search hits into picker indexes, and builds Station lists from stop and
 * route-stop records. Init must run first, because the message methods write to the stored label
 * and dispatch onto the stored page. Most UI updates are posted from a background task through
 * SRunBase.UIAsync and are not awaited, so the caller returns before anything changes on screen;
 * SetTextAsync is the awaitable form. The selection helpers share ref flags and a search index
 * owned by the caller, and each one consumes them once.
 */
using ClassLibs.ClassLib;
using GuiView.Libs.Runtimes;
using HKTrafficFaceLibs.FaceLibs;
using HKTrafficFaceLibs.FaceLibs.Faces;
using EvroLio.Utils;
using QLibUI.Utils;
using QLibUI.Utils.UIs;
using SRuntime.Runtimes;
using STraffic.STrafficLibs;
using System.Threading.Tasks;
using TrafficDataLibs.BusLibs;
using TrafficDataLibs.BusLibs.NLB;
using TrafficLibs.BusLibs;

namespace IxraTec.ForAllLibs.BusForAllLibs
{
    /// <summary>
    /// Holds no page state of its own beyond the page, the label and a few private switches.
    /// Subclasses supply only the resource source; every method reads and writes the pickers,
    /// labels and preferences passed in by the caller.
    /// </summary>
    public abstract class BusControllerBase
    {
        /// <summary>
        /// Source of every localized string shown here. It is also used to match picker text and
        /// station directions, so it must return the same text that was used to fill the pickers
        /// and the stations.
        /// </summary>
        public abstract RTRes Res { get; }

        string PN { get; } = nameof(BusControllerBase);

        /// <summary>
        /// When true, ShowNoResultMessage takes the variant that appends the caller's function name
        /// to the no-result text. It is private and starts false.
        /// </summary>
        bool IsDebug { get; set; } = false;

        /// <summary>
        /// When false, the no-result methods empty and hide the label instead of showing the
        /// search-nothing text.
        /// </summary>
        bool IsShowErrorNoResultMessage { get; set; } = true;

        bool IsSetListViewHeightZero { get; set; } = true;

        /// <summary>
        /// Dispatch target for SRunBase.UIAsync in the message methods. It stays null until Init
        /// sets it.
        /// </summary>
        Page BusPage { get; set; } = null;

        public Page PageBus => BusPage;

        /// <summary>
        /// Shared status label written by every message method. It stays null until Init sets it.
        /// </summary>
        Label LbMsg { get; set; } = null;

        /// <summary>
        /// Resource key for the picker title colour. When the resource lookup yields null, the
        /// title keeps its current colour.
        /// </summary>
        string PickerTitleFromRes { get; } = "Color_Search_Title";

        /// <summary>
        /// Must be called before any message or title method, since those dereference the label and
        /// dispatch onto the page stored here.
        /// </summary>
        public void Init(Page BusPage, Label lbMsg)
        {
            this.BusPage = BusPage;
            LbMsg = lbMsg;
        }

        /// <summary>
        /// Maps the selected picker text back to a company id by comparing it with each company's
        /// localized name from Res. A null picker, an empty item list, no selection (SelectedIndex
        /// -1) or blank text all give NONE.
        /// </summary>
        public company_id GetCompanyID(Picker cbCompany)
        {
            company_id cResult = company_id.NONE;
            if (cbCompany == null)
            {
                return cResult;
            }

            if (cbCompany.Items == null || cbCompany.Items.Count <= 0)
            {
                return cResult;
            }

            if (cbCompany.SelectedIndex < 0)
            {
                return cResult;
            }

            // The item is trimmed before comparison, so "  KMB text  " still matches the localized
            // KMB name, but the comparison itself is exact and case-sensitive.
            string str = cbCompany.Items[cbCompany.SelectedIndex];
            if (str != null)
            {
                string str2 = str.Trim();
                if (string.IsNullOrWhiteSpace(str2))
                {
                    return cResult;
                }

                if (str2.Equals(Res.Get(company_id.CTB)))
                {
                    return company_id.CTB;
                }

                if (str2.Equals(Res.Get(company_id.KMB)))
                {
                    return company_id.KMB;
                }

                if (str2.Equals(Res.Get(company_id.LWB)))
                {
                    return company_id.LWB;
                }
            }

            // Only CTB, KMB and LWB are compared, so any other text, including another company's
            // localized name, falls through to NONE.
            return cResult;
        }


        /// <summary>
        /// Posts the offline message to the status label from a background task and returns at
        /// once. The text colour comes from the foreground theme entry instead of the fixed white
        /// used by ShowMessage.
        /// </summary>
        public void ShowNoNetConnectedMessage(IRtThisRunner rtThisRunner)
        {
            _ = Task.Run(async () =>
            {
                var t = SRunBase.UIAsync(BusPage, () =>
                {
                    LbMsg.Text = Res.Get(BusLang.OfflineCannotConnectNetMessage);
                    LbMsg.IsVisible = true;
                    LbMsg.BackgroundColor = Colors.Transparent;
                    ForAllStatic.SetTextColor(LbMsg, ResText.foreground);
                });

                // WhenAny on a single task waits for the UI update to finish but hands back the
                // task rather than throwing, so an exception inside the UI action is not rethrown
                // here.
                _ = await Task.WhenAny(t);
            });
        }

        /// <summary>
        /// Returns the runner's connectivity result unchanged. The flags only decide the side
        /// effects. When disconnected and msg is true, the offline message is shown. When
        /// disconnected and msg is false, nothing changes on screen. When connected and clear is
        /// true, the label is emptied, hidden and reset to the normal text colour.
        /// </summary>
        public bool IsNetConnected(IRtThisRunner rtThisRunner, bool msg = true, bool clear = false)
        {
            bool resultConnected = rtThisRunner.IsNetConnected();

            if (resultConnected == false)
            {
                if (msg)
                {
                    ShowNoNetConnectedMessage(rtThisRunner);
                    return resultConnected;
                }
            }
            else
            {
                if (clear)
                {
                    _ = Task.Run(async () =>
                    {
                        var t = SRunBase.UIAsync(BusPage, () =>
                        {
                            LbMsg.Text = string.Empty;
                            LbMsg.IsVisible = false;
                            LbMsg.BackgroundColor = Colors.Transparent;
                            ForAllStatic.SetTextColor(LbMsg, ResText.text);
                        });

                        _ = await Task.WhenAny(t);
                    });
                }
            }

            return resultConnected;
        }

        /// <summary>
        /// Only the Enable value has an effect: it clears and hides the status label on the UI
        /// thread. Any other flag leaves everything as it is.
        /// </summary>
        public void EnableAllControl(EnableFlag flag, IRtThisRunner rtThisRunner)
        {
            if (flag == EnableFlag.Enable)
            {
                rtThisRunner.UIThread(BusPage, () =>
                {
                    ShowMessage(string.Empty, false);
                });
            }
        }

        /// <summary>
        /// Returns the same result as IsNetConnected with its defaults, so a lost connection also
        /// posts the offline message. The Disable call that comes first changes nothing on screen.
        /// </summary>
        public bool IsNetConnectedChecking(IRtThisRunner rtThisRunner)
        {
            EnableAllControl(EnableFlag.Disable, rtThisRunner);

            if (IsNetConnected(rtThisRunner) == false)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Posts the reading-in-progress text from a background task. The label may still show the
        /// previous message when this method returns.
        /// </summary>
        public void ShowReadingMessage(IRtThisRunner rtThisRunner)
        {
            _ = Task.Run(async () =>
            {
                List<Task> tasks = new List<Task>();
                var t = SRunBase.UIAsync(BusPage, () =>
                {
                    ShowMessage(Res.Get(BusLang.ReadingInfoMsg), true);
                });
                tasks.Add(t);
                _ = await Task.WhenAny(tasks);
            });
        }

        /// <summary>
        /// Writes the label directly and does not dispatch, so it has to run on the UI thread;
        /// every caller in this class wraps it in a UI dispatch. The colours are always white on
        /// transparent.
        /// </summary>
        public void ShowMessage(string msg, bool visible)
        {
            LbMsg.IsVisible = visible;
            LbMsg.Text = msg;
            LbMsg.BackgroundColor = Colors.Transparent;
            LbMsg.TextColor = Colors.White;
        }

        /// <summary>
        /// Chooses the debug variant, which appends funcName, or the plain one, depending on
        /// IsDebug. Both respect IsShowErrorNoResultMessage.
        /// </summary>
        public void ShowNoResultMessage(string funcName, IRtThisRunner rtThisRunner)
        {
            if (IsDebug)
            {
                ShowNoResultMessage1(funcName, rtThisRunner);
            }
            else
            {
                ShowNoResultMessage0(rtThisRunner);
            }
        }

        /// <summary>
        /// Starts on the main thread through UIHelper and then dispatches again through
        /// SRunBase.UIAsync onto the page. The label change therefore happens after this method
        /// returns.
        /// </summary>
        public void ShowNoResultMessage0(IRtThisRunner rtThisRunner)
        {
            UIHelper.UIMainThread(async () =>
            {
                var t = SRunBase.UIAsync(BusPage, () =>
                {
                    if (IsShowErrorNoResultMessage)
                    {
                        ShowMessage(Res.Get(BusLang.SearchNothing), true);
                    }
                    else
                    {
                        ShowMessage(string.Empty, false);
                    }
                });

                _ = await Task.WhenAny(t);
            });
        }

        /// <summary>
        /// Same flow as ShowNoResultMessage0. The only difference is that funcName is appended
        /// after a space, for example "&lt;nothing found text&gt; SelectItem errorNoResult".
        /// </summary>
        public void ShowNoResultMessage1(string funcName, IRtThisRunner rtThisRunner)
        {
            UIHelper.UIMainThread(async () =>
            {
                var t = SRunBase.UIAsync(BusPage, () =>
                {
                    if (IsShowErrorNoResultMessage)
                    {
                        ShowMessage(Res.Get(BusLang.SearchNothing) + " " + funcName, true);
                    }
                    else
                    {
                        ShowMessage(string.Empty, false);
                    }
                });

                _ = await Task.WhenAny(t);
            });
        }

        /// <summary>
        /// Sets the picker's index only when it has items and returns true in that case. With no
        /// items it returns false and, unless errorNoResult is false, shows the no-result message
        /// tagged with this method's name.
        /// </summary>
        public bool SelectItem(Picker ctrl, int index, IRtThisRunner rtThisRunner, bool errorNoResult = true)
        {
            EnableAllControl(EnableFlag.Disable, rtThisRunner);

            if (ctrl.Items != null && ctrl.Items.Count > 0)
            {
                // The index is not checked against Count here. SetCbStopSelectionFull and
                // OnSearchSelected range-check their indexes before calling.
                ctrl.SelectedIndex = index;
                return true;
            }
            else
            {
                if (errorNoResult)
                {
                    ShowNoResultMessage($"{nameof(SelectItem)} errorNoResult", rtThisRunner);
                }
            }

            return false;
        }

        /// <summary>
        /// isError takes precedence over isReading. Each of the three states posts its own
        /// background UI update that sets the title text and, except for the error state, the title
        /// colour from the resource key.
        /// </summary>
        public void SetRouteControlTitle(Picker ctrl, bool isReading, bool isError, IRtThisRunner rtThisRunner)
        {
            if (isError)
            {
                _ = Task.Run(async () =>
                {
                    var t = SRunBase.UIAsync(BusPage, () =>
                    {
                        ctrl.TitleColor = Colors.Red;
                        ctrl.Title = Res.Get(BusLang.ErrorLoadingMessage);
                    });

                    _ = await Task.WhenAny(t);
                });
            }
            else if (isReading)
            {
                _ = Task.Run(async () =>
                {
                    var t = SRunBase.UIAsync(BusPage, () =>
                    {
                        Color? color = AppHelper.GetResource<Color?>(PickerTitleFromRes);
                        if (color != null)
                        {
                            ctrl.TitleColor = color;
                        }
                        ctrl.Title = Res.Get(BusLang.ReadingInfoMsg);
                    });

                    _ = await Task.WhenAny(t);
                });
            }
            else
            {
                _ = Task.Run(async () =>
                {
                    var t = SRunBase.UIAsync(BusPage, () =>
                    {
                        Color? color = AppHelper.GetResource<Color?>(PickerTitleFromRes);
                        if (color != null)
                        {
                            ctrl.TitleColor = color;
                        }
                        ctrl.Title = Res.Get(BusLang.SelectRoute);
                    });

                    _ = await Task.WhenAny(t);
                });
            }
        }

        /// <summary>
        /// Chooses the stop in a fixed order. First comes the recorded full stop, which is tried
        /// only while FirstStopCall is true; that call clears the flag. Next comes the index of the
        /// preferred full stop. Otherwise the first item is selected.
        /// </summary>
        public void SetCbStopSelectionFull(ref bool FirstStopCall, company_id cid, direction dir, Picker cbStop, IRtThisRunner rtThisRunner, IPrefersBus prefersBus)
        {
            if (AutoSelectFullStopRecord(ref FirstStopCall, cid, dir, cbStop, rtThisRunner, prefersBus) == false)
            {
                // With an empty stop list, selecting index 0 makes SelectItem return false and
                // post the no-result message.
                if (cbStop.Items.IsNullOrEmpty() == false)
                {
                    // GetPreferCompareFullStop returns -1 when there is no record and 0 when
                    // nothing matches, so the else branch and a failed match both end on the first
                    // stop.
                    int index = GetPreferCompareFullStop(cbStop, cid, dir, prefersBus);
                    if (index >= 0 && index < cbStop.Items.Count)
                    {
                        _ = SelectItem(cbStop, index, rtThisRunner);
                    }
                    else
                    {
                        _ = SelectItem(cbStop, 0, rtThisRunner);
                    }
                }
                else
                {
                    _ = SelectItem(cbStop, 0, rtThisRunner);
                }
            }
        }

        /// <summary>
        /// Same fallback chain as SetCbStopSelectionFull, but a pending SearchIndex from a search
        /// result takes priority over the stop-name preference. The recorded stop is compared by
        /// its split stop name rather than by the full text.
        /// </summary>
        public void SetCbStopSelection(ref bool FirstStopCall, ref int SearchIndex, company_id cid, Picker cbStop, IRtThisRunner rtThisRunner, IPrefersBus prefersBus)
        {
            if (AutoSelectTheRecordedStop(ref FirstStopCall, cid, cbStop, rtThisRunner, prefersBus) == false)
            {
                if (SearchIndex >= 0)
                {
                    _ = SelectItem(cbStop, SearchIndex, rtThisRunner);
                    // Resetting to -1 makes the search hit apply to one stop list only. Later
                    // reloads then fall back to the preference.
                    SearchIndex = -1;
                }
                else
                {
                    if (cbStop.Items.IsNullOrEmpty() == false)
                    {
                        int index = GetPreferCompareStopName(cbStop, cid, prefersBus);
                        if (index >= 0 && index < cbStop.Items.Count)
                        {
                            _ = SelectItem(cbStop, index, rtThisRunner);
                        }
                        else
                        {
                            _ = SelectItem(cbStop, 0, rtThisRunner);
                        }
                    }
                    else
                    {
                        _ = SelectItem(cbStop, 0, rtThisRunner);
                    }
                }
            }
        }

        /// <summary>
        /// Each title type posts its own background UI update. Error, offline and no-record use red
        /// text. Ready, and any type not listed, both clear the text and restore the element text
        /// colour when that resource exists.
        /// </summary>
        public void SetText(Label ctrl, BusTitleType type, IRtThisRunner rtThisRunner)
        {
            if (type == BusTitleType.ErrorLoad)
            {
                _ = Task.Run(async () =>
                {
                    var t = SRunBase.UIAsync(BusPage, () =>
                    {
                        ctrl.TextColor = Colors.Red;
                        ctrl.Text = Res.Get(BusLang.ErrorLoadingMessage);
                    });

                    _ = await Task.WhenAny(t);
                });
            }
            else if (type == BusTitleType.Message)
            {
                _ = Task.Run(async () =>
                {
                    var t = SRunBase.UIAsync(BusPage, () =>
                    {
                        ctrl.TextColor = Colors.Red;
                        ctrl.Text = Res.Get(BusLang.OfflineCannotConnectNetMessage);
                    });

                    _ = await Task.WhenAny(t);
                });
            }
            else if (type == BusTitleType.NoRecordFound)
            {
                _ = Task.Run(async () =>
                {
                    var t = SRunBase.UIAsync(BusPage, () =>
                    {
                        ctrl.TextColor = Colors.Red;
                        ctrl.Text = Res.Get(BusLang.NoRecordFoundMsg);
                    });

                    _ = await Task.WhenAny(t);
                });
            }
            else if (type == BusTitleType.Ready)
            {
                _ = Task.Run(async () =>
                {
                    var t = SRunBase.UIAsync(BusPage, () =>
                    {
                        Color? color = AppHelper.GetResource<Color?>(ResText.elementText.ToString());
                        if (color != null)
                        {
                            ctrl.TextColor = color;
                        }
                        ctrl.Text = string.Empty;
                    });

                    _ = await Task.WhenAny(t);
                });
            }
            else
            {
                _ = Task.Run(async () =>
                {
                    var t = SRunBase.UIAsync(BusPage, () =>
                    {
                        Color? color = AppHelper.GetResource<Color?>(ResText.elementText.ToString());
                        if (color != null)
                        {
                            ctrl.TextColor = color;
                        }
                        ctrl.Text = string.Empty;
                    });

                    _ = await Task.WhenAny(t);
                });
            }
        }

        /// <summary>
        /// Awaitable version of SetText. It applies all branches in one UI dispatch targeted at the
        /// label itself instead of the stored page, so it does not depend on Init. Awaiting WhenAny
        /// waits for the update without rethrowing its exception.
        /// </summary>
        public async Task SetTextAsync(Label ctrl, BusTitleType type, IRtThisRunner rtThisRunner)
        {
            await Task.WhenAny
                (
                    SRunBase.UIAsync(ctrl, () =>
                    {
                        if (type == BusTitleType.ErrorLoad)
                        {
                            ctrl.TextColor = Colors.Red;
                            ctrl.Text = Res.Get(BusLang.ErrorLoadingMessage);
                        }
                        else if (type == BusTitleType.Message)
                        {
                            ctrl.TextColor = Colors.Red;
                            ctrl.Text = Res.Get(BusLang.OfflineCannotConnectNetMessage);
                        }
                        else if (type == BusTitleType.NoRecordFound)
                        {
                            ctrl.TextColor = Colors.Red;
                            ctrl.Text = Res.Get(BusLang.NoRecordFoundMsg);
                        }
                        else if (type == BusTitleType.Ready)
                        {
                            Color? color = AppHelper.GetResource<Color?>(ResText.elementText.ToString());
                            if (color != null)
                            {
                                ctrl.TextColor = color;
                            }
                            ctrl.Text = string.Empty;
                        }
                        else
                        {
                            Color? color = AppHelper.GetResource<Color?>(ResText.elementText.ToString());
                            if (color != null)
                            {
                                ctrl.TextColor = color;
                            }
                            ctrl.Text = string.Empty;
                        }
                    }
                    )
                );
        }

        /// <summary>
        /// Toggles the search panel and then relabels the toolbar item. The relabel must follow the
        /// toggle because the text is chosen from the new visibility.
        /// </summary>
        public void ToolbarItem_Search_Clicked(View searchViewParent, ToolbarItem tbiSearch)
        {
            searchViewParent.IsVisible = !searchViewParent.IsVisible;
            SetToolItemSearchText(searchViewParent, tbiSearch);
        }

        /// <summary>
        /// Text is "&lt;Options&gt;(&lt;Show&gt;)" when the panel is visible and
        /// "&lt;Options&gt;(&lt;Hide&gt;)" when it is hidden.
        /// </summary>
        public void SetToolItemSearchText(View searchViewParent, ToolbarItem tbiSearch)
        {
            if (searchViewParent.IsVisible)
            {
                tbiSearch.Text = Res.Get(BusLang.Options) + "(" + Res.Get(BusLang.Show) + ")";
            }
            else
            {
                tbiSearch.Text = Res.Get(BusLang.Options) + "(" + Res.Get(BusLang.Hide) + ")";
            }
        }

        /// <summary>
        /// Builds one Station per stop that appears in at least one route-stop record. The first
        /// route-stop record whose stop id matches supplies the route number and the direction.
        /// Example: a stop listed under routes 1 and 2 becomes a single station for whichever
        /// route's record comes first. Either input being null or empty yields an empty list.
        /// </summary>
        public List<Station> To(company_id cid, IEnumerable<StopData> stopDatas, IEnumerable<RouteStopData> routeStopDatas)
        {
            List<Station> stations = new List<Station>();

            if (stopDatas.IsNullOrEmpty() == false && routeStopDatas.IsNullOrEmpty() == false)
            {
                foreach (var stopData in stopDatas)
                {
                    string route = string.Empty;
                    direction dir = direction.NONE;
                    foreach (var routeStopData in routeStopDatas)
                    {
                        // The inner search is linear over all route-stop records for each stop,
                        // and the break after the first match keeps only that record.
                        if (stopData.StopId == routeStopData.stop)
                        {
                            route = routeStopData.route;
                            // Every listed company gets its direction from
                            // ReaderHelper.CorrectDirection. Any other company keeps direction
                            // NONE.
                            switch (cid)
                            {
                                case company_id.CTB:
                                    dir = ReaderHelper.CorrectDirection(cid, routeStopData);
                                    break;
                                case company_id.KMB:
                                case company_id.LWB:
                                    dir = ReaderHelper.CorrectDirection(cid, routeStopData);
                                    break;
                            }

                            break;
                        }
                    }

                    // Stops that matched no route-stop record keep an empty route and are dropped
                    // here.
                    if (!string.IsNullOrWhiteSpace(route))
                    {
                        StopData? orgStopData = stopData;
                        if (orgStopData != null)
                        {
                            StopData st = orgStopData;
                            // The direction goes into Description, and the stop name fills both
                            // Address and Name.
                            stations.Add(new Station() { Latitude = st.Lat, Longitude = st.Lon, Description = Res.Get(dir), Num = route, Address = st.StopName, Id = st.StopId, Name = st.StopName, Provider = Res.Get(cid) });
                        }
                    }
                }
            }

            return stations;
        }
        /// <summary>
        /// Like the three-parameter To, but it also fills origin and destination, puts the
        /// localized direction into Direction, and leaves Name unset. KMB and LWB take them per
        /// stop from the route record that matches route, direction and service type. CTB fills
        /// them in a second pass afterwards.
        /// </summary>
        public List<Station> To(company_id cid, IEnumerable<StopData> stopDatas, IEnumerable<RouteStopData> routeStopDatas, IEnumerable<RouteData> routeDatas)
        {
            List<Station> stations = new List<Station>();

            if (stopDatas.IsNullOrEmpty() == false && routeStopDatas.IsNullOrEmpty() == false)
            {
                foreach (var stopData in stopDatas)
                {
                    string route = string.Empty;
                    string orig = string.Empty;
                    string dest = string.Empty;
                    direction dir = direction.NONE;
                    foreach (var routeStopData in routeStopDatas)
                    {
                        if (stopData.StopId == routeStopData.stop)
                        {
                            route = routeStopData.route;
                            switch (cid)
                            {
                                case company_id.CTB:
                                    dir = ReaderHelper.CorrectDirection(cid, routeStopData);
                                    break;
                                case company_id.KMB:
                                case company_id.LWB:
                                    dir = ReaderHelper.CorrectDirection(cid, routeStopData);
                                    // For KMB and LWB the first route record equal on route
                                    // number, corrected direction and service_type supplies origin
                                    // and destination. With no such record they stay empty.
                                    foreach (var routeData in routeDatas)
                                    {
                                        if(route == routeData.Route && dir == routeData.Direction && routeData.service_type == routeStopData.service_type)
                                        {
                                            orig = routeData.CultureOrig;
                                            dest = routeData.CultureDest;
                                            break;
                                        }
                                    }

                                    break;
                            }

                            break;
                        }
                    }

                    if (!string.IsNullOrWhiteSpace(route))
                    {
                        StopData? orgStopData = stopData;
                        if (orgStopData != null)
                        {
                            StopData st = orgStopData;
                            stations.Add(new Station() { Orig = orig, Dest = dest, Latitude = st.Lat, Longitude = st.Lon, Direction = Res.Get(dir), Num = route, Address = st.StopName, Id = st.StopId, Provider = Res.Get(cid) });
                        }
                    }
                }

                // The CTB pass keys only on route number, because no direction or service type is
                // compared against the route record here. The first route record with the same
                // number decides origin and destination.
                switch (cid)
                {
                    case company_id.KMB:
                    case company_id.LWB:
                        break;
                    case company_id.CTB:
                        foreach (var route in stations)
                        {
                            if (!string.IsNullOrWhiteSpace(route.Num) && !string.IsNullOrWhiteSpace(route.Direction))
                            {
                                foreach (var routeData in routeDatas)
                                {
                                    if (route.Num == routeData.Route)
                                    {
                                        // The comparison is made on localized text, so it relies
                                        // on Res.Get returning the same string used when the
                                        // station was built. Inbound swaps the record's origin and
                                        // destination. Example: a record going from X to Y gives
                                        // an inbound station Orig Y and Dest X. A direction
                                        // matching neither keeps the empty values.
                                        if (route.Direction == Res.Get(direction.inbound))
                                        {
                                            route.Dest = routeData.CultureOrig;
                                            route.Orig = routeData.CultureDest;
                                        }
                                        else if (route.Direction == Res.Get(direction.outbound))
                                        {
                                            route.Orig = routeData.CultureOrig;
                                            route.Dest = routeData.CultureDest;
                                        }

                                        break;
                                    }
                                }
                            }
                        }
                        break;
                }
            }

            return stations;
        }
        /// <summary>
        /// Walks the route-stop records in the outer loop instead of the stops. The result
        /// therefore has one station per route-stop record whose stop exists, in route-stop order.
        /// A stop served by several routes appears once per route, unlike in To.
        /// </summary>
        public List<Station> ToV2(company_id cid, IEnumerable<StopData> stopDatas, IEnumerable<RouteStopData> routeStopDatas, IEnumerable<RouteData> routeDatas)
        {
            List<Station> stations = new List<Station>();

            if (stopDatas.IsNullOrEmpty() == false && routeStopDatas.IsNullOrEmpty() == false)
            {
                // Route, origin, destination and direction are reset for each route-stop record. A
                // record with no matching stop therefore leaves route empty and adds nothing.
                foreach (var routeStopData in routeStopDatas)
                {
                    string route = string.Empty;
                    string orig = string.Empty;
                    string dest = string.Empty;
                    direction dir = direction.NONE;
                    foreach (var stopData in stopDatas)
                    {
                        if (stopData.StopId == routeStopData.stop)
                        {
                            route = routeStopData.route;
                            switch (cid)
                            {
                                case company_id.CTB:
                                    dir = ReaderHelper.CorrectDirection(cid, routeStopData);
                                    break;
                                case company_id.KMB:
                                case company_id.LWB:
                                    dir = ReaderHelper.CorrectDirection(cid, routeStopData);
                                    foreach (var routeData in routeDatas)
                                    {
                                        if (route == routeData.Route && dir == routeData.Direction && routeData.service_type == routeStopData.service_type)
                                        {
                                            orig = routeData.CultureOrig;
                                            dest = routeData.CultureDest;
                                            break;
                                        }
                                    }

                                    break;
                            }

                        }

                        StopData? orgStopData = stopData;
                        // The station is added only for the matching stop. The break then ends the
                        // stop search, so each route-stop record contributes at most one station.
                        if (orgStopData != null && stopData.StopId == routeStopData.stop)
                        {
                            StopData st = orgStopData;
                            stations.Add(new Station() { Orig = orig, Dest = dest, Latitude = st.Lat, Longitude = st.Lon, Direction = Res.Get(dir), Num = route, Address = st.StopName, Id = st.StopId, Provider = Res.Get(cid) });
                            break;
                        }
                    }

                    // For CTB, the inbound and outbound origin and destination pass runs over
                    // every station collected so far each time a record produces a route. Earlier
                    // stations are reassigned the same values again.
                    if (!string.IsNullOrWhiteSpace(route))
                    {
                        switch (cid)
                        {
                            case company_id.KMB:
                            case company_id.LWB:
                                break;
                            case company_id.CTB:
                                foreach (var route2 in stations)
                                {
                                    if (!string.IsNullOrWhiteSpace(route2.Num) && !string.IsNullOrWhiteSpace(route2.Direction))
                                    {
                                        foreach (var routeData in routeDatas)
                                        {
                                            if (route2.Num == routeData.Route)
                                            {
                                                if (route2.Direction == Res.Get(direction.inbound))
                                                {
                                                    route2.Dest = routeData.CultureOrig;
                                                    route2.Orig = routeData.CultureDest;
                                                }
                                                else if (route2.Direction == Res.Get(direction.outbound))
                                                {
                                                    route2.Orig = routeData.CultureOrig;
                                                    route2.Dest = routeData.CultureDest;
                                                }

                                                break;
                                            }
                                        }
                                    }
                                }
                                break;
                        }
                    }
                }
            }

            return stations;
        }
        /// <summary>
        /// Applies a search hit at route index i. It returns true when a selection was made or when
        /// the route list has no items collection, and false when i is out of range or the stop
        /// index cannot be applied.
        /// </summary>
        public bool OnSearchSelected(Picker cbRoute, Picker cbSearchResult, Picker cbStop, int i, int SearchIndex, IRtThisRunner rtThisRunner)
        {
            bool result = false;
            if (cbRoute.Items != null)
            {
                if (i >= 0 && i < cbRoute.Items.Count)
                {
                    // The search picker loses focus and is reset to -1 so the same result can be
                    // chosen again later.
                    cbSearchResult.Unfocus();
                    cbSearchResult.SelectedIndex = -1;

                    // The route is already selected, so the stop list is current and SearchIndex
                    // can be applied to it right away, without the no-result message.
                    if (cbRoute.SelectedIndex == i)
                    {
                        if (cbStop.Items != null)
                        {
                            if (SearchIndex >= 0 && SearchIndex < cbStop.Items.Count)
                            {
                                _ = SelectItem(cbStop, SearchIndex, rtThisRunner, false);
                                result = true;
                            }
                        }
                    }
                    else
                    {
                        // Only the route changes here. SearchIndex stays with the caller, and
                        // SetCbStopSelection applies it once the stop list for the new route is
                        // loaded.
                        cbRoute.SelectedIndex = i;
                        result = true;
                    }
                }
            }
            else
            {
                // With no items collection the search picker is still reset, and true is returned
                // so callers stop searching.
                cbSearchResult.Unfocus();
                cbSearchResult.SelectedIndex = -1;
                result = true;
            }

            return result;
        }
        /// <summary>
        /// Maps the upper-case search setting to the StrCase used when reading picker item text.
        /// </summary>
        public static StrCase ToStrCase(bool upper)
        {
            if (upper)
            {
                return StrCase.Upper;
            }
            return StrCase.Lower;
        }
        /// <summary>
        /// Finds the route whose text, or bus number when compareBusNumber is set, equals src, and
        /// applies it through OnSearchSelected. The search stops at the first accepted hit. src is
        /// used as given, so it must already be in the case chosen by IsSearchUpperCase. An empty
        /// route list or a blank src returns without changes.
        /// </summary>
        public void SelectCbRouteByString(Picker cbRoute, Picker cbStop, Picker cbSearchResult, string src, bool compareBusNumber, bool IsSearchUpperCase, int SearchIndex, IRtThisRunner rtThisRunner)
        {
            StrCase sc = ToStrCase(IsSearchUpperCase);
            List<string> strings = ControllerStatic.GetAllItemsText(cbRoute, sc);
            if (strings.IsNullOrEmpty())
            {
                return;
            }

            string str1 = src;
            if (string.IsNullOrWhiteSpace(str1))
            {
                return;
            }

            int i = 0;
            // Bus-number mode parses each item with RouteLabel.To and compares only its BusNumber.
            // Example: src "E23" matches an item whose parsed bus number is "E23", whatever
            // follows it.
            if (compareBusNumber)
            {
                foreach (var str in strings)
                {
                    RouteLabel? route = RouteLabel.To(str);
                    if (route != null && !string.IsNullOrWhiteSpace(route.BusNumber))
                    {
                        if (route.BusNumber == str1)
                        {
                            if (OnSearchSelected(cbRoute, cbSearchResult, cbStop, i, SearchIndex, rtThisRunner))
                            {
                                return;
                            }
                        }

                        i++;
                    }
                }
            }
            else
            {
                // Plain mode needs the whole case-converted item text to equal src.
                foreach (var str in strings)
                {
                    if (str == str1)
                    {
                        if (OnSearchSelected(cbRoute, cbSearchResult, cbStop, i, SearchIndex, rtThisRunner))
                        {
                            return;
                        }
                    }

                    i++;
                }
            }
        }
        /// <summary>
        /// Returns the zero-based stop index that an NLB search result points to, or -1. A result
        /// is found only when some route item equals "RouteNo:RouteName" and some stop item's name
        /// equals the result's stop name. The picker selection is not changed.
        /// </summary>
        public int SelectStopSearchStopResultNLB(Picker cbRoute, Picker cbStop, RouteIdStopNLB rsd, bool IsSearchUpperCase)
        {
            int index = -1;
            if (rsd == null)
            {
                return index;
            }

            StrCase sc = ToStrCase(IsSearchUpperCase);
            List<string> strings = ControllerStatic.GetAllItemsText(cbRoute, sc);
            if (strings.IsNullOrEmpty())
            {
                return index;
            }

            List<string> stopNameStrings = ControllerStatic.GetAllItemsText(cbStop, sc);
            if (stopNameStrings.IsNullOrEmpty())
            {
                return index;
            }

            int i = 0;
            foreach (var str in strings)
            {
                string rn = rsd.RouteNo;
                string ortn = rsd.RouteName;
                if (!string.IsNullOrWhiteSpace(rn) && !string.IsNullOrWhiteSpace(ortn))
                {
                    // Spaces are removed from both sides and case is ignored. Example: item "1 :
                    // Tai O" matches RouteNo "1" and RouteName "Tai O" when BusConstants.Colon is
                    // ":".
                    string rsdRouteString = rn + BusConstants.Colon + ortn;
                    if (string.Equals(str.Replace(" ", string.Empty), rsdRouteString.Replace(" ", string.Empty), StringComparison.OrdinalIgnoreCase))
                    {
                        if (rsd.Stop != null)
                        {
                            foreach (var stopNameStr in stopNameStrings)
                            {
                                // Stop items are read as "number:name" and only the first two
                                // parts are used, so a name containing another colon is cut at
                                // that colon.
                                string[] anss = stopNameStr.Split(BusConstants.Colon);
                                if (!anss.IsNullOrEmpty() && anss.Length >= 2)
                                {
                                    string ansIndex = StrUtils.Trim(anss[0]);
                                    string ansStopName = StrUtils.Trim(anss[1]);
                                    string rsdStopName = StrUtils.Trim(rsd.Stop.StopName);
                                    if (!string.IsNullOrWhiteSpace(ansIndex) && !string.IsNullOrWhiteSpace(ansStopName) && !string.IsNullOrWhiteSpace(rsdStopName))
                                    {
                                        if (string.Equals(rsdStopName, ansStopName, StringComparison.OrdinalIgnoreCase))
                                        {
                                            if (StrUtils.IsNumeric(ansIndex))
                                            {
                                                int v = StrUtils.ToInt32(ansIndex);
                                                // The number shown in the stop text is one-based.
                                                // Example: "3: Pier" with a matching stop name gives
                                                // index 2. A non-numeric prefix leaves the index at
                                                // -1 but still stops the scan of the stop list.
                                                index = v - 1;
                                            }

                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    i++;
                }
            }

            return index;
        }

        /// <summary>
        /// Performs the same steps and returns the same results as OnSearchSelected for the same
        /// arguments.
        /// </summary>
        public bool OnSearchSelectedV2(Picker cbRoute, Picker cbSearchResult, Picker cbStop, int i, int SearchIndex, IRtThisRunner rtThisRunner)
        {
            bool result = false;
            if (cbRoute.Items != null)
            {
                if (i >= 0 && i < cbRoute.Items.Count)
                {
                    cbSearchResult.Unfocus();
                    cbSearchResult.SelectedIndex = -1;

                    if (cbRoute.SelectedIndex == i)
                    {
                        if (cbStop.Items != null)
                        {
                            if (SearchIndex >= 0 && SearchIndex < cbStop.Items.Count)
                            {
                                _ = SelectItem(cbStop, SearchIndex, rtThisRunner, false);
                                result = true;
                            }
                        }
                    }
                    else
                    {
                        cbRoute.SelectedIndex = i;
                        result = true;
                    }
                }
            }
            else
            {
                cbSearchResult.Unfocus();
                cbSearchResult.SelectedIndex = -1;
                result = true;
            }

            return result;
        }
        /// <summary>
        /// Selects the route recorded in preferences, but only on the first call. It returns true
        /// only when a matching item was found and its selection was requested.
        /// </summary>
        public bool AutoSelectTheRecordedRoute(ref bool FirstRouteCall, company_id cid, Picker cbRoute, IRtThisRunner rtThisRunner, IPrefersBus prefersBus)
        {
            bool isAutoSelectDone = false;
            if (FirstRouteCall)
            {
                // The flag is cleared before any check. A first call that finds no record or no
                // match therefore still uses up the one attempt.
                FirstRouteCall = false;
                //自動選取以前選取記錄調控
                if (prefersBus.IsAutoSelectTheRecordedRoute)
                {
                    string? selectedRoute = null;
                    switch (cid)
                    {
                        case company_id.CTB:
                            selectedRoute = prefersBus.BusNumberCTB;
                            break;
                        case company_id.KMB:
                            selectedRoute = prefersBus.BusNumberKMB;
                            break;
                        case company_id.LWB:
                            selectedRoute = prefersBus.BusNumberLWB;
                            break;
                        case company_id.NLB:
                            selectedRoute = prefersBus.BusNumberNLB;
                            break;
                    }

                    if (!string.IsNullOrWhiteSpace(selectedRoute))
                    {
                        List<string> busItems = ControllerStatic.GetAllItemsText(cbRoute, StrCase.Upper);
                        if (busItems.IsNullOrEmpty())
                        {
                            return false;
                        }

                        int indexFound = -1;
                        for (int i = 0; i < busItems.Count; i++)
                        {
                            // Items are read in upper case and only the part before the first
                            // colon is compared. Example: "E23: AIRPORT" gives "E23". The recorded
                            // number is compared exactly as stored, so it must be upper case to
                            // match.
                            string[] ans = busItems[i].Split(BusConstants.Colon);
                            if (!ans.IsNullOrEmpty())
                            {
                                string n1 = ans[0].Trim();
                                if (selectedRoute == n1)
                                {
                                    indexFound = i;
                                    break;
                                }
                            }
                        }

                        // The selection is requested with errorNoResult false, so it never shows
                        // the no-result message.
                        if (indexFound >= 0)
                        {
                            isAutoSelectDone = true;
                            _ = SelectItem(cbRoute, indexFound, rtThisRunner, false);
                        }
                    }
                }
            }

            return isAutoSelectDone;
        }
        /// <summary>
        /// Same one-shot pattern as AutoSelectTheRecordedRoute, applied to stops. Each trimmed
        /// upper-case stop item is reduced with ControllerStatic.GetSliptStopName before it is
        /// compared with the recorded stop for the company.
        /// </summary>
        public bool AutoSelectTheRecordedStop(ref bool FirstStopCall, company_id cid, Picker cbStop, IRtThisRunner rtThisRunner, IPrefersBus prefersBus)
        {
            bool isAutoSelectDone = false;
            if (FirstStopCall)
            {
                FirstStopCall = false;
                //自動選取以前選取記錄調控
                if (prefersBus.IsAutoSelectTheRecordedStop)
                {
                    string? selectedStop = null;
                    switch (cid)
                    {
                        case company_id.CTB:
                            selectedStop = prefersBus.BusStopCTB;
                            break;
                        case company_id.KMB:
                            selectedStop = prefersBus.BusStopKMB;
                            break;
                        case company_id.LWB:
                            selectedStop = prefersBus.BusStopLWB;
                            break;
                        case company_id.NLB:
                            selectedStop = prefersBus.BusStopNLB;
                            break;
                    }

                    if (!string.IsNullOrWhiteSpace(selectedStop))
                    {
                        List<string> busItems = ControllerStatic.GetAllItemsText(cbStop, StrCase.Upper);
                        if (busItems.IsNullOrEmpty())
                        {
                            return false;
                        }

                        int indexFound = -1;
                        for (int i = 0; i < busItems.Count; i++)
                        {
                            // Prepending an empty string turns a null item into an empty string,
                            // so Trim is always called on a string.
                            string stop = (string.Empty + busItems[i]).Trim();
                            string sliptStop = ControllerStatic.GetSliptStopName(stop);

                            if (selectedStop == sliptStop)
                            {
                                indexFound = i;
                                break;
                            }
                        }

                        if (indexFound >= 0)
                        {
                            isAutoSelectDone = true;
                            _ = SelectItem(cbStop, indexFound, rtThisRunner, false);
                        }
                    }
                }
            }

            return isAutoSelectDone;
        }
        /// <summary>
        /// One-shot restore of the recorded route for this company and direction. It compares
        /// against the exact item text, with StrCase.None leaving the case untouched. Clearing
        /// FirstRouteCall at the start means only the first call can auto-select.
        /// </summary>
        public bool AutoSelectFullRouteRecord(ref bool FirstRouteCall, company_id cid, direction dir, Picker cbRoute, IRtThisRunner rtThisRunner, IPrefersBus prefersBus)
        {
            bool isAutoSelectDone = false;
            if (FirstRouteCall)
            {
                FirstRouteCall = false;
                //自動選取以前選取記錄調控
                if (prefersBus.IsAutoSelectTheRecordedRoute)
                {
                    string recordFullRoute = prefersBus.GetFullRouteRecord(cid, dir);
                    if (!string.IsNullOrWhiteSpace(recordFullRoute))
                    {
                        List<string> busItems = ControllerStatic.GetAllItemsText(cbRoute, StrCase.None);
                        if (busItems.IsNullOrEmpty())
                        {
                            return false;
                        }

                        int indexFound = -1;
                        int i = 0;
                        foreach (var route in busItems)
                        {
                            if (recordFullRoute == route)
                            {
                                indexFound = i;
                                break;
                            }

                            i++;
                        }

                        if (indexFound >= 0)
                        {
                            isAutoSelectDone = true;
                            _ = SelectItem(cbRoute, indexFound, rtThisRunner, false);
                        }
                    }
                }
            }

            return isAutoSelectDone;
        }
        /// <summary>
        /// One-shot restore of the recorded full stop for this company and direction. The items are
        /// read in upper case here, so the recorded text must be upper case to match. That differs
        /// from GetPreferCompareFullStop, which keeps the original case.
        /// </summary>
        public bool AutoSelectFullStopRecord(ref bool FirstStopCall, company_id cid, direction dir, Picker cbStop, IRtThisRunner rtThisRunner, IPrefersBus prefersBus)
        {
            bool isAutoSelectDone = false;
            if (FirstStopCall)
            {
                FirstStopCall = false;
                //自動選取以前選取記錄調控
                if (prefersBus.IsAutoSelectTheRecordedStop)
                {
                    string recordFullStop = prefersBus.GetFullStopRecord(cid, dir);
                    if (!string.IsNullOrWhiteSpace(recordFullStop))
                    {
                        List<string> busItems = ControllerStatic.GetAllItemsText(cbStop, StrCase.Upper);
                        if (busItems.IsNullOrEmpty())
                        {
                            return false;
                        }

                        int indexFound = -1;
                        int i = 0;
                        foreach (var route in busItems)
                        {
                            if (recordFullStop == route)
                            {
                                indexFound = i;
                                break;
                            }

                            i++;
                        }

                        if (indexFound >= 0)
                        {
                            isAutoSelectDone = true;
                            _ = SelectItem(cbStop, indexFound, rtThisRunner, false);
                        }
                    }
                }
            }

            return isAutoSelectDone;

        }

        /// <summary>
        /// Returns -1 when the picker has no items or no full-stop record exists. Otherwise it
        /// returns the index of the first item whose original-case text equals the record, or 0
        /// when none does. SetCbStopSelectionFull then selects that index.
        /// </summary>
        public int GetPreferCompareFullStop(Picker cbStop, company_id cid, direction dir, IPrefersBus prefersBus)
        {
            if (cbStop.Items.Count <= 0)
            {
                return -1;
            }

            string recordFullStop = prefersBus.GetFullStopRecord(cid, dir);
            if (string.IsNullOrWhiteSpace(recordFullStop))
            {
                return -1;
            }

            List<string> busItems = ControllerStatic.GetAllItemsText(cbStop, StrCase.None);
            if (busItems.IsNullOrEmpty())
            {
                return -1;
            }

            // Starting at 0 rather than -1 means a record that matches nothing still selects the
            // first stop.
            int indexFound = 0;
            int i = 0;
            foreach (var route in busItems)
            {
                if (recordFullStop == route)
                {
                    indexFound = i;
                    break;
                }

                i++;
            }

            return indexFound;
        }

        /// <summary>
        /// Matches the recorded stop name against the StopData carried in each item's TextTag.Tag2
        /// rather than against the displayed text. It returns 0 when no stop name matches. It
        /// returns -1 when there are no items or no record.
        /// </summary>
        int GetPreferCompareStopName(Picker cbStop, company_id cid, IPrefersBus prefersBus)
        {
            if (cbStop.Items.Count <= 0)
            {
                return -1;
            }

            string recordStopName = prefersBus.GetStopNameRecord(cid);
            if (string.IsNullOrWhiteSpace(recordStopName))
            {
                return -1;
            }

            int indexFound = 0;
            int i = 0;
            // Items are read from ItemsSource rather than Items, because the StopData lives only
            // on the bound objects.
            foreach (object? stops in cbStop.ItemsSource)
            {

                TextTag? textTag = stops as TextTag;
                if (textTag == null)
                {
                    // An item that is not a TextTag ends the search at once with -1. The caller
                    // then falls back to the first stop.
                    return -1;
                }

                StopData? stopData = textTag.Tag2 as StopData;
                if (stopData != null)
                {
                    // Items whose Tag2 is not StopData are skipped, but they still advance the
                    // index so it stays aligned with the picker.
                    if (stopData.StopName == recordStopName)
                    {
                        indexFound = i;
                        break;
                    }
                }

                i++;
            }

            return indexFound;
        }

        /// <summary>
        /// Flips the route data label from its current visibility and stores the new state in
        /// preferences so it can be restored later.
        /// </summary>
        public void ToolbarItem_RouteDataLabel_Clicked(ToolbarItem item, IViewBusLabel routeLabel, IPrefersBus prefersBus)
        {
            if (routeLabel.IsVisible == true)
            {
                SetRouteDataLabel_ToolbarItemText(item, routeLabel, false);
                prefersBus.IsShowOrHideRouteDataLabel = false;
            }
            else
            {
                SetRouteDataLabel_ToolbarItemText(item, routeLabel, true);
                prefersBus.IsShowOrHideRouteDataLabel = true;
            }
        }

        /// <summary>
        /// Sets the label's visibility to show. The item text is
        /// "&lt;Show&gt;&lt;RouteDataLabel&gt;" when showing and
        /// "&lt;Hide&gt;&lt;RouteDataLabel&gt;" when hiding, joined with no space.
        /// </summary>
        public void SetRouteDataLabel_ToolbarItemText(ToolbarItem item, IViewBusLabel routeLabel, bool show)
        {
            if (show)
            {
                routeLabel.IsVisible = show;
                item.Text = Res.Get(BusLang.Show) + Res.Get(BusLang.RouteDataLabel);
            }
            else
            {
                routeLabel.IsVisible = show;
                item.Text = Res.Get(BusLang.Hide) + Res.Get(BusLang.RouteDataLabel);
            }
        }


        /// <summary>
        /// Same toggle as the route data label, but the new state is stored per company through
        /// SetShowOrHideBusLabel.
        /// </summary>
        public void ToolbarItem_BusLabel_Clicked(company_id cid, ToolbarItem item, IViewBusLabel routeLabel, IPrefersBus prefersBus)
        {
            if (routeLabel.IsVisible == true)
            {
                SetBusLabel_ToolbarItemText(item, routeLabel, false);
                prefersBus.SetShowOrHideBusLabel(cid, false);
            }
            else
            {
                SetBusLabel_ToolbarItemText(item, routeLabel, true);
                prefersBus.SetShowOrHideBusLabel(cid, true);
            }
        }

        /// <summary>
        /// Sets both IsVisible and the root through ShowRoot to the same value, then labels the
        /// toolbar item with the Show or Hide text followed by the route data label text.
        /// </summary>
        public void SetBusLabel_ToolbarItemText(ToolbarItem item, IViewBusLabel routeLabel, bool show)
        {
            if (show)
            {
                routeLabel.IsVisible = show;
                routeLabel.ShowRoot(show);
                UICultureFlags culture = RTRunner.Ins.GetUICulture();
                // Chinese UI cultures join the two words with no space. Others insert a space.
                // Example: "Show" + " " + "Route Data" for English.
                if (culture == UICultureFlags.TraditionalChinese || culture == UICultureFlags.SimplifiedChinese)
                {
                    item.Text = Res.Get(BusLang.Show) + Res.Get(BusLang.RouteDataLabel);
                }
                else
                {
                    item.Text = Res.Get(BusLang.Show) + " " + Res.Get(BusLang.RouteDataLabel);
                }
            }
            else
            {
                routeLabel.IsVisible = show;
                routeLabel.ShowRoot(show);
                UICultureFlags culture = RTRunner.Ins.GetUICulture();
                if (culture == UICultureFlags.TraditionalChinese || culture == UICultureFlags.SimplifiedChinese)
                {
                    item.Text = Res.Get(BusLang.Hide) + Res.Get(BusLang.RouteDataLabel);
                }
                else
                {
                    item.Text = Res.Get(BusLang.Hide) + " " + Res.Get(BusLang.RouteDataLabel);
                }
            }
        }

        /// <summary>
        /// Wraps the localized circular-line text in parentheses, for example "(" + text + ")", so
        /// it can be appended to a route description.
        /// </summary>
        public string CircularLineCulture()
        {
            return "(" + Res.Get(BusLang.CircularLine) + ")";
        }
    }
}
