/*
 * Handles taps on route stops from the stop collection or list view and from ViewStop. When
 * ViewModel.IsFree is false, each handler clears the search message and replays the tap on Views5
 * or ViewStop through Rt.Ins.UIAsync. Otherwise the tapped UIRouteStop is passed to
 * ViewModel.Views5Proc and the view heights are recomputed. The helpers are async void, so the
 * handlers return before that work ends.
 */
using Microsoft.Maui.Controls.Shapes;
using Newtonsoft.Json.Linq;
using STraffic.STrafficLibs;
using STraffic.STrafficLibs.GmbLibs;
using SNM = System.Numerics;
using IxraTec.ForAllLibs.ViewModels;
using Microsoft.Maui;
using Microsoft.Maui.Layouts;
using Microsoft.Maui.Graphics;
using BusStop.HKTrafficLibs;
using SRuntime;
using Microsoft.VisualBasic;

namespace BusStop.Pages;

public partial class PageGmb : PageNormalBase, IxraTec.ForAllLibs.ViewModels.IGmbPage
{
    public void ViewStopCollectionView_SelectionChanged(Object sender, EventArgs e)
    {
        async void sync()
        {
            await Views5.OnTapped(sender, false);
        }
        async void search()
        {
            // Only this handler drops the tap while ViewModel.IsRunning; ViewStop_OnTapped has no
            // such guard.
            if (ViewModel.IsRunning) return;
            await Task.WhenAny(ViewModel.ClearSearchMsg());
            await Task.WhenAny(Rt.Ins.UIAsync(this, sync));
        }
        async void tapped()
        {
            // UseListViewStop picks how the tapped item is found: from sender for the list view,
            // from the event args otherwise.
            if (UseListViewStop) await Task.WhenAny(ViewModel.Views5Proc(IsTappedOKListView<UIRouteStop>(Views6.DataView, sender)));
            else await Task.WhenAny(ViewModel.Views5Proc(IsTappedOK<UIRouteStop>(Views6.DataView, e)));
            await Task.WhenAny(SetViewHeight());
        }
        async void select()
        {
            await Task.WhenAny(Rt.Ins.UIAsync(this, tapped));
        }
        // IsFree false sends the tap to the search path instead of stop selection.
        if (ViewModel.IsFree == false)
            search();
        else
            select();
    }
    void ViewStop_OnTapped(Object sender, EventArgs e)
    {
        async void sync()
        {
            await ViewStop.OnTapped(sender, false, "lbText");
        }
        async void search()
        {
            await Task.WhenAny(ViewModel.ClearSearchMsg());
            await Task.WhenAny(Rt.Ins.UIAsync(this, sync));
        }
        async void tapped()
        {
            if (UseListViewStop) await Task.WhenAny(ViewModel.Views5Proc(IsTappedOKListView<UIRouteStop>(Views6.DataView, sender)));
            else await Task.WhenAny(ViewModel.Views5Proc(IsTappedOK<UIRouteStop>(Views6.DataView, e)));
            await Task.WhenAny(SetViewHeight());
            // Runs after SetViewHeight completes, so ViewStop's size requests are cleared only
            // once the new heights are set.
            ViewStop.ResetAllWidthHeightRequest();
        }
        async void select()
        {
            await Task.WhenAny(Rt.Ins.UIAsync(this, tapped));
        }
        if (ViewModel.IsFree == false)
            search();
        else
            select();
    }
}
