/*
 * Holds shared settings and behaviour for the traffic map pages: pin colours, scales and callout
 * layout values, and per-operator pin icons loaded lazily from embedded resources. Subclasses
 * supply the resource namespace, icon names, subtitles and the page type used to locate the
 * images. CreateMap can create MapRt, and the user-pin methods pass that MapRt on to a
 * MapHelperBase. On success they record the resulting PinResult in IsFindUserPin. Pins are told
 * apart by the SubTitle of their MapPinTag, so ClearButtonPins removes only button pins.
 */
using System;
using System.Reflection;
using System.Threading.Tasks;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using Mapsui.UI.Maui;
using SRuntime.Runtimes;
using QLibUI.Utils.UIs;
using EvroLio.Utils;

using HKTrafficFaceLibs.FaceLibs.SnapshotImagesLibs;
using ClassLibs.ClassLib;
using TrafficMapLibs.MapLibs.Views;


using MyValue = System.Byte[];
using HKTrafficFaceLibs.FaceLibs;
using HKTrafficFaceLibs.FaceLibs.Faces;
using SRuntime;
using MapsuiMauiLibs.Maps;


namespace TrafficMapLibs.MapLibs.Runtimes
{
    /// <summary>
    /// 地圖SUI執行器
    /// </summary>
    public abstract class MapSuiRunner
    {
        /// <summary>
        /// Map runtime shared with the pages. CreateMap sets it when asked,
        /// MapMasterPageBaseV2.DestorySNearbyMap sets it to null, and the AddUser methods hand it
        /// to the helper as it stands.
        /// </summary>
        public MapRT MapRt { get; set; }
        public float UserPinScale { get; } = 1.4f;
        public int MapFontSize { get; } = 20;
        public int FontSizeButtonCallout { get; } = 24;
        /// <summary>
        /// Same ARGB value as UserColorPin, written in different letter case.
        /// </summary>
        public Color ColorNearbyStopPin { get; } = Color.FromArgb("#FFd800c1");
        public Color SelectedColorPin { get; } = Colors.DodgerBlue;
        public Color DefaultColorPin { get; } = Colors.MediumBlue;
        public Color UserColorPin { get; } = Color.FromArgb("#FFD800C1");
        /// <summary>
        /// Per-operator colours; SetPinColor picks one by matching the company text.
        /// </summary>
        public Color ColorPinCTB { get; } = Color.FromArgb("#FFE4B51F");
        public Color ColorPinKMB { get; } = Color.FromArgb("#FFE70012");
        public Color ColorPinLWB { get; } = Color.FromArgb("#FFF05421");
        public Color ColorPinNLB { get; } = Color.FromArgb("#FF006978");
        public Color ColorPinMTR { get; } = Color.FromArgb("#FF7998B5");
        public Color ColorPinLRT { get; } = Color.FromArgb("#FF374343");
        public Color ColorPinGmb { get; } = Color.FromArgb("#FF007350");
        public float NearbyStopPinSize { get { return 1.5f; } }
        /// <summary>
        /// Prefix joined directly to an IconName and extension in CreateButtonIcon, so any
        /// separator the resource name needs must already be part of it.
        /// </summary>
        public abstract string NameSpaceImage { get; }
        public abstract float MapPinSize { get; }
        /// <summary>
        /// Its TypeInfo is passed to SMapsui.LoadAssembly whenever an icon is loaded.
        /// </summary>
        public abstract Type MainPageType { get; }
        /// <summary>
        /// Put on its own line above the header by SetCalloutText when addClickHere is set and
        /// concat is off.
        /// </summary>
        public abstract string ClickHere { get; }
        public Mapsui.Styles.CalloutType PinCalloutType { get; } = Mapsui.Styles.CalloutType.Detail;
        public bool IsLocationPinCreateCallout { get; } = true;
        public bool IsLocationPinSetLabelText { get; } = true;
        public double CalloutArrowWidthHeight { get; } = 30;
        public double CalloutArrowWidthHeightButton { get; } = 40;
        public Mapsui.Styles.ArrowAlignment CalloutArrowAlignmentNormal { get; } = Mapsui.Styles.ArrowAlignment.Left;
        public Mapsui.Styles.ArrowAlignment CalloutArrowAlignmentButton { get; } = Mapsui.Styles.ArrowAlignment.Bottom;
        public double ButtonPinStartX { get; } = 130;
        public double ButtonPinStartY { get; } = 270;
        public double ButtonPinMoveX { get; } = 80;
        public float ButtonPinScale { get; } = 0.6f;
        public float ScalePinTram { get; } = 0.4f;
        public float ScalePin { get; } = 0.7f;
        public float ScalePinSelected { get; } = 0.9f;
        public abstract string SubTitleStopName { get; }
        /// <summary>
        /// Compared with MapPinTag.SubTitle in ClearButtonPins to recognise button pins.
        /// </summary>
        public abstract string SubTitlePinButton { get; }
        public MapsuiMauiLibs.Maps.SMapsuiMaui SMapsui { get; } = new SMapsuiMaui();
        /// <summary>
        /// Start as NaN and hold the last Android GPS fix accepted by AddUserPlatform.
        /// </summary>
        private double Latitude { get; set; } = double.NaN;
        private double Longitude { get; set; } = double.NaN;
        /// <summary>
        /// Replaced only when the helper reports success, so a failed attempt keeps the previous
        /// result.
        /// </summary>
        public MapsuiMauiLibs.Maps.PinResult IsFindUserPin { get; set; }
        public MapsuiMauiLibs.Maps.ILayerResult IsFindUserLayer { get; set; }

