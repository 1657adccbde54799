/*
 * Event handlers and helpers for the search page, which list search results by operator and by the
 * route-or-stop kind chosen on a slider. A press on an operator button goes through ButtonOption
 * to GetSingle, which clears the result views and builds two groups (routes and the rest) from
 * Datas in Views2. A tap on a group fills ViewSearchResult with its items, and a tap on a result
 * opens it through GotoPage. AITimer.IsRunning works as a shared busy flag: most tap and button
 * handlers return at once while it is set, and each path that sets it clears it again. UI work is
 * queued through UIHelper.UIMainThread or awaited through UIAsync wrapped in Task.WhenAny, which
 * hands back the finished task without rethrowing its exception, so a failing step does not stop
 * the steps that follow it.
 */
using GuiView.Libs.Models;
using GuiView.Libs.Views;
using HKTrafficFaceLibs.FaceLibs;
using Mapsui.UI.Maui;
using EvroLio.Utils;
using QLibUI.Utils.UIs;
using SRuntime.Runtimes;
using STraffic;
using IxraTec.ForAllLibs;
using IxraTec.ForAllLibs.AllSearchForAllLibs;
using System.Threading.Tasks;
using BusStop.HKTrafficLibs;
using System.Collections.Generic;
using System;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using System.Linq;
using Microsoft.Maui.Graphics;
using System.Runtime.InteropServices;
using Microsoft.Maui.Layouts;
using EvroLio;

namespace BusStop.Pages.WinUIs;

public partial class PageSearch
{
    private void OnButtonBackClicked(object sender, EventArgs e)
    {
        try
        {
            Action action = () =>
            {
            };

            QLibUI.Utils.UIs.UIHelper.UIMainThread(action);
        }
        catch { }
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
    }

    /// <summary>
    /// SearchAll.IsSkip is set at once, outside the queued action, so it changes before the
    /// main-thread work runs. The queued work then clears the busy flag and the running-search flag
    /// and releases SearchAll.
    /// </summary>
    protected override bool OnBackButtonPressed()
    {
        SearchAll.IsSkip = true;
        QLibUI.Utils.UIs.UIHelper.UIMainThread(() =>
        {
            AITimer.IsRunning = false;
            IsRunningSearch = false;
            if (SearchAll != null)
            {
                SearchAll.Cleanup();
            }
        });
        // The return value comes from the base page, so the default back handling still decides
        // whether the page closes.
        return base.OnBackButtonPressed();
    }

    private void SwIsAdvanceSearch_Toggled(object sender, ToggledEventArgs e)
    {
        try
        {
            // The switch state is stored straight into the shared Prefers instance, and any error
            // while storing it is ignored.
            BusStop.HKTrafficLibs.Prefers.Ins.IsAdvanceSearch = e.Value;
        }
        catch { }
    }

    /// <summary>
    /// One tap is handled at a time: the busy flag is set before the awaited tap handling and
    /// cleared in the finally block. Because of that, a second tap during navigation returns at the
    /// guard.
    /// </summary>
    private void ViewSearchResult_Item_Tapped(object sender, EventArgs e)
    {
        try
        {
            if (AITimer.IsRunning) { return; }
            Action action = async () =>
            {
                // This is set inside the queued action, so the guard above only holds back taps
                // that arrive after the action has started on the main thread.
                AITimer.IsRunning = true;
                bool useListView = false;
                _ = await Task.WhenAny(QLibUI.Utils.UIs.UIHelper.UIAsync(this, async () =>
                {
                    try
                    {
                    // The result view's own tap handling is awaited first, so it finishes before
                    // the page navigates away.
                    await ViewSearchResult.OnTapped(sender, false, "lbText");
                    if (useListView)
                    {
                        var viewCell = sender as ViewCell;
                        if (viewCell is null) { AITimer.IsRunning = false; return; }

                        var searchAllItem = viewCell.View as SearchAllItem;
                        if (searchAllItem is not null)
                        {
                            AITimer.IsRunning = false; return;
                        }

                        var item = viewCell.BindingContext as SearchAllDataItem;
                        if (item is null) { AITimer.IsRunning = false; return; }

                        GotoPage(item);
                        AITimer.IsRunning = false;
                    }
                    else
                    {
                        // The tapped item is read from the event arguments. If no
                        // SearchAllDataItem is found, nothing is opened and the flag is still
                        // cleared.
                        SearchAllDataItem item = IxraTec.ForAllLibs.RtsControl.GetTapped<SearchAllDataItem>(e);
                        if (item is not null)
                        {
                            GotoPage(item);
                        }
                        AITimer.IsRunning = false;
                    }
                    }
                    catch { }
                    finally
                    {
                        // Clearing the flag here covers a throw from OnTapped or GotoPage. Without
                        // it, every later tap and operator button would keep returning early.
                        AITimer.IsRunning = false;
                    }
                }))
                .ConfigureAwait(false);
            };
            QLibUI.Utils.UIs.UIHelper.UIMainThread(action);
        }
        catch
        {
            // This catch only sees failures that happen while the action is being queued, not
            // failures inside the async action.
            AITimer.IsRunning = false;
        }
    }

