/*
 * Base page for the traffic maps, holding a MapSuiRunner supplied by the subclass and the list of
 * stations shown. The constructor decides UseLocation by platform. Correct fills in missing index,
 * title and text fields on stations or snapshot images before they are shown. SelectPin and
 * HideCallouts marshal to the UI thread to move the view or hide callouts, and DestorySNearbyMap
 * drops the runner's MapRt, after which SelectPin no longer moves the view.
 */
using System;
using System.Collections.Generic;
using Mapsui.UI.Maui;
using Mapsui.Projections;
using Mapsui.Tiling.Layers;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using QLibUI.Utils.UIs;
using EvroLio.Utils;
using HKTrafficFaceLibs.FaceLibs;
using HKTrafficFaceLibs.FaceLibs.Faces;
using HKTrafficFaceLibs.FaceLibs.SnapshotImagesLibs;

using TrafficMapLibs.MapLibs.Runtimes;
namespace TrafficMapLibs.MapLibs.Views
{
    /// <summary>
    /// 地圖頁面基礎 V2
    /// </summary>
    public abstract class MapMasterPageBaseV2 : ContentPage
    {
        /// <summary>
        /// 地圖執行器
        /// </summary>
        protected abstract MapSuiRunner MapRun { get;}
        /// <summary>
        /// 裝置參數高度
        /// </summary>
        protected abstract double AppDeviceParamsHeight { get; }

        /// <summary>
        /// 地址與座標
        /// </summary>
        protected IList<Station> StationItemList { get; set; } = new List<Station>();

        /// <summary>
        /// 使用位置
        /// </summary>
        protected bool UseLocation { get; private set; } = true;
        /// <summary>
        /// Resolution index passed to MapRt.ToHome when SelectPin moves to a pin.
        /// </summary>
        protected int IndexMapResolutions { get; set; } = 18;
        protected abstract IRtsControl RtsCtrl { get; }
        protected double HeightPercent { get; } = 50.0d;
        protected double Views1Height { get; set; } = 300;
        /// <summary>
        /// 地圖頁面基礎構造函數 V2
        /// </summary>
        /// <param name="androidUseLocation">安卓系統是否使用位置?</param>
        public MapMasterPageBaseV2(bool androidUseLocation)
        {
            // Location is used only on Android and only when androidUseLocation is true; if the
            // platform check throws, UseLocation keeps its default of true.
            try
            {
                if (AppHelper.Platforms.Android)
                {
                    UseLocation = androidUseLocation;
                }
                else
                {
                    UseLocation = false;
                }
            }
            catch { }
        }
        /// <summary>
        /// 是否使用彈出異步?(不支援)
        /// </summary>
        protected static bool UsePopAsync { get { return false; } }
        /// <summary>
        /// 銷毀附近地圖
        /// </summary>
        protected void DestorySNearbyMap()
        {
            // Sets the shared runner's MapRt to null, so SelectPin's null-conditional calls skip
            // navigation afterwards.
            MapRun.MapRt = null;
        }
        protected double _Width { get; set; }
        protected double _Height { get; set; }

        /// <summary>
        /// 修正
        /// </summary>
        /// <param name="stations">車站</param>
        protected static void Correct(IList<Station> stations)
        {
            if (stations.IsNullOrEmpty())
            {
                return;
            }
            // The counter advances for every station, including those that keep their own Index.
            // For example, ["A", blank, blank] become "A", "2", "3".
            var index = 1;
            foreach (var item in stations)
            {
                string titleIndex;
                if (!string.IsNullOrWhiteSpace(item.Index))
                {
                    titleIndex = new string(item.Index ?? "");
                }
                else
                {
                    titleIndex = index.ToString();
                    item.Index = titleIndex;
                }
                if (string.IsNullOrWhiteSpace(item.Address))
                {
                    item.Address = string.Empty;
                }
                if (string.IsNullOrWhiteSpace(item.Description))
                {
                    item.Description = string.Empty;
                }
                item.TitleIndex = titleIndex;
                // Title is a new string built from Address, which the step above has already
                // turned from blank to empty.
                item.Title = new string(item.Address ?? "");
                index += 1;
            }
        }
        /// <summary>
        /// 修正
        /// </summary>
        /// <param name="list">交通快照文件圖片</param>
        public static void Correct(IList<TrafficSnapshotImage> list)
        {
            // The counter advances only for items with a non-blank SplitedDescription. Items
            // without one get no Index, TitleIndex or Title, so [x, blank, y] are numbered 1,
            // unchanged, 2.
            var index = 1;
            foreach (var item in list)
            {
                if (string.IsNullOrWhiteSpace(item.Description))
                {
                    item.Description = string.Empty;
                }
                var address = new string(item.SplitedDescription ?? "");
                if (!string.IsNullOrWhiteSpace(address))
                {
                    string titleIndex;
                    if (!string.IsNullOrWhiteSpace(item.Index))
                    {
                        titleIndex = new string(item.Index ?? "");
                    }
                    else
                    {
                        titleIndex = index.ToString();
                        item.Index = titleIndex;
                    }
                    item.TitleIndex = titleIndex;
                    item.Title = new string(address ?? "");
                    index += 1;
                }
            }
        }

        protected static void HideCallouts(MapView mapView)
        {
            // Runs on the UI thread; a null mapView makes it a no-op.
            SRuntime.Runtimes.SRunBase.UIMainThread(() =>
            {
                mapView?.HideCallouts();
            });
        }
        /// <summary>
        /// 重定向到 PIN
        /// </summary>
        /// <param name="mapView">地圖視圖</param>
        /// <param name="stationOrTsi">車站或交通快照文件圖片</param>
        protected void SelectPin(MapView mapView, object stationOrTsi)
        {
            SRuntime.Runtimes.SRunBase.UIMainThread(() =>
            {
                // The point is built from longitude then latitude. Nothing happens when FromLonLat
                // returns null or MapRun or MapRt is null.
                if (stationOrTsi is Station station)
                {
                    var point = MapsuiMauiLibs.Maps.MapRTBase.FromLonLat(station.Longitude, station.Latitude);
                    if (point != null)
                    {
                        this.MapRun?.MapRt?.ToHome(mapView, point, IndexMapResolutions, true);
                    }
                }
                if (stationOrTsi is TrafficSnapshotImage tsi)
                {
                    var point = MapsuiMauiLibs.Maps.MapRTBase.FromLonLat(tsi.Longitude, tsi.Latitude);
                    if (point != null)
                    {
                        this.MapRun?.MapRt?.ToHome(mapView, point, IndexMapResolutions, true);
                    }
                }
            });
        }
        protected abstract void GpsXFsCancelProcess();
        protected abstract void ReCreateTimer(Action timerTick);
        protected abstract void OnWinUIDisappearing(object sender, EventArgs e);
    }
}
