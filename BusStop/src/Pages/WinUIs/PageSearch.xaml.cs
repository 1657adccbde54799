/*
 * Runs a transit search page across several operators. The constructor wires the page's controls
 * to lazily built, cached commands and sets up the result list's item template on the UI thread.
 * The operator buttons, the check-all button, the search button and the search bar's submit action
 * all return early while AITimer.IsRunning is set, and otherwise work through UIHelper.UIAsync. A
 * search runs only when CanSearch returns a non-blank message, which is then passed to Search2.
 * Cancel sets IsSkip on the SearchAll object created in the constructor, and many awaits read
 * SearchAll.ConfigAwait, so those commands depend on that object already being assigned.
 */
using System.Windows.Input;

using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using BusStop.HKTrafficLibs;
using GuiView.Libs.Models;
using GuiView.Libs.Views;
using HKTrafficFaceLibs.FaceLibs;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;
using EvroLio.Utils;
using QLibUI.Utils.UIs;
using SRuntime.Runtimes;
using STraffic.STrafficLibs;
using IxraTec.ForAllLibs;
using AllSearchForAllLibs = IxraTec.ForAllLibs.AllSearchForAllLibs;

namespace BusStop.Pages.WinUIs;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class PageSearch : ContentPage
{
    private const string FontSize_Body3 = "FontSize_Body3";

    /// <summary>
    /// Evaluates to "PageSearch" through nameof, so the text follows the class name if it is
    /// renamed.
    /// </summary>
    private string PN { get; } = nameof(PageSearch);

    /// <summary>
    /// Starts as an empty list rather than null, so it can be read before any search fills it.
    /// </summary>
    private List<SearchAllDataItem> Datas { get; set; } = [];

    private int SplitPageCount { get; } = 20;

    /// <summary>
    /// Read by the Cancel command to choose its status text; volatile makes a write from another
    /// thread visible on the next read.
    /// </summary>
    private volatile bool IsRunningSearch = false;

    /// <summary>
    /// Backing fields like this one are filled on the first read of the matching property and then
    /// reused, so each button keeps one Command instance.
    /// </summary>
    private ICommand? button_CheckAll_Command;

    private ICommand? button_Cancel_Command;

    private ICommand? button_Search_Command;

    private ICommand? button_MTR_Command;
    private ICommand? button_LRT_Command;
    private ICommand? button_KMB_Command;
    private ICommand? button_LWB_Command;
    private ICommand? button_CTB_Command;
    private ICommand? button_NLB_Command;
    private ICommand? button_GMB_Command;

    private ICommand? command_SearchBarSearchCommand;

    private ICommand? sdRouteStopAll_DragCompletedCommand;

    /// <summary>
    /// Volatile so that a flag written on one thread is seen by reads on another without caching.
    /// </summary>
    private volatile bool IsChkMTR = false;
    private volatile bool IsChkLRT = false;
    private volatile bool IsChkKMB = false;
    private volatile bool IsChkLWB = false;
    private volatile bool IsChkCTB = false;
    private volatile bool IsChkNLB = false;
    private volatile bool IsChkGmb = false;

