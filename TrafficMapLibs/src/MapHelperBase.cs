/*
 * Builds and manages pins on a Mapsui MAUI map view for station lists, snapshot-image lists,
 * charging-station lists and the user's own position, and recentres the map when a list item is
 * tapped. Abstract hooks supply the platform parts: permission checks, GPS access, resource
 * strings, font sizes, pin size and the current menu. The list-drawing methods walk each list and
 * turn every projectable point into a colour and a title and subtitle chosen by TrafficeMenu. They
 * hand each pin to SRunBase.UIMainThread and record the first point as the MapRT's PointHome. The
 * user-pin methods store the position in MapRT.UserLocation and UserPointHome, then compare it
 * with a static previous location to decide whether the old user pin must be replaced. The tap
 * handlers copy the chosen item and pass either the user point or the item point to MapRT.ToHome.
 */
using DefineLibs.Classes;
using DefineLibs.EnumDefines;
using DefineLibs.IFaceDefines;
using HKTrafficFaceLibs.FaceLibs;
using HKTrafficFaceLibs.FaceLibs.SnapshotImagesLibs;
using Mapsui;
using Mapsui.Layers;
using Mapsui.Styles;
using Mapsui.UI.Maui;
using MapsuiMauiLibs.Maps;
using Microsoft.Maui.Graphics;
using Color = Microsoft.Maui.Graphics.Color;
using EvroLio.Utils;
using QLibUI.Utils.UIs;
using SRuntime.Runtimes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TrafficDataLibs.BusLibs;
using TrafficMapLibs.MapLibs.Faces;
using TrafficMapLibs.MapLibs.Runtimes;

namespace TrafficMapLibs.MapLibs
{
    /// <summary>
    /// Base helper that subclasses finish by answering the abstract hooks below; it holds no
    /// per-instance state beyond fixed colours and the UseCheckPermission switch, so most behaviour
    /// depends on those hook values at call time.
    /// </summary>
    public abstract class MapHelperBase : IMapsuiFormsHelperBase
    {
        /// <summary>
        /// Pause in milliseconds taken with Thread.Sleep after each pin in the list loops, which
        /// blocks the calling thread; a list of 100 valid points sleeps about one second in total.
        /// </summary>
        private const int TaskDelayMills = 10;

        /// <summary>
        /// Supplies the icon pin scale and the per-company icon bytes read by SetPinIcon and
        /// SetPinsIcon.
        /// </summary>
        protected abstract MapSuiRunner MapSuiRun { get; }

        /// <summary>
        /// Declared for subclasses; nothing in this class reads it.
        /// </summary>
        protected abstract bool IsRotateMap { get; }

        /// <summary>
        /// Read once per AddLayersToMapEvcs call and passed to SRun.ToFeatureString as its
        /// isProvider flag.
        /// </summary>
        protected abstract bool IsMapDisplayProvider { get; }

        /// <summary>
        /// Read once per AddLayersToMapEvcs call and passed to SRun.ToFeatureString as its
        /// short-type flag.
        /// </summary>
        protected abstract bool IsMapDisplayShortType { get; }

        /// <summary>
        /// Only blankness matters here: a null, empty or whitespace result makes
        /// ReCheckingLocationPermissionCore report no permission before any permission check runs.
        /// </summary>
        protected abstract string IsPlatformNetConnected();

        /// <summary>
        /// Read both before and after Checking or ReChecking, so the subclass must let it reflect
        /// what those tasks did once they finish.
        /// </summary>
        protected abstract bool IsPermissionOK { get; }

        /// <summary>
        /// Awaited by CheckingLocationPermission only while IsPermissionOK is false.
        /// </summary>
        protected abstract Task Checking();

        /// <summary>
        /// Awaited by ReCheckingPlatformLocationPermission only on platforms other than Android and
        /// iOS.
        /// </summary>
        protected abstract Task ReChecking();

        /// <summary>
        /// May be null; IsGpsOpened then reports GPS as off on Android.
        /// </summary>
        protected abstract IAndroidMethods InsAndroidMethods { get; }

        /// <summary>
        /// May be null; IsGpsOpened then reports GPS as off on WinUI.
        /// </summary>
        protected abstract IWndMethods InsWndMethods { get; }

        /// <summary>
        /// Localised string source used for every label, for the user-location title and for
        /// company lookup in GetCompany.
        /// </summary>
        protected abstract RTRes Res { get; }

        /// <summary>
        /// Passed as the untyped accuracy argument to both GetCurrentLocation overloads.
        /// </summary>
        protected abstract Microsoft.Maui.Devices.Sensors.GeolocationAccuracy GpsLocationAccuracy
        { get; }

        /// <summary>
        /// Used by the GPS overload of AddUserPinAsync on Android, with LocationTimeOutSeconds as
        /// the timeout.
        /// </summary>
        protected abstract Task<IGpsLocationResult> GetCurrentLocation(IAndroidMethods androidMethods, object geolocationAccuracy, int timeOutSeconds = 10);

        /// <summary>
        /// Used by the GPS overload of AddUserPinAsync on WinUI, with the same accuracy and timeout
        /// as the Android path.
        /// </summary>
        protected abstract Task<IGpsLocationResult> GetCurrentLocation(IWndMethods androidMethods, object geolocationAccuracy, int timeOutSeconds = 10);

        /// <summary>
        /// Static, so one value is shared by every instance of every subclass; it starts null and
        /// is replaced only by CreatePrevUserLocation, which uses it to tell whether the user has
        /// moved.
        /// </summary>
        private static Microsoft.Maui.Devices.Sensors.Location? PrevUserLocation
        {
            get; set;
        } = null!;

        /// <summary>
        /// Picks a pin colour class from the item's state and its position. Error turns into
        /// Selected, otherwise index 0 is Start, and the last index overrides both as End. For
        /// count 3 this gives i=0 Start, i=1 Normal, i=2 End. For count 1, i=0 starts as Start and
        /// ends as End, and an Error item at the last index also becomes End.
        /// </summary>
        private static PointColorType ToFlag(TrafficSnapshotImage v, int i, int count)
        {
            var flag = PointColorType.Normal;
            if (v.ColorType == PointColorType.Error)
            {
                flag = PointColorType.Selected;
            }
            else if (i == 0)
            {
                flag = PointColorType.Start;
            }
            else if (i > 0)
            {
                flag = PointColorType.Normal;
            }
            if (i == count - 1)
            {
                flag = PointColorType.End;
            }
            return flag;
        }

        /// <summary>
        /// Same rules as the snapshot-image overload, applied to stations. Callers pass an index
        /// that counts only items whose point projected, while count is the full list length.
        /// </summary>
        private static PointColorType ToFlag(Station v, int i, int count)
        {
            var flag = PointColorType.Normal;
            if (v.ColorType == PointColorType.Error)
            {
                flag = PointColorType.Selected;
            }
            else if (i == 0)
            {
                flag = PointColorType.Start;
            }
            else if (i > 0)
            {
                flag = PointColorType.Normal;
            }
            if (i == count - 1)
            {
                flag = PointColorType.End;
            }
            return flag;
        }

        /// <summary>
        /// On Android and iOS this only reports IsPermissionOK and never starts ReChecking.
        /// Elsewhere, when permission is missing, it awaits ReChecking once and then reads the flag
        /// again.
        /// </summary>
        public async Task<bool> ReCheckingPlatformLocationPermission()
        {
            var ok = IsPermissionOK;
            if (
                !AppHelper.Platforms.Android &&
                !AppHelper.Platforms.IOS &&
                !ok
                )
            {
                // Task.WhenAny over a single task waits for ReChecking to finish but does not
                // rethrow its exception, so a faulted recheck just leaves ok as the re-read flag.
                _ = await Task.WhenAny(new Task[] { ReChecking() });
                ok = IsPermissionOK;
            }
            return ok;
        }