    /// <summary>
    /// Any selection that is not a SearchAllDataItem is ignored. On an error the selection is reset
    /// to null, and the finally block clears the busy flag on every call that gets past the sender
    /// check.
    /// </summary>
    private void ViewSearchResult_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        var ctrl = sender as CollectionView;
        if (ctrl is null) { return; }

        try
        {
            if (ctrl.SelectedItem != null)
            {
                var selectedItem = ctrl.SelectedItem;
                var searchItem = selectedItem as SearchAllDataItem;
                if (searchItem is null) { return; }
                Action action = () =>
                {
                };
                QLibUI.Utils.UIs.UIHelper.UIMainThread(action);
            }
        }
        catch
        {
            AITimer.IsRunning = false;
            if (ctrl.SelectedItem != null)
            {
                ctrl.SelectedItem = null;
            }
        }
        finally
        {
            AITimer.IsRunning = false;
        }
    }

    /// <summary>
    /// All seven operator handlers (MTR, LRT, KMB, LWB, CTB, NLB, Gmb) follow this pattern and
    /// differ only in the flag they pass. Each one is dropped while busy and runs ButtonOption on
    /// the UI through UIAsync.
    /// </summary>
    private async void BtnMTR_Released(object sender, EventArgs e)
    {
        try
        {
            // This check happens before any work is queued, so a press that arrives while
            // GetSingle is rebuilding the views is ignored, not queued.
            if (AITimer.IsRunning) { return; }
            _ = await Task.WhenAny(QLibUI.Utils.UIs.UIHelper.UIAsync(this, async () =>
            {
                _ = await Task.WhenAny(ButtonOption(
                    UseBtnRelease, SearchDataTypeFlags.MTR)
                    ).ConfigureAwait(SearchAll.ConfigAwait);
            })
            ).ConfigureAwait(SearchAll.ConfigAwait);
        }
        catch { }
    }

    private async void BtnLRT_Released(object sender, EventArgs e)
    {
        try
        {
            if (AITimer.IsRunning) { return; }
            _ = await Task.WhenAny(QLibUI.Utils.UIs.UIHelper.UIAsync(this, async () =>
            {
                _ = await Task.WhenAny(ButtonOption(
                    UseBtnRelease, SearchDataTypeFlags.LRT)
                    ).ConfigureAwait(SearchAll.ConfigAwait);
            })
            ).ConfigureAwait(SearchAll.ConfigAwait);
        }
        catch { }
    }

    private async void BtnKMB_Released(object sender, EventArgs e)
    {
        try
        {
            if (AITimer.IsRunning) { return; }
            _ = await Task.WhenAny(QLibUI.Utils.UIs.UIHelper.UIAsync(this, async () =>
            {
                _ = await Task.WhenAny(ButtonOption(
                    UseBtnRelease, SearchDataTypeFlags.KMB)
                    ).ConfigureAwait(SearchAll.ConfigAwait);
            })
            ).ConfigureAwait(SearchAll.ConfigAwait);
        }
        catch { }
    }

    private async void BtnLWB_Released(object sender, EventArgs e)
    {
        try
        {
            if (AITimer.IsRunning) { return; }
            _ = await Task.WhenAny(QLibUI.Utils.UIs.UIHelper.UIAsync(this, async () =>
            {
                _ = await Task.WhenAny(ButtonOption(
                    UseBtnRelease, SearchDataTypeFlags.LWB)
                    ).ConfigureAwait(SearchAll.ConfigAwait);
            })
            ).ConfigureAwait(SearchAll.ConfigAwait);
        }
        catch { }
    }

    private async void BtnCTB_Released(object sender, EventArgs e)
    {
        try
        {
            if (AITimer.IsRunning) { return; }
            _ = await Task.WhenAny(QLibUI.Utils.UIs.UIHelper.UIAsync(this, async () =>
            {
                _ = await Task.WhenAny(ButtonOption(
                    UseBtnRelease, SearchDataTypeFlags.CTB)
                    ).ConfigureAwait(SearchAll.ConfigAwait);
            })
            ).ConfigureAwait(SearchAll.ConfigAwait);
        }
        catch { }
    }

    private async void BtnNLB_Released(object sender, EventArgs e)
    {
        try
        {
            if (AITimer.IsRunning) { return; }
            _ = await Task.WhenAny(QLibUI.Utils.UIs.UIHelper.UIAsync(this, async () =>
            {
                _ = await Task.WhenAny(ButtonOption(
                    UseBtnRelease, SearchDataTypeFlags.NLB)
                    ).ConfigureAwait(SearchAll.ConfigAwait);
            })
            ).ConfigureAwait(SearchAll.ConfigAwait);
        }
        catch { }
    }

    private async void BtnGmb_Released(object sender, EventArgs e)
    {
        try
        {
            if (AITimer.IsRunning) { return; }
            _ = await Task.WhenAny(QLibUI.Utils.UIs.UIHelper.UIAsync(this, async () =>
            {
                _ = await Task.WhenAny(ButtonOption(
                    UseBtnRelease, SearchDataTypeFlags.Gmb)
                    ).ConfigureAwait(SearchAll.ConfigAwait);
            })
            ).ConfigureAwait(SearchAll.ConfigAwait);
        }
        catch { }
    }

    /// <summary>
    /// Shows or hides the SLSearch panel and flips this button's arrow through ExpandButtonClicked.
    /// </summary>
    private async void ExpandButton_Clicked(object sender, EventArgs e)
    {
        try
        {
            _ = await Task.WhenAny(QLibUI.Utils.UIs.UIHelper.UIAsync(this, async () =>
            {
                _ = await Task.WhenAny(
                    ExpandButtonClicked(sender, this.SLSearch)
                    );
            })
            );
        }
        catch { }
    }

    /// <summary>
    /// Does the same as ExpandButton_Clicked, but for the SLSearchButton panel.
    /// </summary>
    private async void Expand_SearchButton_Clicked(object sender, EventArgs e)
    {
        try
        {
            _ = await Task.WhenAny(QLibUI.Utils.UIs.UIHelper.UIAsync(this, async () =>
            {
                _ = await Task.WhenAny(
                    ExpandButtonClicked(sender, this.SLSearchButton)
                    );
            })
            );
        }
        catch { }
    }

    /// <summary>
    /// Changing any operator checkbox moves focus back to SearchBarMain, but only when UseFocus is
    /// set and the bar does not already have focus.
    /// </summary>
    private async void Checkbox_CheckedChanged(object sender, CheckedChangedEventArgs e)
    {
        try
        {
            _ = await Task.WhenAny(QLibUI.Utils.UIs.UIHelper.UIAsync(this, () =>
            {
                if (!SearchBarMain.IsFocused && UseFocus)
                {
                    _ = SearchBarMain.Focus();
                }
            })).ConfigureAwait(SearchAll.ConfigAwait);
        }
        catch { }
    }

    /// <summary>
    /// Collects the Datas items whose SearchDataType equals the given operator. An empty Datas
    /// gives an empty list.
    /// </summary>
    private async Task BtnRelease(SearchDataTypeFlags type)
    {
        List<SearchAllDataItem> okList = new();
        if (this.Datas.Count > 0)
        {
            foreach (var item in this.Datas)
            {
                if (item.SearchDataType == type)
                {
                    okList.Add(item);
                }
            }
        }

        _ = await Task.WhenAny(QLibUI.Utils.UIs.UIHelper.UIAsync(this, () =>
        {
        })).ConfigureAwait(SearchAll.ConfigAwait);
    }

    /// <summary>
    /// Sets eight operator boxes, chkNWFB among them. CanSearch reads only the other seven.
    /// </summary>
    private void CheckedAll(bool isCheck)
    {
        chkMTR.IsChecked = isCheck;
        chkLRT.IsChecked = isCheck;

        chkKMB.IsChecked = isCheck;
        chkLWB.IsChecked = isCheck;
        chkCTB.IsChecked = isCheck;
        chkNWFB.IsChecked = isCheck;
        chkNLB.IsChecked = isCheck;

        chkGmb.IsChecked = isCheck;
    }

    /// <summary>
    /// A sender that is not an ImageButton is ignored. Otherwise the button animation is awaited
    /// first, then the target view's visibility is flipped.
    /// </summary>
    private async Task ExpandButtonClicked(object sender, View view)
    {
        var ctrl = sender as ImageButton;
        if (ctrl is null) { return; }
        _ = await Task.WhenAny(QLibUI.Utils.UIs.UIHelper.ImageButtonAnimation(ctrl, 100));

        view.IsVisible = !view.IsVisible;

        // The arrow follows the new state: up when the view is now shown, down when it is hidden.
        // SetDynamicResource keeps the image tied to the resource key, so a change of that
        // resource also updates the button.
        if (view.IsVisible)
        {
            ctrl.SetDynamicResource(ImageButton.SourceProperty, "Image_ArrowUp");
        }
        else
        {
            ctrl.SetDynamicResource(ImageButton.SourceProperty, "Image_ArrowDown");
        }
    }

    /// <summary>
    /// Returns the trimmed search text when a search may start, and an empty string when it may
    /// not, so callers treat an empty return as "don't search". On the way it resets
    /// IsRunningSearch, clears SearchAll.IsSkip and the message label, and copies the checkbox
    /// states into the IsChk properties.
    /// </summary>
    private string CanSearch()
    {
        IsRunningSearch = false;

        var searchBar = SearchBarMain;
        if (searchBar is null) { return string.Empty; }

        SearchAll.IsSkip = false;

        // The old message is cleared before the busy check, so a refused call still leaves no
        // stale text.
        this.lbMsg.Text = string.Empty;
        if (AITimer.IsRunning) { return string.Empty; }

        // Concatenating with an empty string turns a null Text into "" before Trim. For example, "
        // abc " becomes "abc".
        var search = ((string.Empty + searchBar.Text)
            ).Trim();

        // Text that is empty or only spaces shows the "enter a string" message and puts focus back
        // on the search bar.
        if (string.IsNullOrWhiteSpace(search))
        {
            lbMsg.Text = Rt.Ins.Res.Get("EnterStringToSearch");

            if (!this.SearchBarMain.IsFocused && UseFocus)
            {
                this.SearchBarMain.Focus();
            }

            return string.Empty;
        }

        // The box states are copied into the IsChk properties here, so they keep the values seen
        // at the moment the search was accepted.
        IsChkMTR = this.chkMTR.IsChecked;
        IsChkLRT = this.chkLRT.IsChecked;
        IsChkKMB = this.chkKMB.IsChecked;
        IsChkLWB = this.chkLWB.IsChecked;
        IsChkCTB = this.chkCTB.IsChecked;
        IsChkNLB = this.chkNLB.IsChecked;

        IsChkGmb = this.chkGmb.IsChecked;

        // If none of the seven copied operator flags is set, the search is refused with a message.
        if (!IsChkMTR &&
            !this.IsChkLRT &&
            !this.IsChkKMB &&
            !this.IsChkLWB &&
            !this.IsChkCTB &&
            !this.IsChkNLB &&
            !this.IsChkGmb
            )
        {
            lbMsg.Text = Rt.Ins.Res.Get("SearchNoSelectedCompanyItem");
            return string.Empty;
        }

        // Old results are cleared only after every check has passed, so a refused search leaves
        // the previous list on screen.
        ViewSearchResult.ItemsSource = null;
        return search;
    }

    /// <summary>
    /// The slider value is formatted to zero decimals and mapped to the label: 0 to All, 1 to
    /// Route, 2 to Stop. Any other value leaves the label unchanged; for example, 1.0 shows the
    /// localized "Route".
    /// </summary>
    private void SetSliderRouteStopAllText(double src)
    {
        double newValue = ValueHelper.Format(src, 0);
        if (newValue == 0)
        {
            this.TbRouteStopAll.Text = Rt.Ins.Res.Get("All");
        }
        else if (newValue == 1)
        {
            this.TbRouteStopAll.Text = Rt.Ins.Res.Get("Route");
        }
        else if (newValue == 2)
        {
            this.TbRouteStopAll.Text = Rt.Ins.Res.Get("Stop");
        }
    }

    /// <summary>
    /// Holds the operator last picked by GetSingle. NoItems reads it to name the operator in the
    /// empty-list message, and None leaves the name out.
    /// </summary>
    private SearchDataTypeFlags ViewsCompanyTappedItem { get; set; }

    /// <summary>
    /// Uses the same zero-decimal format as the label: 1 gives Route, 2 gives Stop, and every other
    /// value, 0 included, gives All.
    /// </summary>
    SliderValueType GetSliderValue()
    {
        double newValue = ValueHelper.Format(this.SdRouteStopAll.Value, 0);
        if (newValue == 1)
        {
            return SliderValueType.Route;
        }
        else if (newValue == 2)
        {
            return SliderValueType.Stop;
        }

        return SliderValueType.All;
    }

    /// <summary>
    /// Rebuilds the view for one operator in separate awaited UI steps. It records the operator,
    /// sets the busy flag, clears the labels, Views2 and the results, builds the route and stop
    /// groups, resizes the views, and finally clears the flag. Since Task.WhenAny does not rethrow,
    /// a failed middle step still lets the last step clear the flag.
    /// </summary>
    async Task GetSingle(SearchDataTypeFlags type)
    {
        this.ViewsCompanyTappedItem = type;

        _ = await Task.WhenAny(QLibUI.Utils.UIs.UIHelper.UIAsync(this, () =>
        {
            AITimer.IsRunning = true;
        }
        )).ConfigureAwait(SearchAll.ConfigAwait);

        _ = await Task.WhenAny(QLibUI.Utils.UIs.UIHelper.UIAsync(this, () =>
        {
            lbMsgSingle.Text = string.Empty;
            // The count label shows "0", not an empty string, while the new groups are being
            // built.
            lbSingleListCount.Text = 0.ToString();
            this.ClearViews2();

            this.ClearViewSearchResult();
        }
        )).ConfigureAwait(SearchAll.ConfigAwait);

        _ = await Task.WhenAny(QLibUI.Utils.UIs.UIHelper.UIAsync(this, () =>
        {
            this.ViewSearchResult.DataView.ItemsSource = null;
        })).ConfigureAwait(SearchAll.ConfigAwait);

        _ = await Task.WhenAny(QLibUI.Utils.UIs.UIHelper.UIAsync(this, async () =>
        {
            int mode = 1;
            switch (mode)
            {
                case 0:
                    break;
                case 1:
                    // Only the seven listed operators get groups. Any other flag, None for
                    // instance, leaves Views2 cleared and empty.
                    switch (type)
                    {
                        case SearchDataTypeFlags.MTR:
                        case SearchDataTypeFlags.LRT:
                        case SearchDataTypeFlags.KMB:
                        case SearchDataTypeFlags.LWB:
                        case SearchDataTypeFlags.CTB:
                        case SearchDataTypeFlags.NLB:
                        case SearchDataTypeFlags.Gmb:
                            _ = await Task.WhenAny(this.SetSplitPageCountItemsSource(type, this.Datas)
                                ).ConfigureAwait(SearchAll.ConfigAwait);
                            break;
                    }
                    break;
            }
        })).ConfigureAwait(SearchAll.ConfigAwait);

        _ = await Task.WhenAny(QLibUI.Utils.UIs.UIHelper.UIAsync(this, async () =>
        {
            // Heights are recomputed only after Views2 has its new cells, so they are based on the
            // new content.
            _ = await Task.WhenAny(this.SetViewsHeight())
                .ConfigureAwait(SearchAll.ConfigAwait);
        }
        )).ConfigureAwait(SearchAll.ConfigAwait);

        _ = await Task.WhenAny(QLibUI.Utils.UIs.UIHelper.UIAsync(this, () =>
        {
            AITimer.IsRunning = false;
        }
        )).ConfigureAwait(SearchAll.ConfigAwait);
    }

    /// <summary>
    /// The localized text for BusLang.NumberOfPages, looked up on each read.
    /// </summary>
    string NumberOfPagesString
    {
        get
        {
            return Rt.Ins.Res.Get(BusLang.NumberOfPages);
        }
    }

    /// <summary>
    /// Puts the items of one operator into the result list, filtered by the slider kind. For All it
    /// filters src by operator here. For Route or Stop it uses AddSingle and shows the NoItems
    /// message when nothing matches.
    /// </summary>
    private void AddItemsToViewsResult(SearchDataTypeFlags type
        , IList<SearchAllDataItem> src, SliderValueType sliderType)
    {
        List<SearchAllDataItem> result = new();
        switch (sliderType)
        {
            case SliderValueType.All:
                // In the All branch, the empty-message check looks at src, not at the filtered
                // list. For example, with three KMB items and type CTB, the count shows "0" and no
                // message appears.
                if (src.Count > 0)
                {
                    foreach (var item in src)
                    {
                        if (item.SearchDataType == type)
                        {
                            result.Add(item);
                        }
                    }
                    this.lbMsgSingle.Text = string.Empty;
                    this.lbSingleListCount.Text = result.Count.ToString();
                    this.ViewSearchResult.DataView.ItemsSource = result;
                }
                else
                {
                    this.lbMsgSingle.Text = NoItems();
                    this.lbSingleListCount.Text = 0.ToString();
                    this.ViewSearchResult.DataView.ItemsSource = null;
                }
                return;
        }

        this.AddSingle(type, src, result, sliderType);
        if (result.Count <= 0)
        {
            this.lbMsgSingle.Text = NoItems();
            this.lbSingleListCount.Text = 0.ToString();
        }
        else
        {
            this.lbMsgSingle.Text = string.Empty;
            this.lbSingleListCount.Text = result.Count.ToString();
        }
        this.ViewSearchResult.DataView.ItemsSource = result;
    }

    /// <summary>
    /// Unlike the empty-result paths, this leaves the count label blank rather than "0".
    /// </summary>
    void ClearViewSearchResult()
    {
        this.lbMsgSingle.Text = string.Empty;
        this.lbSingleListCount.Text = string.Empty;
        this.ViewSearchResult.DataView.ItemsSource = null;
    }

    void ClearViews2()
    {
        this.Views2.ClearAndHide();
    }

    /// <summary>
    /// Ignored while busy. It opens one Page2Item group: the page takes back the BindingContext
    /// saved in the group, and the results, count and message come from the group's TypeItems.
    /// </summary>
    private async void Views2_Item_Tapped(object sender, EventArgs e)
    {
        try
        {
            if (AITimer.IsRunning) { return; }
            await QLibUI.Utils.UIs.UIHelper.UIAsync(async () =>
            {
                // The tapped cell of Views2 carries its group as its TextItem.
                var dataItem = RtsControl.GetTappedSenderTextItem(sender) as Page2Item;
                if (dataItem is null) { return; }
                // BindingContext is set to null first, so the bindings are applied again even when
                // the saved context is the same object.
                this.BindingContext = null;
                this.Views2.ClearAndHide();
                this.lbMsgSingle.Text = string.Empty;
                this.lbSingleListCount.Text = string.Empty;
                this.BindingContext = dataItem.BindingContext;

                this.ViewSearchResult.DataView.ItemsSource = dataItem.TypeItems;
                this.lbSingleListCount.Text = dataItem.TypeItems.Count.ToString();
                var result = dataItem.TypeItems.Count <= 0;
                this.lbMsgSingle.Text = result ? NoItems() : string.Empty;
                // Heights are recomputed after the new list is in place.
                await SetViewsHeight();
            });
        }
        catch
        {
            // On any failure the page is left in an empty state: Views2 is hidden, both labels are
            // blank and BindingContext is null.
            await QLibUI.Utils.UIs.UIHelper.UIAsync(this, () =>
            {
                this.BindingContext = null;
                this.Views2.ClearAndHide();
                this.lbMsgSingle.Text = string.Empty;
                this.lbSingleListCount.Text = string.Empty;
            });
        }
    }

    /// <summary>
    /// Never returns null: a null or empty src gives a new empty list.
    /// </summary>
    private List<SearchAllDataItem> GetListFromSearchDataType(IList<SearchAllDataItem> src, SearchDataTypeFlags type)
    {
        var result = new List<SearchAllDataItem>();
        if (src.IsNullOrEmpty())
        {
            return result;
        }

        foreach (var item in src)
        {
            if (item.SearchDataType == type)
            {
                result.Add(item);
            }
        }

        return result;
    }

    /// <summary>
    /// Splits the src items of one operator into routes and all the rest, and shows them as two
    /// Views2 cells labelled with their counts. For example, five KMB items of which two are routes
    /// give "Route (2)" and "Stop (3)", with the words localized.
    /// </summary>
    async Task SetSplitPageCountItemsSource(SearchDataTypeFlags type, IList<SearchAllDataItem> src)
    {
        _ = await Task.WhenAny(QLibUI.Utils.UIs.UIHelper.UIAsync(this, () =>
        {
            // BindingContext stays null while the cells are rebuilt and is set back to the page
            // afterwards.
            this.BindingContext = null;
            // An empty src hides Views2 and shows the NoItems message. A non-empty src with no
            // item of this operator still makes both cells, each with a count of 0.
            if (src.Count > 0)
            {
                var srcQuery = src.Where(x => x.SearchDataType == type);
                // TypeResult is the result type's label; every result that is not a route is a stop
                // (its label names the starting point, end point or none).
                var srcQuery1 = srcQuery.Where(x => x.TypeResult.ToTypeResult(Rt.Ins.Res) == SearchResultType.Route);
                // The queries are lazy, so ToList and Count each evaluate ToTypeResult again for
                // every item.
                var srcQuery2 = srcQuery.Where(x => x.TypeResult.ToTypeResult(Rt.Ins.Res) != SearchResultType.Route);

                Page2Item item1 = new(this.SLSplitPageCount)
                {
                    TypeItems = srcQuery1.ToList(),
                    Text = $"{Rt.Ins.Res.Get("Route")} ({srcQuery1.Count()})"
                };
                Page2Item item2 = new(this.SLSplitPageCount)
                {
                    TypeItems = srcQuery2.ToList(),
                    Text = $"{Rt.Ins.Res.Get("Stop")} ({srcQuery2.Count()})"
                };
                List<Page2Item> page2 = new()
                {
                    item1,
                    item2
                };
                // Views2 shows the two groups as two cells, tapped through Views2_Item_Tapped.
                GridTextItemWinUI.MakeChildren(this.Views2, [.. page2], true, page2.Count, FontSize_Body3, Views2_Item_Tapped);
                this.BindingContext = this;
            }
            else
            {
                this.Views2.ClearAndHide();
                this.BindingContext = this;
                this.lbMsgSingle.Text = NoItems();
                lbSingleListCount.Text = 0.ToString();
            }
        }
        )).ConfigureAwait(SearchAll.ConfigAwait);
    }

    /// <summary>
    /// Does the same as AddItemsToViewsResult, but reads the slider itself inside the UI action.
    /// Its await has no ConfigureAwait.
    /// </summary>
    async Task SetResultItemsSource2(SearchDataTypeFlags type
        , IList<SearchAllDataItem> okListSrc
        )
    {
        _ = await Task.WhenAny(QLibUI.Utils.UIs.UIHelper.UIAsync(this, () =>
        {
            List<SearchAllDataItem> okList = new();

            SliderValueType st = this.GetSliderValue();
            switch (st)
            {
                case SliderValueType.All:
                    if (okListSrc.Count > 0)
                    {
                        foreach (var item in okListSrc)
                        {
                            if (item.SearchDataType == type)
                            {
                                okList.Add(item);
                            }
                        }
                        this.lbMsgSingle.Text = string.Empty;
                        this.lbSingleListCount.Text = okList.Count.ToString();
                        this.ViewSearchResult.DataView.ItemsSource = okList;
                    }
                    else
                    {
                        this.lbMsgSingle.Text = NoItems();
                        this.lbSingleListCount.Text = 0.ToString();
                        this.ViewSearchResult.DataView.ItemsSource = null;
                    }
                    return;
            }

            this.AddSingle(type, okListSrc, okList, st);
            if (okList.Count <= 0)
            {
                this.lbMsgSingle.Text = NoItems();
                this.lbSingleListCount.Text = 0.ToString();
            }
            else
            {
                this.lbMsgSingle.Text = string.Empty;
                this.lbSingleListCount.Text = okList.Count.ToString();
            }
            this.ViewSearchResult.DataView.ItemsSource = okList;
        }
        ));
    }

    /// <summary>
    /// Appends to result the src items of the given operator that match the slider kind: Route
    /// keeps route results, and Stop keeps only results whose type is exactly Stop. All returns at
    /// once and leaves TotalCompany unchanged.
    /// </summary>
    private void AddSingle(SearchDataTypeFlags type, IList<SearchAllDataItem> src, IList<SearchAllDataItem> result, SliderValueType sliderType)
    {
        if (sliderType == SliderValueType.All)
        {
            return;
        }
        if (!src.IsNullOrEmpty())
        {
            foreach (var item in src)
            {
                if (item.SearchDataType != type)
                {
                    continue;
                }

                switch (sliderType)
                {
                    case SliderValueType.Route:
                        if (item.TypeResult.ToTypeResult(Rt.Ins.Res)
                            != SearchResultType.Route)
                        {
                            continue;
                        }
                        result.Add(item);
                        continue;
                    case SliderValueType.Stop:
                        if (item.TypeResult.ToTypeResult(Rt.Ins.Res)
                            != SearchResultType.Stop)
                        {
                            continue;
                        }
                        result.Add(item);
                        continue;
                }
            }
        }

        // TotalCompany takes the full count of result, including anything it held before this
        // call, even when src was null or empty.
        TotalCompany = result.Count;
    }

    /// <summary>
    /// Builds the "no items" message from the localized operator name, "HasNo", the current slider
    /// label and "Item". Every part except the operator name is lowercased.
    /// </summary>
    private string NoItems()
    {
        var search = string.Empty;
        if (this.ViewsCompanyTappedItem != SearchDataTypeFlags.None)
        {
            search = Rt.Ins.Res.Get(this.ViewsCompanyTappedItem.ToString());
        }

        var sep = ' '.ToString();
        var stop = this.TbRouteStopAll.Text;
        var has = Rt.Ins.Res.Get("HasNo");
        var item = Rt.Ins.Res.Get("Item");
        stop = stop.ToLower();
        has = has.ToLower();
        item = item.ToLower();
        var cultureType = STraffic.STrafficLibs.RTRunner.Ins.GetUICulture();

        // For the ZH and ZhCn cultures the parts are joined with no space; all other cultures put
        // one space between each part.
        return cultureType switch
        {
            UICultureFlags.ZH
            or UICultureFlags.ZhCn => $"{search}{has}{stop}{item}",

            _ => $"{search}{sep}{has}{sep}{stop}{sep}{item}",
        };
    }

    /// <summary>
    /// Updates the label live while the slider moves, passing the new value through SliderStep with
    /// a step of 1.
    /// </summary>
    private void SdRouteStopAll_ValueChanged(object sender, ValueChangedEventArgs e)
    {
        try
        {
            Action action = () =>
            {
                this.SetSliderRouteStopAllText(QLibUI.Utils.UIs.UIHelper.SliderStep(e.NewValue, 1));
            };
            QLibUI.Utils.UIs.UIHelper.UIMainThread(action);
        }
        catch { }
    }

    /// <summary>
    /// When a drag ends, the slider's own value is replaced by its zero-decimal form, so it rests
    /// on a whole position that the label and GetSliderValue both recognize.
    /// </summary>
    private void SdRouteStopAll_DragCompleted(object sender, EventArgs e)
    {
        try
        {
            Action action = () =>
            {
                var slider = sender as Slider;
                if (slider != null)
                {
                    var newValue = ValueHelper.Format(slider.Value, 0);
                    slider.Value = newValue;
                    this.SetSliderRouteStopAllText(QLibUI.Utils.UIs.UIHelper.SliderStep(newValue, 1));
                }
            };
            QLibUI.Utils.UIs.UIHelper.UIMainThread(action);
        }
        catch { }
    }

    /// <summary>
    /// Shows or hides Views2, the row of route and stop groups, and flips this button's arrow.
    /// </summary>
    async void ExpandSplitPageCountClicked(object sender, EventArgs e)
    {
        try
        {
            _ = await Task.WhenAny(QLibUI.Utils.UIs.UIHelper.UIAsync(this, async () =>
            {
                _ = await Task.WhenAny(
                    ExpandButtonClicked(sender, this.Views2)
                    );
            })
            );
        }
        catch { }
    }

    /// <summary>
    /// useBtnRelease picks between BtnRelease, which only filters Datas, and GetSingle, which
    /// rebuilds the groups and the result views. The operator handlers pass UseBtnRelease.
    /// </summary>
    async Task ButtonOption(bool useBtnRelease, SearchDataTypeFlags type)
    {
        if (useBtnRelease)
        {
            _ = await Task.WhenAny(this.BtnRelease(type)
                ).ConfigureAwait(SearchAll.ConfigAwait);
        }
        else
        {
            _ = await Task.WhenAny(this.GetSingle(type)
                ).ConfigureAwait(SearchAll.ConfigAwait);
        }
    }

    /// <summary>
    /// One group of an operator's results (its routes or its stops), shown as a cell of Views2:
    /// Text is the group's name and count, TypeItems its results.
    /// </summary>
    private sealed class Page2Item : ClassLibs.ClassLib.TextItem
    {
        /// <summary>
        /// The owner's BindingContext is read once, here, so later changes to the owner are not
        /// followed.
        /// </summary>
        public Page2Item(BindableObject owner)
        {
            BindingContext = owner.BindingContext;
        }

        /// <summary>
        /// The owner's BindingContext when the group was made; the page takes it back when the
        /// group is opened.
        /// </summary>
        public object? BindingContext { get; }

        /// <summary>
        /// Defaults to an empty list, so reading its Count works even when no items were given.
        /// </summary>
        public List<SearchAllDataItem> TypeItems { get; init; } = new();
    }
}
