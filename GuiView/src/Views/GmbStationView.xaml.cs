/*
 * A content view built from compiled XAML, exposing a bindable LayoutColor property that defaults
 * to black.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;

namespace GuiView.Libs.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class GmbStationView : ContentView
{
	public GmbStationView()
	{
		InitializeComponent();
	}

	/// <summary>
	/// The registered name "LayoutColor" lets XAML bind to the property, and OneWay is the default
	/// mode, so bound values flow into this view unless a binding overrides it.
	/// </summary>
	public static readonly BindableProperty LayoutColorProperty = BindableProperty.Create("LayoutColor", typeof(Color), typeof(GmbStationView), Colors.Black, BindingMode.OneWay);

	public Color LayoutColor
	{
		get
		{
			return (Color)GetValue(LayoutColorProperty);
		}
		set
		{
			SetValue(LayoutColorProperty, value);
		}
	}
}
