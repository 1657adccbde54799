/*
 * Each entry point builds a new GmbViewModel and then loads the page through Rt.Ins.UIAsync, while
 * the tap handler feeds the tapped text into that view model. Wrapping single tasks in WhenAny
 * lets them finish without their exceptions being rethrown here.
 */
using BusStop.HKTrafficLibs;
using ClassLibs.ClassLib;
using GuiView.Libs.Models;
using HKTrafficFaceLibs.FaceLibs;
using Microsoft.Maui.Controls.Xaml;
using IxraTec.ForAllLibs.ViewModels;
using static System.Threading.Tasks.Task;
using static QLibUI.Utils.UIs.UIHelper;

namespace BusStop.Pages;

public partial class PageGmb : PageNormalBase, IGmbPage
{
    void PageVersion_EvenOrOdd(ResMenuTraffices menu) => UIAsync(this, async () =>
    {
        ViewModel = new GmbViewModel(Rt.Ins, this);
        await WhenAny(Rt.Ins.UIAsync(this, async () =>
        {
            // The menu goes on the shared Rt.Ins before OnPageLoad(null) starts, so it is already
            // in place during the load.
            Rt.Ins.TrafficeMenu = menu;
            await WhenAny(OnPageLoad(null));
        }));
    });

    void PageVersion_Normal(SearchAllDataItem searchItem) => UIAsync(this, async () =>
    {
        ViewModel = new GmbViewModel(Rt.Ins, this);
        await WhenAny(Rt.Ins.UIAsync(this, async () => await WhenAny(OnPageLoad(searchItem))));
    });

    void PageVersionNormal_OnTappedView1(object sender, EventArgs e) => UIAsync(this, async () =>
    {
        // Taps are ignored while the view model is busy.
        if (ViewModel.IsRunning) return;
        Stops.Clear();
        await Views1.OnTapped(sender, false, "lbText");
        _ = UseShowView;
        await WhenAny(ViewModel.ClearSearchMsg());
        await WhenAny(Rt.Ins.UIAsync(this, async () =>
        {
            // Only a tap that resolves to a TextItem runs Views1Proc, whose callback lays out
            // Views2 before setting sizes.
            if (this.IsTappedTextItemOK(e) is TextItem ti) await WhenAny(ViewModel.Views1Proc(ti.Text, Rt.Ins, OfflineFileFullPath, async () =>
            {
                await SetViews2ItemsLayout();
                await SetViews2HeightWidth();
                await WhenAny(SetViewHeight());
            }));
        }));
    });
}
