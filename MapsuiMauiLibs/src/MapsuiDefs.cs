/*
 * Fixed colours for four categories (CLP, HKE, Others and None). Each category is given as a
 * Mapsui style colour for map drawing and as a MAUI graphics colour of the same hue for UI
 * controls, so both show a category alike.
 */
using Mapsui.UI.Maui;
using Mapsui;
using Mapsui.Projections;
using Mapsui.Styles;
using Microsoft.Maui.Graphics;

namespace MapsuiMauiLibs.Maps;

public class MapsuiDefs
{
	public MapsuiDefs()
	{
	}

	public static Mapsui.Styles.Color Color_CLP { get; } = Mapsui.Styles.Color.Blue;
	public static Mapsui.Styles.Color Color_HKE { get; } = Mapsui.Styles.Color.Green;
	public static Mapsui.Styles.Color Color_Others { get; } = Mapsui.Styles.Color.Orange;
	public static Mapsui.Styles.Color Color_None { get; } = Mapsui.Styles.Color.Violet;

	public static Microsoft.Maui.Graphics.Color MSColor_CLP { get; } = Colors.Blue;
	public static Microsoft.Maui.Graphics.Color MSColor_HKE { get; } = Colors.Green;
	public static Microsoft.Maui.Graphics.Color MSColor_Others { get; } = Colors.Orange;
	public static Microsoft.Maui.Graphics.Color MSColor_None { get; } = Colors.Violet;
}
