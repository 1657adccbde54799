/*
 * Two tap handlers, one for the Views5 list and one for the ViewStop list, each open the map page
 * through GoToMapPage and clear ViewModel.IsRunning once that ends. A tap is dropped while the
 * flag is set. Each handler also queues Alert001 as a second main-thread job, so the alert is not
 * awaited after the navigation and its result is not tied to it.
 */
using BusStop.HKTrafficLibs;
using ClassLibs.ClassLib;
using GuiView.Libs.Views;
using HKTrafficFaceLibs.FaceLibs;
using EvroLio.Helpers;
using EvroLio.Runtimes;
using EvroLio.Utils;
using QLibUI.Utils.UIs;
using SRuntime.Runtimes;
using STraffic.STrafficLibs.GmbLibs;
using STraffic.STrafficLibs.GmbLibs.Gmb;
using IxraTec.ForAllLibs;
using IxraTec.ForAllLibs.AllSearchForAllLibs;
using IxraTec.ForAllLibs.AllSearchForAllLibs.Classes;
using IxraTec.ForAllLibs.GmbForAllLibs;
using IxraTec.ForAllLibs.ViewModels;

namespace BusStop.Pages.WinUIs;

public partial class PageGmb : PageNormalBase, IGmbPage
{
    void Views5_Item_Tapped(object sender, EventArgs e)
    {
        var fn = PN + ".Views5_Item_Tapped 正在執行 ";
        try
        {
            if (ViewModel.IsRunning)
            {
                return;
            }
            Rt.Ins.UIMainThread(async () =>
            {
                // WhenAny waits for GoToMapPage without rethrowing its failure, so the next line
                // clears IsRunning even when the navigation fails.
                await Task.WhenAny(GoToMapPage(fn));
                ViewModel.IsRunning = false;
            });
            Rt.Ins.UIMainThread(async () =>
            {
                await Task.WhenAny(Alert001());
            });
        }
        catch
        {
            ViewModel.IsRunning = false;
        }
    }
    void ViewStop_Item_Tapped(object sender, EventArgs e)
    {
        var fn = PN + ".ViewStop_Item_Tapped 正在執行 ";
        try
        {
            if (ViewModel.IsRunning)
            {
                return;
            }
            Rt.Ins.UIMainThread(async () =>
            {
                await Task.WhenAny(GoToMapPage(fn));
                ViewModel.IsRunning = false;
            });
            Rt.Ins.UIMainThread(async () =>
            {
                await Task.WhenAny(Alert001());
            });
        }
        catch
        {
            ViewModel.IsRunning = false;
        }
    }
}
