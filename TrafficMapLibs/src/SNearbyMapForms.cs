/*
 * Drives a Mapsui map for a nearby view that shows either stations or traffic snapshot images
 * around the user's position. A page first passes its source list and NearbyMapType through
 * OnPageConstructor. CreateMapView or ReloadMap then creates or resets MapRt and centres it. Timer
 * ticks, gated by IsGet, place the user pin, filter the source by distance from MapRt and add pins
 * or layers. Station data is numbered and grouped by identical coordinates into MapNearbyData on
 * one tick and drawn from MapList on a later tick. The flags IsMovedOverlapped and
 * IsAddLayersToMaped stop repeated grouping and drawing until ClearMap or ReloadMap resets them;
 * CleanUp releases everything, including MapRt.
 */
using HKTrafficFaceLibs.FaceLibs;
using HKTrafficFaceLibs.FaceLibs.Faces;
using HKTrafficFaceLibs.FaceLibs.SnapshotImagesLibs;
using Mapsui;
using Mapsui.Layers;
using Mapsui.Tiling.Layers;
using Mapsui.UI.Maui;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TrafficMapLibs.MapLibs.Faces;
using DefineLibs;
using IFaceDefines = DefineLibs.IFaceDefines;
using Microsoft.Maui.Controls;
using MapsuiMauiLibs.Maps;
using EvroLio.Utils;
using SRuntime.Runtimes;
using QLibUI.Utils.UIs;

namespace TrafficMapLibs.MapLibs
{
    /// <summary>
    /// Holds all per-page map state, so one instance should serve one nearby page between
    /// OnPageConstructor and CleanUp.
    /// </summary>
    public class SNearbyMapForms : ISNearbyMapForms
    {
        private string PN { get; } = "SNearbyMapForms";
        /// <summary>
        /// NaN means no known position; the Android user-pin path skips while either coordinate is
        /// NaN, and Finlish puts both back to NaN.
        /// </summary>
        public double Latitude { get; private set; } = double.NaN;
        public double Longitude { get; private set; } = double.NaN;
        /// <summary>
        /// Zoom index passed to ToHome and ToNativeHome; ToNativeHome accepts only 0 to 19, so the
        /// default of 18 passes.
        /// </summary>
        protected int IndexMapResolutions { get; set; } = 18;
        /// <summary>
        /// The first ReloadMap with create centres the map directly, and later ones centre only
        /// when secondToHome is set; ReloadMap clears this flag at its end on every path.
        /// </summary>
        private bool IsFirst { get; set; } = true;

        /// <summary>
        /// Only stores the collaborators; MapRt stays null until ReloadMap runs with create set to
        /// true.
        /// </summary>
        public SNearbyMapForms(IRtThisRunner rtThisRunner, IPrefers prefers, IMapsuiFormsHelperBase mapHelperBase)
        {
            RtThisRunner = rtThisRunner;
            Prefers = prefers;
            MapHelperBaseForms = mapHelperBase;
        }

        private IMapsuiFormsHelperBase MapHelperBaseForms { get; set; }
        private IRtThisRunner RtThisRunner { get; set; }
        private IPrefers Prefers { get; set; }
        private Page GetPage { get; set; }
        public bool AndroidServiceOK { get; set; }

        /// <summary>
        /// Forgets the stored position so Android stops drawing the user pin until Set or the GPS
        /// overload of AddUserPlatform supplies new coordinates; ClearMap calls it for
        /// ClearMapType.All.
        /// </summary>
        public void Finlish()
        {
            AndroidServiceOK = false;
            Latitude = double.NaN;
            Longitude = double.NaN;
        }

        /// <summary>
        /// Null until ReloadMap creates it; most methods return early while it is null, and CleanUp
        /// nulls it so the next create builds a new one.
        /// </summary>
        public MapRT MapRt { get; set; }
        /// <summary>
        /// Set by AddUser only when the pin helper reports success, and filled by WriteMapRtLine
        /// only when still null.
        /// </summary>
        public PinResult IsFindUserPin { get; set; }
        public ILayerResult IsFindUserLayer { get; set; }
        /// <summary>
        /// Every timer-tick method returns at once while this is false; it starts false and is only
        /// set from outside this class.
        /// </summary>
        public bool IsGet { get; set; } = false;
        /// <summary>
        /// IsNearby and IsNearbyPage are always assigned together from isNearbyPage; IsNearbyOK2
        /// reads IsNearby.
        /// </summary>
        private bool IsNearby { get; set; }
        private bool IsNearbyPage { get; set; }
        /// <summary>
        /// FillSameNotSameNearby2 builds lists only while this is false; ClearMap and ReloadMap set
        /// it back to false.
        /// </summary>
        private bool IsUseNotSameNearby { get; set; } = false;
        /// <summary>
        /// Becomes true once MoveStationSameLatLon2 yields a non-empty MapList and ItemList; it
        /// stops regrouping and lets the next tick draw the layers.
        /// </summary>
        private bool IsMovedOverlapped { get; set; } = false;
        /// <summary>
        /// Holds the result of AddLayersToMap2, so layers are drawn at most once until ClearMap or
        /// ReloadMap resets it.
        /// </summary>
        private bool IsAddLayersToMaped { get; set; } = false;

