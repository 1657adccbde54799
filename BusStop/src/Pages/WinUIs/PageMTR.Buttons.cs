/*
 * Handles three taps on the MTR page: one button navigates back, a done button turns the listed
 * items into stations and opens a map page, and a title menu item reloads the third items list
 * from the current text. Each handler runs its work through Rt.Ins.UIAsync, often nesting further
 * UIAsync calls. ViewModel.IsRunning is the shared busy flag. The done handler will not start
 * while it is set, and each handler that sets it clears it on its early exits and when it
 * finishes.
 */
using System;
using System.Threading.Tasks;

using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

using IxraTec;
using IxraTec.ForAllLibs;
using IxraTec.ForAllLibs.ViewModels;
using HKTrafficFaceLibs.FaceLibs;

using BusStop.HKTrafficLibs;

using QLibUI.Utils.UIs;

namespace BusStop.Pages.WinUIs;

public partial class PageMTR : PageNormalBase
{
    /// <summary>
    /// Navigates back rather than searching, after a 100 ms press animation when the sender is an
    /// ImageButton.
    /// </summary>
    private async void ImageButtonSearch_Clicked(object sender, EventArgs e)
    {
        // Task.WhenAny around a single task waits for it to finish but does not rethrow its
        // exception, because the returned task itself is never awaited.
        if (sender is ImageButton ib)
            await Task.WhenAny(new Task[] { UIHelper.ImageButtonAnimation(ib, 100) });

        await Task.WhenAny(new Task[] 
        { 
            Rt.Ins.UIAsync(this, async () =>
            {
                // The flag picks between popping this page through Rt.Ins and the page's own base
                // back handling.
                if (Rt.Ins.IsBackPressUsePopPage)
                    await Task.WhenAny(new Task[] { Rt.Ins.PopPageAsync(this) });
                else
                    base.OnBackButtonPressed();   
            }) 
        });
    }

    private async void ImageButtonDone_Clicked(object sender, EventArgs e)
    {
        // Checked before the animation, so a tap made while a previous run is still busy returns
        // at once.
        if (ViewModel.IsRunning)
            return;
        if (sender is ImageButton ib)
            await Task.WhenAny(new Task[] { UIHelper.ImageButtonAnimation(ib, 100) });

        await Task.WhenAny(new Task[]
        {
            Rt.Ins.UIAsync(this, async () =>
            {
                ViewModel.IsRunning = true;
                await Task.WhenAny(new Task[]
                {
                    Rt.Ins.UIAsync(this, async () =>
                    {
                        // With no second items list, the flag is cleared and no map page is
                        // created.
                        var iList = ViewModel.ItemsSource2;
                        if (iList == null)
                        {
                            ViewModel.IsRunning = false;
                            return;
                        }

                        await Task.WhenAny(new Task[]
                        {
                            Rt.Ins.UIAsync(this, async () =>
                            {
                                // The localized name of the selected line is written into each
                                // station's District below.
                                var lineName = Rt.Ins.Res.Get(ViewModel.MTRLine);

                                // The station list is built from the items, the view model's
                                // reader and the StrViews2 text. The file path joins the shared
                                // MTR/LRT prefix with the MTR file name.
                                var stationList = await RtsControl.GetViewsItemToStationList
                                (
                                    Rt.Ins,
                                    iList,
                                    ViewModel.Reader,
                                    $"{RtConstants.Ins.MTR_LRT_FileNameSpace}{RtConstants.Ins.MTR_FileName}",
                                    ViewModel.StrViews2
                                );

                                if (stationList == null)
                                {
                                    ViewModel.IsRunning = false;
                                    return;
                                }

                                // Stations may be null, in which case nothing is tagged but the
                                // map page is still created with whatever stationList.Station holds.
                                if (stationList.Stations != null)
                                    foreach (var s in stationList.Stations)
                                        s.District = lineName;
                                // The map page takes the localized MTR menu label as its title,
                                // the station collection and the single Station value.
                                var pageMap = Rt.CreatePageMap(Rt.Ins.Res.Get(ResMenuTraffices.MTR), ResMenuTraffices.MTR,
                                    stationList.Stations, stationList.Station);
                                PushPageHelper.Ins.PushPage(pageMap, false);

                                ViewModel.IsRunning = false;
                            })
                        });
                    })
                });
            })
        });
    }

    private async void MenuFlyoutItemTitle_Clicked(object sender, EventArgs e)
    {
        await Task.WhenAny(new Task[]
        {
            Rt.Ins.UIAsync(this, async () =>
            {
                // A sender that is not an ImageButton skips the animation.
                if (sender is ImageButton ib)
                    await Task.WhenAny(new Task[] { UIHelper.ImageButtonAnimation(ib, 100) });
                // Blank text returns before anything is reset or the busy flag is set.
                if (string.IsNullOrWhiteSpace(ViewModel.StrViews2))
                    return;
                // The old third list and its title are cleared before the reload starts.
                ViewModel.ResetItemsSource3();
                ViewModel.TitleDefault3();
                ViewModel.IsRunning = true;
                await Task.WhenAny(new Task[]
                {
                    Rt.Ins.UIAsync(this, async () =>
                    {
                        // The text is checked again inside the queued call, and the flag set just
                        // above is cleared if the text is now blank.
                        if (string.IsNullOrWhiteSpace(ViewModel.StrViews2))
                        {
                            ViewModel.IsRunning = false;
                            return;
                        }
                        ViewModel.IsRunning = true;
                        await Task.WhenAny(new Task[]
                        {
                            Rt.Ins.UIAsync(this, async () =>
                            {
                                await Task.WhenAny(new Task[]
                                {
                                    ViewModel.SetItemsSource3Async(ViewModel.StrViews2, async () =>
                                    {
                                        await Task.WhenAny(new Task[]
                                        {
                                            Rt.Ins.UIAsync(this, () => SetItemsSource3AsyncUIProc(ViewModel.StrViews2))
                                        });
                                    })
                                });
                                // The flag is cleared only after the SetItemsSource3Async task has
                                // completed.
                                ViewModel.IsRunning = false;
                            })
                        });
                    })
                });
            })
        });
    }
}
