using DefineLibs.IFaceDefines;
using HKTrafficFaceLibs.FaceLibs;
using Mapsui;
using Mapsui.Tiling;
using Mapsui.UI.Maui;
using MapsuiMauiLibs.Maps;
using TrafficMapLibs.MapLibs;
using TrafficMapLibs.MapLibs.Runtimes;

namespace BusStop.Tests;

/// <summary>
/// The map code of 007 (MapRT, MapRTBase) and 016 (MapHelperBase) over the Mapsui stand-in.
/// </summary>
public class MapTests
{
    /// <summary>
    /// xUnit builds this class for every test, so Install runs again each time and must be harmless
    /// on repeat.
    /// </summary>
    public MapTests() => InlineUi.Install();

    private static (MapView, MapRT) NewMap()
    {
        var mapView = new MapView();
        return (mapView, new MapRT(mapView, OpenStreetMap.CreateTileLayer(), true, true));
    }

    private static Station Stop(string index, string address, double lat, double lon) =>
        new Station { Index = index, Address = address, Latitude = lat, Longitude = lon };

    [Fact]
    public void FromLonLat_PutsHongKongAtItsMercatorMetres_AndToLonLatGivesItBack()
    {
        var p = MapRTBase.FromLonLat(MapRTBase.HK_CenterPoint_Lon, MapRTBase.HK_CenterPoint_Lat);

        // Spherical mercator x is 6378137 × 114.0940 × π / 180 ≈ 12700886 m. Both axes are checked
        // to within a metre.
        Assert.Equal(12700886.0, p.X, 1.0);
        Assert.Equal(2553069.5, p.Y, 1.0);
        var (lon, lat) = MapRTBase.ToLonLat(p.X, p.Y);
        // Converting back must give the same degrees to nine decimal places.
        Assert.Equal(114.0940, lon, 9);
        Assert.Equal(22.3456, lat, 9);
    }

    [Fact]
    public void CalcMaxDistance_GivesKilometresFromTheUserPoint_OrNullPastTheRange()
    {
        var rt = NewMap().Item2;
        rt.UserPointHome = MapRT.FromLonLat(114.1694, 22.3193);
        var helper = new TestMapHelper();

        // 0.01 degrees of longitude east is 1113 mercator metres.
        Assert.Equal(1.11, helper.CalcMaxDistance(rt, 22.3193, 114.1794, 2.0));
        // The 1113 m comes out as 1.11 km, rounded to two places. Past a 1.0 km range it gives
        // null, and so does a point at zero distance.
        Assert.Null(helper.CalcMaxDistance(rt, 22.3193, 114.1794, 1.0));
        Assert.Null(helper.CalcMaxDistance(rt, 22.3193, 114.1694, 2.0));
    }

    // --- resolution index rules ---

    [Theory]
    [InlineData(-1, false)]
    [InlineData(0, true)]
    [InlineData(19, true)]
    [InlineData(20, false)]
    public void IsResolutionIndexPass_TakesOnlyIndexesOfTheResolutionList(int index, bool pass)
    {
        var (mapView, _) = NewMap();

        // Twenty resolutions make 0 to 19 the only passing indexes. A null view never passes.
        Assert.Equal(20, MapRT.ResolutionsCount(mapView));
        Assert.Equal(pass, MapRT.IsResolutionIndexPass(mapView, index));
        Assert.False(MapRT.IsResolutionIndexPass(null, 0));
    }

    [Fact]
    public void CalcIndexToResolution_ClampsPastTheEnd_AndRefusesNegativeIndexes()
    {
        var (mapView, rt) = NewMap();
        var p = rt.DefaultCenterPoint;
        var resolutions = mapView.Map.Navigator.Resolutions;

        Assert.Equal(resolutions[14], MapRTBase.CalcIndexToResolutionPointer(mapView, rt, p, 14));
        // Indexes past the end clamp to the last resolution. A negative index or a null MapRT
        // gives null.
        Assert.Equal(resolutions[19], MapRTBase.CalcIndexToResolutionPointer(mapView, rt, p, 50));
        Assert.Null(MapRTBase.CalcIndexToResolutionPointer(mapView, rt, p, -1));
        Assert.Null(MapRTBase.CalcIndexToResolutionPointer(mapView, null, p, 14));
    }

    [Fact]
    public void ToHome_CentresAtTheIndexResolution_ClampingOnlyWhenAsked()
    {
        var (mapView, rt) = NewMap();
        var navigator = mapView.Map.Navigator;
        var p = rt.DefaultCenterPoint;
        var q = MapRT.FromLonLat(114.1694, 22.3193);

        rt.ToHome(mapView, p, 14);
        Assert.Equal((p.X, p.Y, navigator.Resolutions[14]),
            (navigator.Viewport.CenterX, navigator.Viewport.CenterY, navigator.Viewport.Resolution));

        // Without clamping, index 50 moves nothing, and the centre stays at p.
        rt.ToHome(mapView, q, 50, false);
        Assert.Equal(p.X, navigator.Viewport.CenterX);

        rt.ToHome(mapView, q, 50, true);
        Assert.Equal((q.X, navigator.Resolutions[19]), (navigator.Viewport.CenterX, navigator.Viewport.Resolution));

        // The double overload takes 18.0 as index 18.
        rt.ToHome(mapView, p, 18.0, true);
        Assert.Equal((p.X, navigator.Resolutions[18]), (navigator.Viewport.CenterX, navigator.Viewport.Resolution));
    }

