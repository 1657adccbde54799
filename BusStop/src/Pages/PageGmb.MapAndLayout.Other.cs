/*
 * Tap handlers for the green minibus page's lists: search results, route directions, a direction's
 * stops and route stops. Most handlers follow one pattern. They bail out if ViewModel.IsRunning is
 * set, hop to the main thread through Rt.Ins.UIMainThread, and check the flag and the internet
 * again. They then take the tapped item, set IsRunning, run the view model's loaders on a worker
 * through Task.Run, and clear the flag afterwards. Where a handler calls LoadDataStops_A, it runs
 * last, after the route, direction or stop has been loaded. Most catch blocks reset IsRunning, so
 * a failed tap does not leave the page locked.
 */
using BusStop.HKTrafficLibs;
using ClassLibs.ClassLib;
using GuiView.Libs;
using GuiView.Libs.Extensions;
using GuiView.Libs.Models;
using GuiView.Libs.Views;
using HKTrafficFaceLibs.FaceLibs;
using EvroLio.Utils;
using QLibUI.Utils.UIs;
using SkiaSharp;
using STraffic.STrafficLibs.GmbLibs;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using TrafficDataLibs.TrafficDataLibs.GmbTrafficData;
using TrafficLibs.TrafficLibs;
using TrafficLibs.TrafficLibs.Bounds;
using TrafficMapLibs.Helpers;
using TrafficMapLibs.MapXBases.HMaps.HTrafficMaps;
using TrafficMapLibs.MapXBases.HMaps.HTrafficMaps.Buses;
using IxraTec.ForAllLibs;
using IxraTec.ForAllLibs.AppLanguages;
using IxraTec.ForAllLibs.GmbForAllLibs;
using IxraTec.ForAllLibs.ViewModels;
using IxraTec.ForAllLibs.ViewModels.XBase;
using IxraTec.ForAllLibs.Vms;
using static BusStop.HKTrafficLibs.Rt;
using static STraffic.STrafficLibs.KmbLibs.KmbEtaResult;

namespace BusStop.Pages;