    public PageSearch()
    {
        // InitializeComponent must run before the queued callback below touches named controls
        // such as BtnMTR or SearchBarMain.
        InitializeComponent();
        try
        {
            // The setup is queued onto the main thread, so this try/catch only covers scheduling
            // and not errors raised inside the callback.
            UIHelper.UIMainThread(async () =>
            {
                // Awaiting Task.WhenAny over a single task waits for that task to finish but does
                // not rethrow its exception; the same pattern is used throughout the page.
                await Task.WhenAny(
                    UIHelper.UIAsync(this, () =>
                    {
                        Rt.Ins.SetBackButtonNavigationBar(this, false);

                        // On a watch, the page shows a back button and the image's click is routed
                        // to the back handler.
                        if (DeviceInfo.Idiom == DeviceIdiom.Watch)
                        {
                            UIHelper.SetHasBackButton(this, true);
                            Img.Clicked += OnButtonBackClicked;
                        }

                        // Reads TotalCompany and discards the value; the auto-property getter has
                        // no side effect.
                        _ = TotalCompany;

                        // The result count label starts at "0" before any search has run.
                        lbCount.Text = 0.ToString();

                        BtnMTR.Command = Button_MTR_Command;
                        BtnLRT.Command = Button_LRT_Command;
                        BtnKMB.Command = Button_KMB_Command;
                        BtnLWB.Command = Button_LWB_Command;
                        BtnCTB.Command = Button_CTB_Command;
                        BtnNLB.Command = Button_NLB_Command;
                        BtnGMB.Command = Button_GMB_Command;

                        // Every operator button starts disabled. BtnNWFB is disabled here as well,
                        // but it is not given a command.
                        BtnMTR.IsEnabled = false;
                        BtnLRT.IsEnabled = false;
                        BtnKMB.IsEnabled = false;
                        BtnLWB.IsEnabled = false;
                        BtnCTB.IsEnabled = false;
                        BtnNWFB.IsEnabled = false;
                        BtnNLB.IsEnabled = false;
                        BtnGMB.IsEnabled = false;

                        btnSearch.Command = Button_Search_Command;
                        btnCancel.Command = Button_Cancel_Command;

                        btnCheckAll.Command = Button_CheckAll_Command;
                        // Button_ClearAllCheckBox_Command returns a new Command on each read; it
                        // is read only here, so the button keeps one instance.
                        btnClearAllCheckBox.Command = Button_ClearAllCheckBox_Command;

                        SdRouteStopAll.DragCompletedCommand = SdRouteStopAll_DragCompletedCommand;
                        // The slider label is initialised from the slider's current value, so it
                        // is correct before the first drag.
                        SetSliderRouteStopAllText(SdRouteStopAll.Value);

                        // SearchAll must be assigned before any command reads
                        // SearchAll.ConfigAwait or sets SearchAll.IsSkip.
                        SearchAll = Rt.Ins.SSearchAllNew();

                        SearchBarMain.SearchCommand = Command_SearchBarSearchCommand;
                        // Binding SearchCommandParameter to the bar's own Text keeps the parameter
                        // in step with what the user types.
                        SearchBarMain.SetBinding(SearchBar.SearchCommandParameterProperty, new Binding(nameof(SearchBar.Text), source: SearchBarMain));

                        // The advanced-search switch starts from the stored preference.
                        SwAdvanceSearch.IsToggled = Prefers.Ins.IsAdvanceSearch;

                        // Transparent is kept when the dark background resource is missing; the
                        // chosen colour is captured by the template factory below.
                        Color titleColor = Microsoft.Maui.Graphics.Colors.Transparent;
                        if (Rt.Ins.GetResource<Color>("Color_Dark_All_BackgroundColor") is { } backgroundColor)
                        {
                            titleColor = backgroundColor;
                        }
                        ViewSearchResult.DataView.VerticalScrollBarVisibility = ScrollBarVisibility.Never;
                        ViewSearchResult.DataView.HorizontalScrollBarVisibility = ScrollBarVisibility.Never;
                        ViewSearchResult.VerticalOptions = LayoutOptions.Fill;
                        ViewSearchResult.ShowHeader(false);
                        ViewSearchResult.InitCommonSettings(false, false);
                        // The factory runs once for each item the list creates, so the
                        // selected-item resource lookup repeats per item.
                        ViewSearchResult.DataView.ItemTemplate = new DataTemplate(() =>
                        {
                            var item = new GuiView.Libs.Views.SearchAllItem()
                            {
                                Columns =
                                    [
                                        new ColumnDefinition()
                                        {
                                            // With a single star column, the column takes the full
                                            // width; the weight 100 matters only relative to other
                                            // star columns.
                                            Width = new GridLength(100, GridUnitType.Star)
                                        },
                                    ],
                            };
                            if (Rt.Ins.GetResource<Color>("Color_SelectedItem_001") is { } selectedColor)
                            {
                                item.ColorSelectedItem = selectedColor;
                            }
                            item.ColorLayout = titleColor;
                            item.IsShowSeparatorBoxView = true;
                            // RtsControl.CreateDataTemplate connects each created item to
                            // ViewSearchResult_Item_Tapped.
                            return RtsControl.CreateDataTemplate(item, ViewSearchResult_Item_Tapped);
                        });
                        Views2.Init(false, false);
                    })
                );
            });
        }
        catch
        {
        }
    }

