/*
 * Handles taps on MTR line labels and on item labels of the page. A line tap hides the headers and
 * origin/destination panels, turns the tapped label's text into a line flag on the view model, and
 * reloads the second list through SetItemsSources2. SetItemsSources2 asks the view model to fill
 * that list and builds the view with MakeView2 once it is ready. An item tap hides the third and
 * fourth layouts, then asks the view model for the third list and runs SetItemsSource3AsyncUIProc
 * when it is ready. Both handlers treat ViewModel.IsRunning as a busy flag. Each nested wait uses
 * Task.WhenAny over one task, which waits for that task but does not rethrow its exception.
 */
using BusStop.HKTrafficLibs;
using ClassLibs.ClassLib;
using GuiView.Libs.Views;
using HKTrafficFaceLibs.FaceLibs.MtrLibs;
using Microsoft.Maui.Controls.Xaml;
using IxraTec.ForAllLibs.ViewModels;
using MTR = HKTrafficFaceLibs.FaceLibs.MtrLibs.MTR;

namespace BusStop.Pages.WinUIs;

public partial class PageMTR : PageNormalBase
{
    /// <summary>
    /// Layout2 is cleared before the text is checked, so blank or whitespace text leaves the list
    /// empty. Otherwise MakeView2 is passed as the completion callback to SetItemsSource2Async,
    /// along with MethodType.
    /// </summary>
    public async Task SetItemsSources2(string text)
    {
        await Rt.Ins.UIAsync(this, async () =>
        {
            Layout2.Clear();

            await Task.WhenAny([
                Rt.Ins.UIAsync(this, async () =>
                {
                    if (string.IsNullOrWhiteSpace(text))
                        return;

                    await Task.WhenAny([
                        Rt.Ins.UIAsync(this, async () =>
                        {
                            await Task.WhenAny([ViewModel.SetItemsSource2Async(text, MethodType, async () =>
                            {
                                await Task.WhenAny([MakeView2()]);
                            })]);
                        })
                    ]);
                })
            ]);
        });
    }

    /// <summary>
    /// IsRunning is cleared on both exits: the early return for a sender that isn't a
    /// TextItemLabelTapped, and the normal path after the reload.
    /// </summary>
    async void Route1_Tapped(object sender, EventArgs e)
    {
        await Rt.Ins.UIAsync(this, async () =>
        {
            ViewModel.IsRunning = true;
            Layout2.IsVisible = false;
            Views3.ShowHeader(false);
            Views4.ShowHeader(false);

            OrigDestUp.SetVisible(false);
            OrigDestDown.SetVisible(false);

            await Rt.Ins.UIAsync(this, async () =>
            {
                await Route1.OnTapped(sender, effect: false, "lbText");
                await Task.Delay(100);

                await Rt.Ins.UIAsync(this, async () =>
                {
                    // MTRLine is reset to None before the sender is checked, so a sender of
                    // another type leaves no line selected.
                    ViewModel.MTRLine = MTR.LineFlags.None;
                    var view = sender as TextItemLabelTapped;
                    if (view == null)
                    {
                        ViewModel.IsRunning = false;
                        return;
                    }

                    string text = view.Text;
                    ViewModel.MTRLine = ViewModel.GetSelectedLineFlag(text);
                    ViewModel.TitleDefault2();
                    // The old second list is dropped and the title reset before the new list is
                    // requested for the chosen line's text.
                    ViewModel.ItemsSource2 = null;

                    await Task.WhenAny(SetItemsSources2(text));

                    ViewModel.IsRunning = false;
                });
            }).ConfigureAwait(ConfigureAwait);
        });
    }

    async void Item_Tapped(object sender, EventArgs e)
    {
        await Rt.Ins.UIAsync(this, async () =>
        {
            await Layout2.OnTapped(sender, effect: false, "lbText");
            Views3.ShowHeader(false);
            Views4.ShowHeader(false);

            OrigDestUp.SetVisible(false);
            OrigDestDown.SetVisible(false);
            View3Layout.IsVisible = false;
            View4Layout.IsVisible = false;

            await Task.WhenAny([
                Rt.Ins.UIAsync(this, async () =>
                {
                    // Text stays empty when the sender isn't a TextItemLabelTapped, and the blank
                    // check below then ends the load without doing anything.
                    string text = string.Empty;
                    var view = sender as TextItemLabelTapped;
                    if (view != null)
                        text = view.Text;

                    await Task.WhenAny([
                        Rt.Ins.UIAsync(this, async () =>
                        {
                            if (string.IsNullOrWhiteSpace(text))
                                return;

                            ViewModel.IsRunning = true;
                            await Task.WhenAny([
                                Rt.Ins.UIAsync(this, async () =>
                                {
                                    await Task.WhenAny([ViewModel.SetItemsSource3Async(text, async () =>
                                    {
                                        await Task.WhenAny([
                                            Rt.Ins.UIAsync(this, () =>
                                            {
                                                SetItemsSource3AsyncUIProc(text);
                                            })
                                        ]);
                                    })]);
                                })
                            ]);
                        })
                    ]);
                })
            ]);
        });

        // This runs after the whole first block has finished, so IsRunning ends false even when
        // the load returned early for blank text.
        await Rt.Ins.UIAsync(this, () =>
        {
            ViewModel.IsRunning = false;
        });
    }
}