public partial class PageGmb : PageNormalBase, IxraTec.ForAllLibs.ViewModels.IGmbPage
{
    /// <summary>
    /// Tapping a search result loads the matching stop or route without running a new search; the
    /// search text box of that kind is emptied first.
    /// </summary>
    private void ViewRouteDesktop_Item_Tapped(object sender, EventArgs e)
    {
        string fn = PN + ".ViewRouteDesktop_Item_Tapped 正在執行 ";
        try
        {
            // This first busy check, on the caller's thread, skips the main-thread hop. It is
            // repeated inside because the flag can change before the queued work runs.
            if (ViewModel.IsRunning)
            {
                return;
            }
            Rt.Ins.UIMainThread(async () =>
            {
                try
                {
                    if (ViewModel.IsRunning)
                    {
                        return;
                    }
                    // With no connection, the tap is dropped without touching IsRunning.
                    if (!PageBase.CheckInternet())
                    {
                        return;
                    }
                    // Only a TappedEventArgs carrying a SearchDataItem is loaded; any other tap
                    // falls through to clear IsRunning.
                    if (e is TappedEventArgs ee)
                    {
                        if (ee.Parameter is SearchDataItem sda)
                        {
                            // The row is unselected whatever its data holds, so an unknown data
                            // type still clears the selection before returning.
                            ViewRouteDesktop.UnSelectedItem();
                            if (sda.Data is GmbSearchRouteStop data)
                            {
                                ViewModel.RouteStopNameTextbox = "";
                                // Loading runs on a worker thread; WhenAny waits for it without
                                // rethrowing a failure.
                                await Task.WhenAny(Task.Run(async () =>
                                {
                                    await ViewModel.LoadDataNoSearch(data);
                                }));
                            }
                            else if (sda.Data is GmbSearchRoute data2)
                            {
                                ViewModel.RouteNoTextbox = "";
                                await Task.WhenAny(Task.Run(async () =>
                                {
                                    await ViewModel.LoadDataNoSearch(data2);
                                }));
                            }
                            else
                            {
                                // For unknown data this returns without resetting IsRunning.
                                return;
                            }
                        }
                    }
                    ViewModel.IsRunning = false;
                    return;
                }
                catch
                {
                    ViewModel.IsRunning = false;
                }

            });
        }
        catch
        {
            ViewModel.IsRunning = false;
        }
    }
    /// <summary>
    /// Tapping a direction reloads its stops; tapping the direction already selected does nothing.
    /// </summary>
    private void Views3_Item_Tapped(object sender, EventArgs e)
    {
        string fn = PN + ".Views3_Item_Tapped 正在執行 ";
        try
        {
            if (ViewModel.IsRunning)
            {
                return;
            }
            Rt.Ins.UIMainThread(async () =>
            {
                try
                {
                    if (ViewModel.IsRunning)
                    {
                        return;
                    }
                    if (!CheckInternet())
                    {
                        return;
                    }
                    // The helper gives the tapped direction from Views3, or null when the sender
                    // holds none.
                    var item = IsTappedOK<GmbRouteDirection>(Views3, sender);
                    if (item is null)
                    {
                        return;
                    }
                    if (ViewModel.SelectedRouteDirection == item)
                    {
                        return;
                    }


                    // The new direction is stored before loading, and the busy flag blocks further
                    // taps until both loaders finish.
                    ViewModel.SelectedRouteDirection = item;
                    ViewModel.IsRunning = true;
                    await Task.WhenAny(Task.Run(async () =>
                    {
                        // The old stops are cleared, with the main-thread context passed in,
                        // before the new ones are loaded.
                        await ViewModel.LoadDataStopsClear_A(ViewContext.MainThread);
                        await ViewModel.LoadDataStops_A();
                    }));

                    ViewModel.IsRunning = false;
                    return;
                }
                catch
                {
                    ViewModel.IsRunning = false;
                }

            });
        }
        catch
        {
            ViewModel.IsRunning = false;
        }
    }
    /// <summary>
    /// This variant fetches a direction's stops straight from GmbHelper and fills Views4 itself,
    /// without checking or setting the busy flag.
    /// </summary>
    private void Views3_Item_Tapped1027(object sender, EventArgs e)
    {
        string fn = PN + ".Views3_Item_Tapped 正在執行 ";
        try
        {
            Rt.Ins.UIMainThread(async () =>
            {
                try
                {
                    if (!CheckInternet())
                    {
                        return;
                    }
                    var item = IsTappedOK<GmbRouteDirection>(Views3, sender);
                    if (item is null)
                    {
                        return;
                    }

                    // The direction's index is passed as a string key.
                    var data = await Rt.Ins.GmbHelper.GetRouteDirectionStopsAsync(item.Idx.ToString());
                    Views4.ClearText();
                    Views3.ResetColorThemeData();

                    #region Views4

                    // A null or empty result leaves Views4 cleared, with nothing added.
                    if (!CollectionHelper.IsNullOrEmpty(data))
                    {
                        await Task.WhenAny(UIAsync(ViewRouteDirectionView, () =>
                        {
                            Views4.Clear2(false);
                            Views4.Add2(data);

                            // Each stop with data is paired with a colour theme in order. With
                            // three themes and five such stops, the first three get themes 0, 1
                            // and 2, and then the loop stops. A null DataIndex throws, and a
                            // repeated one makes Add throw.
                            Dictionary<string, STColorTheme> dic = new();
                            var index = 0;
                            foreach (var stop in Stops)
                            {
                                if(stop.Data == null)
                                {
                                    continue;
                                }
                                var theme = ColorThemes[index];
                                dic.Add(stop.Data.DataIndex ?? throw new Exception(), theme);
                                index++;
                                if(index >= ColorThemes.Count)
                                {
                                    break;
                                }
                            }
                            // The dark and light route background brushes and the close path are
                            // read from the page's resources.
                            Views4.SetViewGmbRoute(dic,
                                    Resources["ColorMotoGmbRouteBackgroundDark"] as Brush,
                                    Resources["ColorMotoGmbRouteBackgroundLight"] as Brush,
                                    new TTFData
                                    {
                                        Runtimes = Rt.Ins,
                                    },
                                    Resources["RouteClosePath"] as Microsoft.Maui.Graphics.PathF
                                    );
                            // Add runs after SetViewGmbRoute, so the colour map and brushes are in
                            // place when the items are added.
                            Views4.Add();
                        }));
                    }
                    #endregion


                    return;
                }
                catch
                {

                }

            });
        }
        catch
        {
            ViewModel.IsRunning = false;
        }
    }
    /// <summary>
    /// Tapping a stop of a direction loads its route and then refreshes the stops; Stops is emptied
    /// on the calling thread first.
    /// </summary>
    private void Views4_Item_Tapped(object sender, EventArgs e)
    {
        string fn = PN + ".Views4_Item_Tapped 正在執行 ";
        try
        {
            if (ViewModel.IsRunning)
            {
                return;
            }
            GmbRouteDirectionStop? item = null;
            Stops.Clear();
            Rt.Ins.UIMainThread(() =>
            {
                try
                {
                    if (ViewModel.IsRunning)
                    {
                        return;
                    }
                    if (!CheckInternet())
                    {
                        return;
                    }
                    // item is set by this first main-thread callback and read by the second one,
                    // so the second relies on running after it.
                    item = IsTappedOK<GmbRouteDirectionStop>(Views4, sender);
                    if (item is null)
                    {
                        return;
                    }
                    return;
                }
                catch
                {
                    ViewModel.IsRunning = false;
                }


            });
            Rt.Ins.UIMainThread(async () =>
            {
                if (ViewModel.IsRunning)
                {
                    return;
                }
                ViewModel.IsRunning = true;
                await Task.WhenAny(Task.Run(async () =>
                {
                    // This loads the route for the tapped stop (null if none was taken), hides the
                    // search message on its layout, then reloads the stops.
                    await ViewModel.LoadDataRoute_A(item, ViewContext.MainThread);
                    await QLibUI.Utils.UIs.UIHelper.UIAsync(StackLayoutRouteStatus1, () =>
                    {
                         LbSearchMsg.IsVisible = false;
                    });
                    await ViewModel.LoadDataStops_A();
                }));


                ViewModel.IsRunning = false;
            });
        }
        catch
        {
            ViewModel.IsRunning = false;
        }
    }
    /// <summary>
    /// Tapping a route stop sets the busy flag in the first callback and loads in the second.
    /// </summary>
    private void Views5_Item_Tapped(object sender, EventArgs e)
    {
        string fn = PN + ".Views5_Item_Tapped 正在執行 ";
        try
        {
            if (ViewModel.IsRunning)
            {
                return;
            }

            Rt.Ins.UIMainThread(() =>
            {
                try
                {
                    if (ViewModel.IsRunning)
                    {
                        return;
                    }
                    if (!CheckInternet())
                    {
                        return;
                    }

                    // The flag is set here, on the main thread, before the loading callback is
                    // queued to run.
                    ViewModel.IsRunning = true;
                    return;
                }
                catch
                {
                    ViewModel.IsRunning = false;
                }



            });
            // This callback runs the loaders without checking IsRunning or the internet; those
            // checks gate only the flag set above.
            Rt.Ins.UIMainThread(async () =>
            {
                await Task.WhenAny(Task.Run(async () =>
                {
                    await ViewModel.LoadDataRouteStop_A(ViewContext.MainThread);
                    await QLibUI.Utils.UIs.UIHelper.UIAsync(StackLayoutRouteStatus1, () =>
                    {
                         LbSearchMsg.IsVisible = false;
                     });

                    await ViewModel.LoadDataStops_A();
                }));
                ViewModel.IsRunning = false;
            });
        }
        catch
        {
            ViewModel.IsRunning = false;
        }
    }
    /// <summary>
    /// Tapping a stop in the stop list loads that stop and then refreshes the stops.
    /// </summary>
    private void ViewStop_Item_Tapped(object sender, EventArgs e)
    {
        string fn = PN + ".ViewStop_Item_Tapped 正在執行 ";
        try
        {
            if (ViewModel.IsRunning)
            {
                return;
            }
            GmbRouteStop? item = null;
            Rt.Ins.UIMainThread(() =>
            {
                try
                {
                    if (ViewModel.IsRunning)
                    {
                        return;
                    }
                    if (!CheckInternet())
                    {
                        return;
                    }
                    item = IsTappedOKListView<GmbRouteStop>(ViewStop, sender);

                    if (item is null)
                    {
                        return;
                    }
                    if (item == ViewModel.SelectedStop)
                    {
                        return;
                    }
                    ViewStop.UnSelectedItem();


                    // The colour provider and link brush follow the theme: the light theme keeps
                    // transparent and the light brush, and any other theme switches to white and
                    // the dark brush.
                    var ctype = Colors.Transparent.GetCoulourProvider();
                    var back = Resources[ResKeyDic[ColorConstants.Link].Light] as Microsoft.Maui.Controls.Brush;
                    if (ThisTheme == GuiView.Libs.GuiViewConstants.LightTheme)
                    {
                    }
                    else
                    {
                        ctype = Colors.White.GetCoulourProvider();
                        back = Resources[ResKeyDic[ColorConstants.Link].Dark] as Microsoft.Maui.Controls.Brush;
                    }
                    return;
                }
                catch
                {
                    ViewModel.IsRunning = false;
                }
            });
            // The second callback loads whatever stop the first one found, which may be null.
            Rt.Ins.UIMainThread(async () =>
            {


                await Task.WhenAny(Task.Run(async () =>
                {
                    // IsRunning is set inside the worker and cleared once both loaders end.
                    ViewModel.IsRunning = true;
                    await ViewModel.LoadDataStop_A(item, ViewContext.MainThread);
                    await ViewModel.LoadDataStops_A();
                    }));
                ViewModel.IsRunning = false;
            });
        }
        catch
        {
            ViewModel.IsRunning = false;
        }
    }
}