    /// <summary>
    /// Chains to the parameterless constructor first, so all the control wiring is queued before
    /// the nearby stop and search type are set.
    /// </summary>
    public PageSearch(Station nearbyStop) : this()
    {
        try
        {
            UIHelper.UIMainThread(() =>
            {
                // NearbyStop and SearchType are assigned in a main-thread callback, not directly
                // in the constructor body.
                NearbyStop = nearbyStop;
                SearchType = AllSearchForAllLibs.SearchPageType.NearbyStop;
            });
        }
        catch
        {
        }
    }

    private Station? NearbyStop { get; set; }

    private AllSearchForAllLibs.SearchPageType SearchType { get; set; }

    private AllSearchForAllLibs.SSearchAll SearchAll { get; set; }

    /// <summary>
    /// For resource strings P, C and W, TC or SC yields "PC, W..." and other cultures yield "P C,
    /// W...", because only the default branch puts a space between the first two words.
    /// </summary>
    private string ProcessingCancelMsg
    {
        get
        {
            switch (RTRunner.Ins.UICulture)
            {
                case UICultureFlags.TC:
                case UICultureFlags.SC:
                    return $"{Rt.Ins.Res.Get("Processing")}{Rt.Ins.Res.Get("Cancel")}{','}{' '}{Rt.Ins.Res.Get("PleaseWait")}...";
                default:
                    return $"{Rt.Ins.Res.Get("Processing")}{' '}{Rt.Ins.Res.Get("Cancel")}{','}{' '}{Rt.Ins.Res.Get("PleaseWait")}...";
            }
        }
    }

    private int TotalCompany { get; set; }

    private bool UseBtnRelease { get; }

    private bool UseFocus { get; }

    /// <summary>
    /// Follows the same culture rule without the comma: with P and S, TC or SC gives "PS..." and
    /// other cultures give "P S...".
    /// </summary>
    private string SearchMsg
    {
        get
        {
            switch (RTRunner.Ins.UICulture)
            {
                case UICultureFlags.TC:
                case UICultureFlags.SC:
                    return Rt.Ins.Res.Get("Processing") + Rt.Ins.Res.Get("Search") + "...";
                default:
                    return $"{Rt.Ins.Res.Get("Processing")}{' '}{Rt.Ins.Res.Get("Search")}...";
            }
        }
    }

    /// <summary>
    /// Lazily built like the button commands. It runs when a drag on SdRouteStopAll ends, not on
    /// every value change.
    /// </summary>
    public ICommand SdRouteStopAll_DragCompletedCommand
    {
        get
        {
            if (sdRouteStopAll_DragCompletedCommand == null)
            {
                sdRouteStopAll_DragCompletedCommand = new Command(() =>
                {
                    try
                    {
                        UIHelper.UIMainThread(() =>
                        {
                            // Formats the slider value to zero decimal places and writes it back,
                            // so the thumb stays at the value the label shows.
                            double rounded = ValueHelper.Format(SdRouteStopAll.Value, 0);
                            SdRouteStopAll.Value = rounded;
                            // The label text comes from UIHelper.SliderStep applied to the
                            // formatted value with a step of 1.
                            SetSliderRouteStopAllText(UIHelper.SliderStep(rounded, 1));
                        });
                    }
                    catch
                    {
                    }
                });
            }
            return sdRouteStopAll_DragCompletedCommand;
        }
    }

