/*
 * Sets up the MTR bus page and resets it when an entry is tapped. OnPageLoad records the search
 * item, binds the spinner, three list views, the bus-time view and the message labels to
 * ViewModel, and restores default titles and empty messages. It then builds the first view from
 * the directions that ViewModel creates. Each bus row's template sends taps to OnTapped, which
 * resets the later views and rebuilds the first one.
 */
using GuiView.Libs;
using GuiView.Libs.Models;
using GuiView.Libs.Views;
using STraffic.STrafficLibs;
using QLibUI.Utils.UIs;
using IxraTec.ForAllLibs;
using IxraTec.ForAllLibs.MtrForAllLibs;
using IxraTec.ForAllLibs.MtrForAllLibs.MTR.Models;
using IxraTec.ForAllLibs.MtrForAllLibs.MTR.ViewModels;
using ClassLibs.ClassLib;
using ControlExLibs.ControlEx;
using HKTrafficFaceLibs.FaceLibs;
using EvroLio.Utils;
using SRuntime.Runtimes;
using BusStop.HKTrafficLibs;

namespace BusStop.Pages.WinUIs;

public partial class PageMtrBus : ContentPage
{
    /// <summary>
    /// ViewModel must exist before this runs, because it becomes the BindingContext that the
    /// string-path bindings below resolve against.
    /// </summary>
    async Task OnPageLoad(SearchAllDataItem? searchItem)
    {
        Rt.Ins.TrafficeMenu = ResMenuTraffices.MtrBus;
        RTRunner.Ins.GetUICulture();
        BindingContext = ViewModel;
        ViewModel.MessageNet = Rt.Ins.IsNetConnectedString();
        ParamSearch = searchItem;
        // A null searchItem gives SearchNone, so the switch at the end of this method does
        // nothing.
        MethodType = searchItem == null
                   ? MethodTypeSearchFlags.SearchNone
                   : MethodTypeSearchFlags.Search;

        AITimer.SetBinding(ActivityIndicator.IsRunningProperty, "IsRunning");
        Views1.SetBindingTitle(nameof(ViewModel.Title1));
        Views1.ShowTitleIf();
        Views1.Clear();
        // Each view starts empty and hidden, so a reload begins without rows from an earlier
        // visit.
        Views1.IsVisible = false;
        Views2.SetBindingTitle(nameof(ViewModel.Title2));
        Views2.ShowTitleIf();
        Views2.Clear();
        Views2.IsVisible = false;
        Views3.SetBindingTitle(nameof(ViewModel.Title3));
        Views3.ShowTitleIf();
        Views3.Clear();
        Views3.IsVisible = false;
        // The factory runs once per realized item, so every bus row gets its own tap handler that
        // opens the map of that bus (LbClickItemToViewBusLocation).
        ViewTime.DataView.ItemTemplate = new DataTemplate(() =>
        {
            return IxraTec.ForAllLibs.RtsControl.CreateDataTemplate(new MtrBusBuses(), OnTapped);
        });
        // Rows come from the ViewModel's Buses property, so the time view follows whatever that
        // property holds.
        ViewTime.DataView.SetBinding(ItemsView.ItemsSourceProperty, "Buses");
        ViewTime.SetBindingTitle(nameof(ViewModel.Title4));
        LbMsg.SetBinding(Label.TextProperty, nameof(ViewModel.Message));
        LbNetErrorMsg.SetBinding(Label.TextProperty, nameof(ViewModel.MessageNet));
        LbBusLocationMessage.SetBinding(Label.TextProperty, nameof(ViewModel.MessageBusLocation));
        LbFooterRemarks.SetBinding(Label.TextProperty, nameof(ViewModel.FooterRemarks));
        ViewModel.Message = string.Empty;
        bool namebar_visibility = IsUseFooterVisible;
        ViewModel.MessageBusLocation = string.Empty;
        View2Text = string.Empty;
        View3Text = string.Empty;
        ViewModel.TitleDefault1();
        ViewModel.TitleDefault2();
        ViewModel.TitleDefault3();
        ViewModel.TitleDefault4();
        ViewTime.ResetAllWidthHeightRequest();

        // Views1 is built only when CreateDirections yields at least one direction; on null or
        // empty it stays cleared and hidden. Task.WhenAny over a single task waits for it but does
        // not rethrow its exception.
        ViewModel.Dirs = ViewModel.CreateDirections();
        if (!ViewModel.Dirs.IsNullOrEmpty())
            await Task.WhenAny(
                MakeViews1()
            );

        switch (MethodType)
        {
            case MethodTypeSearchFlags.Search:
                var dir = ParamSearch?.Tag as SearchAllResultStations;
                Station? search_ret = dir?.StationResult;
                break;
        }
    }

    private async void ViewTime_Item_Tapped(object? sender, TappedEventArgs? e)
    {
        // The image button's animation is awaited first, so it finishes before the navigation
        // starts.
        if (sender is ImageButton ib)
            await Task.WhenAny(UIHelper.ImageButtonAnimation(ib));
        await Task.WhenAny(
            Rt.Ins.UIAsync(this, async () =>
            {
                // IsBackPressUsePopPage chooses between popping this page and the platform back
                // path; OnButtonBackClicked makes the same choice.
                if (Rt.Ins.IsBackPressUsePopPage)
                    await Rt.Ins.PopPageAsync(this);
                else
                    OnBackButtonPressed();
            })
        );
    }
    private async void OnButtonBackClicked(object? sender, EventArgs e)
    {
        if (Rt.Ins.IsBackPressUsePopPage)
            await Rt.Ins.PopPageAsync(this);
        else
            OnBackButtonPressed();
    }
    async Task OnTapped(object? sender, TappedEventArgs? e, 
        bool setIsRunning = true, string? templateName = null)
    {
        // Raising IsRunning starts the AITimer spinner through the binding made in OnPageLoad.
        ViewModel.IsRunning = true;

        await Views1.OnTapped(sender, false, "lbText");

        await Task.WhenAny(
            Rt.Ins.UIAsync(this, async () =>
            {
                // Everything past Views1 goes back to the empty state that OnPageLoad sets up,
                // before MakeViews1 rebuilds the first view.
                Views2.ClearAndHide();
                Views3.ClearAndHide();
                ViewTime.ResetAllWidthHeightRequest();
                View2Text = string.Empty;
                View3Text = string.Empty;
                ClearViews(false, true, true, true);
                ClearMsg(false, true, true, true);

                ViewModel.TitleDefault1();
                ViewModel.TitleDefault2();
                ViewModel.TitleDefault3();
                ViewModel.TitleDefault4();
                // RouteStopBusesIndex.All empties every route-stop bus list in one call.
                ViewModel.ClearRouteStopBusesList(RouteStopBusesIndex.All);
                await Task.WhenAny(
                    Rt.Ins.UIAsync(this, async () =>
                    {
                        await Task.WhenAny(
                            MakeViews1()
                            );
                    })
                );
            })
        );
    }
}
