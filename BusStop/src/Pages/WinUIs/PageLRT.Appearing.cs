#if ANDROID || IOS
#define AD
using Google.Android.Material.FloatingActionButton;
using Google.Android.Material.BottomSheet;
using Google.Android.Material.AppBar;
using Microsoft.Maui.Platform;
#elif WINDOWS
#define Desktop
#endif

using GuiView.Libs.Models;
using Microsoft.Maui.Controls.Shapes;
using Mapsui.UI.Maui;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Mapsui.Extensions;
using Mapsui;
using Mapsui.Projections;
using Mapsui.Styles;
using Mapsui.Layers;

using BusStop.HKTrafficLibs;
using HKTrafficFaceLibs.FaceLibs;
using EvroLio.Utils;
using QLibUI.Utils.UIs;
using SRuntime.Runtimes;
using STraffic.STrafficLibs.MtrLibs.LRT;
using IxraTec.ForAllLibs.ViewModels;

namespace BusStop.Pages.WinUIs;

/// <summary>
/// An LRT route page.
/// </summary>
public partial class PageLRT : ContentPage
{

    partial void AppearingOverride()
    {        
        if (ParamSearch.Tag is SearchAllResultStations searchAllResultStations)
        {
            if (searchAllResultStations.StationResult is { } station)
            {
                _ = Task.WhenAny(Rt.Ins.UIAsync(this, async () =>
                {
                    await Task.WhenAny(Rt.Ins.UIAsync(this, async () =>
                    {
                        if (string.IsNullOrWhiteSpace(station.Description))
                        {
                            return;
                        }

                        await Task.WhenAny(Rt.Ins.UIAsync(this, async () =>
                        {
                            ViewModel.SetItemsSource2(station.Description, RtsCtrl.IsNetConnected(), () => { return; });
                            await Task.WhenAny(MakeViews2());
                            await Task.WhenAny(Rt.Ins.UIAsync(this, async () =>
                            {
                                if (station.Tag is ResMenuLRTs menu)
                                {
                                    if (string.IsNullOrWhiteSpace(Rt.Ins.Res.Get(menu)) is false)
                                    {
                                        ViewModel.IsRunning = true;
                                        await Task.WhenAny(ViewModel.SetItemsSource3(Rt.Ins.Res.Get(menu), menu, async () => { await Task.WhenAny(Rt.Ins.UIAsync(this, () => { return; })); }));
                                    }
                                }
                            }));
                        }));
                    }));
                }));
            }
        }
    }
}