    /// <summary>
    /// Plays the cancel button animation, updates the message label and then asks the running
    /// search to stop through the shared SearchAll object.
    /// </summary>
    private ICommand Button_Cancel_Command
    {
        get
        {
            if (button_Cancel_Command == null)
            {
                button_Cancel_Command = new Command(() =>
                {
                    try
                    {
                        UIHelper.UIMainThread(async () =>
                        {
                            await Task.WhenAny(
                                UIHelper.UIAsync(this, async () =>
                                {
                                    var imgBtn = btnCancel;
                                    if (imgBtn != null)
                                    {
                                        await Task.WhenAny(UIHelper.ImageButtonAnimation(imgBtn, 100));
                                    }
                                    // While a search is running, the label shows the localised
                                    // cancel-in-progress text; otherwise it is cleared.
                                    if (IsRunningSearch)
                                    {
                                        lbMsg.Text = ProcessingCancelMsg;
                                    }
                                    else
                                    {
                                        lbMsg.Text = string.Empty;
                                    }
                                    // IsSkip is set even when no search is running, so the flag
                                    // stays set on the shared SearchAll object until other code
                                    // clears it.
                                    SearchAll.IsSkip = true;
                                })
                            ).ConfigureAwait(SearchAll.ConfigAwait);
                        });
                    }
                    catch
                    {
                    }
                });
            }
            return button_Cancel_Command;
        }
    }

    /// <summary>
    /// Plays the button animation first, then skips the check-all step while AITimer.IsRunning is
    /// set.
    /// </summary>
    private ICommand Button_CheckAll_Command
    {
        get
        {
            if (button_CheckAll_Command == null)
            {
                button_CheckAll_Command = new Command(async () =>
                {
                    try
                    {
                        await Task.WhenAny(
                            UIHelper.UIAsync(this, async () =>
                            {
                                var imgBtn = btnCheckAll;
                                if (imgBtn != null)
                                {
                                    await Task.WhenAny(UIHelper.ImageButtonAnimation(imgBtn, 100));
                                }
                                // The guard comes after the animation, so the button still
                                // animates when the action is refused.
                                if (AITimer.IsRunning)
                                {
                                    return;
                                }
                                CheckedAll(true);
                                // Focus moves to the search bar only when UseFocus is set and the
                                // bar does not already have focus.
                                if (!SearchBarMain.IsFocused && UseFocus)
                                {
                                    SearchBarMain.Focus();
                                }
                            })
                        ).ConfigureAwait(SearchAll.ConfigAwait);
                    }
                    catch
                    {
                    }
                });
            }
            return button_CheckAll_Command;
        }
    }

    /// <summary>
    /// Runs when the search bar is submitted. It does not read the bound command parameter; it asks
    /// CanSearch for the message instead.
    /// </summary>
    private ICommand Command_SearchBarSearchCommand
    {
        get
        {
            if (command_SearchBarSearchCommand == null)
            {
                command_SearchBarSearchCommand = new Command(async () =>
                {
                    try
                    {
                        // Here the AITimer guard runs before the UI hop, whereas PressButtonSearch
                        // checks it inside the UIAsync callback.
                        if (AITimer.IsRunning)
                        {
                            return;
                        }

                        await Task.WhenAny(
                            UIHelper.UIAsync(this, async () =>
                            {
                                // A null, empty or whitespace-only message from CanSearch means no
                                // search is started; otherwise the message is handed to Search2.
                                string msg = CanSearch();
                                if (string.IsNullOrWhiteSpace(msg))
                                {
                                    return;
                                }
                                await Task.WhenAny(Search2(msg)).ConfigureAwait(SearchAll.ConfigAwait);
                            })
                        ).ConfigureAwait(SearchAll.ConfigAwait);
                    }
                    catch
                    {
                    }
                });
            }
            return command_SearchBarSearchCommand;
        }
    }

    private ICommand Button_Search_Command
    {
        get
        {
            if (button_Search_Command == null)
            {
                button_Search_Command = new Command(async () =>
                {
                    try
                    {
                        await PressButtonSearch();
                    }
                    catch
                    {
                    }
                });
            }
            return button_Search_Command;
        }
    }

