/*
 * A tap on Views2 is dropped while the view model runs. Otherwise the stops and the search message
 * are cleared, and the tap goes to ViewId2GmbProc only when IsTappedTextItemOK accepts it.
 */
using BusStop.HKTrafficLibs;
using ClassLibs.ClassLib;
using GuiView.Libs.Models;
using HKTrafficFaceLibs.FaceLibs;
using Microsoft.Maui.Controls.Xaml;
using IxraTec.ForAllLibs.ViewModels;
using static System.Threading.Tasks.Task;

namespace BusStop.Pages;

public partial class PageGmb : PageNormalBase, IGmbPage
{
    void PageVersionNormal_OnTappedView2(object sender, EventArgs e) => UIAsync(this, async () =>
    {
        if (ViewModel.IsRunning) return;
        await Views2.OnTapped(sender, false, "lbText");
        Stops.Clear();
        _ = UseShowView;
        // Awaiting through WhenAny waits for the clear to end but does not rethrow its failure.
        await WhenAny(ViewModel.ClearSearchMsg());
        await WhenAny(Rt.Ins.UIAsync(this, async () =>
        {
            if (IsTappedTextItemOK(e) is not null)
                await WhenAny(Rt.Ins.UIAsync(async () => await ViewModel.ViewId2GmbProc(e)));
        }));
    });
}
