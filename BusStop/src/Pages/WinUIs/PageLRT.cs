/*
 * Handles page loading and the taps that drive two levels of list selection. Loading creates the
 * view model, sets up back navigation (with an extra back button on watches) and then runs
 * OnPageLoad on the UI. A tap in the first list clears the second list and hides the third list's
 * header. It then asks the view model to fill the second list from the tapped text and the network
 * status, builds it, and clears IsRunning. A tap in the second list, made while nothing is
 * running, unwraps the tapped item's nested tags to a menu and fills the third list from it. Each
 * early return sets IsRunning back to false.
 */
namespace BusStop.Pages.WinUIs;

using BusStop.HKTrafficLibs;
using GuiView.Libs.Models;
using GuiView.Libs.Views;
using HKTrafficFaceLibs.FaceLibs;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using QLibUI.Utils.UIs;
using STraffic.STrafficLibs;
using STraffic.STrafficLibs.MtrLibs.LRT;
using System;
using System.Threading.Tasks;
using IxraTec.ForAllLibs.ViewModels;

public partial class PageLRT : ContentPage
{
    void PageLoad(SearchAllDataItem? searchItem)
    {
        // The local function is async void, so PageLoad returns before loading finishes and
        // callers cannot await it.
        Async();

        async void Async()
        {
            // The view model is created before any UI work, so the callback below and the tap
            // handlers can read it.
            ViewModel = new LrtViewModel(typeof(Properties.Resources), typeof(MainPage), Rt.Ins);

            await Task.WhenAny(
                Rt.Ins.UIAsync(this, async () =>
                {
                    Rt.Ins.SetBackButtonNavigationBar(this, false);

                    // On a watch, the page shows its own back button, and clicking Img also goes
                    // back through OnButtonBackClicked.
                    if (DeviceInfo.Idiom == DeviceIdiom.Watch)
                    {
                        UIHelper.SetHasBackButton(this, true);

                        Img.Clicked += this.OnButtonBackClicked;
                    }

                    // Task.WhenAny on a single task waits for it to finish but does not rethrow
                    // its exception.
                    await Task.WhenAny(OnPageLoad(searchItem));
                }));
        }
    }

    #region MyViews1LabelTextTapped
    void MyViews1LabelTextTapped(object? sender)
    {
        Async();

        async void Async()
        {
            ViewModel.Message1 = string.Empty;

            // The tap is handled by the view first, and only then is the selection processed.
            await this.Views1.OnTapped(sender, false, "lbText");

            await Task.WhenAny(Rt.Ins.UIAsync(this, async () =>
            {
                // Clearing the second list and hiding the third header keeps results from an
                // earlier selection from showing.
                ViewModel.InitViews1Tapped();
                this.Views2.ClearAndHide();
                Views3.ShowHeader(false);

                string text = string.Empty;

                // Only a TextItemLabelTapped sender carries text; for any other sender the run is
                // ended at once.
                if (sender is TextItemLabelTapped item)
                {
                    text = RTRunner.Trim(item.Text);
                }
                else
                {
                    ViewModel.IsRunning = false;
                    return;
                }

                await Task.WhenAny(Rt.Ins.UIAsync(() =>
                {
                    // The callback runs after the second list's source is set; it builds Views2
                    // and only then clears IsRunning on the UI.
                    ViewModel.SetItemsSource2(text, RtsCtrl.IsNetConnected(), async () =>
                    {
                        await Task.WhenAny(
                            Rt.Ins.UIAsync(this, async () =>
                            {
                                await Task.WhenAny(MakeViews2());

                                await Task.WhenAny(Rt.Ins.UIAsync(() =>
                                {
                                    ViewModel.IsRunning = false;
                                }));
                            }));
                    });
                }));
            }));
        }
    }
    #endregion
    #region MyViews2LabelTextTapped
    void MyViews2LabelTextTapped(object? sender)
    {
        Async();

        async void Async()
        {
            ViewModel.Message1 = string.Empty;

            await this.Views2.OnTapped(sender, false, "lbText");
            // Taps made while a previous load is still running are ignored.
            if (!ViewModel.IsRunning)
            {
                await Task.WhenAny(Rt.Ins.UIAsync(this, async () =>
                {
                    Views3.ShowHeader(false);
                    // When InitViews2Tapped returns false, nothing further happens and IsRunning
                    // is left as the view model set it.
                    bool run = ViewModel.InitViews2Tapped(RtsCtrl.IsNetConnected());
                    if (run)
                    {
                        if (sender is not TextItemLabelTapped tapped)
                        {
                            ViewModel.IsRunning = false;
                            return;
                        }


                        // The tapped label's Tag must be a TextItem, and that item's Tag must be a
                        // ResMenuLRTs; if either check fails, the run stops.
                        var tag = tapped.Tag;
                        var uiText = tag as ClassLibs.ClassLib.TextItem;
                        if (uiText == null)
                        {
                            ViewModel.IsRunning = false;
                            return;
                        }

                        tag = uiText.Tag;
                        ResMenuLRTs menu;

                        if (tag is ResMenuLRTs resMenu)
                        {
                            menu = resMenu;
                        }
                        else
                        {
                            ViewModel.IsRunning = false;
                            return;
                        }

                        await Task.WhenAny(Rt.Ins.UIAsync(this, async () =>
                        {
                            // The third list is filled from the item's text and menu, and its
                            // header is shown for Route items.
                            await Task.WhenAny(
                                ViewModel.SetItemsSource3(uiText.Text, menu, async () =>
                                {
                                    Views3.ShowLabelHeaderIf<Route>();
                                    await Task.WhenAny(Rt.Ins.UIAsync(this, () =>
                                    {

                                    }));
                                })
                            );
                        }));
                    }
                }));
            }
        }
    }
    #endregion
}
