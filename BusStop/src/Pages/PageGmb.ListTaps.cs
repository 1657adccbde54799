/*
 * Handles taps on the page's route and stop lists, the item image button and two back buttons. A
 * tapped route item goes to ViewModel.Views3Proc and a tapped route direction goes to
 * ViewModel.Views4Proc; after either, the view height is recalculated. The route-list and
 * item-button handlers do nothing while ViewModel.IsRunning is set. Ins.IsBackPressUsePopPage
 * decides whether the back buttons pop the page through Ins or use the default back handling.
 */
using BusStop.Pages;
using BusStop.Views;
using QLibUI.Utils.UIs;
using STraffic.STrafficLibs.GmbLibs;
using System.Runtime.CompilerServices;
using IxraTec.ForAllLibs.ViewModels;
using static BusStop.HKTrafficLibs.Rt;
using static IxraTec.ForAllLibs.ViewModels.RunTimeViewModelBase;

namespace BusStop.Pages;

public partial class PageGmb : PageNormalBase, IGmbPage
{
    #region Event触发

    async void ListView_ItemTappedAsync(object sender, ItemTappedEventArgs e)
    {
        // Taps that arrive while the view model reports it is running are dropped rather than
        // queued.
        if (ViewModel.IsRunning)
            return;

        Stops.Clear();

        await Views3.OnTapped(sender, true);

        // Awaiting Task.WhenAny over a single task waits for it to finish but does not rethrow its
        // exception, so a failed step does not stop the steps after it.
        await Task.WhenAny(ViewModel.ClearSearchMsg());

        await Task.WhenAny(
            Ins.UIAsync(this, async () =>
            {
                await Task.WhenAny(Ins.UIAsync(async () =>
                {
                    // The nesting orders the work: the view model finishes processing the tapped
                    // item before SetViewHeight measures the result.
                    await Task.WhenAny(ViewModel.Views3Proc(IsTappedTextItemOK(e)));

                    await Task.WhenAny(Ins.UIAsync(this, async () =>
                    {
                        await Task.WhenAny(SetViewHeight());
                    }));
                }));
            }));
    }

    /// <summary>
    /// Gmb的站点列表点击处理
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    async void ListViewStop_ItemTapped(object sender, EventArgs e)
    {
        await Task.WhenAny(Ins.UIAsync(this, async () =>
        {
            // UseListViewStop decides where the tapped direction is read from: Views5's data view
            // using the sender, or ViewStop's data view using the event args.
            if (UseListViewStop)
            {
                var routeDirection = IsTappedOKListView<UIRouteDirection>(Views5.DataView, sender);
                if (routeDirection != null)
                {
                    await Task.WhenAny(ViewModel.Views4Proc(routeDirection));
                    ViewStop.ShowLabelHeaderIf<UIRouteStop>();
                }
            }
            else
            {
                var routeDirection = IsTappedOK<UIRouteDirection>(ViewStop.DataView, e);
                if (routeDirection != null)
                {
                    await Task.WhenAny(ViewModel.Views4Proc(routeDirection));
                    ViewStop.ShowLabelHeaderIf<UIRouteStop>();
                }
            }

            // Runs even when no route direction was resolved from the tap.
            await Task.WhenAny(SetViewHeight());
        }));
    }

    #endregion Event触发

    #region Event

    async void ImgBtnITEM_TappedAsync(object? sender, EventArgs e)
    {
        if (ViewModel.IsRunning)
            return;

        await Task.WhenAny(ViewModel.ClearSearchMsg());

        await Task.WhenAny(Ins.UIAsync(this, async () =>
        {
            await Views4.OnTapped(sender, false);
        }));
    }

    async void BackButton_OnClicked(object? sender, EventArgs e)
    {
        if (sender is ImageButton b)
        {
            // The button animation finishes before any navigation starts.
            await Task.WhenAny(UIHelper.ImageButtonAnimation(b));
        }

        await Task.WhenAny(Ins.UIAsync(this, async () =>
        {
            if (Ins.IsBackPressUsePopPage)
            {
                await Ins.PopPageAsync(this);
            }
            else
            {
                OnBackButtonPressed();
            }
        }
        ));
    }

    private async void BackButton2_OnClicked(object? sender, EventArgs e)
    {
        // Unlike BackButton_OnClicked, this handler plays no animation and does not go through
        // Ins.UIAsync.
        if (Ins.IsBackPressUsePopPage)
        {
            await Ins.PopPageAsync(this);
        }
        else
        {
            OnBackButtonPressed();
        }
    }

    #endregion Event

    #region Fields

    #endregion Fields
}
