using EvroLio.Utils;
using Mapsui;
using Mapsui.Layers;
using Mapsui.Tiling.Layers;
using Mapsui.UI.Maui;

namespace MapsuiMauiLibs.Maps;

/// <summary>
/// The map state of one page: its home points (from MapRTBase), how it last went home, and the
/// lookups over a MapView's pins, layers and resolutions.
/// </summary>
public class MapRT : MapRTBase
{
	/// <summary>
	/// Sets up the view's map (CRS, no limits, scale bar, and the tile layer when
	/// addTileLayer is set and the map lacks it) and, with hkCenter, takes Hong Kong's centre as
	/// the default centre point.
	/// </summary>
	public MapRT(MapView mapView, TileLayer tileLayer, bool addTileLayer, bool hkCenter)
	{
		if (hkCenter)
		{
			DefaultCenterPoint = FromLonLat(HK_CenterPoint_Lon, HK_CenterPoint_Lat);
		}

		if (mapView?.Map == null) { return; }

		var hasTileLayer = tileLayer != null && GetLayers(mapView).Contains(tileLayer);
		new SMapsuiMaui().CreateMap(mapView, tileLayer, addTileLayer && !hasTileLayer);
	}

	/// <summary>How the map last went home (set by the pages, read by nothing that moves it).</summary>
	public HomeType ToHomeType { get; set; }

	public static MapRT CreateHKCenter(MapView mapView, TileLayer tileLayer, bool addTileLayer)
	{
		return new MapRT(mapView, tileLayer, addTileLayer, true);
	}

	public static IList<Pin> GetPins(MapView mapView) => mapView?.Pins;

	public static LayerCollection GetLayers(MapView mapView) => mapView?.Map?.Layers;

	/// <summary>The first pin whose label, trimmed, is the given text (the user pin's label).</summary>
	public static Pin FindUserPin(MapView mapView, string label)
	{
		return GetPins(mapView)?.FirstOrDefault(p => p?.Label != null && StrUtils.Trim(p.Label) == label);
	}

	/// <summary>The first layer whose string tag, trimmed, is the given text.</summary>
	public static ILayer FindUserLayer(MapView mapView, string name)
	{
		return GetLayers(mapView)?.FirstOrDefault(l => l?.Tag is string tag && StrUtils.Trim(tag) == name);
	}

	/// <summary>True when the view has no map, navigator or resolution list to move with.</summary>
	public static bool IsNull(MapView mapView)
	{
		return mapView?.Map?.Navigator?.Resolutions == null;
	}

	public static int ResolutionsCount(MapView mapView)
	{
		return IsNull(mapView) ? 0 : mapView.Map.Navigator.Resolutions.Count;
	}

	/// <summary>
	/// True when the index can be used on the navigator's resolution list: 0 to count - 1. The
	/// int.MaxValue that CalcResolution gives for missing input fails.
	/// </summary>
	public static bool IsResolutionIndexPass(MapView mapView, int resolutionIndex)
	{
		return resolutionIndex >= 0 && resolutionIndex < ResolutionsCount(mapView);
	}

	/// <summary>
	/// Centres on the point at the resolution of the given zoom index. With calcResolution an index
	/// past the end is clamped to the last one; otherwise, as for a negative index, nothing moves.
	/// </summary>
	public void ToHome(MapView mapView, MPoint p, int resolutionIndex, bool calcResolution = true)
	{
		if (p == null || IsNull(mapView)) { return; }

		var index = calcResolution ? CalcResolution(mapView, this, p, resolutionIndex) : resolutionIndex;
		if (!IsResolutionIndexPass(mapView, index)) { return; }

		CenterOnAndZoomTo(mapView, p, mapView.Map.Navigator.Resolutions[index]);
	}

	/// <summary>
	/// The zoom index comes as a double from SNearbyMapForms.ToNativeHome; it is rounded to the
	/// nearest index.
	/// </summary>
	public void ToHome(MapView mapView, MPoint p, double resolutionIndex, bool calcResolution = true)
	{
		if (double.IsNaN(resolutionIndex) || double.IsInfinity(resolutionIndex)) { return; }

		ToHome(mapView, p, (int)Math.Round(resolutionIndex), calcResolution);
	}
}
