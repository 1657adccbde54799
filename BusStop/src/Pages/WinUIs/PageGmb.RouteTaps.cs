/*
 * Responds to taps on the page's route lists by clearing the stop list and search message, running
 * the view model's processing for the tapped text, then refreshing views and height. Each handler
 * queues nested work through Rt.Ins.UIAsync, and each step awaits the previous one before the next
 * starts.
 */
using BusStop.HKTrafficLibs;
using ClassLibs.ClassLib;
using GuiView.Libs.Views;
using IxraTec.ForAllLibs;
using IxraTec.ForAllLibs.ViewModels;
namespace BusStop.Pages.WinUIs;


public partial class PageGmb : PageNormalBase, IGmbPage
{
    void OnViews3(object? sender, EventArgs e)
    {
        // The handler returns at once; the queued work runs later and its task is discarded.
        _ = Rt.Ins.UIAsync(this, async () =>
        {
            Stops.Clear();

            await Views3.OnTapped(sender, true, "lbText");

            _ = UseShowView;

            // Awaiting Task.WhenAny on one task waits for it to finish without rethrowing its
            // exception, so a failing step does not stop later steps.
            await Task.WhenAny(ViewModel.ClearSearchMsg());

            await Task.WhenAny(Rt.Ins.UIAsync(this, async () =>
            {
                await Task.WhenAny(Rt.Ins.UIAsync(async () =>
                {
                    TextItemLabelTapped? ti = RtsControl.GetTappedTextItemLabel(sender);
                    // With no tapped label, or a tag that is not a TextItem, IsRunning is reset
                    // and nothing is processed.
                    if (ti is null)
                    {
                        ViewModel.IsRunning = false;
                        return;
                    }

                    if (ti.Tag is not TextItem item)
                    {
                        ViewModel.IsRunning = false;
                        return;
                    }

                    await Task.WhenAny(ViewModel.Views3Proc(item));

                    await Task.WhenAny(Rt.Ins.UIAsync(this, async () =>
                    {
                        _ = UseShowView;

                        await Task.WhenAny(ViewModel.ClearSearchMsg());
                    }));
                }));
            }));
        });
    }

    async void OnTapped(object? sender, GuiView.Libs.Views.TextItemLabelTapped ti)
    {
        await Task.WhenAny(ViewModel.Views2Proc(ti.Text));
        // MakeViews3 starts only after Views2Proc has finished, and SetViewHeight runs after
        // MakeViews3.
        await Task.WhenAny(Rt.Ins.UIAsync(this, async () =>
        {
            await Task.WhenAny(MakeViews3());
            await Task.WhenAny(SetViewHeight());
        }));
    }

    void OnItemTapped(object? sender, EventArgs e)
    {
        _ = Rt.Ins.UIAsync(this, async () =>
        {
            Stops.Clear();
            _ = UseShowView;
            await Task.WhenAny(ViewModel.ClearSearchMsg());

            await Task.WhenAny(Rt.Ins.UIAsync(this, async () =>
            {
                TextItem? item = IsTappedTextItemOK(e);
                // Returning here ends only this inner step, after the stop list and search message
                // were already cleared.
                if (item is null) return;

                await Task.WhenAny(Rt.Ins.UIAsync(async () =>
                {
                    await Task.WhenAny(ViewModel.Views2Proc(item.Text));
                    await Task.WhenAny(Rt.Ins.UIAsync(this, async () =>
                    {
                        await Task.WhenAny(SetViewHeight());
                    }));
                }));
            }));
        });
    }
}