        /// <summary>
        /// 創建地圖
        /// </summary>
        /// <param name="mapView">地圖視圖</param>
        /// <param name="Prefers">設定</param>
        /// <param name="createMapRt">創建地圖實時數據?</param>
        /// <param name="isNorthingButtonVisible">是否標題北按鈕可見?</param>
        public void CreateMap(MapView mapView, IPrefers Prefers, bool createMapRt, bool isNorthingButtonVisible = false)
        {
            // Without createMapRt the existing MapRt, possibly null, is kept.
            if (createMapRt)
            {
                // Every MapRT built here gets the same process-wide TileLayer instance from
                // MapTileLayerStatic.
                this.MapRt = new MapRT(mapView,
                    MapTileLayerStatic.MapTileLayer, true, true);
            }
            // Turns off MapView's own location marker.
            mapView.MyLocationEnabled = false;
            SMapsui.ToHomeHK(mapView);
            // Only watch devices change the northing button; other idioms keep the MapView's
            // setting.
            if (DeviceInfo.Idiom == DeviceIdiom.Watch)
            {
                if (mapView != null)
                {
                    mapView.IsNorthingButtonVisible = isNorthingButtonVisible;//尋找地道/站位置只需要指北針按鈕，隱藏
                }
            }
        }
        /// <summary>
        /// Reads the image bytes through SMapsui, using MainPageType's TypeInfo to locate the
        /// resource.
        /// </summary>
        private MyValue CreateAssemblyNearbyStopIcon(string imagePath)
        {
            return SMapsui.LoadAssembly(MainPageType.GetTypeInfo(), imagePath);
        }
        /// <summary>
        /// Icon caches, null until CreateButtonIcon first loads each one.
        /// </summary>
        public MyValue IconCTB { get; set; } = null;
        public MyValue IconKMB { get; set; } = null;
        public MyValue IconLWB { get; set; } = null;
        public MyValue IconNLB { get; set; } = null;
        public MyValue IconMTR { get; set; } = null;
        public MyValue IconLRT { get; set; } = null;
        public MyValue IconGmb { get; set; } = null;
        public abstract string IconNameCTB { get; }
        public abstract string IconNameKMB { get; }
        public abstract string IconNameLWB { get; }
        public abstract string IconNameNLB { get; }
        public abstract string IconNameMTR { get; }
        public abstract string IconNameLRT { get; }
        public abstract string IconNameGmb { get; }
        /// <summary>
        /// 創建按鈕圖標
        /// </summary>
        /// <param name="type">搜索數據類型</param>
        /// <param name="ext">擴展數據</param>
        /// <returns>返回執行結果</returns>
        public MyValue CreateButtonIcon(SearchDataTypeFlags type, string ext = ".png")
        {
            var imagePath2 = NameSpaceImage;
            switch (type)
            {
                case SearchDataTypeFlags.CTB:
                    IconCTB ??= CreateAssemblyNearbyStopIcon(imagePath2 + this.IconNameCTB + ext);
                    return IconCTB;
                case SearchDataTypeFlags.KMB:
                    IconKMB ??= CreateAssemblyNearbyStopIcon(imagePath2 + this.IconNameKMB + ext);
                    return IconKMB;
                case SearchDataTypeFlags.LWB:
                    IconLWB ??= CreateAssemblyNearbyStopIcon(imagePath2 + this.IconNameLWB + ext);
                    return IconLWB;
                case SearchDataTypeFlags.NLB:
                    IconNLB ??= CreateAssemblyNearbyStopIcon(imagePath2 + this.IconNameNLB + ext);
                    return IconNLB;
                case SearchDataTypeFlags.MTR:
                    IconMTR ??= CreateAssemblyNearbyStopIcon(imagePath2 + this.IconNameMTR + ext);
                    return IconMTR;
                case SearchDataTypeFlags.LRT:
                    IconLRT ??= CreateAssemblyNearbyStopIcon(imagePath2 + this.IconNameLRT + ext);
                    return IconLRT;
                case SearchDataTypeFlags.Gmb:
                    IconGmb ??= CreateAssemblyNearbyStopIcon(imagePath2 + this.IconNameGmb + ext);
                    return IconGmb;
                default: break;
            }
            return null;
        }
        /// <summary>
        /// 清除按鈕引腳
        /// </summary>
        /// <param name="mapView">地圖視圖</param>
        public void ClearButtonPins(MapView mapView)
        {
            if (mapView == null) { return; }
            if (mapView.Pins.IsNullOrEmpty()) { return; }
            // Walks from the last index down so RemoveAt never shifts a pin that is still to be
            // visited. For example, with [button, stop, button], i=2 removes the last pin, i=1
            // keeps the stop and i=0 removes the first.
            for (var i = mapView.Pins.Count - 1; i >= 0; i -= 1)
            {
                // Pins without a MapPinTag, or with another subtitle, are kept.
                if (mapView.Pins[i].Tag is MapPinTag tag)
                {
                    if (tag.SubTitle != this.SubTitlePinButton) { continue; }
                }
                else { continue; }
                mapView.Pins.RemoveAt(i);
            }
        }
        /// <summary>
        /// 清除所有引腳
        /// </summary>
        /// <param name="mapView">地圖視圖</param>
        public void ClearAllPins(MapView mapView)
        {
            if (mapView == null) { return; }
            if (mapView.Pins.IsNullOrEmpty()) { return; }
            // Removes every pin whatever its tag, unlike ClearButtonPins.
            mapView.Pins.Clear();
        }

