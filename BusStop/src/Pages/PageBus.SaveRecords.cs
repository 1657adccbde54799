namespace BusStop.Pages;

using BusStop.HKTrafficLibs;

using ClassLibs.ClassLib;
using GuiView.Libs.Models;
using GuiView.Libs.Views;

using HKTrafficFaceLibs.FaceLibs;
using HKTrafficFaceLibs.FaceLibs.Faces;

using Mapsui;
using Mapsui.Layers;


using EvroLio.Utils;
using QLibUI.Utils;
using QLibUI.Utils.UIs;
using QUIAssembly;

using Runtimes = SRuntime.Runtimes;


using System.Threading.Tasks;

using STraffic;

using TrafficDataLibs.BusLibs;

using TrafficLibs.BusLibs;

using IxraTec.ForAllLibs;
using IxraTec.ForAllLibs.AllSearchForAllLibs;
using IxraTec.ForAllLibs.BusForAllLibs;
using IxraTec.ForAllLibs.RunTimes;
using IxraTec.ForAllLibs.ViewModels;

#if ANDROID
using QLibUI.Utils.Androids;
#endif




public partial class PageBus : ISelectBusTypeParam
{
    private void OnBackPressSaveRecords()
    {
        if (MethodType == Runtimes.MethodTypeSearchFlags.Normal)
        {
            BusStop.HKTrafficLibs.PrefersBus.Ins.SetDirectionRecord(Company, ViewModel.SelectedIndex2);

            var fullRoute = ControllerStatic.GetSelectedItemText(cbRoute, BusStop.HKTrafficLibs.Rt.Ins);
            if (!string.IsNullOrWhiteSpace(fullRoute))
            {
                BusStop.HKTrafficLibs.PrefersBus.Ins.SetFullRouteRecord(Company, Direction, fullRoute);
            }
            var fullStop = ControllerStatic.GetSelectedItemText(cbStop, BusStop.HKTrafficLibs.Rt.Ins);
            if (!string.IsNullOrWhiteSpace(fullStop))
            {
                BusStop.HKTrafficLibs.PrefersBus.Ins.SetFullStopRecord(Company, Direction, fullStop);
                var stop = (string.Empty + fullStop).Trim();

                var busStopRecord = ControllerStatic.GetSliptStopName(stop);
                BusStop.HKTrafficLibs.PrefersBus.Ins.SetBusStopRecord(Company, busStopRecord);

                BusStop.HKTrafficLibs.PrefersBus.Ins.SetBusNumberRecord(Company, ControllerStatic.GetBusNumber(cbRoute, BusStop.HKTrafficLibs.Rt.Ins));
            }
        }
    }


    private async Task ReadRouteBU()
    {
        _ = await Task.WhenAny([
            this.UIAsync(async () =>
            {
                ViewModel.IsRunning = true;

                this.ErrorMessageNoThread(BusTitleType.Searching);

                EtaMessage = string.Empty;
                BusLabel.ClearText();

                if (!Bus.IsNetConnectedChecking(BusStop.HKTrafficLibs.Rt.Ins))
                {
                    this.ErrorMessageNoThread(BusTitleType.SearchingTimeoutFail);
                    ViewModel.IsRunning = false;
                    return;
                }

                BusRecorder.ResetRoutes(Company, BusStop.HKTrafficLibs.PrefersBus.Ins);

                if (UseThreadSleep)
                    System.Threading.Thread.Sleep(100);

                if (BusRecorder.IsNullOrEmptyRoutes(Company, Direction))
                {
                    if (UseOfflineFileData)
                    {
                        var routes = await BusReader.ReadRoutes(DataFileType.Routes, Company, Direction, ConfigAwait);
                        if (!CollectionHelper.IsNullOrEmpty(routes))
                        {
                            BusRecorder.SetRoutes(Company, Direction, routes);
                        }
                    }
                    else
                    {
                        ViewModel.IsRunning = false;
                        return;
                    }
                }

                if (UseThreadSleep)
                    System.Threading.Thread.Sleep(300);

                if (!BusRecorder.IsNullOrEmptyRoutes(Company, Direction))
                {
                    var isSimple = false;
                    var tagRoutes = BusReader.ParseRoutesTextTag
                        (STraffic.STrafficLibs.RTRunner.Ins.GetUICulture(), Company, Direction, BusRecorder.GetRoutes(Company, Direction), isSimple, ConfigAwait);
                    if (CollectionHelper.IsNullOrEmpty(tagRoutes))
                    {
                        this.ErrorMessageNoThread(BusTitleType.RouteListEmpty);

                        ViewModel.IsRunning = false;
                        return;
                    }
                    _ = await Task.WhenAny([
                        this.UIAsync(() =>
                        {
                            ViewModel.ItemsSource3 = tagRoutes;
                        }),
                    ]);

                    Bus.SetRouteControlTitle(cbRoute, false, isError: false, BusStop.HKTrafficLibs.Rt.Ins);

                    switch (MethodType)
                    {
                        case Runtimes.MethodTypeSearchFlags.None:
                        case Runtimes.MethodTypeSearchFlags.NearStop:
                            _ = await Task.WhenAny([
                                this.UIAsync(() =>
                                {
                                    NormalSelectRoute();
                                })
                            ]);
                            break;
                        case Runtimes.MethodTypeSearchFlags.SearchAll:
                            if (!IsParamSearchSelectedRoute)
                            {
                                if (ParamSearch != null)
                                {
                                    var result = SSearchAllStatic.ToTypeResult(ParamSearch.TypeResult, BusStop.HKTrafficLibs.Rt.Ins.Res);
                                    switch (result)
                                    {
                                        case SearchResultType.BasicBusData:
                                        case SearchResultType.Route:
                                        case SearchResultType.RouteEta:
                                            var fullRoute = ParamSearch.MakeFullRoute();
                                            _ = await Task.WhenAny([
                                                this.UIAsync(() =>
                                                {
                                                    SelectRouteFromString(fullRoute);
                                                })
                                            ]);
                                            break;

                                    }
                                }

                                IsParamSearchSelectedRoute = true;
                            }
                            else
                            {
                                _ = await Task.WhenAny([
                                    this.UIAsync(() =>
                                    {
                                        NormalSelectRoute();
                                    })
                                ]);
                            }
                            break;
                    }

                    if (tagRoutes.Count <= 0)
                    {
                        this.ErrorMessageNoThread(BusTitleType.RouteListEmpty);
                        ViewModel.IsRunning = false;
                        return;
                    }
                }

                this.ErrorMessageNoThread(BusTitleType.Free);

                ViewModel.IsRunning = false;
                return;
            }),
        ]);
    }
}
