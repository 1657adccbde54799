/*
 * Route-view tap handlers clear Stops and the search message, then, through nested UI dispatches,
 * pass the tapped item to the view model and recalculate the view height.
 */
namespace BusStop.Pages;

using static HKTrafficLibs.Rt;

public partial class PageGmb : PageNormalBase, IxraTec.ForAllLibs.ViewModels.IGmbPage
{
    #region Code View 是固定的 類似  Views 1/2/3 之物 , 不要在此加入 更變需求。 需求要在 ViewModel 裡。

    async void Views該巴士站線(object sender, EventArgs e)
    {
        Stops.Clear();

        // Views3's own tap handling finishes before any view model work starts.
        await Views3.OnTapped(sender, true);

        if (UseShowView)
        {
        }

        // Awaiting Task.WhenAny over one task waits for it without rethrowing its exception, so a
        // failure here does not halt the later steps.
        await Task.WhenAny(ViewModel.ClearSearchMsg());

        await Task.WhenAny(Ins.UIAsync(this, async () =>
        {
            await Task.WhenAny(Ins.UIAsync(async () =>
            {
                // The item from IsTappedTextItemOK is passed on even when null, unlike in
                // Views2_Item_Tapped.
                await Task.WhenAny(ViewModel.Views3Proc(IsTappedTextItemOK(e)));

                await Task.WhenAny(Ins.UIAsync(this, async () => await Task.WhenAny(SetViewHeight())));
            }));
        }));
    }

    async void Views2_Item_Tapped(object sender, EventArgs e)
    {
        Stops.Clear();

        if (UseShowView)
        {
        }

        await Task.WhenAny(ViewModel.ClearSearchMsg());

        await Task.WhenAny(Ins.UIAsync(this, async () =>
        {
            var ti = IsTappedTextItemOK(e);
            // Without a text item, neither Views2Proc nor SetViewHeight runs.
            if (ti == null)
                return;

            await Task.WhenAny(Ins.UIAsync(async () =>
            {
                await Task.WhenAny(ViewModel.Views2Proc(ti.Text));

                await Task.WhenAny(Ins.UIAsync(this, async () => await Task.WhenAny(SetViewHeight())));
            }));
        }));
    }

    #endregion Code View
}