        private List<Station> StationNearbyList { get; set; }
        /// <summary>
        /// Copy of the stations handed in by the page; grouping always reads from this list, so it
        /// must be set before the timer ticks run.
        /// </summary>
        private List<Station> StationNearbyListSource { get; set; }

        /// <summary>
        /// Snapshot images within range, built once by Tsi from TsiNearbyListSource while this list
        /// is empty.
        /// </summary>
        private List<TrafficSnapshotImage> TsiNearbyList { get; set; }
        private List<TrafficSnapshotImage> TsiNearbyListSource { get; set; }
        /// <summary>
        /// Selects the path: Station goes through grouping and AddLayersToMap2,
        /// TrafficSnapshotImage goes through Tsi and AddPinsToMap.
        /// </summary>
        private NearbyMapType NearbyType { get; set; }

        /// <summary>
        /// The second argument true to Obsolete makes any call to this overload a compile-time
        /// error; unlike the current overloads, it also built the map straight away.
        /// </summary>
        [System.Obsolete("10670 不再使用，改用 ", true)]
        public void OnPageConstructor(MapView mapView, Page page, bool secondToHome, Grid RootGrid, IList<Station> stations, NearbyMapType nearbyType, bool isNearbyPage)
        {
            GetPage = page;
            NearbyType = nearbyType;
            IsNearby = isNearbyPage;
            IsNearbyPage = isNearbyPage;
            if (!CollectionHelper.IsNullOrEmpty(stations))
            {
                StationNearbyListSource = new List<Station>(stations);
            }

            ReloadMap(mapView, page, true, secondToHome, RootGrid);
        }

        /// <summary>
        /// Snapshot-image form of the blocked overload above; calling it fails to compile for the
        /// same reason.
        /// </summary>
        [System.Obsolete("10670 不再使用，改用 ", true)]
        public void OnPageConstructor(MapView mapView, Page page, bool secondToHome, Grid RootGrid, IList<TrafficSnapshotImage> list, NearbyMapType nearbyType, bool isNearbyPage)
        {
            GetPage = page;
            NearbyType = nearbyType;
            IsNearby = isNearbyPage;
            IsNearbyPage = isNearbyPage;
            if (!CollectionHelper.IsNullOrEmpty(list))
            {
                TsiNearbyListSource = new List<TrafficSnapshotImage>(list);
            }

            ReloadMap(mapView, page, true, secondToHome, RootGrid);
        }
        /// <summary>
        /// Records the page and mode and copies the station list (a new list sharing the same
        /// Station objects); a null or empty list leaves any earlier source in place, and
        /// CreateMapView must follow to build the map.
        /// </summary>
        public void OnPageConstructor(Page page, IList<Station> stations, NearbyMapType nearbyType, bool isNearbyPage)
        {
            GetPage = page;
            NearbyType = nearbyType;
            IsNearby = isNearbyPage;
            IsNearbyPage = isNearbyPage;
            if (!CollectionHelper.IsNullOrEmpty(stations))
            {
                StationNearbyListSource = new List<Station>(stations);
            }
        }

        /// <summary>
        /// Same as the station overload, but fills TsiNearbyListSource; null or empty input keeps
        /// the previous source.
        /// </summary>
        public void OnPageConstructor(Page page, IList<TrafficSnapshotImage> list, NearbyMapType nearbyType, bool isNearbyPage)
        {
            GetPage = page;
            NearbyType = nearbyType;
            IsNearby = isNearbyPage;
            IsNearbyPage = isNearbyPage;
            if (!CollectionHelper.IsNullOrEmpty(list))
            {
                TsiNearbyListSource = new List<TrafficSnapshotImage>(list);
            }
        }
        /// <summary>
        /// Always passes create as true, so the first call builds MapRt and later calls only strip
        /// route layers before recentring.
        /// </summary>
        public void CreateMapView(Page page, MapView mapView, Grid RootGrid, bool secondToHome)
        {
            ReloadMap(mapView, page, true, secondToHome, RootGrid);
        }
        /// <summary>
        /// Full teardown in a set order: layers and position are cleared first, then the grouping
        /// data and working lists, then the sources; MapRt goes last, so nothing redraws into the
        /// old map.
        /// </summary>
        public void CleanUp(MapView mapView)
        {
            ClearMap(mapView, ClearMapType.All);

            CleanUpSetNullMapNearbyPos();

            StationNearbyList = null;
            TsiNearbyList = null;

            MapNearbyData?.CleanUp();

            // Only a non-empty source is cleared and nulled; an empty list stays assigned.
            if (!CollectionHelper.IsNullOrEmpty(StationNearbyListSource))
            {
                StationNearbyListSource.Clear();
                StationNearbyListSource = null;
            }

            if (!CollectionHelper.IsNullOrEmpty(TsiNearbyListSource))
            {
                TsiNearbyListSource.Clear();
                TsiNearbyListSource = null;
            }

            // ClearPins reads mapView.Pins without a null check, so this guard is needed.
            if (mapView != null)
            {
                ClearPins(mapView);
            }

            MapRt = null;
        }

