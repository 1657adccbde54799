/*
 * A content view whose two-way bindable title width is set once at construction from the current
 * UI culture.
 */
using HKTrafficFaceLibs.FaceLibs;
using EvroLio.Utils;

namespace GuiView.Libs.Views;

public partial class StationNearbyRouteView : ContentView
{
	public static readonly BindableProperty TitleWidthProperty =
			BindableProperty.Create("TitleWidth", typeof(double), typeof(StationNearbyRouteView), 100.0, BindingMode.TwoWay);

	public double TitleWidth
	{
		get => (double)GetValue(TitleWidthProperty);
		set => SetValue(TitleWidthProperty, value);
	}

	public StationNearbyRouteView()
	{
		InitializeComponent();
        try
        {
            UICultureFlags language = STraffic.STrafficLibs.RTRunner.Ins.GetUICulture();

            // Cultures vi and tr get 100 and every other culture gets 120; if the culture lookup
            // throws, the empty catch leaves the registered default of 100.
            if (language == UICultureFlags.vi || language == UICultureFlags.tr)
            {
                TitleWidth = 100;
            }
            else
            {
                TitleWidth = 120;
            }

        }
        catch
        {
        }
    }
}