        public async Task<bool> ReCheckingLocationPermissionCore()
        {
            // A blank network answer ends the check with false before any permission work starts.
            if (string.IsNullOrWhiteSpace(IsPlatformNetConnected()))
            {
                return false;
            }
            if (!await ReCheckingPlatformLocationPermission())
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Unlike the recheck path, this runs Checking on every platform whenever permission is
        /// missing, then returns the re-read flag.
        /// </summary>
        public async Task<bool> CheckingLocationPermission()
        {
            if (!IsPermissionOK)
            {
                _ = await Task.WhenAny(new Task[] { Checking() });
            }
            var ok = IsPermissionOK
                ? true
                : false;
            return ok;
        }

        /// <summary>
        /// Android uses a synchronous answer and WinUI an awaited Task&lt;bool&gt;; every other
        /// platform, and a missing method object, reports false.
        /// </summary>
        public async Task<bool> IsGpsOpened()
        {
            if (AppHelper.Platforms.Android)
            {
                var iMethods = InsAndroidMethods;
                if (iMethods is null)
                {
                    return false;
                }
                return iMethods.IsGpsOpened();
            }
            else if (AppHelper.Platforms.WinUI)
            {
                var iMethods = InsWndMethods;
                if (iMethods is null)
                {
                    return false;
                }
                // A null task from the WinUI methods counts as GPS off.
                var r = iMethods.IsGpsOpened();
                if (r is null)
                {
                    return false;
                }
                // WhenAny waits without throwing; if the task faulted, reading Result afterwards
                // throws an AggregateException to the caller, which the AddUserPinAsync try blocks
                // catch.
                _ = await Task.WhenAny(new[] { r });
                if (r is null)
                {
                    return false;
                }
                return r.Result;
            }

            return false;
        }

        /// <summary>
        /// When true, every AddUserPinAsync overload must pass IsUseCheckPermission before it
        /// touches the MapRT, or it returns an empty result.
        /// </summary>
        private bool UseCheckPermission
        {
            get;
        }

        /// <summary>
        /// Checks in a fixed order and stops at the first failure: GPS must be on, then the network
        /// string must be non-blank, then platform permission must be granted.
        /// </summary>
        private async Task<bool> IsUseCheckPermission()
        {
            if (!await IsGpsOpened())
            {
                return false;
            }
            return await ReCheckingLocationPermissionCore();
        }

        /// <summary>
        /// Returns true only when a previous location exists and the new UserLocation differs from
        /// it in latitude or longitude. The first call stores the location and returns false. A
        /// null UserLocation leaves the stored value alone and returns false. For example, a
        /// previous (22.3, 114.1) and a new (22.3, 114.2) return true and store the new pair.
        /// </summary>
        private static bool CreatePrevUserLocation(MapRT mapRt)
        {
            var ret = false;
            if (PrevUserLocation is null)
            {
                if (mapRt.UserLocation != null)
                {
                    PrevUserLocation = new Microsoft.Maui.Devices.Sensors.Location(mapRt.UserLocation);
                }
            }
            else
            {
                if (mapRt.UserLocation != null)
                {
                    // Exact double comparison, so any change at all, however small, counts as a
                    // move.
                    if (
                        mapRt.UserLocation.Latitude != PrevUserLocation.Latitude ||
                        mapRt.UserLocation.Longitude != PrevUserLocation.Longitude
                        )
                    {
                        ret = true;
                    }
                    // Stores a fresh Location built from the current one, whether or not the user
                    // moved.
                    PrevUserLocation = new Microsoft.Maui.Devices.Sensors.Location(mapRt.UserLocation);
                }
            }
            return ret;
        }

        /// <summary>
        /// When the user has moved, any existing user pin is removed first, so the second lookup
        /// returns null and the caller draws a new pin. When the user has not moved, an existing
        /// pin is returned and the caller keeps it.
        /// </summary>
        private PinResult IsFindUserPin(MapView mapView, bool notSame)
        {
            if (notSame)
            {
                var old = new PinResult()
                {
                    Layer = MapRT.FindUserPin(mapView, YourLocationString()),
                };
                if (old.Layer != null)
                {
                    RemoveUserPin(mapView);
                }
            }
            var result = new PinResult()
            {
                Layer = MapRT.FindUserPin(mapView, YourLocationString()),
            };
            return result;
        }

        /// <summary>
        /// This localised text is both the user pin's title and the key that FindUserPin,
        /// RemoveUserPin and RemoveUserLayer match on, so pins made under one language stop
        /// matching after the resource text changes.
        /// </summary>
        public string YourLocationString()
        {
            return Res.Get(BusLang.YourLocation);
        }

        /// <summary>
        /// True for the listed network and nearby menus. AddLayersToMap_StationPins then labels
        /// every pin with the first and last station addresses of the whole list. Every other menu,
        /// including unlisted values, gets false and uses each station's own Description.
        /// </summary>
        private static bool IsChangeStartStation(ResMenuTraffices trafficeTypes)
        {
            bool isChangeStartStation;
            switch (trafficeTypes)
            {
                case ResMenuTraffices.TrafficeNetworkAll:
                case ResMenuTraffices.TrafficeNetworkCTB:
                case ResMenuTraffices.TrafficeNetworkKMB:
                case ResMenuTraffices.TrafficeNetworkLWB:
                case ResMenuTraffices.StationNetworkAll:
                case ResMenuTraffices.StationNetworkCTB:
                case ResMenuTraffices.StationNetworkKMB:
                case ResMenuTraffices.StationNetworkLWB:
                case ResMenuTraffices.NearbyTrafficeNetwork:
                case ResMenuTraffices.NearbyStationNetwork:
                    isChangeStartStation = true;
                    break;
                case ResMenuTraffices.TrafficeNetworkNLB:
                case ResMenuTraffices.StationNetworkNLB:
                case ResMenuTraffices.Image:
                case ResMenuTraffices.EVCS:
                case ResMenuTraffices.TrafficCount:
                case ResMenuTraffices.ETA:
                    isChangeStartStation = false;
                    break;
                default:
                    isChangeStartStation = false;
                    break;
            }
            return isChangeStartStation;
        }

        /// <summary>
        /// Builds the callout text for one station from the current TrafficeMenu, not from the menu
        /// argument passed to AddLayersToMap_StationPins. The index numbers titles only in the
        /// charging-station branch. Each branch trims both strings, which drops the trailing
        /// newline many titles end with.
        /// </summary>
        private PinStrings FormatPinStringsStation(Station v, string startStationSrc, string lastStationSrc, int index)
        {
            // 定義
            var ret = new PinStrings();
            // Separators for the labels: "." after a number, ":" after an index, and ": " between
            // a label and its value.
            var s1 = '.'.ToString();
            var s2 = ':'.ToString();
            var s3 = ' '.ToString();
            var s4 = s2 + s3;
            // 出力用
            string title;
            string subTitle;
            // 作業用
            var startStation = string.Empty + startStationSrc;
            var lastStation = string.Empty;
            switch (TrafficeMenu)
            {
                case ResMenuTraffices.EVCS:
                    {
                        if (!string.IsNullOrWhiteSpace(v.Num))
                        {
                            // Index 1 or more yields a prefix such as "3. Name"; AddPinsPrivate
                            // passes -1, so only charging-station pins are numbered.
                            if (index >= 1)
                            {
                                title = string.Empty + index.ToString() + s1 + s3 + v.Name;
                            }
                            else
                            {
                                title = string.Empty + v.Name;
                            }
                            subTitle = FormatSubTitleEvcs(v);
                        }
                        else
                        {
                            if (index >= 1)
                            {
                                title = string.Empty + index.ToString() + s1 + s3 + v.Name;
                            }
                            else
                            {
                                title = string.Empty + v.Name;
                            }
                            subTitle = FormatSubTitleEvcs(v);
                        }
                        ret.Title = (string.Empty + title).Trim();
                        ret.SubTitle = (string.Empty + subTitle).Trim();
                        break;
                    }
                case ResMenuTraffices.NearbyStationNetwork:
                    {
                        // On the nearby page the callout shows only the address, with an empty
                        // subtitle.
                        if (IsNearbyPage)
                        {
                            title = string.Empty + v.Address;
                            subTitle = string.Empty;
                        }
                        else
                        {
                            // Three lines are built: the index with a colon, then district, then
                            // address, each as "label: value"; the trailing newline is removed by
                            // Trim below.
                            title = string.Empty + v.Index + s2 + Environment.NewLine +
                          Res.Get(BusLang.District) + s4 + v.District + Environment.NewLine +
                          Res.Get(BusLang.Address) + s4 + v.Address + Environment.NewLine;
                            lastStation = string.Empty + lastStationSrc;
                            // The route lines show lastStationSrc and startStationSrc as received;
                            // for the network menus these are the list's last and first addresses.
                            subTitle = string.Empty +
                              Res.Get(BusLang.GoToNearestStop) + s4 + lastStation + Environment.NewLine +
                              Res.Get(BusLang.To) + s4 + startStation + Environment.NewLine +
                              Res.Get(BusLang.ConnectsTo) + s4 + lastStation;
                        }
                        ret.Title = (string.Empty + title).Trim();
                        ret.SubTitle = (string.Empty + subTitle).Trim();
                        break;
                    }
                case ResMenuTraffices.StationNetworkAll:
                    {
                        // The district label here comes from ResKey, not BusLang, unlike the
                        // nearby branch above.
                        title = string.Empty + v.Index + s2 + Environment.NewLine +
                          Res.Get(ResKey.District) + s4 + v.District + Environment.NewLine +
                          Res.Get(BusLang.Address) + s4 + v.Address + Environment.NewLine;
                        lastStation = string.Empty + lastStationSrc;
                        subTitle = string.Empty +
                          Res.Get(BusLang.GoToNearestStop) + s4 + lastStation + Environment.NewLine +
                          Res.Get(BusLang.To) + s4 + startStation + Environment.NewLine +
                          Res.Get(BusLang.ConnectsTo) + s4 + lastStation;
                        ret.Title = (string.Empty + title).Trim();
                        ret.SubTitle = (string.Empty + subTitle).Trim();
                        break;
                    }
                case ResMenuTraffices.TrafficeNetworkAll:
                case ResMenuTraffices.TrafficeNetworkCTB:
                case ResMenuTraffices.TrafficeNetworkKMB:
                case ResMenuTraffices.StationNetworkCTB:
                case ResMenuTraffices.StationNetworkKMB:
                case ResMenuTraffices.NearbyTrafficeNetwork:
                    {
                        // The nearby page shortens these pins to the address alone; otherwise the
                        // subtitle adds the provider line between the route lines.
                        if (IsNearbyPage)
                        {
                            title = string.Empty + v.Address;
                            subTitle = string.Empty;
                        }
                        else
                        {
                            title = string.Empty + v.Index + s2 + Environment.NewLine +
                          Res.Get(BusLang.Address) + s4 + v.Address + Environment.NewLine +
                          Res.Get(BusLang.District) + s4 + v.Num + Environment.NewLine;
                            lastStation = string.Empty + lastStationSrc;
                            subTitle = string.Empty +
                              Res.Get(BusLang.GoToNearestStop) + s3 + lastStation + Environment.NewLine +
                              Res.Get(BusLang.BusServiceProvider) + s4 + v.Provider + Environment.NewLine +
                              Res.Get(BusLang.To) + s4 + startStation + Environment.NewLine +
                              Res.Get(BusLang.ConnectsTo) + s4 + lastStation;
                        }
                        ret.Title = (string.Empty + title).Trim();
                        ret.SubTitle = (string.Empty + subTitle).Trim();
                        break;
                    }
                case ResMenuTraffices.TrafficeNetworkLWB:
                    {
                        // Both variants keep the route lines and the stop-name line; the
                        // nearby-page variant drops the third title line that shows v.Num.
                        if (IsNearbyPage)
                        {
                            title = string.Empty + v.Index + s2 + Environment.NewLine +
                          Res.Get(BusLang.Address) + s4 + v.Address + Environment.NewLine;
                            lastStation = string.Empty + lastStationSrc;
                            subTitle = string.Empty +
                              Res.Get(BusLang.GoToNearestStop) + s3 + lastStation + Environment.NewLine +
                              Res.Get(BusLang.To) + s4 + startStation + Environment.NewLine +
                              Res.Get(BusLang.ConnectsTo) + s4 + lastStation + Environment.NewLine +
                              Res.Get(BusLang.StopName) + s4 + v.Description;
                        }
                        else
                        {
                            title = string.Empty + v.Index + s2 + Environment.NewLine +
                          Res.Get(BusLang.Address) + s4 + v.Address + Environment.NewLine +
                          Res.Get(BusLang.StopCode) + s4 + v.Num + Environment.NewLine;
                            lastStation = string.Empty + lastStationSrc;
                            subTitle = string.Empty +
                              Res.Get(BusLang.GoToNearestStop) + s3 + lastStation + Environment.NewLine +
                              Res.Get(BusLang.To) + s4 + startStation + Environment.NewLine +
                              Res.Get(BusLang.ConnectsTo) + s4 + lastStation + Environment.NewLine +
                              Res.Get(BusLang.StopName) + s4 + v.Description;
                        }
                        ret.Title = (string.Empty + title).Trim();
                        ret.SubTitle = (string.Empty + subTitle).Trim();
                        break;
                    }
                case ResMenuTraffices.StationNetworkLWB:
                    {
                        // Same layout as the other network branch but without the provider line.
                        title = string.Empty + v.Index + s2 + Environment.NewLine +
                          Res.Get(BusLang.Address) + s4 + v.Address + Environment.NewLine +
                          Res.Get(BusLang.District) + s4 + v.Num + Environment.NewLine;
                        lastStation = string.Empty + lastStationSrc;
                        subTitle = string.Empty +
                          Res.Get(BusLang.GoToNearestStop) + s3 + lastStation + Environment.NewLine +
                          Res.Get(BusLang.To) + s4 + startStation + Environment.NewLine +
                          Res.Get(BusLang.ConnectsTo) + s4 + lastStation;
                        ret.Title = (string.Empty + title).Trim();
                        ret.SubTitle = (string.Empty + subTitle).Trim();
                        break;
                    }
                // Snapshot-image and unlisted menus show just the index and the address, with no
                // subtitle.
                case ResMenuTraffices.Image:
                    {
                        title = string.Empty + v.Index + s2 + Environment.NewLine + v.Address;
                        subTitle = string.Empty;
                        ret.Title = (string.Empty + title).Trim();
                        ret.SubTitle = (string.Empty + subTitle).Trim();
                        break;
                    }
                default:
                    {
                        title = string.Empty + v.Index + s2 + Environment.NewLine + v.Address;
                        subTitle = string.Empty;
                        ret.Title = (string.Empty + title).Trim();
                        ret.SubTitle = (string.Empty + subTitle).Trim();
                        break;
                    }
            }
            return ret;
        }

        /// <summary>
        /// Builds snapshot-image callout text. The Image menu shows the description in the title
        /// and location and district in the subtitle. Any other menu uses lastStation as the
        /// subtitle, and AddPinsToMap fills that with the item's SplitedDescription.
        /// </summary>
        private PinStrings FormatPinStringsTsi(TrafficSnapshotImage v, string? startStation, string lastStation, int index)
        {
            // 定義
            var ret = new PinStrings();
            var s2 = ':'.ToString();
            var s3 = ' '.ToString();
            var s4 = s2 + s3;

            string title;
            if (TrafficeMenu == ResMenuTraffices.Image)
            {
                title = string.Empty + v.Index + s2 + Environment.NewLine + v.SplitedDescription;
                var subTitle = string.Empty + Res.Get(BusLang.Location) + s4 + v.Region + Environment.NewLine +
                  Res.Get(ResKey.District) + s4 + v.District;
                ret.Title = (string.Empty + title).Trim();
                ret.SubTitle = (string.Empty + subTitle).Trim();
            }
            else
            {
                title = string.Empty + v.Index + s2 + Environment.NewLine + v.SplitedDescription;
                var subTitle = string.Empty + lastStation;
                ret.Title = (string.Empty + title).Trim();
                ret.SubTitle = (string.Empty + subTitle).Trim();
            }

            return ret;
        }

        /// <summary>
        /// A value of -1 or more from the idiom resource named by PinFontSize is truncated to int,
        /// so 18.7 becomes 18. Only when the resource gives a value below that do the fixed sizes
        /// apply: watch 17, TV, desktop and tablet 30, phone 26, anything else 22.
        /// </summary>
        protected int FontSizeCalloutUnit
        {
            get
            {
                double fv = ResourcesReseterBase.GetResourceDictionaryOnIdiomDouble(PinFontSize);
                if (fv > -1)
                {
                    return (int)fv;
                }

                if (AppHelper.Idioms.Watch)
                {
                    return 17;
                }
                else
                {
                    var dt = 30;
                    if (AppHelper.Idioms.TV)
                    {
                        return dt;
                    }
                    else if (AppHelper.Idioms.Desktop)
                    {
                        return dt;
                    }
                    else if (AppHelper.Idioms.Tablet)
                    {
                        return dt;
                    }
                    else if (AppHelper.Idioms.Phone)
                    {
                        return (dt - 4);
                    }
                    else if (AppHelper.Idioms.Watch)
                    {
                        return (dt - 11);
                    }
                    else
                    {
                        return (dt - 8);
                    }
                }
            }
        }

        /// <summary>
        /// Charging-station variant of the same rule, using the resource named by PinFontSizeEvcs.
        /// The fallbacks are watch 16, desktop and tablet 26, phone 22, and anything else, TV
        /// included, 18.
        /// </summary>
        protected int FontSizeCalloutUnitEvcs
        {
            get
            {
                double fv = ResourcesReseterBase.GetResourceDictionaryOnIdiomDouble(PinFontSizeEvcs);
                if (fv > -1)
                {
                    return (int)fv;
                }

                if (AppHelper.Idioms.Watch)
                {
                    return 16;
                }
                else
                {
                    var dt = 26;
                    if (AppHelper.Idioms.Desktop)
                    {
                        return dt;
                    }
                    else if (AppHelper.Idioms.Tablet)
                    {
                        return dt;
                    }
                    else if (AppHelper.Idioms.Phone)
                    {
                        return (dt - 4);
                    }
                    else if (AppHelper.Idioms.Watch)
                    {
                        return (dt - 11);
                    }
                    else
                    {
                        return (dt - 8);
                    }
                }
            }
        }

        /// <summary>
        /// When true and a user point is known, tapping a list item recentres on the user rather
        /// than on the item.
        /// </summary>
        protected abstract bool IsMapListViewItemClickedToUserLocation { get; }

        /// <summary>
        /// Resource key looked up by FontSizeCalloutUnit.
        /// </summary>
        protected abstract string PinFontSize { get; }

        /// <summary>
        /// Resource key looked up by FontSizeCalloutUnitEvcs.
        /// </summary>
        protected abstract string PinFontSizeEvcs { get; }

        /// <summary>
        /// Default callout font size for list and user pins; FontSwitchIdiom replaces it on
        /// watches.
        /// </summary>
        protected abstract int FontSizeCallout();

        protected abstract int FontSizeCalloutWatch();

        /// <summary>
        /// Default callout font size for charging-station pins; FontSwitchIdiomEvcs replaces it on
        /// watches.
        /// </summary>
        protected abstract int FontSizeCalloutEvcs();

        protected abstract int FontSizeCalloutWatchEvcs();

        /// <summary>
        /// Switches several station branches in FormatPinStringsStation to a shorter, address-only
        /// callout.
        /// </summary>
        public abstract bool IsNearbyPage { get; set; }

        /// <summary>
        /// Chooses the formatting branch in both pin-text formatters.
        /// </summary>
        protected abstract ResMenuTraffices TrafficeMenu { get; }

        /// <summary>
        /// Scale passed to every list pin and to the user pin made without an explicit scale.
        /// </summary>
        protected abstract float MapPinSize { get; }

        /// <summary>
        /// 逾時秒數
        /// </summary>
        protected abstract int LocationTimeOutSeconds { get; }

        /// <summary>
        /// Fill colours chosen by ColorSwitch: Start green, End gold, Selected deep pink, anything
        /// else medium blue.
        /// </summary>
        private Color StartBackColorForms
        {
            get;
        } = Colors.Green;

        private Color EndBackColorForms
        {
            get;
        } = Colors.Gold;

        private Color DefaultBackColorForms
        {
            get;
        } = Colors.MediumBlue;

        private Color SelectedBackColorForms
        {
            get;
        } = Colors.DeepPink;

        /// <summary>
        /// Returns MapPinSize as is on every idiom.
        /// </summary>
        public float ScaleSwitchIdiom()
        {
            float scale = MapPinSize;
            return scale;
        }

        /// <summary>
        /// Uses the watch-specific callout size on watches and the general one everywhere else.
        /// </summary>
        public int FontSwitchIdiom()
        {
            int fontSize = FontSizeCallout();
            if (AppHelper.Idioms.Watch)
            {
                fontSize = FontSizeCalloutWatch();
            }
            return fontSize;
        }

        /// <summary>
        /// Charging-station counterpart of FontSwitchIdiom.
        /// </summary>
        public int FontSwitchIdiomEvcs()
        {
            int fontSize = FontSizeCalloutEvcs();
            if (AppHelper.Idioms.Watch)
            {
                fontSize = FontSizeCalloutWatchEvcs();
            }
            return fontSize;
        }

        /// <summary>
        /// Maps a provider to its MapsuiDefs colour; any value not listed falls back to the None
        /// colour.
        /// </summary>
        private static Color SetStationFeaBackMSColor(ProviderType pType)
        {
            switch (pType)
            {
                case ProviderType.CLP:
                    return MapsuiDefs.MSColor_CLP;

                case ProviderType.HKE:
                    return MapsuiDefs.MSColor_HKE;

                case ProviderType.Others:
                    return MapsuiDefs.MSColor_Others;

                default:
                    return MapsuiDefs.MSColor_None;
            }
        }

        /// <summary>
        /// Title and subtitle pair passed from the formatters to MapsuiMauis.CreatePin.
        /// </summary>
        private class PinStrings
        {
            internal string Title
            {
                get; set;
            } = null!;

            internal string SubTitle
            {
                get; set;
            } = null!;
        }

        /// <summary>
        /// Provider, station type and colour worked out together for one charging station by
        /// ProvideBackMSColorSwitch.
        /// </summary>
        private class ProviderTypeMSColor
        {
            internal ProviderType ProviderType
            {
                get; set;
            }

            internal Color Color
            {
                get; set;
            } = null!;

            internal StationType StationType
            {
                get; set;
            }
        }

        /// <summary>
        /// Compares Provider exactly and case-sensitively with the names of three ProviderType
        /// members. With no match, ProviderType keeps its default, the enum's zero value, and the
        /// colour comes from that. The station type is taken from SplitType and passed through
        /// SRun.CorrectStationType.
        /// </summary>
        private static ProviderTypeMSColor ProvideBackMSColorSwitch(Station v)
        {

            var ret = new ProviderTypeMSColor();
            if (
                v.Provider == ProviderType.CLP.ToString()
                )
            {
                ret.ProviderType = ProviderType.CLP;
            }
            if (
                v.Provider == ProviderType.HKE.ToString()
                )
            {
                ret.ProviderType = ProviderType.HKE;
            }
            if (
                v.Provider == ProviderType.Others.ToString()
                )
            {
                ret.ProviderType = ProviderType.Others;
            }
            var st = v.SplitType();
            ret.StationType = SRun.CorrectStationType(st);
            ret.Color = SetStationFeaBackMSColor(ret.ProviderType);
            return ret;
        }

        /// <summary>
        /// Eight "label: value" lines for a charging station. The provider code goes through
        /// Res.GetProviderEvcs and the number is trimmed with StrUtils.Trim.
        /// </summary>
        private string FormatSubTitleEvcs(Station v)
        {
            var s2 = ':'.ToString();
            var s3 = ' '.ToString();
            var s4 = s2 + s3;
            return string.Empty +
                          Res.Get(BusLang.ParkingLotId) + s4 + StrUtils.Trim(v.Num) + Environment.NewLine +
                          Res.Get(ResKey.District) + s4 + v.District + Environment.NewLine +
                          Res.Get(BusLang.Location) + s4 + v.Area + Environment.NewLine +
                          Res.Get(BusLang.ServiceProvider) + s4 + Res.GetProviderEvcs(v.Provider) + Environment.NewLine +
                          Res.Get(BusLang.Mode) + s4 + v.Type + Environment.NewLine +
                          Res.Get(BusLang.Name) + s4 + v.Name + Environment.NewLine +
                          Res.Get(BusLang.EvcsAddress) + s4 + v.Address + Environment.NewLine +
                          Res.Get(BusLang.ParkingNo) + s4 + v.ParkingNo;
        }

        /// <summary>
        /// Turns ToFlag's result into a fill colour; Normal and any unlisted value use the default
        /// blue.
        /// </summary>
        private Color ColorSwitch(PointColorType colorType)
        {
            Color color;
            switch (colorType)
            {
                case PointColorType.Start:
                    color = StartBackColorForms;
                    break;
                case PointColorType.End:
                    color = EndBackColorForms;
                    break;
                case PointColorType.Selected:
                    color = SelectedBackColorForms;
                    break;
                default:
                    color = DefaultBackColorForms;
                    break;
            }
            return color;
        }

        /// <summary>
        /// Runs entirely inside SRunBase.UIMainThread. It creates one callout pin for a Station or
        /// a TrafficSnapshotImage and adds it to MapRT.GetPins(mapView). Any other T does nothing.
        /// If GetPins returns null, the pin is built but never added.
        /// </summary>
        private void AddPinsPrivate<T>(
            MapView mapView,
            MapRT result,
            T stationOrTsi,
            string startStation,
            string lastStation,
            PointColorType colorType
            )
        {
            SRunBase.UIMainThread(() =>
            {
                // 入力確定
                object? inData = null;
                // btType records which input type matched: 0 for Station, 1 for snapshot image, -1
                // for neither, which returns at once.
                int btType = -1;
                if (stationOrTsi is Station sn)
                {
                    btType = 0;
                    inData = sn;
                }
                if (stationOrTsi is TrafficSnapshotImage tsi)
                {
                    btType = 1;
                    inData = tsi;
                }
                if (btType < 0)
                {
                    return;
                }
                if (btType == 0)
                {
                    if (inData is null)
                    {
                        return;
                    }
                }
                else if (btType == 1)
                {
                    if (inData is null)
                    {
                        return;
                    }
                }
                else
                {
                    return;
                }
                var backColor = ColorSwitch(colorType);
                // ビュー用情報
                var scale = ScaleSwitchIdiom();
                var fontSize = FontSwitchIdiom();
                if (inData is Station sn3)
                {
                    // Index -1 keeps the title unnumbered; the station is passed as the pin's data
                    // object.
                    var pinStrings = FormatPinStringsStation(sn3, startStation, lastStation, -1);
                    var pin = MapsuiMauis.CreatePin(mapView, sn3.Latitude, sn3.Longitude, pinStrings.Title, pinStrings.SubTitle, backColor, sn3, scale);
                    if (pin != null)
                    {
                        // The company icon is applied before the callout is created, so the
                        // callout is built for the icon pin.
                        SetPinsIcon(sn3, pin);
                        MapsuiMauis.CreateCallout(pin, CalloutType.Detail, fontSize, false);
                        MapRT.GetPins(mapView)?.Add(pin);
                    }
                }
                else if (inData is TrafficSnapshotImage tsi3)
                {
                    var pinStrings = FormatPinStringsTsi(tsi3, startStation, lastStation, -1);
                    var pin = MapsuiMauis.CreatePin(mapView, tsi3.Latitude, tsi3.Longitude, pinStrings.Title, pinStrings.SubTitle, backColor,
                        tsi3, scale);
                    if (pin != null)
                    {
                        MapsuiMauis.CreateCallout(pin, CalloutType.Detail, fontSize, false);
                        MapRT.GetPins(mapView)?.Add(pin);
                    }
                }
            });
        }

        /// <summary>
        /// A null icon leaves the pin as a plain coloured pin; otherwise it switches to an icon
        /// type at MapSuiRun's icon scale.
        /// </summary>
        private void SetPinIcon(Pin pin, byte[]? icon)
        {
            if (icon != null)
            {
                pin.Scale = MapSuiRun.ScalePin;
                pin.Type = PinType.Icon;
                pin.Icon = icon;
            }
        }

        /// <summary>
        /// Returns null when either coordinate is NaN, infinite or zero, so a point exactly on the
        /// equator or the prime meridian gets no pin. Otherwise it builds a red pin titled with
        /// YourLocationString at MapPinSize scale.
        /// </summary>
        private Pin CreateUserPin(
            MapView mapView,
            double latitude, double longitude
            )
        {
            if (Mapsui.Extensions.DoubleExtensions.IsNanOrInfOrZero(latitude))
            {
                return null!;
            }
            if (Mapsui.Extensions.DoubleExtensions.IsNanOrInfOrZero(longitude))
            {
                return null!;
            }
            var scale = ScaleSwitchIdiom();
            var fontSize = FontSwitchIdiom();
            var pinParam = new PinParamValue
            {
                Latitude = latitude,
                Longitude = longitude,
                Title = YourLocationString(),
                SubTitle = string.Empty,
                PinColor = Colors.Red,
                Scale = scale,
            };
            // The parameter object is its own Tag, so the pin's data carries its own coordinates
            // and title.
            pinParam.Tag = pinParam;
            var pin = MapsuiMauis.CreateUser(mapView, pinParam, fontSize);
            return pin;
        }

        /// <summary>
        /// Places the user pin at given coordinates without asking GPS. Result.Layer is set only
        /// when a new pin is made, and ResultType becomes Error when CreateUserPin rejects the
        /// coordinates. Any exception returns whatever the result holds by then.
        /// </summary>
        public async Task<PinResult> AddUserPinAsync(
                MapView mapView,
                MapRT mapRt,
                double lat,
                double lon
            )
        {
            var result = new PinResult();
            try
            {
                if (mapRt is null)
                {
                    return result;
                }
                if (UseCheckPermission)
                {
                    if (!await IsUseCheckPermission())
                    {
                        return result;
                    }
                }
                // UserLocation is cleared first, so if the next line throws it stays null rather
                // than keeping an old value.
                mapRt.UserLocation = null!;
                mapRt.UserLocation = new Microsoft.Maui.Devices.Sensors.Location(lat, lon);
                result.GpsLocation = new Microsoft.Maui.Devices.Sensors.Location(lat, lon);
                if (result.GpsLocation == null)
                {
                    result.ResultType = GpsLocationResultType.Failed;
                    return result;
                }
                if (mapRt.UserLocation != null)
                {
                    // Note the longitude-first order of FromLonLat; UserPointHome is later the
                    // centre for taps and the origin for CalcMaxDistance.
                    mapRt.UserPointHome = MapRT.FromLonLat(mapRt.UserLocation.Longitude, mapRt.UserLocation.Latitude);
                }
                // This must follow the UserLocation update, because CreatePrevUserLocation
                // compares that new value with the stored one.
                var notSame = CreatePrevUserLocation(mapRt);
                var pr = IsFindUserPin(mapView, notSame);
                // A null layer means either no user pin existed or IsFindUserPin just removed it
                // because the position changed.
                if (pr.Layer is null)
                {
                    var pin = CreateUserPin(
                        mapView, lat, lon
                        );
                    if (pin is null)
                    {
                        result.ResultType = GpsLocationResultType.Error;
                        return result;
                    }
                    result.Layer = pin;
                }
            }
            catch
            {
                return result;
            }
            return result;
        }

        /// <summary>
        /// GPS variant. It asks the Android or WinUI location hook, and any other platform leaves
        /// location null and returns an empty result. The hook's ResultType is copied, and None,
        /// Failed or Error stop it before the map state changes. The rest matches the coordinate
        /// overload.
        /// </summary>
        public async Task<PinResult> AddUserPinAsync(
                MapView mapView,
                MapRT mapRt
            )
        {
            var result = new PinResult();
            try
            {
                if (mapRt is null)
                {
                    return result;
                }
                if (UseCheckPermission)
                {
                    if (!await IsUseCheckPermission())
                    {
                        return result;
                    }
                }
                // Cleared before the lookup, so any early return below leaves the MapRT without a
                // user location.
                mapRt.UserLocation = null!;
                IGpsLocationResult? location = null;
                if (AppHelper.Platforms.Android)
                {
                    location = await GetCurrentLocation(
                        InsAndroidMethods,
                        GpsLocationAccuracy,
                        LocationTimeOutSeconds);
                }
                if (AppHelper.Platforms.WinUI)
                {
                    location = await GetCurrentLocation(
                        InsWndMethods,
                        GpsLocationAccuracy,
                        LocationTimeOutSeconds);
                }
                if (location is null)
                {
                    return result;
                }
                result.ResultType = location.ResultType;
                // IsNoneOrFailedOrError stops on any unsuccessful outcome while keeping that
                // ResultType in the returned result.
                if (GpsLocationResult.IsNoneOrFailedOrError(result.ResultType))
                {
                    return result;
                }
                var loc = location.Location;
                if (loc != null)
                {
                    // Only latitude and longitude are copied into the stored locations.
                    mapRt.UserLocation = new Microsoft.Maui.Devices.Sensors.Location(loc.Latitude, loc.Longitude);
                    result.GpsLocation = new Microsoft.Maui.Devices.Sensors.Location(loc.Latitude, loc.Longitude);
                }
                else
                {
                    result.ResultType = GpsLocationResultType.Failed;
                    return result;
                }
                if (result.GpsLocation == null)
                {
                    result.ResultType = GpsLocationResultType.Failed;
                    return result;
                }
                if (mapRt.UserLocation != null)
                {
                    mapRt.UserPointHome = MapRT.FromLonLat(mapRt.UserLocation.Longitude, mapRt.UserLocation.Latitude);
                }
                var notSame = CreatePrevUserLocation(mapRt);
                var pr = IsFindUserPin(mapView, notSame);
                if (pr.Layer is null)
                {
                    // loc is known non-null here, because the null case returned as Failed above.
                    var pin = CreateUserPin(mapView, loc.Latitude, loc.Longitude
                        );
                    if (pin is null)
                    {
                        result.ResultType = GpsLocationResultType.Error;
                        return result;
                    }
                    result.Layer = pin;
                }
            }
            catch
            {
                return result;
            }
            return result;
        }

        /// <summary>
        /// Charging-station counterpart of AddPinsPrivate, run on the UI thread. It numbers titles
        /// with index, takes the colour from backColor, uses the Evcs font size and sets no company
        /// icon. Its pin data is a PinTag wrapping the item with "Evcs" in Tag2, so code reading
        /// pin data must handle both this wrapper and the bare items from AddPinsPrivate.
        /// </summary>
        private void AddPinsPrivateEvcs<T>(
            MapView mapView,
            MapRT result,
            T stationOrTsi,
            int index,
            string title,
            string subTitle,
            Color backColor
            )
        {
            SRunBase.UIMainThread(() =>
            {
                // 入力確定
                object? inData = null;
                int btType = -1;
                if (stationOrTsi is Station sn)
                {
                    btType = 0;
                    inData = sn;
                }
                if (stationOrTsi is TrafficSnapshotImage tsi)
                {
                    btType = 1;
                    inData = tsi;
                }
                if (btType < 0)
                {
                    return;
                }
                if (btType == 0)
                {
                    if (inData is null)
                    {
                        return;
                    }
                }
                else if (btType == 1)
                {
                    if (inData is null)
                    {
                        return;
                    }
                }
                else
                {
                    return;
                }
                // Empty route text makes the EVCS branch of FormatPinStringsStation rely on
                // FormatSubTitleEvcs alone.
                var startStation = string.Empty;
                var lastStation = string.Empty;
                var scale = ScaleSwitchIdiom();
                var fontSizeVal = FontSwitchIdiomEvcs();

                if (inData is Station sn3)
                {
                    var pinStrings = FormatPinStringsStation(sn3, startStation, lastStation, index);
                    var tagData = new PinTag { Tag1 = sn3, Tag2 = "Evcs" };
                    var pin = MapsuiMauis.CreatePin(mapView, sn3.Latitude, sn3.Longitude, pinStrings.Title, pinStrings.SubTitle, backColor, tagData, scale);
                    if (pin != null)
                    {
                        MapsuiMauis.CreateCallout(pin, CalloutType.Detail, fontSizeVal, false);
                        MapRT.GetPins(mapView)?.Add(pin);
                    }
                }
                else if (inData is TrafficSnapshotImage tsi3)
                {
                    var pinStrings = FormatPinStringsTsi(tsi3, startStation, lastStation, index);
                    var tagData = new PinTag { Tag1 = tsi3, Tag2 = "Evcs" };
                    var pin = MapsuiMauis.CreatePin(mapView, tsi3.Latitude, tsi3.Longitude, pinStrings.Title, pinStrings.SubTitle,
                        backColor, tagData, scale);
                    if (pin != null)
                    {
                        MapsuiMauis.CreateCallout(pin, CalloutType.Detail, fontSizeVal, false);
                        MapRT.GetPins(mapView)?.Add(pin);
                    }
                }
            });
        }

        /// <summary>
        /// Draws one numbered pin per charging station whose point projects. A null list throws
        /// when enumerated. An empty list sets PointHome to default(MPoint), which is null. Display
        /// flags are read once before the loop, so changing them mid-draw has no effect.
        /// </summary>
        public void AddLayersToMapEvcs(
            MapView mapView,
            MapRT result,
            IList<Station> list
            )
        {
            if (result is null)
            {
                return;
            }
            if (mapView is null)
            {
                return;
            }
            if (mapView.Map is null)
            {
                return;
            }
            if (mapView.Map.Navigator is null)
            {
                return;
            }
            var isProvider = IsMapDisplayProvider;
            var isShortType = IsMapDisplayShortType;
            // The first projected point becomes PointHome after the loop, so a pending ToHome can
            // target the start of the list.
            var depPlace = default(MPoint);
            var index = 0;
            foreach (var v in list)
            {
                var point = MapRT.FromLonLat(v.Longitude, v.Latitude);
                // 開始位置を記録
                if (point != null)
                {
                    if (index == 0)
                    {
                        depPlace = point;
                    }
                    var msc = ProvideBackMSColorSwitch(v);
                    // A numeric Num such as "125" becomes id 125 and the title text "125". Any
                    // other Num keeps its text, and the feature string is built from the
                    // zero-based loop index instead, while the pin number is index + 1.
                    if (StrUtils.IsLongNumeric(v.Num))
                    {
                        var id = StrUtils.ToInt32(v.Num);
                        var evcsDesc = SRun.ToFeatureString(id, msc.ProviderType, msc.StationType, isProvider, isShortType);
                        AddPinsPrivateEvcs(
                            mapView,
                            result,
                            v,
                            index + 1,
                            string.Empty + id.ToString(),
                            evcsDesc,
                            msc.Color
                            );
                    }
                    else
                    {
                        var evcsDesc = SRun.ToFeatureString(index, msc.ProviderType, msc.StationType, isProvider, isShortType);
                        AddPinsPrivateEvcs(
                            mapView,
                            result,
                            v,
                            index + 1,
                            string.Empty + v.Num,
                            evcsDesc,
                            msc.Color
                            );
                    }
                    // Advances only for projected points, so pin numbers stay consecutive when a
                    // station is skipped.
                    index++;
                    // Blocks the calling thread between UI-thread pin requests.
                    Thread.Sleep(TaskDelayMills);
                }
            }
            result.PointHome = depPlace;
        }

        /// <summary>
        /// 站牌図標
        /// </summary>
        /// <param name="mapView"></param>
        /// <param name="result"></param>
        /// <param name="list"></param>
        public void AddLayersToMap_Station(
            MapView mapView,
            MapRT result,
            IList<Station> list
            )
        {
            AddLayersToMap_StationPins(
                mapView,
                result,
                list,
                TrafficeMenu
                );
        }

        /// <summary>
        /// 自位置図標除去
        /// </summary>
        /// <param name="mapView"></param>
        public void RemoveUserPin(
            MapView mapView
            )
        {
            if (mapView is null)
            {
                return;
            }
            if (mapView.Pins is null)
            {
                return;
            }
            if (mapView.Pins.Count <= 0)
            {
                return;
            }
            foreach (var v in mapView.Pins.ToList())
            {
                if (v != null && v is Pin pin)
                {
                    if (
                        pin.Label != null &&
                        StrUtils.Trim(pin.Label) == YourLocationString()
                        )
                    {
                        _ = mapView.Pins.Remove(v);
                    }
                }
            }
        }

        /// <summary>
        /// Removes layers whose Tag is a string equal, after trimming, to YourLocationString;
        /// layers with other Tag types are left alone.
        /// </summary>
        public void RemoveUserLayer(
            MapView mapView,
            MapRT MapRt
            )
        {
            if (MapRT.GetLayers(mapView) is null)
            {
                return;
            }
            if (MapRT.GetLayers(mapView).Count <= 0)
            {
                return;
            }
            foreach (var v in MapRT.GetLayers(mapView))
            {
                if (v.Tag is string tg)
                {
                    if (StrUtils.Trim(tg) == YourLocationString())
                    {
                        _ = MapRT.GetLayers(mapView).Remove(v);
                    }
                }
            }
        }

        /// <summary>
        /// 図標一覧描画
        /// </summary>
        /// <param name="mapView"></param>
        /// <param name="result"></param>
        /// <param name="list"></param>
        public void AddLayersToMap_StationPins(
            MapView mapView,
            MapRT result,
            IList<Station> list,
            ResMenuTraffices trafficeTypes
            )
        {
            // リスト未存在
            if (result is null)
            {
                return;
            }
            if (mapView is null)
            {
                return;
            }
            if (mapView.Map is null)
            {
                return;
            }
            if (mapView.Map.Navigator is null)
            {
                return;
            }
            // A null or empty list returns before PointHome is touched, so the previous home point
            // remains.
            if (list.IsNullOrEmpty())
            {
                return;
            }
            var depPlace = default(MPoint);
            var isChangeStartStation = IsChangeStartStation(trafficeTypes);
            var index = 0;
            foreach (var v in list)
            {
                var point = MapRT.FromLonLat(v.Longitude, v.Latitude);
                // 開始位置を記録
                if (point != null)
                {
                    if (index == 0)
                    {
                        depPlace = point;
                    }
                    // index counts projected points only, while list.Count is the full length, so
                    // a skipped point shifts which station reaches the End position.
                    var colorType = ToFlag(v, index, list.Count);
                    var st = string.Empty;
                    var ls = string.Empty + v.Description;
                    if (isChangeStartStation)
                    {
                        // list[0] and list[^1] are the raw first and last entries, whether or not
                        // their points projected.
                        st = string.Empty + list[0].Address;
                        ls = string.Empty + list[^1].Address;
                    }
                    AddPinsPrivate(
                        mapView,
                        result,
                        v,
                        st,
                        ls,
                        colorType
                        );
                    index++;
                    Thread.Sleep(TaskDelayMills);
                }
            }
            result.PointHome = depPlace;
        }

        /// <summary>
        /// AddLayersToMap image
        /// </summary>
        /// <param name="mapView"></param>
        /// <param name="result"></param>
        /// <param name="list">The list.</param>
        public void AddPinsToMap(MapView mapView, MapRT result, IList<TrafficSnapshotImage> list)
        {
            if (result is null)
            {
                return;
            }
            if (mapView is null)
            {
                return;
            }
            if (mapView.Map is null)
            {
                return;
            }
            if (mapView.Map.Navigator is null)
            {
                return;
            }
            if (list.IsNullOrEmpty())
            {
                return;
            }
            var depPlace = default(MPoint);
            var index = 0;
            foreach (var v in list)
            {
                var point = MapRT.FromLonLat(v.Longitude, v.Latitude);
                // 開始位置を記録
                if (point != null)
                {
                    if (index == 0)
                    {
                        depPlace = point;
                    }
                    var colorType = ToFlag(v, index, list.Count);
                    var ll = string.Empty + v.SplitedDescription;
                    var st = string.Empty;
                    AddPinsPrivate(
                        mapView,
                        result,
                        v,
                        st,
                        ll,
                        colorType
                        );
                    index++;
                    Thread.Sleep(TaskDelayMills);
                }
            }
            result.PointHome = depPlace;
        }

        /// <summary>
        /// Distance from UserPointHome to the projected point, divided by 1000 and rounded to two
        /// places away from zero. It returns the value only when it is above 0 and at most
        /// maxDistance. For example 1234.5 gives 1.23, which is returned for a maxDistance of 2 and
        /// gives null for 1. A result that rounds to 0.00 also gives null.
        /// </summary>
        public double? CalcMaxDistance(MapRT MapRt, double latitude, double longitude, double maxDistance)
        {
            if (MapRt is null)
            {
                return null;
            }
            var position = MapRT.FromLonLat(longitude, latitude);
            if (position is null)
            {
                return null;
            }
            if (MapRt.UserPointHome is null)
            {
                return null;
            }
            // Both points come from MapRT.FromLonLat, so the distance is measured in that
            // projection's units before dividing.
            var dis = (MapRt.UserPointHome.Distance(position)) / 1000d;
            if (dis > 0)
            {
                var ll = Math.Round(dis, 2, MidpointRounding.AwayFromZero);
                if (ll > 0 && ll <= maxDistance)
                {
                    return ll;
                }
            }
            return null;
        }

        /// <summary>
        /// Prefers the tapped object when it is a Station; otherwise it uses the first selected
        /// item. The choice is copied through the Station constructor, and this Station value
        /// selects the UI-thread CollectionView_ItemTapped overload.
        /// </summary>
        public void StationsView_ItemTapped(
            MapView mapView,
            object? e,
            MapRT MapRt,
            IList<Station>? SelectedItemList,
            int indexMapResolutions
            )
        {
            // ビュー一覧クリック項目選択
            Station? selectedItem = null;
            if (e is Station cst)
            {
                selectedItem = new Station(cst);
            }
            else if (SelectedItemList.IsNullOrEmpty() == false && SelectedItemList != null)
            {
                selectedItem = new Station(SelectedItemList[0]);
            }
            // 選択確認
            if (selectedItem is null)
            {
                return;
            }
            // 共通処理
            CollectionView_ItemTapped(mapView, MapRt, selectedItem, indexMapResolutions);
        }

        /// <summary>
        /// Snapshot-image tap: same selection rule as the station handler, but the copy goes to the
        /// DistrictBase overload, which runs directly on the calling thread.
        /// </summary>
        public void DatasView_ItemTapped(
            MapView mapView,
            object? e,
            MapRT MapRt,
            IList<TrafficSnapshotImage>? SelectedItemList,
            int indexMapResolutions
            )
        {
            // ビュー一覧クリック項目選択
            TrafficSnapshotImage? selectedItem = null;
            if (e is TrafficSnapshotImage cto)
            {
                selectedItem = new TrafficSnapshotImage(cto);
            }
            else if (SelectedItemList.IsNullOrEmpty() == false && SelectedItemList != null)
            {
                selectedItem = new TrafficSnapshotImage(SelectedItemList[0]);
            }
            // 選択確認
            if (selectedItem is null)
            {
                return;
            }
            // 共通処理
            CollectionView_ItemTapped(mapView, MapRt, selectedItem, indexMapResolutions);
        }

        /// <summary>
        /// Picks the target point: the user point when taps are set to recentre on the user and one
        /// is known, otherwise the item's projected point. With neither, ToHome returns without
        /// moving the map.
        /// </summary>
        public void CollectionView_ItemTapped(
            MapView mapView,
            MapRT MapRt,
            DistrictBase? inItem,
            int indexMapResolutions
            )
        {
            if (MapRt is null)
            {
                return;
            }
            // 選択確認
            MPoint? point = null;
            if (IsMapListViewItemClickedToUserLocation && MapRt.UserPointHome != null)
            {
                point = MapRt.UserPointHome;
            }
            if (point is null && inItem != null)
            {
                var item = inItem;
                var point2 = MapRT.FromLonLat(item.Longitude, item.Latitude);
                if (point2 != null)
                {
                    point = point2;
                }
            }
            // 共通処理
            ToHome(mapView, MapRt, point, indexMapResolutions);
        }

        /// <summary>
        /// Station overload of DatasView_ItemTapped; unlike StationsView_ItemTapped it returns
        /// early on a null MapRT before copying anything.
        /// </summary>
        public void DatasView_ItemTapped(
            MapView mapView,
            object? e,
            MapRT MapRt,
            IList<Station>? SelectedItemList,
            int indexMapResolutions
            )
        {
            if (MapRt is null)
            {
                return;
            }
            // ビュー一覧クリック項目選択
            Station? selectedItem = null;
            if (e is Station cto)
            {
                selectedItem = new Station(cto);
            }
            else if (SelectedItemList.IsNullOrEmpty() == false && SelectedItemList != null)
            {
                selectedItem = new Station(SelectedItemList[0]);
            }
            // 選択確認
            if (selectedItem is null)
            {
                return;
            }
            // 共通処理
            CollectionView_ItemTapped(mapView, MapRt, selectedItem, indexMapResolutions);
        }

        /// <summary>
        /// Same point choice as the DistrictBase overload, but queued through
        /// SRunBase.UIMainThread, so MapRt and UserPointHome are read when the queued action runs.
        /// </summary>
        public void CollectionView_ItemTapped(
            MapView mapView,
            MapRT MapRt,
            Station? inItem,
            int indexMapResolutions
            )
        {
            SRunBase.UIMainThread(() =>
            {
                if (MapRt is null)
                {
                    return;
                }
                // 選択確認
                MPoint? point = null;
                if (IsMapListViewItemClickedToUserLocation && MapRt.UserPointHome != null)
                {
                    point = MapRt.UserPointHome;
                }
                if (point is null && inItem != null)
                {
                    var item = inItem;
                    var point2 = MapRT.FromLonLat(item.Longitude, item.Latitude);
                    if (point2 != null)
                    {
                        point = point2;
                    }
                }
                // 共通処理
                ToHome(mapView, MapRt, point, indexMapResolutions);
            });
        }

        /// <summary>
        /// Moves the view to pt at the given resolution index, passing true as the final argument;
        /// a null MapRT or point does nothing.
        /// </summary>
        private static void ToHome(MapView mapView, MapRT MapRt, MPoint? pt, int indexMapResolutions)
        {
            if (MapRt is null)
            {
                return;
            }
            if (pt is null)
            {
                return;
            }
            MapRt.ToHome(mapView, pt, indexMapResolutions, true);
        }

        /// <summary>
        /// For each known company it calls CreateButtonIcon with ".png" before reading the matching
        /// icon property; company_id.OTH and unknown values keep the plain coloured pin.
        /// </summary>
        private void SetPinsIcon(
            Station v,
            Pin pin
            )
        {
            switch (GetCompany(v))
            {
                case company_id.CTB:
                    MapSuiRun.CreateButtonIcon(
                        SearchDataTypeFlags.CTB,
                        ".png"
                        );
                    SetPinIcon(pin, MapSuiRun.IconCTB);
                    break;
                case company_id.KMB:
                    MapSuiRun.CreateButtonIcon(
                        SearchDataTypeFlags.KMB,
                        ".png"
                        );
                    SetPinIcon(pin, MapSuiRun.IconKMB);
                    break;
                case company_id.LWB:
                    MapSuiRun.CreateButtonIcon(
                        SearchDataTypeFlags.LWB,
                        ".png"
                        );
                    SetPinIcon(pin, MapSuiRun.IconLWB);
                    break;
                case company_id.NLB:
                    MapSuiRun.CreateButtonIcon(
                        SearchDataTypeFlags.NLB,
                        ".png"
                        );
                    SetPinIcon(pin, MapSuiRun.IconNLB);
                    break;
                case company_id.OTH:
                default:
                    break;
            }
        }

        /// <summary>
        /// A null or blank provider means company_id.OTH without consulting SRun; otherwise the
        /// trimmed provider and Res go to SRun.ToBusCompanyId.
        /// </summary>
        private company_id GetCompany(Station sn)
        {
            var pr = (string.Empty + sn.Provider).Trim();
            if (string.IsNullOrWhiteSpace(pr))
            {
                return company_id.OTH;
            }
            return SRun.ToBusCompanyId(pr, Res);
        }

        /// <summary>
        /// Overload with an explicit colour and scale. A null colour falls back to red, and the
        /// scale defaults to 1.0 rather than MapPinSize. Coordinates that are NaN, infinite or zero
        /// still return null.
        /// </summary>
        private Pin CreateUserPin(
            MapView mapView,
            double latitude,
            double longitude,
            Color pinColor,
            float scale = 1.0f
            )
        {
            if (Mapsui.Extensions.DoubleExtensions.IsNanOrInfOrZero(latitude))
            {
                return null!;
            }
            if (Mapsui.Extensions.DoubleExtensions.IsNanOrInfOrZero(longitude))
            {
                return null!;
            }
            var fontSize = FontSwitchIdiom();
            var pcol = Colors.Red;
            if (pinColor != null)
            {
                pcol = pinColor;
            }
            var pinParam = new PinParamValue
            {
                Latitude = latitude,
                Longitude = longitude,
                Title = YourLocationString(),
                SubTitle = string.Empty,
                PinColor = pcol,
                Scale = scale,
            };
            pinParam.Tag = pinParam;
            var pin = MapsuiMauis.CreateUser(mapView, pinParam, fontSize
                );
            return pin;
        }

        /// <summary>
        /// Coordinate-based user pin with a caller-chosen colour and scale; otherwise it follows
        /// the same permission, location, move-detection and pin-replacement steps as the
        /// two-coordinate overload.
        /// </summary>
        public async Task<PinResult> AddUserPinAsync(
                MapView mapView,
                MapRT mapRt,
                double lat,
                double lon,
                Color pinColor,
                float scale = 1.0f
            )
        {
            var result = new PinResult();
            try
            {
                if (mapRt is null)
                {
                    return result;
                }
                if (UseCheckPermission)
                {
                    if (!await IsUseCheckPermission())
                    {
                        return result;
                    }
                }
                mapRt.UserLocation = null!;
                mapRt.UserLocation = new Microsoft.Maui.Devices.Sensors.Location(lat, lon);
                result.GpsLocation = new Microsoft.Maui.Devices.Sensors.Location(lat, lon);
                if (result.GpsLocation == null)
                {
                    result.ResultType = GpsLocationResultType.Failed;
                    return result;
                }
                if (mapRt.UserLocation != null)
                {
                    mapRt.UserPointHome = MapRT.FromLonLat(mapRt.UserLocation.Longitude, mapRt.UserLocation.Latitude);
                }
                // Runs after UserLocation is set, so a changed position removes the old pin and
                // the branch below draws a new one in pinColor.
                var notSame = CreatePrevUserLocation(mapRt);
                var pr = IsFindUserPin(mapView, notSame);
                if (pr.Layer is null)
                {
                    var pin = CreateUserPin(
                        mapView,
                        lat,
                        lon,
                        pinColor,
                        scale
                        );
                    if (pin is null)
                    {
                        result.ResultType = GpsLocationResultType.Error;
                        return result;
                    }
                    result.Layer = pin;
                }
            }
            catch
            {
                return result;
            }
            return result;
        }
    }
}