        /// <summary>
        /// Clears the grouping data, working lists and pins, and resets the three flags so the next
        /// tick regroups and redraws. Layers are touched only when MapRt exists and the view has at
        /// least one layer; in that case type decides what stays.
        /// </summary>
        public void ClearMap(MapView mapView, ClearMapType type = ClearMapType.Route)
        {
            if (MapNearbyData != null)
            {
                MapNearbyData.ClearStationList();
                MapNearbyData.ClearMapUserStationList();
            }

            ClearList(StationNearbyList);
            ClearList(TsiNearbyList);

            if (mapView != null)
            {
                ClearPins(mapView);
            }

            IsUseNotSameNearby = false;
            IsMovedOverlapped = false;
            IsAddLayersToMaped = false;

            if (MapRt != null && MapRT.GetLayers(mapView) != null && MapRT.GetLayers(mapView).Count > 0)
            {
                switch (type)
                {
                    // Route keeps every TileLayer (the base map) and the layer found under
                    // YourLocationString, and removes every other layer.
                    case ClearMapType.Route:
                        //清除線(Lines)，保留User標記點
                        foreach (ILayer sub in MapRT.GetLayers(mapView))
                        {
                            if (sub is not TileLayer)
                            {
                                ILayer layerUser = MapRT.FindUserLayer(mapView, MapHelperBaseForms.YourLocationString());
                                if (sub != layerUser)
                                {
                                    MapRT.GetLayers(mapView).Remove(sub);
                                }
                            }
                        }
                        break;
                    // Removes every non-tile layer, including the user-location layer, and leaves
                    // the base map.
                    case ClearMapType.UserAndRoute:
                        //清除線(Lines)，清除User標記點
                        foreach (ILayer sub in MapRT.GetLayers(mapView))
                        {
                            if (sub is not TileLayer)
                            {
                                MapRT.GetLayers(mapView).Remove(sub);
                            }
                        }

                        break;
                    // Removes every layer, tiles included, and then resets the stored position
                    // through Finlish.
                    case ClearMapType.All:
                        //清除所有標記點

                        MapRT.GetLayers(mapView).Clear();

                        Finlish();
                        break;
                }
            }
        }

        /// <summary>
        /// Back navigation does a full CleanUp, so the page must call OnPageConstructor and
        /// CreateMapView again to show a map.
        /// </summary>
        public void OnBackButtonPressed(MapView mapView, Grid RootGrid)
        {
            CleanUp(mapView);
        }

        /// <summary>
        /// With create it builds MapRt when it is missing, or strips route layers when it exists,
        /// then centres on the default point. Without create it resets the grouping data, lists and
        /// flags and removes all non-tile layers. IsFirst is false afterwards in both cases.
        /// </summary>
        public void ReloadMap(MapView mapView, Page page, bool create, bool secondToHome, Grid RootGrid)
        {
            var isUseClear = true;
            if (create)
            {
                if (MapRt == null)
                {
                    // Creates the map runtime for this view using the tile layer held in
                    // Runtimes.MapTileLayerStatic.
                    MapRt = MapRT.CreateHKCenter(mapView, Runtimes.MapTileLayerStatic.MapTileLayer,
                        true);
                }
                else
                {
                    ClearMap(mapView, ClearMapType.Route);
                }

                if (MapRt != null)
                {
                    if (IsFirst)
                    {
                        // The first load calls ToHome on the current thread; later loads go
                        // through ToNativeHome, which validates the inputs and marshals to the UI
                        // thread.
                        MapRt.ToHome(mapView, MapRt.DefaultCenterPoint, IndexMapResolutions, true);
                    }
                    else
                    {
                        if (secondToHome)
                        {
                            ToNativeHome(mapView, MapRt.DefaultCenterPoint, IndexMapResolutions);
                        }
                    }
                }
            }
            else
            {
                if (MapNearbyData != null)
                {
                    MapNearbyData.ClearMapUserStationList();
                    MapNearbyData.ClearStationList();
                }

                ClearList(StationNearbyList);
                ClearList(TsiNearbyList);

                IsUseNotSameNearby = false;
                IsMovedOverlapped = false;
                IsAddLayersToMaped = false;

                if (MapRt != null && MapRT.GetLayers(mapView) != null)
                {
                    if (isUseClear)
                    {
                        //清除所有標記點
                        foreach (ILayer sub in MapRT.GetLayers(mapView))
                        {
                            if (sub is not TileLayer)
                            {
                                MapRT.GetLayers(mapView).Remove(sub);
                            }
                        }
                    }
                    else
                    {
                        //清除線(Lines)，保留User標記點
                        foreach (ILayer sub in MapRT.GetLayers(mapView))
                        {
                            if (sub is not TileLayer)
                            {
                                ILayer layerUser = MapRT.FindUserLayer(mapView, MapHelperBaseForms.YourLocationString());
                                if (sub != layerUser)
                                {
                                    MapRT.GetLayers(mapView).Remove(sub);
                                }
                            }
                        }
                    }
                }
            }

            IsFirst = false;
        }

