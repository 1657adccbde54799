/*
 * Provides an abstract base for bus pages, holding the page and message label passed to Init and a
 * set of helpers that every derived page shares. Status helpers show text such as no network,
 * reading, no result or error on the message label, on picker titles or on other labels. Some
 * apply it directly, some queue it on the UI thread and return, and some await the dispatch.
 * Selection helpers fill route and stop pickers from stored preferences on the first call, from a
 * pending search index or from search text, falling back to the first item, and every such choice
 * ends in SelectItem. Converters join stop, route-stop and route records into Station lists
 * carrying localized direction, operator, origin and destination text. Toolbar helpers flip
 * visibility, set the text of the next action and save the choice in IPrefersBus.
 */
#nullable disable

using GuiView.Libs.Runtimes;
using HKTrafficFaceLibs.FaceLibs;
using HKTrafficFaceLibs.FaceLibs.Faces;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using EvroLio.Utils;
using QLibUI.Utils.UIs;
using SRuntime.Runtimes;
using STraffic.STrafficLibs;
using TrafficDataLibs.BusLibs;
using static SRuntime.Runtimes.SRunBase;
namespace IxraTec.ForAllLibs.BusForAllLibs;

/// <summary>
/// Derived classes supply Res. The only instance state is the page and label from Init and a few
/// private flags that steer which message is shown.
/// </summary>
public abstract class BusControllerBase4: BusControllerMasterBase
{
    private static string PN
    { get; } = nameof(BusControllerBase4);

    /// <summary>
    /// Every text shown here is looked up through Res. GetCompanyID and the CTB origin and
    /// destination pass compare strings returned by it, so those matches work only when Res returns
    /// identical text for the same key on each call.
    /// </summary>
    public abstract RTRes Res
    { get; }

    private bool IsDebug
    { get; set; }

    private Page BusPage
    { get; set; }

    /// <summary>
    /// Read-only view of the page given to Init. It is null until Init has run.
    /// </summary>
    public Page PageBus
    {
        get { return BusPage; }
    }

    private Label LbMsg
    { get; set; }

    /// <summary>
    /// Must run before any message or title method. Those methods use BusPage and LbMsg without a
    /// null check.
    /// </summary>
    public void Init(Page BusPage, Label lbMsg)
    {
        this.BusPage = BusPage;
        this.LbMsg = lbMsg;
    }

    /// <summary>
    /// Maps the picker's selected text back to an operator by comparing it, after trimming, with
    /// the localized name of each operator. Any text that matches none of CTB, KMB or LWB,
    /// including an NLB name, gives none, as does a null picker, an empty list or no selection.
    /// </summary>
    public company_id GetCompanyID(Picker cbCompany)
    {
        // none is the result for every rejected input, so callers cannot tell a missing selection
        // from unknown text.
        company_id r = company_id.none;

        if (cbCompany == null)
        { return r; }

        if (cbCompany.Items == null)
        { return r; }

        if (cbCompany.Items.Count <= 0)
        { return r; }

        if (cbCompany.SelectedIndex < 0)
        { return r; }

        string text = cbCompany.Items[cbCompany.SelectedIndex];

        if (text == null)
        { return r; }

        text = text.Trim();
        if (string.IsNullOrWhiteSpace(text))
        { return r; }

        // The comparison is exact and case-sensitive, so the picker items must be filled from the
        // same Res.Get strings for the match to work.
        if (text.Equals(Res.Get(company_id.CTB)))
        { return company_id.CTB; }

        if (text.Equals(Res.Get(company_id.KMB)))
        { return company_id.KMB; }

        if (text.Equals(Res.Get(company_id.LWB)))
        { return company_id.LWB; }

        return r;
    }

    /// <summary>
    /// 同步顯示.
    /// </summary>
    public void ShowNoNetConnectedMessage()
    {
        // Task.Run returns at once and its task is discarded, so the caller neither waits for the
        // label to change nor sees any failure. The label update itself is marshalled through
        // UIAsync with BusPage as the dispatch context.
        Task.Run(async () =>
        {
            var task1 = SRuntime.Runtimes.SRunBase.UIAsync(BusPage, () =>
            {
                LbMsg.Text = Res.Get(BusLang.message_no_network);
                LbMsg.IsVisible = true;
                LbMsg.BackgroundColor = Colors.Transparent;
                // The no-network text uses the highlight text color through ForAllStatic, while
                // ShowMessage always sets white, so a later ShowMessage call replaces this color.
                GuiView.Libs.Runtimes.ForAllStatic.SetTextColor(LbMsg, ResText.textHighlight1);
            });

            // Awaiting WhenAny on a single task waits for that task to finish but does not rethrow
            // an exception raised inside the UI update.
            await Task.WhenAny(task1);
        });
    }

    /// <summary>
    /// 1.網絡未完成連線.
    /// 2.如果已經完成連線會在繼續背景清理訊息
    /// </summary>
    /// <param name="rtThisRunner"></param>
    /// <param name="msg">bool</param>
    /// <returns></returns>
    public bool IsNetConnected(IRtThisRunner rtThisRunner, bool msg = true, bool clear = false)
    {
        // The runner decides connectivity, and its answer is returned unchanged on every path.
        // Only the side effects on the label depend on msg and clear.
        bool isConnect = rtThisRunner.IsNetConnected();

        // Offline with msg true queues the no-network message and returns false. Offline with msg
        // false shows nothing and falls through to return false. Online with clear false leaves
        // the label as it is and returns true.
        if (!isConnect)
        {
            if (msg)
            {
                ShowNoNetConnectedMessage();
                return isConnect;
            }
        }
        else
        {
            if (clear)
            {
                // Clearing is queued in the background and hides the label, removes its text and
                // restores the normal text color. The true result is returned before the label is
                // cleared.
                Task.Run(async () =>
                {
                    var task1 = SRuntime.Runtimes.SRunBase.UIAsync(BusPage, () =>
                    {
                        LbMsg.Text = string.Empty;
                        LbMsg.IsVisible = false;
                        LbMsg.BackgroundColor = Colors.Transparent;
                        GuiView.Libs.Runtimes.ForAllStatic.SetTextColor(LbMsg, ResText.textNormal);
                    });

                    await Task.WhenAny(task1);
                });
            }
        }

        return isConnect;
    }

    /// <summary>
    /// 必須跟double command 有兼容性.
    /// </summary>
    /// <param name="flag"></param>
    public void EnableAllControl(EnableFlag flag)
    {
        // Only Enable1 touches the label. Any other flag leaves the label as it is, including the
        // Enable0 passed by IsNetConnectedChecking and SelectItem.
        if (flag == EnableFlag.Enable1)
        {
            // 清理最低的訊息
            UIThread(BusPage, () =>
            {
                ShowMessage(string.Empty, false);
            });
        }
    }

