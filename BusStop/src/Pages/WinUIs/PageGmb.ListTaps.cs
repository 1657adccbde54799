/*
 * Handles three kinds of tap on this page: a selection box, a tapped item and an OK action. Each
 * clears search messages or stops, forwards the tap to a view-model step, and the selection and OK
 * handlers then recompute the view height.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;

using BusStop.HKTrafficLibs;
using EvroLio;
using STraffic.STrafficLibs;
using STraffic.STrafficLibs.GmbLibs;
using TrafficMapLibs;
using IxraTec.ForAllLibs.ViewModels;
using SRuntime;
using STraffic;
using DefineLibs;

namespace BusStop.Pages.WinUIs;

public partial class PageGmb : PageNormalBase, IGmbPage
{
    private async void OnSelectedBoxChanged(object sender, EventArgs e)
    {
        if (ViewModel.IsRunning) return;
        Stops.Clear();
        await Views3.OnTapped(sender, true, "lbText");
		_ = UseShowView;
        // Wrapping one task in Task.WhenAny waits for it but does not rethrow its failure, so
        // later steps still run and no exception escapes this async void handler.
        await Task.WhenAny(ViewModel.ClearSearchMsg());
        await Task.WhenAny(Rt.Ins.UIAsync(this, async () =>
        {
            await Task.WhenAny(Rt.Ins.UIAsync(async () =>
            {
                // The height is recomputed only after Views3Proc finishes.
                await Task.WhenAny(ViewModel.Views3Proc(IsTappedTextItemOK(e)));
                await Task.WhenAny(Rt.Ins.UIAsync(this, async () =>
                {
                    await Task.WhenAny(SetViewHeight());
                }));
            }));
        }));
    }
    private async void OnTappedItemTapped(object sender, EventArgs e)
    {
        if (ViewModel.IsRunning) return;
        await Task.WhenAny(ViewModel.ClearSearchMsg());
        await Task.WhenAny(Rt.Ins.UIAsync(this, async () =>
        {
            await Views4.OnTapped(sender, false);
        }));
    }
    /// <summary>
    /// Unlike the other handlers, this one does not check ViewModel.IsRunning.
    /// </summary>
    private async void OnOkTapped(object sender, EventArgs e)
    {
        _ = UseShowView;
        await Task.WhenAny(Rt.Ins.UIAsync(this, async () =>
        {
            // A null lookup result skips Views4Proc, but SetViewHeight still runs.
            if (UseListViewStop)
            {
                var item = IsTappedOKListView<UIRouteDirection>(Views5.DataView, sender);
                if (item != null)
                {
                    await Task.WhenAny(ViewModel.Views4Proc(item));
                    ViewStop.ShowLabelHeaderIf<UIRouteStop>();
                }
            }
            else
            {
                var item = IsTappedOK<UIRouteDirection>(ViewStop.DataView, e);
                if (item != null)
                {
                    await Task.WhenAny(ViewModel.Views4Proc(item));
                    ViewStop.ShowLabelHeaderIf<UIRouteStop>();
                }
            }
            await Task.WhenAny(SetViewHeight());
        }));
    }
}
