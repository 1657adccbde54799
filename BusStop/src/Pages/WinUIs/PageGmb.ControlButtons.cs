using BusStop.HKTrafficLibs;
using DefineLibs;
using QLibUI.Utils.UIs;
using STraffic.STrafficLibs.GmbLibs;
using IxraTec.ForAllLibs.ViewModels;

namespace BusStop.Pages.WinUIs;

public partial class PageGmb : PageNormalBase, IGmbPage
{
    #region ControlButtonEvent
    /// <summary>
    /// 當 btnRefresh 按鈕發生 Click 事件
    /// </summary>
    /// <param name="sender">事件來源；型別是 object 所以需要進一步處理才能使用</param>
    /// <param name="e">事件參數</param>
    private async void btnRefresh_Clicked(object sender, EventArgs e)
    {
        // A refresh tap is ignored while the view model is still running, so overlapping refreshes
        // are not started; the stop refresh button has no such check.
        if (ViewModel.IsRunning)
        {
            return;
        }
        // Task.WhenAny over a single task completes when that task completes, and it does not
        // rethrow the task's exception, so a failing ClearSearchMsg cannot stop the refresh.
        await Task.WhenAny(ViewModel.ClearSearchMsg());
        _ = await Task.WhenAny(Rt.Ins.UIAsync(this, async () => { await Views5.OnTapped(sender, false); }));
    }

    /// <summary>
    /// 當 btnRefreshStop 按鈕發生 Click 事件
    /// </summary>
    /// <param name="sender">事件來源；型別是 object 所以需要進一步處理才能使用</param>
    /// <param name="e">事件參數</param>
    private async void btnRefreshStop_Clicked(object sender, EventArgs e)
    {
        await Task.WhenAny(ViewModel.ClearSearchMsg());
        _ = await Task.WhenAny(Rt.Ins.UIAsync(this, async () => { await ViewStop.OnTapped(sender, false, "lbText"); }));
    }

    /// <summary>
    /// 當 btnPrevious 按鈕發生 Click 事件
    /// </summary>
    /// <param name="sender">事件來源；型別是 object 所以需要進一步處理才能使用</param>
    /// <param name="e">事件參數</param>
    private async void btnPrevious_Clicked(object sender, EventArgs e)
    {
        if (sender is ImageButton ctrl)
        {
            // The press animation runs to completion before navigation starts, so it is visible
            // before the page leaves.
            _ = await Task.WhenAny(UIHelper.ImageButtonAnimation(ctrl, 100));
        }
        _ = await Task.WhenAny(Rt.Ins.UIAsync(this, async () =>
        {
            // IsBackPressUsePopPage picks between popping this page directly and taking the same
            // path as the hardware back button.
            if (Rt.Ins.IsBackPressUsePopPage)
            {
                await Rt.Ins.PopPageAsync(this);
            }
            else
            {
                OnBackButtonPressed();
            }
        }));
    }
    #endregion

    #region Tapped
    /// <summary>
    /// 當 lbRefreshTime_Tapped 發生 Tapped 事件
    /// </summary>
    /// <param name="sender">事件來源；型別是 object 所以需要進一步處理才能使用</param>
    /// <param name="e">事件參數</param>
    private async void lbRefreshTime_Tapped(object sender, EventArgs e)
    {
        await Task.WhenAny(Rt.Ins.UIAsync(this, async () =>
        {
            // UseListViewStop decides how the tapped stop is found: from the sender for a list
            // view, or from the event arguments otherwise.
            if (UseListViewStop)
            {
                _ = await Task.WhenAny(ViewModel.Views5Proc(IsTappedOKListView<UIRouteStop>(Views6.DataView, sender)));
            }
            else
            {
                _ = await Task.WhenAny(ViewModel.Views5Proc(IsTappedOK<UIRouteStop>(Views6.DataView, e)));
            }
            // Heights are recalculated only after the selection has been processed, because the
            // selection changes the list contents.
            _ = await Task.WhenAny(SetViewHeight());
        }));
    }

    /// <summary>
    /// 當 stpMain_Tapped 發生 Tapped 事件
    /// </summary>
    /// <param name="sender">事件來源；型別是 object 所以需要進一步處理才能使用</param>
    /// <param name="e">事件參數</param>
    private async void stpMain_Tapped(object sender, EventArgs e)
    {
        _ = await Task.WhenAny(Rt.Ins.UIAsync(this, async () =>
        {
            if (UseListViewStop)
            {
                _ = await Task.WhenAny(ViewModel.Views5Proc(IsTappedOKListView<UIRouteStop>(Views6.DataView, sender)));
            }
            else
            {
                _ = await Task.WhenAny(ViewModel.Views5Proc(IsTappedOK<UIRouteStop>(Views6.DataView, e)));
            }
            _ = await Task.WhenAny(SetViewHeight());
            // Width and height requests on ViewStop are reset after the new heights are set, so
            // its size is measured again.
            ViewStop.ResetAllWidthHeightRequest();
        }));
    }
    #endregion
}