        /// <summary>
        /// 設置引腳顏色
        /// </summary>
        /// <param name="company">公司</param>
        /// <param name="pin">引腳</param>
        /// <param name="Res">資源</param>
        public void SetPinColor(string company, Pin pin, RTRes Res)
        {
            // Compares the company text with each operator's resource string from Res.Get, in this
            // order, and the first match wins. Text matching none of them gets DefaultColorPin.
            if (company == Res.Get(ResMenuTraffices.CTB))
            {
                pin.Color = ColorPinCTB;
            }
            else if (company == Res.Get(ResMenuTraffices.KMB))
            {
                pin.Color = ColorPinKMB;
            }
            else if (company == Res.Get(ResMenuTraffices.LWB))
            {
                pin.Color = ColorPinLWB;
            }
            else if (company == Res.Get(ResMenuTraffices.NLB))
            {
                pin.Color = ColorPinNLB;
            }
            else if (company == Res.Get(ResMenuTraffices.MTR))
            {
                pin.Color = ColorPinMTR;
            }
            else if (company == Res.Get(ResMenuTraffices.LRT))
            {
                pin.Color = ColorPinLRT;
            }
            else if (company == Res.Get(ResMenuTraffices.Gmb))
            {
                pin.Color = ColorPinGmb;
            }
            else
            {
                pin.Color = DefaultColorPin;
            }
        }
        /// <summary>
        /// 設置 Callout 文本
        /// </summary>
        /// <param name="result">返回執行結果</param>
        /// <param name="type">搜索數據類型</param>
        /// <param name="item">項目</param>
        /// <param name="station">車站</param>
        /// <param name="concat">連..</param>
        /// <param name="addClickHere">New title: "Click here"</param>
        public void SetCalloutText(ItemText5 result, SearchDataTypeFlags type, ISearchAllDataItem item, Station station, bool concat, bool addClickHere)
        {
            // text2 ends up in result.Text and text in result.Text2. MTR, LRT and the default case
            // read station.Address, while NLB and Gmb use item.StopName, so station is only read
            // in those three cases.
            var text2 = string.Empty;
            var text = string.Empty;
            switch (type)
            {
                case SearchDataTypeFlags.MTR: //"mtr";
                    // In concat mode MTR and LRT put company and address both into text, leaving
                    // text2 empty, so nothing is added to result.Text.
                    if (concat)
                    {
                        text += item.Company + Environment.NewLine;
                        text += station.Address + Environment.NewLine;
                    }
                    else
                    {
                        text2 = item.Company + Environment.NewLine;
                        text += station.Address + Environment.NewLine;
                    }
                    break;
                case SearchDataTypeFlags.LRT:
                    if (concat)
                    {
                        text += item.Company + Environment.NewLine;
                        text += station.Address + Environment.NewLine;
                    }
                    else
                    {
                        text2 = item.Company + Environment.NewLine;
                        text += station.Address + Environment.NewLine;
                    }
                    break;
                case SearchDataTypeFlags.NLB:
                    if (concat)
                    {
                        text += item.Company + Environment.NewLine + item.Route + ":" + item.Orig + ">" + item.Dest + Environment.NewLine + item.StopName + Environment.NewLine;
                    }
                    else
                    {
                        text2 = item.Company + Environment.NewLine + item.Route + ":" + item.Orig + ">" + item.Dest;
                        text = item.StopName + Environment.NewLine;
                    }
                    break;
                case SearchDataTypeFlags.Gmb:
                    if (concat)
                    {
                        text += item.Company + Environment.NewLine + item.Direction + Environment.NewLine + item.Route + Environment.NewLine + item.StopName + Environment.NewLine;
                    }
                    else
                    {
                        text2 = item.Company + Environment.NewLine + item.Direction + Environment.NewLine + item.Route;
                        text = item.StopName + Environment.NewLine;
                    }
                    break;
                default:
                    if (concat)
                    {
                        // Example for concat with a type such as KMB: text becomes Company,
                        // Direction, "Route:Orig-Dest" and Address, each followed by a newline.
                        text += item.Company + Environment.NewLine + item.Direction + Environment.NewLine + item.Route + ":" + item.Orig + "-" + item.Dest + Environment.NewLine;
                        text += station.Address + Environment.NewLine;
                    }
                    else
                    {
                        // Without concat the header has no trailing newline, e.g.
                        // "Company⏎Direction⏎Route:Orig-Dest", and the body is "Address⏎".
                        text2 = item.Company + Environment.NewLine + item.Direction + Environment.NewLine + item.Route + ":" + item.Orig + "-" + item.Dest;
                        text = station.Address + Environment.NewLine;
                    }
                    break;
            }
            // Concat appends to the text already in result, so several items build up one callout;
            // otherwise both texts are replaced.
            if (concat)
            {
                if (!string.IsNullOrEmpty(text))
                {
                    // Every concat branch ends text with a newline, so each accumulated entry gets
                    // a following blank line that keeps entries apart.
                    text += Environment.NewLine;
                }
                result.Text += text2;
                result.Text2 += text;
            }
            else
            {
                var clickHere = string.Empty;
                // ClickHere is added only in the non-concat branch.
                if (addClickHere)
                {
                    clickHere = ClickHere + Environment.NewLine;
                }
                result.Text = clickHere + text2;
                result.Text2 = text;
            }
        }
        /// <summary>
        /// 添加用戶引腳
        /// </summary>
        /// <param name="mapView">地圖視圖</param>
        /// <param name="gps">GPS位置結果</param>
        public async Task AddUserPin(MapView mapView, DefineLibs.IFaceDefines.IGpsLocationResult gps, MapHelperBase mapHelper, Color pinColor, float scale = 1.0f)
        {
            // Returns without effect when there is no GPS result or no MapView.
            if (gps == null) { return; }
            if (mapView == null) { return; }
            // Task.WhenAny on a single task waits for it to finish without rethrowing its
            // exception, so a failure here does not reach the caller.
            await Task.WhenAny(AddUserPlatform(mapView, gps, mapHelper, pinColor, scale));
        }
        private async Task AddUserPlatform(MapView mapView, DefineLibs.IFaceDefines.IGpsLocationResult gps, MapHelperBase mapHelper, Color pinColor, float scale = 1.0f)
        {
            // On Android the given GPS fix positions the pin. On other platforms the helper's
            // coordinate-free overload decides the position, and pinColor and scale are not passed
            // on.
            if (AppHelper.Platforms.Android)
            {
                if (gps == null) { return; }
                if (gps.Location == null) { return; }
                // Skips fixes that have no location or are not marked OK.
                if (!gps.IsOK) { return; }

                Latitude = gps.Location.Latitude;
                Longitude = gps.Location.Longitude;
                // Guards against a fix whose coordinates are NaN.
                if ((!double.IsNaN(Latitude)) && (!double.IsNaN(Longitude)))
                {
                    await AddUser(mapView, Latitude, Longitude, mapHelper, pinColor, scale);
                }
            }
            else
            {
                await AddUser(mapView, mapHelper);
            }
        }
        private async Task AddUser(MapView mapView, double lat, double lon, MapHelperBase mapHelper, Color pinColor, float scale = 1.0f)
        {
            var task1 = mapHelper.AddUserPinAsync(mapView, MapRt, lat, lon, pinColor, scale);
            // A null task from the helper is treated as nothing to do.
            if (task1 == null) { return; }
            await Task.WhenAny(task1);
            // Both the task (through its IsOK extension) and its PinResult must report OK before
            // IsFindUserPin is replaced.
            if (!task1.IsOK()) { return; }
            if (!task1.Result.IsOK) { return; }

            IsFindUserPin = task1.Result;
        }
        private async Task AddUser(MapView mapView, MapHelperBase mapHelper)
        {
            // Same flow as the overload above, but without coordinates, colour or scale.
            var task1 = mapHelper.AddUserPinAsync(mapView, MapRt);
            if (task1 == null) { return; }
            await Task.WhenAny(task1);
            if (!task1.IsOK()) { return; }
            if (!task1.Result.IsOK) { return; }

            IsFindUserPin = task1.Result;
        }
    }
}
