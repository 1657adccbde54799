/*
 * Runs the map page's lifecycle and tap handling around the shared nearby-bus map held in
 * MapMasterPageBase.SNearbyMap. Loading gives that map the snapshot list and then builds its view
 * inside RootGrid. Showing the page stops AITimer. Closing works in awaited stages: it stops GPS,
 * the timer and the map, may destroy the shared map, and then pops the page. A single tap on the
 * map writes the index of the tapped station or snapshot into LabelPin and forwards the tap to the
 * list selection.
 */
using BusStop.HKTrafficLibs;
using HKTrafficFaceLibs.FaceLibs;
using HKTrafficFaceLibs.FaceLibs.SnapshotImagesLibs;
using Mapsui;
using Mapsui.Styles;
using Mapsui.Widgets.ScaleBar;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Graphics.Text;
using Microsoft.Maui.Networking;
using QLibUI.Utils.UIs;
using STraffic;
using TrafficLibs;
using TrafficMapLibs.MapLibs;
using TrafficMapLibs.MapLibs.Views;
using UIs = QLibUI.Utils.UIs;
namespace BusStop.Pages
{
    public partial class PageMap : MapPageBase
    {
   
        #region 收到回傳視窗大小

        protected async void OnLoadView(IList<TrafficSnapshotImage> list)
        {
            await UIHelper.UIAsync(async () =>
            {
                // The page and snapshot list are handed to the shared map first; the nested UI
                // call then creates the view, so CreateMapView runs after OnPageConstructor.
                MapMasterPageBase.SNearbyMap.OnPageConstructor(this, list, NearbyMapType.Bus, false);

                await UIHelper.UIAsync(this, () =>
                {
                    MapMasterPageBase.SNearbyMap.CreateMapView(this, mapView, RootGrid, false);
                    // The location display is switched off after CreateMapView, on the view that
                    // call has set up.
                    mapView.MyLocationEnabled = false;
                }).ConfigureAwait(ConfigureAwait);
            });

        }
        #endregion




        #region 顯示主畫面 
        protected async void OnWinShowEventHandler()
        {

            await UIHelper.UIAsync(async () =>
            {
                await Task.Delay(20);
                AITimer.IsRunning = false;
            });

        }
        #endregion

        #region 關閉畫面 
  
        /// <summary>
        /// Each stage is awaited before the next starts, with 100 ms pauses between them. The order
        /// is GPS cancel and timer stop, then back-button handling, then map destruction, then the
        /// navigation pop.
        /// </summary>
        protected async Task OnBackPageEventHandlerAsync(bool onBackKey = false, bool popAsync = true)
        {
            await UIHelper.UIAsync(async () =>
            {
                await Task.WhenAll(UIHelper.UIAsync(async () =>
                {
                    GpsXFsCancelProcess();
                    IsRunTimer = false;
                    if (MapMasterPageBase.SNearbyMap != null)
                    {
                        // IsRunTimer was just set to false, so IsGet is set to false here as well.
                        MapMasterPageBase.SNearbyMap.IsGet = IsRunTimer;
                    }
                    Timer?.Stop();
                    if (onBackKey)
                    {
                        MapMasterPageBase.SNearbyMap?.OnBackButtonPressed(mapView, RootGrid);
                        await Task.Delay(100);
                    }
                    await Task.Delay(100);

                    await Task.WhenAll(UIHelper.UIAsync(async () =>
                    {
                        if (onBackKey)
                        {
                            // Without the back key, the shared map is left in place and only
                            // navigation continues.
                            MapMasterPageBase.DestorySNearbyMap();
                        }
                        await Task.Delay(100);

                        await Task.WhenAll(UIHelper.UIAsync(async () =>
                        {
                            // When UsePopAsync is false, the page is never popped here, whatever
                            // popAsync says.
                            if (!MapMasterPageBase.UsePopAsync)
                            {
                                return;
                            }
                            if (DeviceInfo.Idiom == DeviceIdiom.Watch)
                            {
                                if (popAsync)
                                {
                                    await Navigation.PopAsync(true);
                                    await Task.Delay(100);
                                    return;
                                }
                            }
                            if (popAsync)
                            {
                                await Navigation.PopAsync(true);
                                await Task.Delay(100);
                            }
                        }));
                    }));
                }));
            });
        }
        #endregion


        #region MapsUI 的 OnInfo

        /// <summary>
        /// Only single taps are handled. The overload resolves the tap against the current traffic
        /// menu, and a null result means nothing was hit.
        /// </summary>
        protected virtual async void OnNativeMapInfo(object? sender, MapInfoEventArgs e)
        {
            await UIHelper.UIAsync(async () =>
            {
                await Task.WhenAll(UIHelper.UIAsync(async () =>
                {
                    if (e.NumTaps == 1)
                    {
                        MapsuiInfoEventArgs? data = OnNativeMapInfo(Rt.Ins.TrafficeMenu, e);
                        if (data == null) return;

                        // A station takes precedence, so a snapshot image is only shown when no
                        // station was found.
                        Station? station = data.StationValue;
                        if(station != null)
                        {
                            // The label is cleared and the clear awaited before the index is
                            // written, so tapping the same item again still goes through an empty
                            // value first.
                            await Task.WhenAll(UIHelper.UIAsync(() => { LabelPin.Text = string.Empty; }));
                            await UIHelper.UIAsync(() => { LabelPin.Text = station.Index; });

                        }
                        else
                        {
                            TrafficSnapshotImage? tsi = data.TrafficImage;
                            if (tsi != null)
                            {
                                await Task.WhenAll(UIHelper.UIAsync(() => { LabelPin.Text = string.Empty; }));
                                await UIHelper.UIAsync(() => { LabelPin.Text = tsi.Index; });
            
                            }
                        }

                        // This runs for every non-null result, even when neither a station nor an
                        // image set the label.
                        MapMasterPageBase.ClickMapSelectListViewItem(data, Views1);

                        data = null;
                    }
                }));
            });
        }
        #endregion


    }
}
