/*
 * Two tap handlers on the bus page refresh the bus list and its arrival-time view. Each handler
 * runs its steps as nested Rt.Ins.UIAsync callbacks, awaited one after another through
 * Task.WhenAny. The list refresh builds the list from ViewModel.Stops and passes the resulting
 * text to SetView3Tapped. The time refresh reads the first entry of ViewModel.Buses to build the
 * time title. Both handlers set ViewModel.Message and clear ViewModel.IsRunning when their data is
 * missing.
 */
#pragma warning disable CS0219,IDE1006,CS8632,SYSLIB1054 // private或local不使用警告、命名不使用驼峰式警告、可为null的启用警告、指针转换对GC不可视警告

#region 其他

using BusStop.HKTrafficLibs;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using EvroLio.Utils;
using System;
using System.Linq;
using System.Threading.Tasks;
using CollectionHelper = EvroLio.Utils.CollectionHelper;

#endregion 其他

namespace BusStop.Pages.WinUIs;

public partial class PageMtrBus : ContentPage
{
    async void RefreshBusesList_Tapped(object sender, string uiText)
    {
        // A null or whitespace uiText, such as "" or "  ", is replaced by the RefreshBusesList
        // resource string before InitView3_2 receives it.
        uiText = string.IsNullOrWhiteSpace(uiText) ? Rt.Ins.Res.RefreshBusesList : uiText;
        // IsRunning is raised first, and each exit path below clears it again.
        ViewModel.IsRunning = true;
        // Declared outside the callbacks so that the nested lambda can assign the result.
        string busesResult = string.Empty;
        await Task.WhenAny
        (
            Rt.Ins.UIAsync(this, async () =>
            {
                InitView3_1();
                await Task.WhenAny
                (
                    Rt.Ins.UIAsync(this, async () =>
                    {
                        // Stops is checked only after InitView3_1 has run, so a null or empty
                        // collection still leaves that view initialised.
                        if (CollectionHelper.IsNullOrEmpty(ViewModel.Stops))
                        {
                            ViewModel.Message = RtsCtrl.CantReadTheData;
                            ViewModel.IsRunning = false;
                            return;
                        }
                        InitView3_2(uiText);
                        // SetBusesList reads View3Text after InitView3_2 has set it up; a blank
                        // result is handled the same way as missing stops.
                        busesResult = ViewModel.SetBusesList(View3Text);
                        if (string.IsNullOrWhiteSpace(busesResult))
                        {
                            ViewModel.Message = RtsCtrl.CantReadTheData;
                            ViewModel.IsRunning = false;
                            return;
                        }
                        // Awaiting Task.WhenAny on a single task waits for SetView3Tapped to
                        // finish but does not rethrow any exception it raised.
                        await Task.WhenAny
                        (
                            SetView3Tapped(busesResult)
                        );
                        await Task.WhenAny
                        (
                            Rt.Ins.UIAsync(this, () =>
                            {
                                // Because of that, IsRunning is cleared here even when
                                // SetView3Tapped fails.
                                ViewModel.IsRunning = false;
                            })
                        );
                    })
                );
            })
        );
    }

    /// <summary>
    /// 刷新巴士到站到站时间。
    /// </summary>
    async void RefreshBusesEta_Tapped(object sender, EventArgs e)
    {
        // The interpolation turns a null Buses or a null header into "" rather than null; the
        // value is read before the emptiness check.
        string busesResult = $"{ViewModel.Buses?.FirstOrDefault()?.HeaderText}";
        if (CollectionHelper.IsNullOrEmpty(ViewModel.Buses))
        {
            await Task.WhenAny
            (
                Rt.Ins.UIAsync(this, () =>
                {
                    ViewModel.Message = RtsCtrl.CantReadTheData;
                    ViewModel.IsRunning = false;
                }));
        }
        else
        {
            await Task.WhenAny
            (
                Rt.Ins.UIAsync(this, async () =>
                {
                    // The title joins the localized "Time" label with the first bus's header text.
                    ViewModel.Title4 = SetTitle(Rt.Ins.Res.Get("Time"), busesResult);
                    await Task.WhenAny
                    (
                    Rt.Ins.UIAsync(this, async () =>
                        {
                            await Task.WhenAny
                            (
                            Rt.Ins.UIAsync(this, async () =>
                                {
                                    LbClickItemToViewBusLocation.IsVisible = false;
                                    LbClickItemToViewBusLocation.IsVisible = true;
                                    if (IsUseFooterVisible)
                                    {
                                        await Task.WhenAny
                                        (
                                        Rt.Ins.UIAsync(this, () =>
                                            {

                                            })
                                        );
                                    }
                                })
                            );
                        })
                    );
                })
            );
        }
    }
}