    // --- pins for a list of stations ---

    [Fact]
    public void AddLayersToMap_StationPins_AddsAPinPerStation_TaggedWithIt_FirstAndLastColoured()
    {
        var (mapView, rt) = NewMap();
        var stops = new List<Station>
        {
            Stop("1", "Star Ferry", 22.2940, 114.1688),
            Stop("2", "Nathan Road", 22.3050, 114.1717),
            Stop("3", "Mong Kok", 22.3193, 114.1694),
        };

        new TestMapHelper().AddLayersToMap_StationPins(mapView, rt, stops, ResMenuTraffices.None);

        Assert.Equal(3, mapView.Pins.Count);
        for (var i = 0; i < stops.Count; i++)
        {
            var pin = mapView.Pins[i];
            Assert.Same(stops[i], pin.Tag);
            Assert.Equal((stops[i].Latitude, stops[i].Longitude), (pin.Position.Latitude, pin.Position.Longitude));
            Assert.Equal(stops[i].Index + ":" + Environment.NewLine + stops[i].Address, pin.Label);
            Assert.Equal(20, pin.Callout.TitleFontSize);
        }
        // The first pin is green, the last gold and those between medium blue.
        Assert.Equal(new[] { Microsoft.Maui.Graphics.Colors.Green, Microsoft.Maui.Graphics.Colors.MediumBlue, Microsoft.Maui.Graphics.Colors.Gold }, mapView.Pins.Select(p => p.Color));
        // The home point is set to the first station.
        Assert.Equal(MapRT.FromLonLat(114.1688, 22.2940).X, rt.PointHome.X);
    }

    /// <summary>Runs work queued for the UI thread at once, as the app's dispatcher would later.</summary>
    private sealed class InlineUi : IDispatcher, IDispatcherProvider
    {
        /// <summary>
        /// The single instance is also the lock that keeps two installs from interleaving.
        /// </summary>
        private static readonly InlineUi Instance = new();

        public static void Install()
        {
            lock (Instance)
            {
                // A dispatcher already set for this thread is kept. This one is set only when
                // there is none.
                if (DispatcherProvider.Current.GetForCurrentThread() is null)
                {
                    DispatcherProvider.SetCurrent(Instance);
                }
                // Application.Current is set only when it is empty.
                Application.Current ??= new Application();
            }
        }

        public bool IsDispatchRequired => false;
        /// <summary>
        /// Work runs at once on the calling thread, so a test sees its effect as soon as the call
        /// returns.
        /// </summary>
        public bool Dispatch(Action action) { action(); return true; }
        public bool DispatchDelayed(TimeSpan delay, Action action) => Dispatch(action);
        /// <summary>
        /// Timers are not offered, and code that needs one throws here.
        /// </summary>
        public IDispatcherTimer CreateTimer() => throw new NotSupportedException();
        public IDispatcher GetForCurrentThread() => this;
    }

    /// <summary>MapHelperBase with the platform parts a test does not reach left empty.</summary>
    private sealed class TestMapHelper : MapHelperBase
    {
        /// <summary>
        /// Members no test reaches return null, empty or fixed values.
        /// </summary>
        protected override MapSuiRunner MapSuiRun => null;
        protected override bool IsRotateMap => false;
        protected override bool IsMapDisplayProvider => false;
        protected override bool IsMapDisplayShortType => false;
        protected override string IsPlatformNetConnected() => string.Empty;
        protected override bool IsPermissionOK => true;
        protected override Task Checking() => Task.CompletedTask;
        protected override Task ReChecking() => Task.CompletedTask;
        protected override IAndroidMethods InsAndroidMethods => null;
        protected override IWndMethods InsWndMethods => null;
        protected override RTRes Res => null;
        protected override GeolocationAccuracy GpsLocationAccuracy => GeolocationAccuracy.Default;
        protected override Task<IGpsLocationResult> GetCurrentLocation(IAndroidMethods m, object a, int t = 10) => Task.FromResult<IGpsLocationResult>(null);
        protected override Task<IGpsLocationResult> GetCurrentLocation(IWndMethods m, object a, int t = 10) => Task.FromResult<IGpsLocationResult>(null);
        protected override bool IsMapListViewItemClickedToUserLocation => false;
        protected override string PinFontSize => "PinFontSize";
        protected override string PinFontSizeEvcs => "PinFontSizeEvcs";
        /// <summary>
        /// The 20 here is what the pin test reads back as TitleFontSize.
        /// </summary>
        protected override int FontSizeCallout() => 20;
        protected override int FontSizeCalloutWatch() => 16;
        protected override int FontSizeCalloutEvcs() => 18;
        protected override int FontSizeCalloutWatchEvcs() => 14;
        public override bool IsNearbyPage { get; set; }
        protected override ResMenuTraffices TrafficeMenu => ResMenuTraffices.None;
        protected override float MapPinSize => 0.8f;
        protected override int LocationTimeOutSeconds => 10;
    }
}
