namespace BusStop.Pages;

using BusStop.HKTrafficLibs;
using ControlExLibs.ControlEx.Views;
using EvroLio.Utils;
using HKTrafficFaceLibs.FaceLibs;
using HKTrafficFaceLibs.FaceLibs.SnapshotImagesLibs;
using Mapsui.UI.Maui;
using QLibUI.Utils.UIs;
using TrafficMapLibs.MapLibs;
using TrafficMapLibs.MapLibs.Views;

/// <summary>
/// Members the other pieces of PageMap call. The map is built as
/// PageMap2 builds it: SNearbyMap.OnPageConstructor, CreateMapView, then AddLayersToMap (pins and
/// callouts), ToCenterPointHome and SetMapEvents.
/// </summary>
public partial class PageMap
{
    /// <summary>
    /// PageMap shows a given list (a route's stops), never the stops around the user: the
    /// constructor calls Rt.Ins.InitMapPage(this, false, ...) and Rt.Ins.IsNearbyPage(false).
    /// </summary>
    private const bool KIsNearbyPage = false;

    private PageMap THIS => this;

    /// <summary>
    /// The title shown in the title view and the menu the map draws its pins for.
    /// </summary>
    protected async Task OnConstructor(string title, ResMenuTraffices menu)
    {
        await UIHelper.UIAsync(this, new Action(() =>
        {
            TitleViewText = title;
            Rt.Ins.TrafficeMenu = menu;
        })).ConfigureAwait(ConfigureAwait);
    }

    /// <summary>
    /// Numbers the rows of the list just set and gives them their titles, as InitializeAsync and
    /// PageMap2 do (MapMasterPageBase.Correct) before the map is built.
    /// </summary>
    private void OnListViewMenuSort()
    {
        Correct(StationList);
        Correct(TsiList);
    }

    /// <summary>
    /// Runs only when KIsNearbyPage is true: stops location work and the timer and releases the
    /// shared map, without popping (GoBack pops afterwards).
    /// </summary>
    private async void Shutdown()
    {
        await OnBackPageEventHandlerAsync(true, false);
    }

    /// <summary>
    /// GoBack sends this after the page is popped: on the back key, whether the chosen stop should
    /// become the start point. No page of this program takes such a request, so it goes no
    /// further.
    /// </summary>
    private void ReceiveExternalRequest(string request)
    {
    }

    /// <summary>
    /// A row of the list tapped: the fuller handler in PageMap.ItemSelection (OnItemTapped) selects it, shows
    /// its number and moves the map as the menu says.
    /// </summary>
    private Task OnListViewItemTapped(PageMap page, bool isNearbyPage, TappedEventArgs e, CollectionView views1)
    {
        page.OnItemTapped(e, EventArgs.Empty);
        return Task.CompletedTask;
    }

    /// <summary>
    /// The steps of building PageMap's map.
    /// </summary>
    private static class MapPages
    {
        /// <summary>
        /// Gives the shared nearby map the page and its list (the stops, or else the snapshot
        /// images), then makes the map in the page's map view. The view sits in the page's
        /// RootGrid, which is the page's content.
        /// </summary>
        internal static Task OnConstructor(bool isNearbyPage, IList<Station> stations, Station station,
            ExpandButtonSet expandButton, MapView mapView, ImageButton img, Label labelPin,
            IList<TrafficSnapshotImage> tsis, CollectionView views1, EventHandler goBackImageClicked)
        {
            var rootGrid = (Grid)mapView.Parent;
            var page = (Page)rootGrid.Parent;
            if (!CollectionHelper.IsNullOrEmpty(stations))
            {
                MapMasterPageBase.SNearbyMap.OnPageConstructor(page, stations, NearbyMapType.Single, isNearbyPage);
            }
            else
            {
                MapMasterPageBase.SNearbyMap.OnPageConstructor(page, tsis, NearbyMapType.Tsi, isNearbyPage);
            }
            MapMasterPageBase.SNearbyMap.CreateMapView(page, mapView, rootGrid, false);
            mapView.MyLocationEnabled = false;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Puts the stops on the map as pins with callouts, centres the map on the given stop (or
        /// the first), hooks the map's events and stops the activity indicator, in the order of
        /// PageMap.ItemSelection's SentTrafficImagesToMap. The page keeps the stop, so that TimerTick rebuilds
        /// the map around the same stop.
        /// </summary>
        internal static async Task OnConstructor(PageMap page, bool isNearbyPage, IList<Station> stations, Station station,
            MapView mapView, ImageButton img, Label labelPin, IList<TrafficSnapshotImage> tsis, CollectionView views1)
        {
            page.StationThis = station;
            MapMasterPageBase.SNearbyMap.AddLayersToMap(mapView, page, stations, Rt.Ins.TrafficeMenu);
            await MapMasterPageBase.SNearbyMap.ToCenterPointHome(mapView, page, stations, station)
                .ConfigureAwait(page.ConfigureAwait);
            page.SetMapEvents();
            page.AITimer.IsRunning = false;
        }

        /// <summary>
        /// The snapshot-image form of the above: PageMap.ItemSelection's SentTrafficImagesToMap puts the pins,
        /// centres on the given image, hooks the events and stops the activity indicator.
        /// </summary>
        internal static Task OnConstructor(PageMap page, bool isNearbyPage, IList<TrafficSnapshotImage> list, TrafficSnapshotImage tsi,
            MapView mapView, ImageButton img, Label labelPin, IList<TrafficSnapshotImage> tsis, CollectionView views1)
        {
            page.TsiThis = tsi;
            page.IsTsi = true;
            page.SentTrafficImagesToMap(list, tsi);
            return Task.CompletedTask;
        }
    }
}
