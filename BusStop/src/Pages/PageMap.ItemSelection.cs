/*
 * Handles a selected station or a tapped station or snapshot image by centring the map on it,
 * filling the label pin and passing it to a tap handler chosen by the current traffic menu.
 * OnStationItemSelectionChanged and SentTrafficImagesToMap follow the same order: centre through
 * SNearbyMap.ToCenterPointHome, re-attach map events with SetMapEvents, then stop AITimer on the
 * UI thread after a short pause. OnItemTapped takes the item either from a tap event's Parameter
 * or from the sender itself, then sets Views1.SelectedItem, updates LabelPin and dispatches on
 * Rt.Ins.TrafficeMenu. All three work on the shared mapView and item lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using Mapsui.Projections;
using HKTrafficFaceLibs.FaceLibs;
using HKTrafficFaceLibs.FaceLibs.SnapshotImagesLibs;
using EvroLio;
using QLibUI.Utils.UIs;
using TrafficMapLibs.MapLibs.Views;
using BusStop.HKTrafficLibs;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Controls;
using Mapsui;
using Microsoft.Maui.Devices;
using BusStop.Views;
using Colors = Microsoft.Maui.Graphics.Colors;
using System.Runtime.CompilerServices;
using Microsoft.Maui.Controls.Xaml;
using Mapsui.Tiling;
using Color = Microsoft.Maui.Graphics.Color;
using Mapsui.Layers;

namespace BusStop.Pages
{
    public partial class PageMap : MapPageBase
    {
        /// <summary>
        /// Being async void, callers cannot await this method. A null station does nothing.
        /// </summary>
        public async void OnStationItemSelectionChanged(Station station)
        {
            if (station != null)
            {
                // A 20 ms pause runs before the map is centred on the station within StationList.
                await Task.Delay(20);
                await TrafficMapLibs.MapLibs.Views.MapMasterPageBase.SNearbyMap
                .ToCenterPointHome(mapView, this,StationList, station).ConfigureAwait(ConfigureAwait);
                // Map events are attached again only after centring has finished.
                this.SetMapEvents();
                await UIHelper.UIAsync(this, async() =>
                {
                    await Task.Delay(20);
                    // Stopping AITimer is queued on the UI thread after another 20 ms pause, so it
                    // comes after centring and event wiring.
                    this.AITimer.IsRunning=false;
                });
            }
        }

        private async void OnItemTapped(object src,EventArgs e)
        {
            await Task.WhenAll(
                UIHelper.UIAsync(()=>
                {
                })
                );
            object? stationOrTsi = null;
            // The sender is checked as TappedEventArgs first. If it is one, the item comes from
            // its Parameter; otherwise the sender itself is taken as the item.
            TappedEventArgs? tappedArgs = src as TappedEventArgs;
            if (tappedArgs != null)
            {
                if (tappedArgs.Parameter is Station)
                {
                    stationOrTsi = tappedArgs.Parameter as Station;
                }
                else if (tappedArgs.Parameter is TrafficSnapshotImage)
                {
                    stationOrTsi = tappedArgs.Parameter as TrafficSnapshotImage;
                }
            }
            else
            {
                if (src is Station)
                {
                    stationOrTsi = src as Station;
                }
                else if (src is TrafficSnapshotImage)
                {
                    stationOrTsi = src as TrafficSnapshotImage;
                }
            }
            // Only a Station or a TrafficSnapshotImage is kept. Any other value leaves
            // stationOrTsi null, so the tap is ignored.
            if (stationOrTsi != null)
            {
                // The selection is set before the label pin text is updated and the handler runs.
                Views1.SelectedItem = stationOrTsi;
                await Task.WhenAll(UIHelper.UIAsync(async () =>
                {
                    await Task.WhenAll(
                        MapMasterPageBase.SetLabelPinText(stationOrTsi, LabelPin)
                        ).ConfigureAwait(ConfigureAwait);
                    await Task.WhenAll(UIHelper.UIAsync(() =>
                    {
                        // The cast truncates the slider value, so 12.7 becomes resolution index
                        // 12.
                        IndexMapResolutions = (int)SldMapZoomSize.Value;
                        // ShowroutView goes to StationsView_ItemTapped. RoadCCTV passes
                        // TsiItemList to DatasView_ItemTapped, and the favourite and stop-search
                        // menus pass StationItemList to it. For any other menu, only the label pin
                        // changes.
                        switch (Rt.Ins.TrafficeMenu)
                        {
                            case ResMenuTraffices.ShowroutView:
                                Rt.Ins.Map.StationsView_ItemTapped(
                                    mapView,
                                    stationOrTsi,
                                    MapMasterPageBase.SNearbyMap.MapRt, StationItemList,
                                    IndexMapResolutions);
                                break;
                            case ResMenuTraffices.RoadCCTV:
                                Rt.Ins.Map.DatasView_ItemTapped(
                                    mapView,
                                    stationOrTsi,
                                    MapMasterPageBase.SNearbyMap.MapRt, TsiItemList,
                                    IndexMapResolutions);
                                break;
                            case ResMenuTraffices.FavoriteStops:
                            case ResMenuTraffices.FavoriteStopsInUse:
                            case ResMenuTraffices.FavoriteStopsAutomatic:
                                Rt.Ins.Map.DatasView_ItemTapped(
                                    mapView,
                                    stationOrTsi,
                                    MapMasterPageBase.SNearbyMap.MapRt, StationItemList,
                                    IndexMapResolutions);
                                break;
                            case ResMenuTraffices.StackStation:
                            case ResMenuTraffices.Waitinglanes:
                            case ResMenuTraffices.SearchStops:
                            case ResMenuTraffices.NearbyOnYourMap:
                                Rt.Ins.Map.DatasView_ItemTapped(
                                    mapView,
                                    stationOrTsi,
                                    MapMasterPageBase.SNearbyMap.MapRt, StationItemList,
                                    IndexMapResolutions);
                                break;
                            default:
                                break;
                        }
                    })).ConfigureAwait(ConfigureAwait);
                })
                ).ConfigureAwait(ConfigureAwait);
            }
        }

        public async void SentTrafficImagesToMap(IList<TrafficSnapshotImage> list, TrafficSnapshotImage tsi)
        {
            // A null or empty list does nothing.
            if (list != null && list.Count > 0)
            {
                // Pins for every image in the list are added before the map is centred on tsi.
                MapMasterPageBase.SNearbyMap.AddPinsToMap(mapView, this, list);
                await Task.Delay(20);
                await UIHelper.UIAsync(this, async() =>
                {
                    await Task.Delay(20);
                    // Centring, event wiring and timer stop follow the same order as in
                    // OnStationItemSelectionChanged.
                    await MapMasterPageBase.SNearbyMap.ToCenterPointHome(mapView, this, list, tsi).ConfigureAwait(ConfigureAwait);
                    this.SetMapEvents();
                    await UIHelper.UIAsync(this, async () =>
                    {
                        await Task.Delay(20);
                        this.AITimer.IsRunning = false;
                    });
                });
            }
        }
    }
}
