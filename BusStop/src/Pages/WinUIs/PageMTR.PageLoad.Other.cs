/*
 * On each navigation to the MTR page, a new MtrViewModel is built from Rt.Ins and RtsCtrl, and the
 * navigation bar's back button is set off. On a watch, a page back button is set instead and Img's
 * Clicked is wired to OnButtonBackClicked. OnPageLoad with ParamSearch runs last, inside the same
 * UI job, after the new view model is in place.
 */
using System.Threading.Tasks;
using IxraTec.ForAllLibs;
using IxraTec.ForAllLibs.ViewModels;
using GuiView.Libs.Models;
using GuiView.Libs.Views;
using HKTrafficFaceLibs.FaceLibs;
using HKTrafficFaceLibs.FaceLibs.MtrLibs.MTR;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Layouts;
using EvroLio.Utils;
using QLibUI.Utils.UIs;
using ClassLibs.ClassLib;
using SRuntime.Runtimes;
using STraffic.STrafficLibs;
using BusStop.HKTrafficLibs;

namespace BusStop.Pages.WinUIs;

public partial class PageMTR : PageNormalBase
{
   protected override async void OnNavigatedTo(NavigatedToEventArgs args)
   {
      base.OnNavigatedTo(args);
      await Rt.Ins.UIAsync(this, async () =>
      {
         ViewModel = new MtrViewModel(Rt.Ins, RtsCtrl);
         await Task.WhenAny(Rt.Ins.UIAsync(this, async () =>
         {
            Rt.Ins.SetBackButtonNavigationBar(this, false);

            if ( DeviceInfo.Idiom == DeviceIdiom.Watch )
            {
               UIHelper.SetHasBackButton(this, true);
               Img.Clicked += OnButtonBackClicked;
            }

            await Task.WhenAny(OnPageLoad(ParamSearch));
         }));
      });
   }
}