    /// <summary>
    /// Same steps as the search bar command: AITimer guard, CanSearch check, then Search2 with the
    /// returned message, all inside one UIAsync call.
    /// </summary>
    private async Task PressButtonSearch()
    {
        await Task.WhenAny(
            UIHelper.UIAsync(this, async () =>
            {
                if (AITimer.IsRunning)
                {
                    return;
                }
                string msg = CanSearch();
                if (string.IsNullOrWhiteSpace(msg))
                {
                    return;
                }
                await Task.WhenAny(Search2(msg)).ConfigureAwait(SearchAll.ConfigAwait);
            })
        ).ConfigureAwait(SearchAll.ConfigAwait);
    }

    /// <summary>
    /// Plays the view animation on the clear button and then unchecks every option through
    /// CheckedAll(false); unlike check-all, it has no AITimer guard.
    /// </summary>
    private ICommand Button_ClearAllCheckBox_Command
    {
        get
        {
            return new Command(async () =>
            {
                try
                {
                    await Task.WhenAny(
                        UIHelper.UIAsync(this, async () =>
                        {
                            await Task.WhenAny(UIHelper.ViewAnimation(btnClearAllCheckBox, 100));
                            CheckedAll(false);
                        })
                    ).ConfigureAwait(SearchAll.ConfigAwait);
                }
                catch
                {
                }
            });
        }
    }

    /// <summary>
    /// Each operator button command follows the same pattern: skip while AITimer.IsRunning is set,
    /// then call ButtonOption with UseBtnRelease and the operator's SearchDataTypeFlags value
    /// inside UIAsync.
    /// </summary>
    private ICommand Button_MTR_Command
    {
        get
        {
            if (button_MTR_Command == null)
            {
                button_MTR_Command = new Command(async () =>
                {
                    try
                    {
                        if (AITimer.IsRunning)
                        {
                            return;
                        }
                        await Task.WhenAny(
                            UIHelper.UIAsync(this, async () =>
                            {
                                // ButtonOption receives MTR as the data type, and UseBtnRelease is
                                // passed through unchanged.
                                await Task.WhenAny(
                                    ButtonOption(UseBtnRelease, SearchDataTypeFlags.MTR)
                                ).ConfigureAwait(SearchAll.ConfigAwait);
                            })
                        ).ConfigureAwait(SearchAll.ConfigAwait);
                    }
                    catch
                    {
                    }
                });
            }
            return button_MTR_Command;
        }
    }
    private ICommand Button_LRT_Command
    {
        get
        {
            if (button_LRT_Command == null)
            {
                button_LRT_Command = new Command(async () =>
                {
                    try
                    {
                        if (AITimer.IsRunning)
                        {
                            return;
                        }
                        await Task.WhenAny(
                            UIHelper.UIAsync(this, async () =>
                            {
                                await Task.WhenAny(
                                    ButtonOption(UseBtnRelease, SearchDataTypeFlags.LRT)
                                ).ConfigureAwait(SearchAll.ConfigAwait);
                            })
                        ).ConfigureAwait(SearchAll.ConfigAwait);
                    }
                    catch
                    {
                    }
                });
            }
            return button_LRT_Command;
        }
    }

    /// <summary>
    /// Unlike the other operator commands, this one checks AITimer inside the UI callback and nests
    /// a second UIAsync call, and its outer await does not use ConfigureAwait.
    /// </summary>
    private ICommand Button_KMB_Command
    {
        get
        {
            if (button_KMB_Command == null)
            {
                button_KMB_Command = new Command(async () =>
                {
                    try
                    {
                        await Task.WhenAny(
                            UIHelper.UIAsync(this, async () =>
                            {
                                if (AITimer.IsRunning)
                                {
                                    return;
                                }
                                await Task.WhenAny(
                                    UIHelper.UIAsync(this, async () =>
                                    {
                                        await Task.WhenAny(
                                            ButtonOption(UseBtnRelease, SearchDataTypeFlags.KMB)
                                        ).ConfigureAwait(SearchAll.ConfigAwait);
                                    })
                                ).ConfigureAwait(SearchAll.ConfigAwait);
                            })
                        );
                    }
                    catch
                    {
                        // If an exception reaches this handler, AITimer.IsRunning is cleared and
                        // all buttons are re-enabled, so the page does not stay locked after a
                        // failed KMB action.
                        AITimer.IsRunning = false;
                        EnabledAllButtons(true);
                    }
                });
            }
            return button_KMB_Command;
        }
    }

