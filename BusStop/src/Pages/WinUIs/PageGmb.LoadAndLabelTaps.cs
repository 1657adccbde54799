/*
 * Connects the GMB page's load entry points and label taps to its view model. Each load path first
 * builds a fresh GmbViewModel, then runs OnPageLoad through Rt.Ins.UIAsync, passing either a
 * traffic menu or a search item. Label taps reset Stops and the search message, read the tapped
 * label's text, and hand it to Views1Proc. Its callback rebuilds Views2 or just resizes the views.
 * Exceptions from stops surface as MessageError.
 */
using BusStop.HKTrafficLibs;
using GuiView.Libs.Models;
using HKTrafficFaceLibs.FaceLibs;
using HKTrafficFaceLibs.FaceLibs.Faces;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using IxraTec.ForAllLibs;
using IxraTec.ForAllLibs.ViewModels;
using Debug = System.Diagnostics.Debug;

namespace BusStop.Pages.WinUIs;

public partial class PageGmb : PageNormalBase, IGmbPage
{
    protected override async void PageCreateOk()
    {
        ViewModel = new GmbViewModel(Rt.Ins, this);
        var t = Rt.Ins.UIAsync(this, async () => await OnPageLoad(null))!;
        // Task.WhenAny on a single task waits for it to finish but does not rethrow its fault. In
        // an async void method, that fault would otherwise escape to the synchronization context.
        await Task.WhenAny(t);
    }

    public override async void OnPageLoadWithMenu(ResMenuTraffices menu)
    {
        ViewModel = new GmbViewModel(Rt.Ins, this);
        var t = Rt.Ins.UIAsync(this, async () =>
        {
            // The menu is stored on Rt.Ins before OnPageLoad runs so that the load can read it.
            Rt.Ins.TrafficeMenu = menu;
            await Task.WhenAny(OnPageLoad(null));
        })!;
        await Task.WhenAny(t);
    }
    public async void OnSearched(SearchAllDataItem searchItem)
    {
        ViewModel = new GmbViewModel(Rt.Ins, this);
        var t = Rt.Ins.UIAsync(this, async () =>
        {
            await Task.WhenAny(OnPageLoad(searchItem));
        })!;
        await Task.WhenAny(t);
    }


    private async void Views1_LabelTapped(object sender, TappedEventArgs e)
    {
        Stops.Clear();

        await Views1.OnTapped(sender, false, "lbText");
        await Task.WhenAny(ViewModel.ClearSearchMsg());

        var t = Rt.Ins.UIAsync(this, async () =>
        {
            var tig = RtsControl.GetTappedTextItemLabel(sender);
            // When no text item label comes back from the sender, the tap ends with nothing
            // loaded.
            if (tig is null) return;

            var proc = ViewModel.Views1Proc(tig.Text, Rt.Ins, OfflineFileFullPath, async () =>
            {
                await Task.WhenAny(MakeViews2());
                await Task.WhenAny(SetViewHeight());
            })!;
            await Task.WhenAny(proc);
        })!;
        await Task.WhenAny(t);
    }
    private async void Views2_LabelTapped(object sender, TappedEventArgs e)
    {
        await Views2.OnTapped(sender, false, "lbText");
        Stops.Clear();

        await Task.WhenAny(ViewModel.ClearSearchMsg());
        var t = Rt.Ins.UIAsync(this, async () =>
        {
            var tig = RtsControl.GetTappedTextItemLabel(sender);
            if (tig is null) return;

            var call = Rt.Ins.UIAsync(() => OnTapped(sender, tig))!;
            await Task.WhenAny(call);
        })!;
        await Task.WhenAny(t);
    }
    private async void Stops_LabelTapped(object sender, TappedEventArgs e)
    {
        var tig = RtsControl.GetTappedTextItemLabel(sender);
        if (tig is null) return;

        // Unlike the Views1 tap, this callback only resizes the views and does not rebuild Views2.
        var t = ViewModel.Views1Proc(tig.Text, Rt.Ins, OfflineFileFullPath, async () => await SetViewHeight())!;
        await Task.WhenAny(t);
    }
    private void ShowErrorMessage(string message)
    {
        // Exception messages reach the user through the view model's MessageError property.
        ViewModel.MessageError = message;
    }
    private void Stop_ExceptionOccurred(Exception ex)
    {
        ShowErrorMessage(ex.Message);
    }
    private async void Stop_BusAddOk()
    {
        var t = Rt.Ins.UIAsync(this, async () => await SetViewHeight())!;
        await Task.WhenAny(t);
    }
}