    /// <summary>
    /// 包含輸入,輸出才可.
    /// </summary>
    /// <param name="rtThisRunner"></param>
    /// <returns>
    /// true:net connected.
    /// false:net offline.
    /// </returns>
    public bool IsNetConnectedChecking(IRtThisRunner rtThisRunner)
    {
        // With Enable0 this call leaves the label unchanged, so when offline the only visible
        // effect is the no-network message queued by IsNetConnected.
        EnableAllControl(EnableFlag.Enable0);

        // msg keeps its default of true and clear keeps false, so going offline always shows the
        // message and being online never clears it here.
        if (!IsNetConnected(rtThisRunner))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// 顯示讀取資料中的畫面.
    /// </summary>
    /// <param name="rtThisRunner"></param>
    public void ShowReadingMessage(IRtThisRunner rtThisRunner)
    {
        // The outer call moves to the main thread, and the inner UIAsync on BusPage is awaited
        // there. The reading text then appears visible, in white, through ShowMessage.
        UIHelper.UIMainThread(async () =>
        {
            await UIHelper.UIAsync(BusPage, () =>
            {
                ShowMessage(Res.Get(BusLang.message_reading_database), true);
            });
        });
    }

    /// <summary>
    /// 顯示各種消息.
    /// </summary>
    /// <param name="msg"></param>
    public void ShowMessage(string msg, bool visible)
    {
        // All four properties are written on every call, so any earlier highlight color or
        // background is replaced. The label is touched directly, so this must run on the UI
        // thread, as every caller in this class arranges.
        LbMsg.IsVisible = visible;
        LbMsg.Text = msg;
        LbMsg.BackgroundColor = Colors.Transparent;
        LbMsg.TextColor = Colors.White;
    }

    /// <summary>
    /// In debug mode the caller's name is appended to the text, for example "&lt;no result text&gt;
    /// SelectItem errorNoResult". Otherwise the plain text is shown.
    /// </summary>
    public void ShowNoResultMessage(string funcName, IRtThisRunner rtThisRunner)
    {
        // IsDebug picks the variant that appends funcName. Both variants hide the label instead
        // when IsShowErrorNoResultMessage is false.
        if (IsDebug)
        {
            ShowNoResultMessage1(funcName, rtThisRunner);
            return;
        }

        ShowNoResultMessage0(rtThisRunner);
    }

    /// <summary>
    /// 無數據結果.
    /// </summary>
    /// <param name="rtThisRunner"></param>
    public void ShowNoResultMessage0(IRtThisRunner rtThisRunner)
    {
        // The outer call moves to the main thread, and the no-result text or hidden label is then
        // applied through UIAsync on BusPage.
        UIHelper.UIMainThread(async () =>
        {
            var task1 = SRuntime.Runtimes.SRunBase.UIAsync(BusPage, () =>
            {
                // When this flag is off, the no-result path hides the label instead of showing
                // text.
                if (IsShowErrorNoResultMessage)
                {
                    ShowMessage(Res.Get(BusLang.message_no_result0), true);
                }
                else
                {
                    ShowMessage(string.Empty, false);
                }
            });

            await Task.WhenAny(task1);
        });
    }

    /// <summary>
    /// Read by both no-result variants. It starts true, so the no-result text is shown unless the
    /// flag is turned off.
    /// </summary>
    private bool IsShowErrorNoResultMessage
    { get; set; } = true;

    /// <summary>
    /// Works like ShowNoResultMessage0, but the shown text is the no-result message, a space and
    /// funcName. For example, SelectItem passes "SelectItem errorNoResult".
    /// </summary>
    public void ShowNoResultMessage1(string funcName, IRtThisRunner rtThisRunner)
    {
        UIHelper.UIMainThread(async () =>
        {
            var task1 = SRuntime.Runtimes.SRunBase.UIAsync(BusPage, () =>
            {
                if (IsShowErrorNoResultMessage)
                {
                    ShowMessage(Res.Get(BusLang.message_no_result0) + " " + funcName, true);
                }
                else
                {
                    ShowMessage(string.Empty, false);
                }
            });

            await Task.WhenAny(task1);
        });
    }

    /// <summary>
    /// 選中項目.
    /// </summary>
    /// <param name="ctrl"></param>
    /// <param name="index"></param>
    public bool SelectItem(Picker ctrl, int index, IRtThisRunner rtThisRunner, bool errorNoResult = true)
    {
        // Enable0 leaves the label as it is, so this call does not clear an earlier message.
        EnableAllControl(EnableFlag.Enable0);

        // Only the list being non-null and non-empty is checked. index is not compared with Count,
        // so callers must pass an index in range. True is returned once the selection is queued on
        // the main thread, before SelectedIndex has actually changed.
        if (ctrl.Items != null)
        {
            if (ctrl.Items.Count > 0)
            {
                UIHelper.UIMainThread(() =>
                {
                    ctrl.SelectedIndex = index;
                });

                return true;
            }
        }

        // A null or empty list shows the no-result message unless errorNoResult is false. The
        // auto-select methods pass false, so a miss on the first call stays quiet.
        if (errorNoResult)
        {
            ShowNoResultMessage(nameof(SelectItem) + " " + nameof(errorNoResult), rtThisRunner);
        }

        return false;
    }

    private bool IsSetListViewHeightZero
    { get; set; } = true;

    /// <summary>
    /// Error takes priority over reading, and reading takes priority over the normal prompt. Each
    /// path returns after queuing its own title update, so only one title is applied per call.
    /// </summary>
    public void SetRouteControlTitle(Picker ctrl, bool isReading, bool isError, IRtThisRunner rtThisRunner)
    {
        if (isError)
        {
            Task.Run(async () =>
            {
                var task1 = SRuntime.Runtimes.SRunBase.UIAsync(BusPage, () =>
                {
                    ctrl.TitleColor = Colors.Red;
                    ctrl.Title = Res.Get(BusLang.text_data_error);
                });

                await Task.WhenAny(task1);
            });

            return;
        }

        if (isReading)
        {
            Task.Run(async () =>
            {
                var task1 = SRuntime.Runtimes.SRunBase.UIAsync(BusPage, () =>
                {
                    // The title color changes only when the resource exists. Otherwise the picker
                    // keeps its current color, which may still be red from an earlier error.
                    Color colorTitle = AppHelper.GetResource<Color>(PickerTitleFromRes);
                    if (colorTitle != null)
                    {
                        ctrl.TitleColor = colorTitle;
                    }

                    ctrl.Title = Res.Get(BusLang.message_reading_database);
                });

                await Task.WhenAny(task1);
            });

            return;
        }

        // Reached only when neither isError nor isReading is set. It shows the select prompt, with
        // the same rule for the title color as the reading path.
        Task.Run(async () =>
        {
            var task1 = SRuntime.Runtimes.SRunBase.UIAsync(BusPage, () =>
            {
                Color colorTitle = AppHelper.GetResource<Color>(PickerTitleFromRes);
                if (colorTitle != null)
                {
                    ctrl.TitleColor = colorTitle;
                }

                ctrl.Title = Res.Get(BusLang.text_please_select);
            });

            await Task.WhenAny(task1);
        });
    }

    /// <summary>
    /// Resource key for the picker title color, read by both the reading and the prompt paths of
    /// SetRouteControlTitle.
    /// </summary>
    private string PickerTitleFromRes
    { get; } = "Color_Search_Title";

    /// <summary>
    /// Order of choice: the remembered full stop record on the first call, then the stored
    /// preference, then the first item.
    /// </summary>
    public void SetCbStopSelectionFull(ref bool FirstStopCall, company_id cid, direction dir, Picker cbStop, IRtThisRunner rtThisRunner, IPrefersBus prefersBus)
    {
        // AutoSelectFullStopRecord returns false when the first-call flag was already cleared, the
        // preference is off, the record is blank or the list is empty, so all of those cases drop
        // into the preference lookup below.
        if (!AutoSelectFullStopRecord(ref FirstStopCall, cid, dir, cbStop, rtThisRunner, prefersBus))
        {
            if (!CollectionHelper.IsNullOrEmpty(cbStop.Items))
            {
                // The index from GetPreferCompareFullStop is used only when it falls inside the
                // list. For example, with 5 items a result of 7 or -1 selects index 0 instead.
                int i = ControllerStatic.GetPreferCompareFullStop(cbStop, cid, dir, prefersBus);
                if (i >= 0 && i < cbStop.Items.Count)
                {
                    SelectItem(cbStop, i, rtThisRunner);
                }
                else
                {
                    SelectItem(cbStop, 0, rtThisRunner);
                }
            }
            else
            {
                // A null or empty list still goes to SelectItem with 0, which returns false and
                // shows the no-result message.
                SelectItem(cbStop, 0, rtThisRunner);
            }
        }
    }

    /// <summary>
    /// Order of choice: the remembered stop on the first call, then a pending search index, then
    /// the stored preference by stop name, then the first item.
    /// </summary>
    public void SetCbStopSelection(ref bool FirstStopCall, ref int SearchIndex, company_id cid, Picker cbStop, IRtThisRunner rtThisRunner, IPrefersBus prefersBus)
    {
        // A false result here means the remembered stop was not applied, because the flag was
        // already cleared, the preference is off, the record is blank or the list is empty.
        if (!AutoSelectTheRecordedStop(ref FirstStopCall, cid, cbStop, rtThisRunner, prefersBus))
        {
            if (SearchIndex >= 0)
            {
                // SearchIndex is not range-checked here. SelectItem checks only that the list is
                // not empty, so the caller must keep the index inside the stop list.
                SelectItem(cbStop, SearchIndex, rtThisRunner);
                // 只能選擇一次 .
                SearchIndex = -1;
                return;
            }

            if (!CollectionHelper.IsNullOrEmpty(cbStop.Items))
            {
                // The preferred stop is found by stop name for the operator alone, unlike the full
                // version, which also takes the direction.
                int i = ControllerStatic.GetPreferCompareStopName(cbStop, cid, prefersBus);
                if (i >= 0 && i < cbStop.Items.Count)
                {
                    SelectItem(cbStop, i, rtThisRunner);
                }
                else
                {
                    SelectItem(cbStop, 0, rtThisRunner);
                }
            }
            else
            {
                SelectItem(cbStop, 0, rtThisRunner);
            }
        }
    }

    /// <summary>
    /// Returns the type it actually displayed. Any type other than the four handled ones clears the
    /// text and reports None.
    /// </summary>
    public async Task<BusTitleType> SetTextAsync(Label ctrl, BusTitleType type)
    {
        // Each branch awaits its UIAsync dispatch on BusPage before returning the type. Error, no
        // network and no result always set red text. Reading sets the pickerDefault color only
        // when that resource exists. For example, MessageReading with no such resource changes the
        // text and keeps the old color.
        if (type == BusTitleType.Error)
        {
            await UIHelper.UIAsync(BusPage, () =>
            {
                ctrl.TextColor = Colors.Red;
                ctrl.Text = Res.Get(BusLang.text_data_error);
            });

            return BusTitleType.Error;
        }

        if (type == BusTitleType.MessageNoNetConnect)
        {
            await UIHelper.UIAsync(BusPage, () =>
            {
                ctrl.TextColor = Colors.Red;
                ctrl.Text = Res.Get(BusLang.message_no_network);
            });

            return BusTitleType.MessageNoNetConnect;
        }

        if (type == BusTitleType.MessageNoResult)
        {
            await UIHelper.UIAsync(BusPage, () =>
            {
                ctrl.TextColor = Colors.Red;
                ctrl.Text = Res.Get(BusLang.message_no_result1);
            });

            return BusTitleType.MessageNoResult;
        }

        if (type == BusTitleType.MessageReading)
        {
            await UIHelper.UIAsync(BusPage, () =>
            {
                Color PickerTitleColorFromRes = AppHelper.GetResource<Color>(ResText.pickerDefault.ToString());

                if (PickerTitleColorFromRes != null)
                {
                    ctrl.TextColor = PickerTitleColorFromRes;
                }

                ctrl.Text = Res.Get(BusLang.message_reading_database);
            });

            return BusTitleType.MessageReading;
        }

        // Any other type, None included, clears the text, applies the titleDefault color if it
        // exists, and returns None.
        await UIHelper.UIAsync(BusPage, () =>
        {
            Color PickerTitleColorFromRes = AppHelper.GetResource<Color>(ResText.titleDefault.ToString());

            if (PickerTitleColorFromRes != null)
            {
                ctrl.TextColor = PickerTitleColorFromRes;
            }

            ctrl.Text = string.Empty;
        });

        return BusTitleType.None;
    }

    /// <summary>
    /// </summary>
    /// <param name="ctrl"></param>
    /// <param name="type"></param>
    public void SetText(Label ctrl, BusTitleType type)
    {
        // Has the same branches, texts and colors as the first SetTextAsync. Each update is queued
        // on the main thread and the method returns without waiting.
        if (type == BusTitleType.Error)
        {
            UIHelper.UIMainThread(() =>
            {
                ctrl.TextColor = Colors.Red;
                ctrl.Text = Res.Get(BusLang.text_data_error);
            });

            return;
        }

        if (type == BusTitleType.MessageNoNetConnect)
        {
            UIHelper.UIMainThread(() =>
            {
                ctrl.TextColor = Colors.Red;
                ctrl.Text = Res.Get(BusLang.message_no_network);
            });

            return;
        }

        if (type == BusTitleType.MessageNoResult)
        {
            UIHelper.UIMainThread(() =>
            {
                ctrl.TextColor = Colors.Red;
                ctrl.Text = Res.Get(BusLang.message_no_result1);
            });

            return;
        }

        if (type == BusTitleType.MessageReading)
        {
            UIHelper.UIMainThread(() =>
            {
                Color PickerTitleColorFromRes = AppHelper.GetResource<Color>(ResText.pickerDefault.ToString());

                if (PickerTitleColorFromRes != null)
                {
                    ctrl.TextColor = PickerTitleColorFromRes;
                }

                ctrl.Text = Res.Get(BusLang.message_reading_database);
            });

            return;
        }

        UIHelper.UIMainThread(() =>
        {
            Color PickerTitleColorFromRes = AppHelper.GetResource<Color>(ResText.titleDefault.ToString());

            if (PickerTitleColorFromRes != null)
            {
                ctrl.TextColor = PickerTitleColorFromRes;
            }

            ctrl.Text = string.Empty;
        });
    }

    /// <summary>
    /// </summary>
    /// <param name="ctrl"></param>
    /// <param name="type"></param>
    public void SetTextNoThread(Label ctrl, BusTitleType type)
    {
        // Writes the label directly with the same branches as SetText, so it must be called on the
        // UI thread.
        if (type == BusTitleType.Error)
        {
            ctrl.TextColor = Colors.Red;
            ctrl.Text = Res.Get(BusLang.text_data_error);
            return;
        }

        if (type == BusTitleType.MessageNoNetConnect)
        {
            ctrl.TextColor = Colors.Red;
            ctrl.Text = Res.Get(BusLang.message_no_network);
            return;
        }

        if (type == BusTitleType.MessageNoResult)
        {
            ctrl.TextColor = Colors.Red;
            ctrl.Text = Res.Get(BusLang.message_no_result1);
            return;
        }

        if (type == BusTitleType.MessageReading)
        {
            Color PickerTitleColorFromRes = AppHelper.GetResource<Color>(ResText.pickerDefault.ToString());

            if (PickerTitleColorFromRes != null)
            {
                ctrl.TextColor = PickerTitleColorFromRes;
            }

            ctrl.Text = Res.Get(BusLang.message_reading_database);

            return;
        }

        // Fallback for None and any unhandled type. The text is cleared, and the color changes
        // only when the titleDefault resource exists.
        Color PickerTitleColorFromRes0 = AppHelper.GetResource<Color>(ResText.titleDefault.ToString());

        if (PickerTitleColorFromRes0 != null)
        {
            ctrl.TextColor = PickerTitleColorFromRes0;
        }

        ctrl.Text = string.Empty;
    }

    /// <summary>
    /// Builds the color and text without touching any control, so it can run off the UI thread.
    /// When a resource color is missing, Color keeps whatever ColorText starts with.
    /// </summary>
    public ColorText GetErrorTextNoThread(BusTitleType type)
    {
        // Color starts as whatever a new ColorText holds and is overwritten by red or by a found
        // resource color. Text is always set on every path.
        ColorText r = new();

        if (type == BusTitleType.Error)
        {
            r.Color = Colors.Red;
            r.Text = Res.Get(BusLang.text_data_error);
            return r;
        }

        if (type == BusTitleType.MessageNoNetConnect)
        {
            r.Color = Colors.Red;
            r.Text = Res.Get(BusLang.message_no_network);
            return r;
        }

        if (type == BusTitleType.MessageNoResult)
        {
            r.Color = Colors.Red;
            r.Text = Res.Get(BusLang.message_no_result1);
            return r;
        }

        if (type == BusTitleType.MessageReading)
        {
            Color PickerTitleColorFromRes = AppHelper.GetResource<Color>(ResText.pickerDefault.ToString());

            if (PickerTitleColorFromRes != null)
            {
                r.Color = PickerTitleColorFromRes;
            }

            r.Text = Res.Get(BusLang.message_reading_database);
            return r;
        }

        Color PickerTitleColorFromRes0 = AppHelper.GetResource<Color>(ResText.titleDefault.ToString());

        if (PickerTitleColorFromRes0 != null)
        {
            r.Color = PickerTitleColorFromRes0;
        }

        r.Text = string.Empty;

        return r;
    }

    /// <summary>
    /// Unlike the other variants, this one dispatches with the label itself as the UIAsync context
    /// rather than BusPage, and it runs all the branches inside one lambda on the UI thread.
    /// </summary>
    public async Task SetTextAsync(Label ctrl, BusTitleType type, IRtThisRunner rtThisRunner)
    {
        var task = UIAsync(ctrl, () =>
        {
            if (type == BusTitleType.Error)
            {
                ctrl.TextColor = Colors.Red;
                ctrl.Text = Res.Get(BusLang.text_data_error);
                return;
            }

            if (type == BusTitleType.MessageNoNetConnect)
            {
                ctrl.TextColor = Colors.Red;
                ctrl.Text = Res.Get(BusLang.message_no_network);
                return;
            }

            if (type == BusTitleType.MessageNoResult)
            {
                ctrl.TextColor = Colors.Red;
                ctrl.Text = Res.Get(BusLang.message_no_result1);
                return;
            }

            if (type == BusTitleType.MessageReading)
            {
                Color PickerTitleColorFromRes = AppHelper.GetResource<Color>(ResText.pickerDefault.ToString());

                if (PickerTitleColorFromRes != null)
                {
                    ctrl.TextColor = PickerTitleColorFromRes;
                }

                ctrl.Text = Res.Get(BusLang.message_reading_database);
                return;
            }

            Color PickerTitleColorFromRes0 = AppHelper.GetResource<Color>(ResText.titleDefault.ToString());

            if (PickerTitleColorFromRes0 != null)
            {
                ctrl.TextColor = PickerTitleColorFromRes0;
            }

            ctrl.Text = string.Empty;
        });

        // Waits for the dispatched update to finish without rethrowing an exception raised inside
        // it.
        await Task.WhenAny(task);
    }

    /// <summary>
    /// toolbaritem Search clicked .
    /// </summary>
    public void ToolbarItem_Search_Clicked(View searchViewParent, ToolbarItem tbiSearch)
    {
        // The toolbar text describes the action, not the state. While the search area is visible
        // it reads, for example, "Search(Hide)".
        searchViewParent.IsVisible = !searchViewParent.IsVisible;

        // Runs after the flip, so the text is set from the new visibility.
        SetToolItemSearchText(searchViewParent, tbiSearch);
    }

    /// <summary>
    /// 設定 ToolbarItem Search 的文字.
    /// </summary>
    public void SetToolItemSearchText(View searchViewParent, ToolbarItem tbiSearch)
    {
        // For example, once the search area has just become hidden, the text reads Search followed
        // by Show in brackets, offering to bring it back.
        if (searchViewParent.IsVisible)
        {
            tbiSearch.Text = Res.Get(BusLang.Search) + "(" + Res.Get(BusLang.Hide) + ")";
        }
        else
        {
            tbiSearch.Text = Res.Get(BusLang.Search) + "(" + Res.Get(BusLang.Show) + ")";
        }
    }

    /// <summary>
    /// To a StationInfo object for all CTB, KMB, LWB.
    /// </summary>
    /// <param name="cid"></param>
    /// <param name="stopDatas"></param>
    /// <param name="routeStopDatas"></param>
    /// <returns></returns>
    public List<Station> To(company_id cid,
            IEnumerable<StopData> stopDatas,
            IEnumerable<RouteStopData> routeStopDatas)
    {
        // The result follows the order of stopDatas and holds at most one station per stop. Either
        // list being null or empty gives an empty list.
        List<Station> r = new();
        if (CollectionHelper.IsNullOrEmpty(stopDatas)
            || CollectionHelper.IsNullOrEmpty(routeStopDatas))
        {
            return r;
        }

        foreach (StopData sData in stopDatas)
        {
            string routeNum = string.Empty;
            direction direction = direction.none;

            // Only the first route-stop whose stop id equals the stop's id is used, because the
            // break after the switch ends this loop on the first match.
            foreach (RouteStopData rsData in routeStopDatas)
            {
                if (sData.StopId == rsData.stop)
                {
                    routeNum = rsData.route;
                    // For any operator other than CTB, KMB and LWB, the direction stays none while
                    // the route number is still taken.
                    switch (cid)
                    {
                        case company_id.CTB:
                            {
                                direction = rsData.Dir;
                            }
                            break;

                        case company_id.KMB:
                        case company_id.LWB:
                            {
                                direction = rsData.Dir;
                                // KMB and LWB data may carry the direction in Bound rather than
                                // Dir, so Bound is used when Dir is none. CTB always takes Dir as
                                // given.
                                if (direction == direction.none)
                                {
                                    direction = rsData.Bound;
                                }
                            }
                            break;
                    }

                    break;
                }
            }

            // Stops that match no route-stop, or whose matched route is blank, are left out of the
            // result.
            if (!string.IsNullOrWhiteSpace(routeNum))
            {
                if (sData != null)
                {
                    StopData sData2 = sData;

                    // This overload puts the localized direction in Description and the stop name
                    // in both Address and Name. For example, a KMB stop matched to route 1A with
                    // Dir none and Bound outbound gets Num 1A and the outbound text.
                    r.Add(new Station
                    {
                        Description = Res.Get(direction),
                        Num = routeNum,
                        Address = sData2.StopName,
                        Latitude = sData2.Lat,
                        Longitude = sData2.Lon,
                        Id = sData2.StopId,
                        Name = sData2.StopName,
                        Provider = Res.Get(cid)
                    });
                }
            }
        }

        return r;
    }

    /// <summary>
    /// To a StationInfo object for all CTB, KMB, LWB.
    /// </summary>
    /// <param name="cid"></param>
    /// <param name="stopDatas"></param>
    /// <param name="routeStopDatas"></param>
    /// <param name="routeDatas"></param>
    /// <returns></returns>
    public List<Station> To(company_id cid,
        IEnumerable<StopData> stopDatas,
        IEnumerable<RouteStopData> routeStopDatas,
        IEnumerable<RouteData> routeDatas)
    {
        List<Station> r = new();
        if (CollectionHelper.IsNullOrEmpty(stopDatas)
            || CollectionHelper.IsNullOrEmpty(routeStopDatas))
        {
            return r;
        }

        // Same matching as the two-list overload: first route-stop per stop, and unmatched stops
        // are dropped. This overload also looks up origin and destination.
        foreach (StopData sData in stopDatas)
        {
            string routeNum = string.Empty;
            string routeOrig = string.Empty;
            string routeDest = string.Empty;
            direction direction = direction.none;

            StopData sDataa;
            // 82F_2_3, 82F_3_4第二個數字是bound_Routeee
            // 82F_1_1, 82F_2_1第二個數字是dir_Route
            foreach (RouteStopData rsData in routeStopDatas)
            {
                if (sData.StopId == rsData.stop)
                {
                    routeNum = rsData.route;

                    switch (cid)
                    {
                        case company_id.CTB:
                            direction = rsData.Dir;
                            break;

                        case company_id.KMB:
                        case company_id.LWB:
                            {
                                direction = rsData.Dir;
                                if (direction == direction.none)
                                {
                                    direction = rsData.Bound;
                                }

                                // For KMB and LWB, the first route record with the same route
                                // number, direction and service type gives the localized origin
                                // and destination. With no such record both stay empty. For
                                // example, route 1A outbound with service type 1 needs a record
                                // with 1A, outbound and 1.
                                foreach (RouteData rData in routeDatas)
                                {
                                    // Service type must match too, because one route number and
                                    // direction can have several route records.
                                    if (routeNum == rData.Route
                                        && direction == rData.Direction
                                        && rData.service_type == rsData.service_type)
                                    {
                                        routeOrig = rData.CultureOrig;
                                        routeDest = rData.CultureDest;
                                        break;
                                    }
                                }
                            }
                            break;
                    }

                    break;
                }
            }

            if (!string.IsNullOrWhiteSpace(routeNum))
            {
                if (sData != null)
                {
                    sDataa = sData;

                    // This overload fills Direction rather than Description and leaves Name unset,
                    // and CTB stations get their origin and destination in the pass below.
                    r.Add(
                        new Station
                        {
                            Direction = Res.Get(direction),
                            Num = routeNum,
                            Address = sDataa.StopName,
                            Latitude = sDataa.Lat,
                            Longitude = sDataa.Lon,
                            Id = sDataa.StopId,
                            Provider = Res.Get(cid),
                            Orig = routeOrig,
                            Dest = routeDest
                        });
                }
            }
        }

        // CTB route records are looked up by route number alone, and only the first record for a
        // number is used.
        switch (cid)
        {
            case company_id.KMB:
            case company_id.LWB:
                break;

            case company_id.CTB:
                foreach (Station sI in r)
                {
                    // Stations with a blank route number or blank direction text are skipped and
                    // keep empty origin and destination.
                    if (!string.IsNullOrWhiteSpace(sI.Num)
                        && !string.IsNullOrWhiteSpace(sI.Direction))
                    {
                        foreach (RouteData rData in routeDatas)
                        {
                            if (sI.Num == rData.Route)
                            {
                                // Direction is compared through its localized text, because
                                // Station keeps only that text. An inbound CTB station gets the
                                // route's origin and destination swapped. For example, with origin
                                // A and destination B, an inbound station shows Orig B and Dest A.
                                // A station whose direction text is neither inbound nor outbound
                                // keeps empty origin and destination.
                                if (sI.Direction == Res.Get(TrafficDataLibs.BusLibs.direction.inbound))
                                {
                                    sI.Dest = rData.CultureOrig;
                                    sI.Orig = rData.CultureDest;
                                }
                                else
                                if (sI.Direction == Res.Get(TrafficDataLibs.BusLibs.direction.outbound))
                                {
                                    sI.Orig = rData.CultureOrig;
                                    sI.Dest = rData.CultureDest;
                                }

                                break;
                            }
                        }
                    }
                }

                break;

            default:
                break;
        }

        return r;
    }

    #region "to"

    /// <summary>
    /// Builds the same kind of stations as To with route records, but walks routeStopDatas in the
    /// outer loop. The output follows route-stop order, with one station per route-stop whose stop
    /// is found, so a stop used by several route-stops appears several times, and a route-stop with
    /// no matching stop adds nothing.
    /// </summary>
    public List<Station> ToV2(company_id cid,
        IEnumerable<StopData> stopDatas,
        IEnumerable<RouteStopData> routeStopDatas,
        IEnumerable<RouteData> routeDatas)
    {
        List<Station> r = new();
        if (CollectionHelper.IsNullOrEmpty(stopDatas)
            || CollectionHelper.IsNullOrEmpty(routeStopDatas))
        {
            return r;
        }

        // item in route.
        foreach (RouteStopData rsData in routeStopDatas)
        {
            string routeNum = string.Empty;
            string routeOrig = string.Empty;
            string routeDest = string.Empty;
            direction direction = direction.none;

            // item in stop.
            foreach (StopData sData in stopDatas)
            {
                // 82F_2_3, 82F_3_4第二個數字是bound_Routeee
                // 82F_1_1, 82F_2_1第二個數字是dir_Route

                if (sData.StopId == rsData.stop)
                {
                    routeNum = rsData.route;

                    switch (cid)
                    {
                        case company_id.CTB:
                            direction = rsData.Dir;
                            break;

                        case company_id.KMB:
                        case company_id.LWB:
                            {
                                direction = rsData.Dir;
                                if (direction == direction.none)
                                {
                                    direction = rsData.Bound;
                                }

                                foreach (RouteData rData in routeDatas)
                                {
                                    if (routeNum == rData.Route
                                        && direction == rData.Direction
                                        && rData.service_type == rsData.service_type)
                                    {
                                        routeOrig = rData.CultureOrig;
                                        routeDest = rData.CultureDest;
                                        break;
                                    }
                                }
                            }
                            break;
                    }

                }

                // The station is added at that same first match and the loop breaks, so duplicate
                // stop ids in stopDatas still give only one station per route-stop.
                if (sData != null && sData.StopId == rsData.stop)
                {
                    StopData sDataa = sData;
                    r.Add(
                        new Station
                        {
                            Direction = Res.Get(direction),
                            Num = routeNum,
                            Address = sDataa.StopName,
                            Latitude = sDataa.Lat,
                            Longitude = sDataa.Lon,
                            Id = sDataa.StopId,
                            Provider = Res.Get(cid),
                            Orig = routeOrig,
                            Dest = routeDest
                        });
                    break;
                }
            }

            // routeNum is non-blank only when a stop matched and its route text is not blank, so
            // the CTB pass runs only after such a match.
            if (!string.IsNullOrWhiteSpace(routeNum))
            {
                switch (cid)
                {
                    case company_id.KMB:
                    case company_id.LWB:
                        {
                        }
                        break;

                    case company_id.CTB:
                        {
                            // Each time a route-stop matched, this pass walks every station
                            // collected so far. Repeating it gives the same values, because each
                            // station is matched again to the same first route record with its
                            // number.
                            foreach (Station sI in r)
                            {
                                if (!string.IsNullOrWhiteSpace(sI.Num)
                                    && !string.IsNullOrWhiteSpace(sI.Direction))
                                {
                                    foreach (RouteData rData in routeDatas)
                                    {
                                        if (sI.Num == rData.Route)
                                        {
                                            if (sI.Direction == Res.Get(TrafficDataLibs.BusLibs.direction.inbound))
                                            {
                                                sI.Dest = rData.CultureOrig;
                                                sI.Orig = rData.CultureDest;
                                            }
                                            else
                                            if (sI.Direction == Res.Get(TrafficDataLibs.BusLibs.direction.outbound))
                                            {
                                                sI.Orig = rData.CultureOrig;
                                                sI.Dest = rData.CultureDest;
                                            }

                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        break;

                    default:
                        break;
                }
            }
        }

        return r;
    }

    #endregion

    #region OnSearchText

    /// <summary>
    /// Returns true when the search choice was applied. When the chosen route is already selected,
    /// changing the route picker would not trigger a reload, so the stop index is applied directly
    /// instead. The call then returns false if that stop index is out of range. When the route
    /// picker has no item list, the search picker is only reset.
    /// </summary>
    public bool OnSearchSelected(Picker cbRoute,
            Picker cbSearchResult, Picker cbStop,
            int i, int SearchIndex, IRtThisRunner rtThisRunner)
    {
        bool r = false;
        if (cbRoute.Items != null)
        {
            // An index outside the route list returns false and leaves both pickers untouched.
            if (i >= 0 && i < cbRoute.Items.Count)
            {
                // Focus is dropped from the search picker before its selection is reset.
                cbSearchResult.Unfocus();
                // The search picker is reset first so that the same result can be chosen again
                // later.
                cbSearchResult.SelectedIndex = -1;

                // Selecting the already selected route would not change anything, so the stop
                // index is applied directly. Setting a different route index instead leaves the
                // stop choice to whatever reacts to the route change.
                if (cbRoute.SelectedIndex == i)
                {
                    // 一模一樣刷新.
                    if (cbStop.Items != null && SearchIndex >= 0 && SearchIndex < cbStop.Items.Count)
                    {
                        SelectItem(cbStop, SearchIndex, rtThisRunner, false);
                        r = true;
                    }
                }
                else
                {
                    // 選中 route route.
                    cbRoute.SelectedIndex = i;
                    r = true;
                }
            }
        }
        else
        {
            cbSearchResult.Unfocus();
            cbSearchResult.SelectedIndex = -1;
            r = true;
        }

        return r;
    }

    /// <summary>
    /// Finds route items equal to src and passes each one's index to OnSearchSelected, stopping at
    /// the first match it accepts. When no item matches or src is blank, nothing changes.
    /// </summary>
    public void SelectCbRouteByString(Picker cbRoute, Picker cbStop,
        Picker cbSearchResult, string src, bool compareBusNumber,
        bool IsSearchUpperCase, int SearchIndex, IRtThisRunner rtThisRunner)
    {
        // Route items are read in the case chosen by IsSearchUpperCase, so src must already be in
        // that case to match.
        StrCase strCase = ControllerStatic.ToStrCase(IsSearchUpperCase);
        // A null or empty item list returns before src is even checked.
        List<string> cbRouteItems = ControllerStatic.GetAllItemsText(cbRoute, strCase);
        if (CollectionHelper.IsNullOrEmpty(cbRouteItems))
        {
            return;
        }

        string s = src;
        if (string.IsNullOrWhiteSpace(s))
        {
            return;
        }

        // The counter advances for every item, including ones without a parsable bus number, so it
        // stays equal to the route picker's index. If OnSearchSelected rejects a match, the scan
        // continues to the next equal item.
        int i = 0;
        if (compareBusNumber)
        {
            foreach (string cbrI in cbRouteItems)
            {
                // Each item is parsed with RouteLabel.To. Items that give no result or a blank bus
                // number cannot match, but they still count toward the index.
                RouteLabel rL = RouteLabel.To(cbrI);
                if (rL != null && !string.IsNullOrWhiteSpace(rL.BusNumber))
                {
                    if (rL.BusNumber == s && OnSearchSelected(cbRoute, cbSearchResult, cbStop, i, SearchIndex, rtThisRunner))
                    {
                        return;
                    }
                }

                i++;
            }
        }
        else
        {
            // Without compareBusNumber the whole item text, in the chosen case, must equal src.
            foreach (string cbrI in cbRouteItems)
            {
                if (cbrI == s && OnSearchSelected(cbRoute, cbSearchResult, cbStop, i, SearchIndex, rtThisRunner))
                {
                    return;
                }

                i++;
            }
        }
    }

    /// <summary>
    /// Follows the same steps and returns the same results as OnSearchSelected. SearchIndex is the
    /// index into cbStop applied when the route is already selected.
    /// </summary>
    public bool OnSearchSelectedV2(Picker cbRoute,
        Picker cbSearchResult, Picker cbStop,
        int i,
        // cbStop
        int SearchIndex, IRtThisRunner rtThisRunner)
    {
        bool r = false;
        if (cbRoute.Items != null)
        {
            if (i >= 0 && i < cbRoute.Items.Count)
            {
                cbSearchResult.Unfocus();
                cbSearchResult.SelectedIndex = -1;

                if (cbRoute.SelectedIndex == i)
                {
                    // 一模一樣刷新 use after index.
                    if (cbStop.Items != null && SearchIndex >= 0 && SearchIndex < cbStop.Items.Count)
                    {
                        SelectItem(cbStop, SearchIndex, rtThisRunner, false);
                        r = true;
                    }
                }
                else
                {
                    // 選中 route route.
                    cbRoute.SelectedIndex = i;
                    r = true;
                }
            }
        }
        else
        {
            cbSearchResult.Unfocus();
            cbSearchResult.SelectedIndex = -1;
            r = true;
        }

        return r;
    }

    #endregion

    #region "隨機選擇記錄".

    /// <summary>
    /// Works only on the first call. The flag is cleared even when nothing is selected, so a
    /// remembered route is applied at most once. A non-empty record gives true whether or not it
    /// was found, because a miss falls back to the first item. An empty route list gives false.
    /// </summary>
    public bool AutoSelectTheRecordedRoute(ref bool FirstRouteCall, company_id cid, Picker cbRoute, IRtThisRunner rtThisRunner, IPrefersBus prefersBus)
    {
        bool r = false;

        if (FirstRouteCall)
        {
            FirstRouteCall = false;

            if (prefersBus.IsAutoSelectTheRecordedRoute)
            {
                string busNumberRecorded = null;
                // Operators other than CTB, KMB, LWB and NLB leave the record null, so nothing is
                // selected and false is returned.
                switch (cid)
                {
                    case company_id.CTB:
                        busNumberRecorded = prefersBus.BusNumberCTB;
                        break;

                    case company_id.KMB:
                        busNumberRecorded = prefersBus.BusNumberKMB;
                        break;

                    case company_id.LWB:
                        busNumberRecorded = prefersBus.BusNumberLWB;
                        break;

                    case company_id.NLB:
                        busNumberRecorded = prefersBus.BusNumberNLB;
                        break;
                }

                if (!string.IsNullOrWhiteSpace(busNumberRecorded))
                {
                    List<string> items = ControllerStatic.GetAllItemsText(cbRoute, StrCase.UpperCase);
                    if (CollectionHelper.IsNullOrEmpty(items))
                    {
                        // An empty route list returns false, but the first-call flag has already
                        // been cleared, so the record is not tried again.
                        return false;
                    }

                    int index = -1;
                    for (int i = 0; i < items.Count; i++)
                    {
                        string s = items[i];
                        // The bus number is the text before the first colon, trimmed. Items are
                        // read in upper case, so the stored number must be upper case to match.
                        var r0 = s.Split(BusConstants.Colon);
                        if (CollectionHelper.IsNullOrEmpty(r0))
                        {
                            continue;
                        }
                        string busNumberTemp = r0[0].Trim();
                        if (busNumberRecorded == busNumberTemp)
                        {
                            index = i;
                            break;
                        }
                    }

                    // For example, with items "1A: ..." and "2: ..." and a stored number of 2,
                    // index 1 is selected. A stored number that is not in the list selects index
                    // 0.
                    if (index >= 0)
                    {
                        r = true;
                        SelectItem(cbRoute, index, rtThisRunner, false);
                    }
                    else
                    {
                        r = true;
                        SelectItem(cbRoute, 0, rtThisRunner, false);
                    }
                }
            }
        }

        return r;
    }

    /// <summary>
    /// Same shape as AutoSelectTheRecordedRoute, using the stored stop for the operator. It acts
    /// only on the first call, always clears the flag, and returns true whenever a non-blank record
    /// meets a non-empty list.
    /// </summary>
    public bool AutoSelectTheRecordedStop(ref bool FirstStopCall, company_id cid, Picker cbStop, IRtThisRunner rtThisRunner, IPrefersBus prefersBus)
    {
        bool r = false;
        if (FirstStopCall)
        {
            FirstStopCall = false;

            if (prefersBus.IsAutoSelectTheRecordedStop)
            {
                string busStopRecorded = null;

                switch (cid)
                {
                    case company_id.CTB:
                        busStopRecorded = prefersBus.BusStopCTB;
                        break;

                    case company_id.KMB:
                        busStopRecorded = prefersBus.BusStopKMB;
                        break;

                    case company_id.LWB:
                        busStopRecorded = prefersBus.BusStopLWB;
                        break;

                    case company_id.NLB:
                        busStopRecorded = prefersBus.BusStopNLB;
                        break;
                }

                if (!string.IsNullOrWhiteSpace(busStopRecorded))
                {
                    List<string> items = ControllerStatic.GetAllItemsText(cbStop, StrCase.UpperCase);
                    if (CollectionHelper.IsNullOrEmpty(items))
                    {
                        return false;
                    }

                    int index = -1;
                    for (int i = 0; i < items.Count; i++)
                    {
                        // Concatenating with string.Empty turns a null item into an empty string
                        // before Trim.
                        string s = string.Empty + items[i];
                        // Each trimmed upper-case item is passed through GetSliptStopName, and
                        // that result must equal the stored stop exactly.
                        string result = ControllerStatic.GetSliptStopName(s.Trim());

                        if (busStopRecorded == result)
                        {
                            index = i;
                            break;
                        }
                    }

                    if (index >= 0)
                    {
                        r = true;
                        SelectItem(cbStop, index, rtThisRunner, false);
                    }
                    else
                    {
                        r = true;
                        SelectItem(cbStop, 0, rtThisRunner, false);
                    }
                }
            }
        }

        return r;
    }

    /// <summary>
    /// Route Stop Spinner.
    /// </summary>
    /// <param name="FirstRouteCall"></param>
    /// <param name="cid"></param>
    /// <param name="dir"></param>
    /// <param name="cbRoute"></param>
    /// <param name="rtThisRunner"></param>
    /// <returns></returns>
    public bool AutoSelectFullRouteRecord(ref bool FirstRouteCall, company_id cid, direction dir, Picker cbRoute, IRtThisRunner rtThisRunner, IPrefersBus prefersBus)
    {
        bool r = false;

        if (FirstRouteCall)
        {
            FirstRouteCall = false;

            if (prefersBus.IsAutoSelectTheRecordedRoute)
            {
                // The full record is matched against the whole item text in normal case, unlike
                // the stop version, which compares against upper-case items.
                string temp = prefersBus.GetFullRouteRecord(cid, dir);

                if (!string.IsNullOrWhiteSpace(temp))
                {
                    List<string> items = ControllerStatic.GetAllItemsText(cbRoute, StrCase.NormalCase);
                    if (CollectionHelper.IsNullOrEmpty(items))
                    {
                        return false;
                    }

                    int index = -1;
                    for (int i = 0; i < items.Count; i++)
                    {
                        string s = items[i];
                        // A match needs the whole item text, letter case included, to equal the
                        // stored record. Otherwise the first item is selected.
                        if (temp == s)
                        {
                            index = i;
                            break;
                        }
                    }

                    if (index >= 0)
                    {
                        r = true;
                        SelectItem(cbRoute, index, rtThisRunner, false);
                    }
                    else
                    {
                        r = true;
                        SelectItem(cbRoute, 0, rtThisRunner, false);
                    }
                }
            }
        }

        return r;
    }

    /// <summary>
    /// Picks the stop from the full record stored for the operator and direction, on the first call
    /// only. Like the other auto-select methods it clears the flag every time, and it returns true
    /// whenever a non-blank record meets a non-empty list, found or not.
    /// </summary>
    public bool AutoSelectFullStopRecord(ref bool FirstStopCall, company_id cid, direction dir, Picker cbStop, IRtThisRunner rtThisRunner, IPrefersBus prefersBus)
    {
        bool r = false;
        if (FirstStopCall)
        {
            FirstStopCall = false;

            if (prefersBus.IsAutoSelectTheRecordedStop)
            {
                string temp = prefersBus.GetFullStopRecord(cid, dir);

                if (!string.IsNullOrWhiteSpace(temp))
                {
                    // Items are read in upper case, so the full stop record must be stored in
                    // upper case to match exactly.
                    List<string> items = ControllerStatic.GetAllItemsText(cbStop, StrCase.UpperCase);
                    if (CollectionHelper.IsNullOrEmpty(items))
                    {
                        return false;
                    }

                    int index = -1;
                    for (int i = 0; i < items.Count; i++)
                    {
                        string s = items[i];
                        if (temp == s)
                        {
                            index = i;
                            break;
                        }
                    }

                    if (index >= 0)
                    {
                        r = true;
                        SelectItem(cbStop, index, rtThisRunner, false);
                    }
                    else
                    {
                        r = true;
                        SelectItem(cbStop, 0, rtThisRunner, false);
                    }
                }
            }
        }

        return r;
    }

    #endregion "隨機選擇記錄".

    /// <summary>
    /// 切換是否顯示或隱藏 RouteDataLabel.
    /// </summary>
    /// <param name="item"></param>
    /// <param name="routeLabel"></param>
    /// <param name="prefersBus"></param>
    public void ToolbarItem_RouteDataLabel_Clicked(ToolbarItem item, IViewBusLabel routeLabel, IPrefersBus prefersBus)
    {
        // Toggles the route data label and saves a single setting shared by all operators, unlike
        // the bus label toggle below, which saves one per operator.
        if (routeLabel.IsVisible)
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
    /// The item text names the next action. For example, when show is true the label becomes
    /// visible and the text is the Hide word followed directly by the Route word, with no space, in
    /// every culture.
    /// </summary>
    public void SetRouteDataLabel_ToolbarItemText(ToolbarItem item, IViewBusLabel routeLabel, bool show)
    {
        if (show)
        {
            routeLabel.IsVisible = show;
            item.Text = Res.Get(BusLang.Hide) + Res.Get(BusLang.Route);
        }
        else
        {
            routeLabel.IsVisible = show;
            item.Text = Res.Get(BusLang.Show) + Res.Get(BusLang.Route);
        }
    }

    /// <summary>
    /// 切換是否顯示或隱藏 BusDataLabel.
    /// </summary>
    /// <param name="cid"></param>
    /// <param name="item"></param>
    /// <param name="routeLabel"></param>
    /// <param name="prefersBus"></param>
    public void ToolbarItem_BusLabel_Clicked(company_id cid, ToolbarItem item, IViewBusLabel routeLabel, IPrefersBus prefersBus)
    {
        // The visibility choice is saved per operator, so each operator keeps its own setting.
        if (routeLabel.IsVisible)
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
    /// Sets the label visibility and calls ShowRoot with the same flag, then writes the next-action
    /// text.
    /// </summary>
    public void SetBusLabel_ToolbarItemText(ToolbarItem item, IViewBusLabel routeLabel, bool show)
    {
        if (show)
        {
            routeLabel.IsVisible = show;
            routeLabel.ShowRoot(show);
            // Chinese cultures join the two words with no space, for example "<hide><route>".
            // Other cultures put a space between them.
            switch (STraffic.STrafficLibs.RTRunner.Ins.GetUICulture())
            {
                case EvroLio.Utils.UICultureFlags.zh_CN:
                case EvroLio.Utils.UICultureFlags.zh_HK:
                    item.Text = Res.Get(BusLang.Hide) + Res.Get(BusLang.Route);
                    break;

                default:
                    item.Text = Res.Get(BusLang.Hide) + ' ' + Res.Get(BusLang.Route);
                    break;
            }
        }
        else
        {
            routeLabel.IsVisible = show;
            routeLabel.ShowRoot(show);

            switch (STraffic.STrafficLibs.RTRunner.Ins.GetUICulture())
            {
                case EvroLio.Utils.UICultureFlags.zh_CN:
                case EvroLio.Utils.UICultureFlags.zh_HK:
                    item.Text = Res.Get(BusLang.Show) + Res.Get(BusLang.Route);
                    break;

                default:
                    item.Text = Res.Get(BusLang.Show) + ' ' + Res.Get(BusLang.Route);
                    break;
            }
        }
    }

    /// <summary>
    /// 環狀綫的資料.
    /// </summary>
    /// <returns></returns>
    public string CircularLineCulture()
    {
        // Wraps the localized circular line word in round brackets, for example "(" plus that word
        // plus ")".
        return "(" + Res.Get(BusLang.CircularLine) + ")";
    }
}
