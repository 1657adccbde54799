/*
 * Map runner for the nearby-stop map. It supplies the app-specific values the MapSuiRunner base
 * needs: the pin size from preferences, localised hint text, an image name prefix, subtitle keys,
 * the main page type and one icon name per operator. GotoPage turns a tapped search result into
 * the detail page for its operator. Each page it opens has the nearby-stop icon turned off before
 * the page is pushed.
 */
using System;
using System.Reflection;
using BusStop.Pages;
using BusStop.Pages.WinUIs;
using DefineLibs.EnumDefines;
using GuiView.Libs.Models;
using HKTrafficFaceLibs.FaceLibs;
using HKTrafficFaceLibs.FaceLibs.Faces;
using Mapsui;
using Mapsui.Layers;
using Microsoft.Maui.Devices.Sensors;
using EvroLio.Utils;
using QLibUI.Utils.UIs;
using SRuntime.Runtimes;
using STraffic.STrafficLibs;
using TrafficDataLibs.BusLibs;
using TrafficMapLibs.MapLibs.Runtimes;
using IxraTec.ForAllLibs;

namespace BusStop.HKTrafficLibs.MapsuiMaui
{
    internal class MapSuiNearbyStop : MapSuiRunner, IMapSuiNearbyStop
    {

        public override float MapPinSize
        {
            get
            {
                // Read from preferences on every access, so a changed pin-size setting takes
                // effect the next time the runner asks.
                return Prefers.Ins.MapPinSize;
            }
        }

        /// <summary>
        /// Looked up in the resource table on each access, so it follows the current language.
        /// </summary>
        public override string ClickHere => Rt.Ins.Res.Get("ClickHereToSeeMore");

        public void GotoPage(SearchAllDataItem item)
        {
            // Search data types not listed here open nothing.
            switch (item.SearchDataType)
            {
                case SearchDataTypeFlags.CTB:
                    {
                        var page1 = new PageBus(company_id.CTB, item);
                        page1.UseNearbyStopIcon = false;
                        PushPageHelper.Ins.PushPage(page1);
                        break;
                    }
                case SearchDataTypeFlags.KMB:
                    {
                        var page1 = new PageBus(company_id.KMB, item);
                        page1.UseNearbyStopIcon = false;
                        PushPageHelper.Ins.PushPage(page1);
                        break;
                    }
                case SearchDataTypeFlags.LWB:
                    {
                        var page1 = new PageBus(company_id.LWB, item);
                        page1.UseNearbyStopIcon = false;
                        PushPageHelper.Ins.PushPage(page1);
                        break;
                    }
                // NLB uses its own page type, PageBusNLB2; CTB, KMB and LWB share PageBus,
                // distinguished by company_id.
                case SearchDataTypeFlags.NLB:
                    {
                        var page1 = new PageBusNLB2(company_id.NLB, item);
                        page1.UseNearbyStopIcon = false;
                        PushPageHelper.Ins.PushPage(page1);
                        break;
                    }
                // MTR and LRT always use the WinUIs page classes, whatever the platform.
                case SearchDataTypeFlags.MTR:
                    {
                        var page1 = new BusStop.Pages.WinUIs.PageMTR(item);
                        page1.UseNearbyStopIcon = false;
                        PushPageHelper.Ins.PushPage(page1);
                        break;
                    }
                case SearchDataTypeFlags.LRT:
                    {
                        var page1 = new BusStop.Pages.WinUIs.PageLRT(item);
                        page1.UseNearbyStopIcon = false;
                        PushPageHelper.Ins.PushPage(page1);
                        break;
                    }
                // GMB is the only case that picks its page by platform: the WinUIs page on WinUI,
                // and the general PageGmb everywhere else.
                case SearchDataTypeFlags.Gmb:
                    {
                        if (AppHelper.Platforms.WinUI)
                        {
                            var page1 = new BusStop.Pages.WinUIs.PageGmb(item);
                            page1.UseNearbyStopIcon = false;
                            PushPageHelper.Ins.PushPage(page1);
                        }
                        else
                        {
                            var page1 = new BusStop.Pages.PageGmb(item);
                            page1.UseNearbyStopIcon = false;
                            PushPageHelper.Ins.PushPage(page1);

                        }

                        break;
                    }
            }
        }

        /// <summary>
        /// Prefix ending in a dot.
        /// </summary>
        public override string NameSpaceImage { get; } = $"BusStop.Images.";

        /// <summary>
        /// Refers to the app's MainPage type, used by the base runner.
        /// </summary>
        public override Type MainPageType { get; } = typeof(MainPage).GetTypeInfo();

        public override string SubTitleStopName { get; } = "Stop";

        public override string SubTitlePinButton { get; } = "PinButton";

        /// <summary>
        /// Short lowercase icon names, one per operator.
        /// </summary>
        public override string IconNameCTB { get; } = $"ctb";

        public override string IconNameKMB { get; } = $"kmb";

        public override string IconNameLWB { get; } = $"lwb";

        public override string IconNameNLB { get; } = $"nlb";

        public override string IconNameMTR { get; } = $"mtr";

        public override string IconNameLRT { get; } = $"lrt";

        public override string IconNameGmb { get; } = $"gmb";
    }

}
