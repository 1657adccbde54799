/*
 * A content view whose label shows either the "Route" or the "Stop" entry from a resource object,
 * with bindable layout color and label font size. The two-argument constructor builds the view,
 * then passes the label update to UIHelper.UIMainThread.
 */
using SRuntime.Runtimes;
using QLibUI.Utils.UIs;
using HKTrafficFaceLibs.FaceLibs;
using System.Threading.Tasks;

namespace GuiView.Libs.Views;
public partial class StationForAllContent : ContentView
{
	public static readonly BindableProperty LayoutColorProperty = BindableProperty.Create(nameof(LayoutColor), typeof(Color), typeof(StationForAllContent),
	   Colors.Black, BindingMode.OneWay);

	/// <summary>
	/// Registered as an attached property; its default is computed once by
	/// SRunBase.SetFontSizeDefault when the class is first used.
	/// </summary>
	public static readonly BindableProperty LabelFontSizeProperty = BindableProperty.CreateAttached(nameof(LabelFontSize),
		typeof(double), typeof(StationForAllContent), SRunBase.SetFontSizeDefault(2,true), BindingMode.OneWay);

	public Color LayoutColor
	{
		get { return (Color)GetValue(LayoutColorProperty); }
		set { SetValue(LayoutColorProperty, value); }
	}
	public StationForAllContent()
	{
		InitializeComponent();
	}

	/// <summary>
	/// Chains to this() so that LbStopOrRouteNumber exists before its text is set.
	/// </summary>
	public StationForAllContent(bool route, RTRes res):this()
	{
		try
        {
			UIHelper.UIMainThread(async () =>
			{
				await Task.WhenAny(SetStopOrRouteNumberLabel(route, res));
			});
		}
		catch { }
	}

	public double LabelFontSize
	{
		get { return (double)GetValue(LabelFontSizeProperty); }
		set { SetValue(LabelFontSizeProperty, value); }
	}

	public async Task SetStopOrRouteNumberLabel(bool route, RTRes res)
	{
		// Task.WhenAny over a single task waits for it but never rethrows its exception, so if
		// res.Get throws, the label text is simply left unchanged.
		await Task.WhenAny(UIHelper.UIAsync(() =>
		{
			if (route)
			{
				LbStopOrRouteNumber.Text = res.Get("Route");
			}
			else
			{
				LbStopOrRouteNumber.Text = res.Get("Stop");
			}
		}));
	}
}