    /// <summary>
    /// Same guard-then-ButtonOption pattern as MTR, passing the LWB flag.
    /// </summary>
    private ICommand Button_LWB_Command
    {
        get
        {
            if (button_LWB_Command == null)
            {
                button_LWB_Command = new Command(async () =>
                {
                    try
                    {
                        if (AITimer.IsRunning)
                        {
                            return;
                        }
                        await Task.WhenAny(
                            UIHelper.UIAsync(this, async () =>
                            {
                                await Task.WhenAny(
                                    ButtonOption(UseBtnRelease, SearchDataTypeFlags.LWB)
                                ).ConfigureAwait(SearchAll.ConfigAwait);
                            })
                        ).ConfigureAwait(SearchAll.ConfigAwait);
                    }
                    catch
                    {
                    }
                });
            }
            return button_LWB_Command;
        }
    }

    /// <summary>
    /// Same guard-then-ButtonOption pattern, passing the CTB flag.
    /// </summary>
    private ICommand Button_CTB_Command
    {
        get
        {
            if (button_CTB_Command == null)
            {
                button_CTB_Command = new Command(async () =>
                {
                    try
                    {
                        if (AITimer.IsRunning)
                        {
                            return;
                        }
                        await Task.WhenAny(
                            UIHelper.UIAsync(this, async () =>
                            {

                                await Task.WhenAny(
                                    ButtonOption(UseBtnRelease, SearchDataTypeFlags.CTB)
                                ).ConfigureAwait(SearchAll.ConfigAwait);
                            })
                        ).ConfigureAwait(SearchAll.ConfigAwait);
                    }
                    catch
                    {
                    }
                });
            }
            return button_CTB_Command;
        }
    }

    /// <summary>
    /// Same guard-then-ButtonOption pattern, passing the NLB flag.
    /// </summary>
    private ICommand Button_NLB_Command
    {
        get
        {
            if (button_NLB_Command == null)
            {
                button_NLB_Command = new Command(async () =>
                {
                    try
                    {
                        if (AITimer.IsRunning)
                        {
                            return;
                        }
                        await Task.WhenAny(
                            UIHelper.UIAsync(this, async () =>
                            {
                                await Task.WhenAny(
                                    ButtonOption(UseBtnRelease, SearchDataTypeFlags.NLB)
                                ).ConfigureAwait(SearchAll.ConfigAwait);
                            })
                        ).ConfigureAwait(SearchAll.ConfigAwait);
                    }
                    catch
                    {
                    }
                });
            }
            return button_NLB_Command;
        }
    }

    /// <summary>
    /// Same guard-then-ButtonOption pattern; the flag passed here is SearchDataTypeFlags.Gmb.
    /// </summary>
    private ICommand Button_GMB_Command
    {
        get
        {
            if (button_GMB_Command == null)
            {
                button_GMB_Command = new Command(async () =>
                {
                    try
                    {
                        if (AITimer.IsRunning)
                        {
                            return;
                        }
                        await Task.WhenAny(
                            UIHelper.UIAsync(this, async () =>
                            {
                                await Task.WhenAny(
                                    ButtonOption(UseBtnRelease, SearchDataTypeFlags.Gmb)
                                ).ConfigureAwait(SearchAll.ConfigAwait);
                            })
                        ).ConfigureAwait(SearchAll.ConfigAwait);
                    }
                    catch
                    {
                    }
                });
            }
            return button_GMB_Command;
        }
    }

    private async Task SetViewsHeight()
    {
        await UIHelper.UIAsync(this, () =>
        {
        });
    }
}
