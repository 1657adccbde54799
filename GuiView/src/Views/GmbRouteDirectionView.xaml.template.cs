/*
 * Code-behind for a MAUI view exposing two bindable properties, a height value defaulting to 150.0
 * and a layout colour defaulting to blue, both binding two-way by default so edits flow back to
 * their source.
 */
using System;
using STraffic.STrafficLibs.GmbLibs;

using System.CodeDom.Compiler;
using System.Runtime.Versioning;


using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;

namespace GuiView.Libs.Views;
public partial class GmbRouteDirectionView : ContentView
{
    /// <summary>
    /// Must stay above the property fields, because static initializers run in textual order and it
    /// would otherwise still be null when they register.
    /// </summary>
    private static readonly Type SelfType = typeof(GmbRouteDirectionView);


    public static readonly BindableProperty HeightCultureProperty =
            BindableProperty.Create(nameof(HeightCulture),
                                       typeof(double),
                                       SelfType,
                                       defaultValue: 150.0,
                                       BindingMode.TwoWay);

    public double HeightCulture
    {
        // The cast holds because the property was created with typeof(double).
        get { return (double)GetValue(HeightCultureProperty); }
        set { SetValue(HeightCultureProperty, value); }
    }

    public static readonly BindableProperty ColorLayoutProperty =
           BindableProperty.Create(nameof(ColorLayout),
                                      typeof(Color),
                                      SelfType,
                                      defaultValue: Colors.Blue,
                                      BindingMode.TwoWay);

    public Color ColorLayout
    {
        get { return (Color)GetValue(ColorLayoutProperty); }
        set { SetValue(ColorLayoutProperty, value); }
    }


   
	public GmbRouteDirectionView()
	{
		// Builds the XAML-defined layout.
		InitializeComponent();
	}
}
