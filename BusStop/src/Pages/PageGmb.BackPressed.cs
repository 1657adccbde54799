/*
 * Handles the hardware back button by starting navigation asynchronously and reporting the press
 * as consumed. Rt.Ins.IsBackPressUsePopPage chooses between popping this page through Rt.Ins and
 * running the base back handling, and the base result is discarded.
 */
using AsyncAwaitBestPractices;
using Microsoft.Maui.Controls.Shapes;
using Newtonsoft.Json.Linq;
using STraffic.STrafficLibs;
using STraffic.STrafficLibs.GmbLibs;
using SNM = System.Numerics;
using Svg.Skia;
using QLib.Net;
using SkiaSharp;
using SkiaSharp.Views.Maui;
using SkiaSharp.Views.Maui.Controls;
using STraffic.STrafficLibs.Entitys.OpenDataEntitys;
using IxraTec.ForAllLibs.UIContros;
using IxraTec.ForAllLibs.ViewModels;
using STraffic.STrafficLibs.RouteOrStops;
using Microsoft.Maui;
using Microsoft.Maui.Layouts;
using Microsoft.Maui.Graphics;
using BusStop.HKTrafficLibs;
using QLibDrawUI.ThirdLib;
using STraffic.STrafficLibs.Views;
using IxraTec.ForAllLibs.Models;
using BusStop.HKTraffic.Pages;
using BusStop.HKTraffic;
using SRuntime;

namespace BusStop.Pages;

public partial class PageGmb : PageNormalBase, IxraTec.ForAllLibs.ViewModels.IGmbPage
{
    
    protected override bool OnBackButtonPressed()
    {
        // Declared as async void so the awaited pop can start from this synchronous override
        // without blocking it.
        async void back()
        {
            if (Rt.Ins.IsBackPressUsePopPage) await Rt.Ins.PopPageAsync(this);
            else base.OnBackButtonPressed();
        }
        back();
        // The local function is not awaited, so this returns before navigation finishes, and true
        // stops the platform's default back handling in both branches.
        return true;
    }
}
