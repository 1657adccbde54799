/*
 * Builds the light rail page. The constructor binds the page's views to a new view model, sets up
 * the arrival-time list and starts loading data without waiting for it. The map button turns the
 * stations in ItemsSource2 into a map page. ViewModel.IsRunning works as a shared busy flag:
 * loading and the map build change it, and the map button does nothing while it is true.
 */
using BusStop.HKTrafficLibs;

using ClassLibs.ClassLib;

using GuiView.Libs.Models;
using GuiView.Libs.Views;

using HKTrafficFaceLibs.FaceLibs;

using Microsoft.Maui.Controls.Xaml;

using EvroLio.Utils;

using QLibUI.Utils.UIs;

using SRuntime.Runtimes;

using STraffic.STrafficLibs;
using STraffic.STrafficLibs.Controllers;

using System.Collections.Generic;

using IxraTec.ForAllLibs;

namespace BusStop.Pages.WinUIs
{
    /// <summary>
    /// PageLRT.xaml 的互動邏輯
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageLRT : ContentPage
    {
        public PageLRT(SearchAllDataItem? searchItem = default)
        {
            InitializeComponent();
            // The view model must exist before BindingContext is set and before the bindings
            // below, because those bindings name its properties.
            ViewModel = new(typeof(Properties.Resources), typeof(MainPage), Rt.Ins);

            // The culture is read once here and captured by InitViewModel, which hands it to
            // MakeViews1 once the zones have loaded.
            UICultureFlags uiCulture = RTRunner.Ins.GetUICulture();

            Rt.Ins.TrafficeMenu = ResMenuTraffices.LRT;
            // Each SetBinding below gives only a property name, so each one resolves against this
            // BindingContext.
            BindingContext = ViewModel;
            Views1.Init(
                titleVisible: false,
                visible: false
                );
            Views2.Init(
                titleVisible: false,
                visible: false
                );

            ViewModel.ZoneType = LrtZoneTypes.None;
            ParamSearch = searchItem;
            // A page opened with a search item is marked ParamSearch, and any other page is marked
            // None.
            MethodType = ParamSearch is null ? MethodTypeSearchFlags.None : MethodTypeSearchFlags.ParamSearch;


            AITimer.SetBinding(ActivityIndicator.IsRunningProperty, nameof(ViewModel.IsRunning), BindingMode.TwoWay);
            LbMsg.SetBinding(Label.TextProperty, nameof(ViewModel.Message1), BindingMode.TwoWay);
            LbNetErrorMsg.SetBinding(Label.TextProperty, nameof(ViewModel.NetMessage), BindingMode.TwoWay);
            Views1.SetBindingTitle(nameof(ViewModel.Title1));
            Views2.SetBindingTitle(nameof(ViewModel.Title2));

            Views3.TitleText = Rt.Ins.Res.Get(BusLang.ArriedTime);
            // Each row of the arrival list gets a new LrtTimeContent, and tapping the row calls
            // Views3_Item_Tapped.
            Views3.DataView.ItemTemplate = new DataTemplate(() =>
            {
                return RtsControl.CreateDataTemplate(
                    new LrtTimeContent(),
                    Views3_Item_Tapped
                    );
            });
            Views3.DataView.SetBinding(ItemsView.ItemsSourceProperty, nameof(ViewModel.ItemsSource3), BindingMode.TwoWay);
            Views3.SetBinding(AutoHeightOneCollectionView.TitleTextProperty, nameof(ViewModel.Title3), BindingMode.TwoWay);

            Views3.ShowHeader(visible: false);
            Views3.InitCommonSettings(footer: false, neverScroll: false);
            Views3.Footer.IsVisible = true;
            Views3.DataView.VerticalScrollBarVisibility = Microsoft.Maui.ScrollBarVisibility.Never;
            Views3.DataView.HorizontalScrollBarVisibility = Microsoft.Maui.ScrollBarVisibility.Never;

            ViewModel.Message1 = string.Empty;
            // InitViewModel is not awaited, so the constructor returns before the data has loaded;
            // OnAppearing waits for Initialized before going to a searched station.
            Initialized = InitViewModel();

            async Task InitViewModel()
            {
                // Wrapping a single task in Task.WhenAny waits for it to finish but does not
                // rethrow its fault, so a failed InitAsync does not fault the Initialized task.
                await Task.WhenAny(
                    ViewModel.InitAsync(RtsCtrl.IsNetConnected(), async () =>
                            {
                                // The callback runs after the view model has its data. It clears
                                // the busy flag first and then waits for whichever of the two UI
                                // calls ends first.
                                await Task.WhenAny(
                                    Rt.Ins.UIAsync(this, () => { ViewModel.IsRunning = false; }),
                                    Rt.Ins.UIAsync(this, EvroLio.Utils.SyncAsyncHelper.Nop)
                                    );
                                // The zones are in ItemsSource1 now: they are laid out in Views1.
                                await Task.WhenAny(MakeViews1(uiCulture));

                            })
                    );

                // The busy flag is cleared again after InitAsync ends, whether or not the callback
                // ran.
                await Task.WhenAny(
                    Rt.Ins.UIAsync(() => { ViewModel.IsRunning = false; })
                    );

                await Task.WhenAny(
                    Rt.Ins.UIAsync(() =>
                    {
                        if (MethodType != MethodTypeSearchFlags.ParamSearch)
                        {
                            ViewModel.IsRunning = false;
                        }
                    })
                    );
            }
        }

        private async void imgbtnMapLRT_Clicked(object sender, EventArgs e)
        {
            // A click is ignored while loading or a map build is still running.
            if (ViewModel.IsRunning)
            {
                return;
            }

            await Task.WhenAny(
                Rt.Ins.UIAsync(this, async () =>
                {
                    if (sender is ImageButton imageButton)
                    {
                        await Task.WhenAny(
                            UIHelper.ImageButtonAnimation(imageButton)
                            );
                    }

                    await Task.WhenAny(
                        Rt.Ins.UIAsync(this, async () =>
                        {
                            // With no stations in ItemsSource2 there is nothing to map. This
                            // return leaves the busy flag alone because it has not been set yet.
                            IList<TextItem> items1 = ViewModel.ItemsSource2;
                            if (items1 is null)
                            {
                                return;
                            }

                            // From here on, each return below clears the busy flag again, so the
                            // button still works after a failed attempt.
                            await Task.WhenAny(
                                Rt.Ins.UIAsync(this, () => { ViewModel.IsRunning = true; })
                                );

                            // The coordinates are read from an embedded file named by the two
                            // RtConstants values.
                            IList<TextLatLon> latLons = await ViewModel.LrtController.Reader.ReadEmbeddedFileTo(RtConstants.Ins.MTR_LRT_FileNameSpace, RtConstants.Ins.LRT_FileName, Rt.Ins);

                            if (latLons.IsNullOrEmpty())
                            {
                                await Task.WhenAny(
                                    Rt.Ins.UIAsync(this, () => { ViewModel.IsRunning = false; })
                                    );
                                return;
                            }

                            // CreateStations combines the listed stations with these coordinates.
                            // A null result means no map is shown.
                            Views2StationListStation stationList = ViewModel.CreateStations(items1, latLons);
                            if (stationList is null)
                            {
                                await Task.WhenAny(
                                    Rt.Ins.UIAsync(this, () => { ViewModel.IsRunning = false; })
                                    );

                                return;
                            }

                            foreach (Station item in stationList.Stations)
                            {
                                // Every station gets the same district, taken from
                                // ViewModel.SplitTitle1.
                                item.District = ViewModel.SplitTitle1();
                            }

                            // The map page receives the localized LRT title, the LRT menu value,
                            // all the stations and stationList.Station.
                            PageMap page = Rt.CreatePageMap(
                                Rt.Ins.Res.Get(ResMenuTraffices.LRT),
                                ResMenuTraffices.LRT,
                                stationList.Stations,
                                stationList.Station
                                );

                            // The busy flag is cleared only after the map page has been pushed, so
                            // clicks during the push are still ignored.
                            PushPageHelper.Ins.PushPage(page);
                            await Task.WhenAny(
                                Rt.Ins.UIAsync(this, () => { ViewModel.IsRunning = false; })
                                );
                        })
                        );
                })
                );
        }
    }
}
