/*
 * Prepares the MTR page when it loads. It marks MTR as the current traffic menu, binds the page to
 * its view model, hides the origin/destination and result sections, and sets up both time lists,
 * labels and titles with bindings to view-model properties. It then reports network status, picks
 * the search mode from whether a search item was passed, and starts the view model with a callback
 * that runs MakeView1 for the current UI culture. With a search item and a non-empty ItemsSource1,
 * it reads the station and its line flags from the item and passes them to OnSearch.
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
   private async Task OnPageLoad(SearchAllDataItem searchItem)
   {
      string PN = this.PN + ".OnPageLoad ";

      Rt.Ins.TrafficeMenu = ResMenuTraffices.MTR;
      UICultureFlags uiCulture = RTRunner.Ins.GetUICulture();

      // The context is set before the SetBinding calls below, so their string paths resolve
      // against ViewModel.
      BindingContext = ViewModel;

      OrigDestUp.SetVisible(false);
      OrigDestDown.SetVisible(false);

      View3Layout.IsVisible = false;
      View4Layout.IsVisible = false;

      Views3.ShowHeader(false);
      Views3.ShowFooter(true);
      Views3.ResetAllWidthHeightRequest();
      // The factory runs for each realized item, so every row gets its own TimeContent02 wired to
      // Views3_Item_Tapped.
      Views3.DataView.ItemTemplate = new DataTemplate(() =>
      {
         return RtsControl.CreateDataTemplate(new TimeContent02(), Views3_Item_Tapped);
      });

      Views4.ShowHeader(false);
      Views4.ShowFooter(true);
      Views4.ResetAllWidthHeightRequest();
      Views4.DataView.ItemTemplate = new DataTemplate(() =>
      {
         return RtsControl.CreateDataTemplate(new TimeContent02(), Views3_Item_Tapped);
      });

      AITimer.SetBinding(ActivityIndicator.IsRunningProperty, "IsRunning", BindingMode.TwoWay);
      LbMsg.SetBinding(Label.TextProperty, "Message1", BindingMode.TwoWay);
      LbNetErrorMsg.SetBinding(Label.TextProperty, "NetMessage", BindingMode.TwoWay);

      Route1.SetBindingTitle("Title1", BindingMode.TwoWay);
      Route1.ShowTitleIf();
      Route1.Clear();

      Layout2.SetBindingTitle("Title2", BindingMode.TwoWay);
      Layout2.ShowTitleIf();
      Layout2.Clear();
      Layout2.IsVisible = false;

      // ItemsSource3/4 が書き込まれる
      Views3.DataView.SetBinding(ItemsView.ItemsSourceProperty, "ItemsSource3", BindingMode.TwoWay);
      Views4.DataView.SetBinding(ItemsView.ItemsSourceProperty, "ItemsSource4", BindingMode.TwoWay);

      Views3.SetBinding(AutoHeightOneCollectionView.TitleTextProperty, "Title3", BindingMode.TwoWay);
      Views4.SetBinding(AutoHeightOneCollectionView.TitleTextProperty, "Title3", BindingMode.TwoWay);

      // Awaiting WhenAny on a single task waits for it to finish, but any exception it throws is
      // not rethrown here.
      await Task.WhenAny(Rt.Ins.UIAsync(() =>
      {
         ViewModel.NetMessage = RtsCtrl.IsNetConnected();
      }));

      ParamSearch = searchItem;
      // MTR_LineID is the default mode and matches no case below, so without a search item nothing
      // more runs after initialization.
      MethodType = MethodTypeSearchFlags.MTR_LineID;

      if ( ParamSearch != null )
      {
         MethodType = MethodTypeSearchFlags.SearchTextBox;
      }

      await Task.WhenAny(Rt.Ins.UIAsync(this, () =>
      {
         // MakeView1 runs through this callback, which Init receives, rather than being called
         // directly here.
         ViewModel.Init(async () =>
         {
            await Task.WhenAny(MakeView1(uiCulture));
         });
      }));

      await Task.WhenAny(Rt.Ins.UIAsync(this, async () =>
      {
         switch ( MethodType )
         {
            default:
            {
               break;
            }

            // TextBox に検索キーワード入力
            case MethodTypeSearchFlags.SearchTextBox:
            {
               await Task.WhenAny(Rt.Ins.UIAsync(this, async () =>
               {
                  // The search runs only if ItemsSource1 already holds items; if it is null or
                  // empty, the passed search item is ignored.
                  if ( !ViewModel.ItemsSource1.IsNullOrEmpty() )
                  {
                     // Each lookup in this chain ends silently on failure: a tag that is not a
                     // SearchAllResultStations, a null station, or a Tag2 that is not a LineFlags
                     // value.
                     var searchResult = ParamSearch.Tag as SearchAllResultStations;
                     if ( searchResult == null )
                     {
                        return;
                     }

                     var station = searchResult.StationResult;
                     if ( station == null )
                     {
                        return;
                     }
                     LineFlags lflags;
                     if ( station.Tag2 is LineFlags )
                     {
                        lflags = (LineFlags)station.Tag2;
                     }
                     else
                     {
                        return;
                     }

                     await Task.WhenAny(Rt.Ins.UIAsync(this, async () =>
                     {
                        // The line flags and the station's Address together identify what OnSearch
                        // looks up.
                        await Task.WhenAny(OnSearch(lflags, station.Address));
                     }));
                  }
               }));
               break;
            }
         }
      }));
   }
}