        /// <summary>
        /// A station counts as in range only when CalcMaxDistance, given Prefers.DistanceRangeKM,
        /// returns a non-null double; a null or any other result means out of range. With no MapRt
        /// every station is rejected.
        /// </summary>
        private bool IsCalcMaxDistantOK(Station v)
        {
            if (MapRt == null)
            {
                return false;
            }

            if (MapHelperBaseForms.CalcMaxDistance(MapRt, v.Latitude, v.Longitude, Prefers.DistanceRangeKM) is double)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Starts the helper's pin task and waits on it with Task.WhenAny, which completes without
        /// rethrowing a fault. Result is read only after TaskHelper.IsOK and the result's own IsOK
        /// both pass, so a failed attempt keeps the previous IsFindUserPin.
        /// </summary>
        private async Task AddUser(MapView mapView)
        {
            var t = MapHelperBaseForms.AddUserPinAsync(mapView, MapRt);
            if (t == null)
            {
                return;
            }

            await Task.WhenAny(t);

            if (!TaskHelper.IsOK(t))
            {
                return;
            }

            if (!t.Result.IsOK)
            {
                return;
            }

            IsFindUserPin = t.Result;
        }

        /// <summary>
        /// Same flow as the overload above, but the pin goes at the given coordinates instead of a
        /// location the helper finds itself.
        /// </summary>
        private async Task AddUser(MapView mapView, double lat, double lon)
        {
            var t = MapHelperBaseForms.AddUserPinAsync(mapView, MapRt, lat, lon);
            if (t == null)
            {
                return;
            }

            await Task.WhenAny(t);

            if (!TaskHelper.IsOK(t))
            {
                return;
            }

            if (!t.Result.IsOK)
            {
                return;
            }

            IsFindUserPin = t.Result;
        }

        /// <summary>
        /// On Android the pin uses the stored Latitude and Longitude and is skipped while either is
        /// NaN; other platforms let the helper locate the user. Both paths run on the UI through
        /// SRunBase.UIAsync, and failures are absorbed by WhenAny.
        /// </summary>
        public async Task AddUserPlatform(MapView mapView)
        {
            if (AppHelper.Platforms.Android)
            {
                if (!double.IsNaN(Latitude) && !double.IsNaN(Longitude))
                {
                    var t = SRuntime.Runtimes.SRunBase.UIAsync(async () =>
                    {
                        await AddUser(mapView, Latitude, Longitude);
                    });
                    await Task.WhenAny(t);
                }
            }
            else
            {
                var t = SRuntime.Runtimes.SRunBase.UIAsync(async () =>
                {
                    await AddUser(mapView);
                });
                await Task.WhenAny(t);
            }
        }
        /// <summary>
        /// On Android it needs a non-null gps with a Location and IsOK before it copies the
        /// coordinates into Latitude and Longitude; later parameterless calls then reuse them.
        /// Other platforms ignore gps.
        /// </summary>
        public async Task AddUserPlatform(MapView mapView, IFaceDefines.IGpsLocationResult gps)
        {
            await SRuntime.Runtimes.SRunBase.UIAsync(async () =>
            {
                if (AppHelper.Platforms.Android)
                {
                    if (gps == null)
                    {
                        return;
                    }

                    if (gps.Location == null)
                    {
                        return;
                    }

                    if (!gps.IsOK)
                    {
                        return;
                    }

                    Latitude = gps.Location.Latitude;
                    Longitude = gps.Location.Longitude;
                    // Still checked because the reported location can carry NaN values, which must
                    // not become a pin.
                    if (!double.IsNaN(Latitude) && !double.IsNaN(Longitude))
                    {
                        await AddUser(mapView, Latitude, Longitude);
                    }
                }
                else
                {
                    await AddUser(mapView);
                }
            });
        }

        /// <summary>
        /// Does nothing without a view or before IsGet is set; Tsi runs after the pin attempt and
        /// itself waits until MapRt.UserPointHome is set.
        /// </summary>
        public async Task OnTimerTickAddUserV2(MapView mapView)
        {
            if (mapView == null)
            {
                return;
            }

            if (!IsGet)
            {
                return;
            }

            {
                await Task.WhenAny(AddUserPlatform(mapView));
                Tsi(mapView);
            }
        }
        /// <summary>
        /// GPS-fed tick: the same sequence as V2, but the pin uses the given fix on Android and
        /// both steps run inside one UI call.
        /// </summary>
        public async Task OnTimerTickAddUserV3(MapView mapView, IFaceDefines.IGpsLocationResult gps)
        {
            if (gps == null)
            {
                return;
            }

            if (mapView == null)
            {
                return;
            }

            if (!IsGet)
            {
                return;
            }

            await SRuntime.Runtimes.SRunBase.UIAsync(async () =>
            {
                await Task.WhenAny(AddUserPlatform(mapView, gps));
                Tsi(mapView);
            });
        }

        /// <summary>
        /// Acts only in Station mode; Menu_Evcs goes through AddLayersToMapEvcs and every other
        /// menu through station pins.
        /// </summary>
        public void AddLayersToMap(MapView mapView, Page page, IList<Station> list, ResMenuTraffices trafficeTypes)
        {
            if (NearbyType == NearbyMapType.Station)
            {
                if (trafficeTypes == ResMenuTraffices.Menu_Evcs)
                {
                    MapHelperBaseForms.AddLayersToMapEvcs(mapView, MapRt, list);
                }
                else
                {
                    MapHelperBaseForms.AddLayersToMap_StationPins(mapView, MapRt, list, trafficeTypes);
                }
            }
        }

        /// <summary>
        /// Acts only in TrafficSnapshotImage mode and passes the list to the helper unchanged.
        /// </summary>
        public void AddPinsToMap(MapView mapView, Page page, IList<TrafficSnapshotImage> list)
        {
            if (NearbyType == NearbyMapType.TrafficSnapshotImage)
            {
                MapHelperBaseForms.AddPinsToMap(mapView, MapRt, list);
            }
        }

        /// <summary>
        /// Constant false, so Tsi always takes the plain distance-filter branch.
        /// </summary>
        private bool IsUseSameNearby => false;
        /// <summary>
        /// Silently ignores a missing MapRt, view or point, or a resolution outside 0 to 19 (18
        /// passes, 20 is dropped). The move is queued for the main thread, so this returns before
        /// the map moves.
        /// </summary>
        private void ToNativeHome(MapView mapView, MPoint pt, double resolution)
        {
            if (MapRt == null)
            {
                return;
            }

            if (mapView == null)
            {
                return;
            }

            if (pt == null)
            {
                return;
            }

            if (resolution < 0 || resolution > 19)
            {
                return;
            }

            RtThisRunner.UIMainThread(async () =>
            {
                await RtThisRunner.UIAsync(() =>
                {
                    // Checked again because CleanUp can null MapRt between queueing and running.
                    if (MapRt != null && mapView != null && pt != null)
                    {
                        MapRt.ToHome(mapView, pt, resolution, true);
                    }
                });
            });
        }

        /// <summary>
        /// In snapshot mode it builds TsiNearbyList once while that list is empty and the user
        /// point is known. It filters the source by distance, numbers the kept items, adds their
        /// pins and centres on the first. If nothing is in range the list stays empty, so the
        /// filter runs again on each tick.
        /// </summary>
        private void Tsi(MapView mapView)
        {
            if (MapRt == null)
            {
                return;
            }

            if (MapRt.UserPointHome == null)
            {
                return;
            }

            if (NearbyType == NearbyMapType.TrafficSnapshotImage)
            {
                if (CollectionHelper.IsNullOrEmpty(TsiNearbyList))
                {
                    if (!CollectionHelper.IsNullOrEmpty(TsiNearbyListSource))
                    {
                        TsiNearbyList = new List<TrafficSnapshotImage>();

                        if (IsUseSameNearby)
                        {
                            foreach (var v in TsiNearbyListSource)
                            {
                                var isSameNearby = false;
                                foreach (var vv in TsiNearbyList)
                                {
                                    if (vv.Latitude == vv.Latitude && v.Longitude == vv.Longitude)
                                    {
                                        isSameNearby = true;
                                        break;
                                    }
                                }

                                if (isSameNearby)
                                {
                                    continue;
                                }

                                if (MapHelperBaseForms.CalcMaxDistance(MapRt, v.Latitude, v.Longitude, Prefers.DistanceRangeKM) is double)
                                {
                                    TsiNearbyList.Add(v);
                                }
                            }
                        }
                        else
                        {
                            foreach (var v in TsiNearbyListSource)
                            {
                                if (MapHelperBaseForms.CalcMaxDistance(MapRt, v.Latitude, v.Longitude, Prefers.DistanceRangeKM) is double)
                                {
                                    TsiNearbyList.Add(v);
                                }
                            }
                        }

                        if (!CollectionHelper.IsNullOrEmpty(TsiNearbyList))
                        {
                            // Numbers follow source order among the kept items; for example, three
                            // images in range get Index "1", "2" and "3".
                            var i = 1;
                            foreach (var st in TsiNearbyList)
                            {
                                st.Index = i.ToString();
                                i++;
                            }

                            MapHelperBaseForms.AddPinsToMap(mapView, MapRt, TsiNearbyList); //Pin版本

                            if (TsiNearbyList.Count > 0)
                            {
                                // FromLonLat takes longitude first, so the arguments are swapped
                                // relative to the Latitude/Longitude order used elsewhere.
                                var home = MapRT.FromLonLat(TsiNearbyList[0].Longitude, TsiNearbyList[0].Latitude);
                                // Uses the shared MapRT.MapResolutions zoom, not
                                // IndexMapResolutions.
                                MapRt.ToHome(mapView, home, MapRT.MapResolutions, true);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Marks the home type as a detail view and centres on item if given, else on the first
        /// list entry, else on the default centre. Only the first two cases store the point in
        /// PointHome.
        /// </summary>
        public async Task ToCenterPointHome(MapView mapView, Page page,
                    IList<Station> list, Station item)
        {
            var t = RtThisRunner.UIAsync(page, () =>
            {
                if (MapRt != null)
                {
                    MapRt.ToHomeType = HomeType.StationInfoDetailPointHome;
                    if (mapView == null)
                    {
                        return;
                    }

                    if (item != null)
                    {
                        MapRt.PointHome = MapRT.FromLonLat(item.Longitude, item.Latitude);
                        ToNativeHome(mapView, MapRt.PointHome, IndexMapResolutions);
                    }
                    else if (!CollectionHelper.IsNullOrEmpty(list))
                    {
                        MapRt.PointHome = MapRT.FromLonLat(list[0].Longitude, list[0].Latitude);
                        ToNativeHome(mapView, MapRt.PointHome, IndexMapResolutions);
                    }
                    else
                    {
                        ToNativeHome(mapView, MapRt.DefaultCenterPoint, IndexMapResolutions);
                    }
                }
            });
            await Task.WhenAny(t);
        }

        /// <summary>
        /// Snapshot-image form with the same order: item, then the first list entry, then the
        /// default centre.
        /// </summary>
        public async Task ToCenterPointHome(MapView mapView, Page page,
            IList<TrafficSnapshotImage> list, TrafficSnapshotImage item)
        {
            var t = RtThisRunner.UIAsync(page, () =>
            {
                if (MapRt != null)
                {
                    MapRt.ToHomeType = HomeType.StationInfoDetailPointHome;
                    if (mapView == null)
                    {
                        return;
                    }

                    if (item != null)
                    {
                        MapRt.PointHome = MapRT.FromLonLat(item.Longitude, item.Latitude);
                        ToNativeHome(mapView, MapRt.PointHome, IndexMapResolutions);
                    }
                    else if (!CollectionHelper.IsNullOrEmpty(list))
                    {
                        MapRt.PointHome = MapRT.FromLonLat(list[0].Longitude, list[0].Latitude);
                        ToNativeHome(mapView, MapRt.PointHome, IndexMapResolutions);
                    }
                    else
                    {
                        ToNativeHome(mapView, MapRt.DefaultCenterPoint, IndexMapResolutions);
                    }
                }
            });
            await Task.WhenAny(t);
        }

        /// <summary>
        /// Centres on MapRt.UserPointHome and skips when it is missing or has a NaN coordinate.
        /// mapResolutionIndex is converted by CalcIndexToResolutionPointer; a null result falls
        /// back to IndexMapResolutions.
        /// </summary>
        public async Task ToUserHome(MapView mapView, int mapResolutionIndex)
        {
            var t = RtThisRunner.UIAsync(() =>
            {
                if (MapRt != null)
                {
                    MapRt.ToHomeType = HomeType.UserHome;

                    var home = MapRt.UserPointHome;
                    if (home == null)
                    {
                        return;
                    }

                    if (double.IsNaN(home.X) || double.IsNaN(home.Y))
                    {
                        return;
                    }

                    if (mapView == null)
                    {
                        return;
                    }

                    var calcIndexToResolutionPointer = MapRT.CalcIndexToResolutionPointer(mapView, MapRt, home, mapResolutionIndex);
                    if (calcIndexToResolutionPointer != null)
                    {
                        var finalResolution = calcIndexToResolutionPointer.Value;
                        ToNativeHome(mapView, home, finalResolution);
                    }
                    else
                    {
                        ToNativeHome(mapView, home, IndexMapResolutions);
                    }
                }
            });
            await Task.WhenAny(t);
        }

        /// <summary>
        /// Only removes the user layer when a map exists; IsFindUserPin and IsFindUserLayer are
        /// left as they are.
        /// </summary>
        public void RemoveUsers(MapView mapView)
        {
            if (MapRt == null)
            {
                return;
            }

            MapHelperBaseForms.RemoveUserLayer(mapView, MapRt);
        }

        /// <summary>
        /// Tolerates null and clears in place, so any holder of the same list reference also sees
        /// it empty.
        /// </summary>
        private static void ClearList<T>(IList<T> src)
        {
            if (!CollectionHelper.IsNullOrEmpty(src))
            {
                src.Clear();
            }
        }

        /// <summary>
        /// Callers must pass a non-null view; only the Pins collection is checked.
        /// </summary>
        private static void ClearPins(MapView mapView)
        {
            if (mapView.Pins == null)
            {
                return;
            }

            mapView.Pins.Clear();
        }

        /// <summary>
        /// Supplies the coordinates used by the Android pin path; values are not checked, and NaN
        /// in either one disables that path.
        /// </summary>
        public void Set(double lat, double lon)
        {
            Latitude = lat;
            Longitude = lon;
        }

        /// <summary>
        /// MapList holds one station per distinct coordinate, and the same position in ItemList
        /// holds every station at that coordinate.
        /// </summary>
        public NearbyMapData MapNearbyData { get; set; }
        /// <summary>
        /// Nulling the data lets IsNearbyOK2(true) allow a fresh grouping.
        /// </summary>
        private void CleanUpSetNullMapNearbyPos()
        {
            MapNearbyData?.CleanUp();

            MapNearbyData = null;
        }

        /// <summary>
        /// Each tick first draws layers if grouping is done and not yet drawn, then groups if no
        /// grouping exists. Tick 1 therefore groups and tick 2 draws, and swapping the two blocks
        /// would let grouping and drawing happen in the same tick.
        /// </summary>
        public async Task OnTimerTickNearbyPins(MapView mapView, bool addUser)
        {
            if (!IsGet)
            {
                return;
            }

            if (addUser)
            {
                await Task.WhenAny(AddUserPlatform(mapView));
            }

            {
                // Draw stage: grouped data must exist, grouping must have succeeded and nothing
                // must have been drawn yet.
                if (IsNearbyOK2(false) && IsMovedOverlapped && !IsAddLayersToMaped)
                {
                    if (MapNearbyData != null)
                    {
                        if (!CollectionHelper.IsNullOrEmpty(MapNearbyData.MapList))
                        {
                            IsAddLayersToMaped = AddLayersToMap2(mapView, MapNearbyData.MapList);
                        }
                    }
                }

                if (IsNearbyOK2(true))
                {
                    // Grouping stage: the working list is replaced with a new empty one before the
                    // source is regrouped.
                    StationNearbyList = new List<Station>();
                    FillSameNotSameNearby2();
                }
            }
        }

        /// <summary>
        /// Refers to the same object as MapNearbyData after a successful grouping, and is null when
        /// grouping returns null.
        /// </summary>
        private NearbyMapData NearbyDatas { get; set; }
        /// <summary>
        /// Works only for the menus listed; any other TrafficeMenu value does nothing. It writes
        /// Index, TitleIndex and Title directly on the Station objects it keeps, which are shared
        /// with StationNearbyListSource.
        /// </summary>
        private void FillSameNotSameNearby2()
        {
            var tt = RtThisRunner.TrafficeMenu;
            switch (tt)
            {
                case ResMenuTraffices.Menu_CCTV:
                case ResMenuTraffices.Menu_BusStation:
                case ResMenuTraffices.Menu_Lpg:
                case ResMenuTraffices.Menu_Evcs:
                    if (!IsUseNotSameNearby)
                    {
                        // In-range stations get consecutive numbers; for example, five sources
                        // with three in range give "1", "2" and "3", and the other two keep their
                        // old values.
                        var i = 1;
                        var list = new List<Station>();
                        foreach (var v in StationNearbyListSource)
                        {
                            if (!IsCalcMaxDistantOK(v))
                            {
                                continue;
                            }

                            v.Index = i.ToString();
                            v.TitleIndex = v.Index;
                            v.Title = (v.Address ?? string.Empty);

                            list.Add(v);
                            i++;
                        }

                        if (!IsMovedOverlapped)
                        {
                            NearbyDatas = MoveStationSameLatLon2(list, false);
                            if (NearbyDatas != null)
                            {
                                if (!CollectionHelper.IsNullOrEmpty(NearbyDatas.MapList))
                                {
                                    if (!CollectionHelper.IsNullOrEmpty(NearbyDatas.ItemList))
                                    {
                                        IsMovedOverlapped = true;
                                    }
                                }
                            }
                        }
                    }

                    break;
                case ResMenuTraffices.Menu_Parking:
                case ResMenuTraffices.Menu_PoliceSpeedCamera:
                    if (!IsUseNotSameNearby)
                    {
                        var i = 1;
                        var list = new List<Station>();
                        foreach (var v in StationNearbyListSource)
                        {
                            if (!IsCalcMaxDistantOK(v))
                            {
                                continue;
                            }

                            v.Index = string.Empty;
                            // Concatenating onto string.Empty turns null parts into empty text;
                            // for example, Provider "A" and Num 12 give "A - 12".
                            v.TitleIndex = string.Empty + v.Provider + " - " + v.Num;
                            v.Title = string.Empty + v.Address;

                            list.Add(v);
                            i++;
                        }

                        if (!CollectionHelper.IsNullOrEmpty(list))
                        {
                            // Entries with equal TitleIndex and Title collapse to the first one,
                            // then the survivors are renumbered so the indexes have no gaps.
                            list = Dup(list);
                            if (!CollectionHelper.IsNullOrEmpty(list))
                            {
                                i = 1;
                                foreach (var v in list)
                                {
                                    v.Index = i.ToString();
                                    i++;
                                }
                            }
                        }

                        if (!IsMovedOverlapped)
                        {
                            NearbyDatas = MoveStationSameLatLon2(list, false);
                            if (NearbyDatas != null)
                            {
                                if (!CollectionHelper.IsNullOrEmpty(NearbyDatas.MapList))
                                {
                                    if (!CollectionHelper.IsNullOrEmpty(NearbyDatas.ItemList))
                                    {
                                        IsMovedOverlapped = true;
                                    }
                                }
                            }
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// Keeps the first station for each exact Latitude/Longitude pair, in order of first
        /// appearance; the doubles must match exactly.
        /// </summary>
        public static List<Station> DupLatLon(List<Station> list)
        {
            return list.GroupBy(m => new
            {
                m.Latitude,
                m.Longitude
            }).Select(group => group.First()).ToList();
        }

        /// <summary>
        /// Keeps the first station for each TitleIndex and Title pair, in order of first
        /// appearance.
        /// </summary>
        public static List<Station> Dup(List<Station> list)
        {
            return list.GroupBy(m => new
            {
                m.TitleIndex,
                m.Title
            }).Select(group => group.First()).ToList();
        }

        /// <summary>
        /// Returns null in snapshot mode or for an empty list, and otherwise replaces
        /// MapNearbyData. For example, A(1,1), B(1,1) and C(2,2) give MapList [A, C] and ItemList
        /// [[A, B], [C]], all as new copies. The copies mean that clearing Index in ItemList leaves
        /// MapList and the source unchanged.
        /// </summary>
        private NearbyMapData MoveStationSameLatLon2(List<Station> stations, bool writeLog)
        {
            switch (NearbyType)
            {
                case NearbyMapType.Station:
                    if (CollectionHelper.IsNullOrEmpty(stations))
                    {
                        return null;
                    }

                    break;
                case NearbyMapType.TrafficSnapshotImage:
                    return null;
            }

            if (!CollectionHelper.IsNullOrEmpty(stations))
            {
                MapNearbyData = new NearbyMapData
                {
                    MapList = new List<Station>(),
                    ItemList = new List<List<Station>>()
                };

                var list = DupLatLon(stations);
                if (!CollectionHelper.IsNullOrEmpty(list) && MapNearbyData.ItemList != null && MapNearbyData.MapList != null)
                {
                    foreach (var l in list)
                    {
                        MapNearbyData.ItemList.Add(new List<Station>());
                    }

                    // One group was added per distinct point, so the indexes of ItemList line up
                    // with MapList.
                    if (MapNearbyData.ItemList.Count != list.Count)
                    {
                        return null;
                    }

                    var j = 0;
                    foreach (var l in list)
                    {
                        foreach (var st in stations)
                        {
                            if (st.Latitude == l.Latitude && st.Longitude == l.Longitude)
                            {
                                MapNearbyData.ItemList[j].Add(new Station(st));
                            }
                        }

                        MapNearbyData.MapList.Add(new Station(l));
                        j++;
                    }

                    //把ItemList的Index設為字串=String.Empty
                    if (MapNearbyData.ItemList != null && MapNearbyData.ItemList.Count > 0)
                    {
                        foreach (var l in MapNearbyData.ItemList)
                        {
                            foreach (var x in l)
                            {
                                x.Index = string.Empty;
                            }
                        }
                    }
                }
                else
                {
                    // When DupLatLon yields nothing, every station goes into MapList and into one
                    // single group.
                    MapNearbyData.ItemList.Add(new List<Station>());

                    foreach (var st in stations)
                    {
                        MapNearbyData.MapList.Add(new Station(st));
                        MapNearbyData.ItemList[0].Add(new Station(st));
                    }

                    //把ItemList的Index設為字串=String.Empty
                    if (MapNearbyData.ItemList != null && MapNearbyData.ItemList.Count > 0)
                    {
                        foreach (var l in MapNearbyData.ItemList)
                        {
                            foreach (var x in l)
                            {
                                x.Index = string.Empty;
                            }
                        }
                    }
                }

                return MapNearbyData;
            }

            return null;
        }

        /// <summary>
        /// With false it reports that grouped data is ready to draw; with true it reports that no
        /// grouping exists yet, so grouping may run. Both need IsNearby, a known user point,
        /// Station mode and a source. With no MapRt it returns true, yet grouping then finds no
        /// station in range and produces nothing.
        /// </summary>
        private bool IsNearbyOK2(bool isNearbyListEmpty)
        {
            if (MapRt == null)
            {
                return true;
            }

            if (IsNearby && MapRt.UserPointHome != null)
            {
                if (isNearbyListEmpty)
                {
                    if (NearbyType == NearbyMapType.Station && !CollectionHelper.IsNullOrEmpty(StationNearbyListSource))
                    {
                        if (MapNearbyData != null)
                        {
                            if (CollectionHelper.IsNullOrEmpty(MapNearbyData.MapList)
                                && CollectionHelper.IsNullOrEmpty(MapNearbyData.ItemList))
                            {
                                return true;
                            }
                        }
                        else
                        {
                            return true;
                        }
                    }
                }
                else
                {
                    if (NearbyType == NearbyMapType.Station && !CollectionHelper.IsNullOrEmpty(StationNearbyListSource) &&
                        MapNearbyData != null && !CollectionHelper.IsNullOrEmpty(MapNearbyData.MapList)
                                              && !CollectionHelper.IsNullOrEmpty(MapNearbyData.ItemList))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Draws the grouped stations and centres on the first one; returning true stops later
        /// ticks from redrawing, and false lets the next tick try again.
        /// </summary>
        private bool AddLayersToMap2(MapView mapView, List<Station> stations)
        {
            if (NearbyType == NearbyMapType.Station && !CollectionHelper.IsNullOrEmpty(stations))
            {
                MapHelperBaseForms.AddLayersToMap_Station(mapView, MapRt, stations);

                if (stations.Count > 0)
                {
                    var home = MapRT.FromLonLat(stations[0].Longitude, stations[0].Latitude);
                    MapRt.ToHome(mapView, home, MapRT.MapResolutions, true);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Fills the user pin and layer lookups only when they are still null, so existing results
        /// are kept.
        /// </summary>
        public void WriteMapRtLine(MapView mapView)
        {
            if (MapRt != null)
            {
                IsFindUserPin ??= new PinResult
                {
                    Layer = MapRT.FindUserPin(mapView, MapHelperBaseForms.YourLocationString())
                };

                IsFindUserLayer ??= new ILayerResult
                {
                    Layer = MapRT.FindUserLayer(mapView, MapHelperBaseForms.YourLocationString())
                };
            }
        }
    }
}
