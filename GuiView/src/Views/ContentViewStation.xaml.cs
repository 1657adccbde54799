/*
 * A MAUI content view whose XAML layout is built in the constructor and which exposes one bindable
 * color for parent pages to set.
 */
using HKTrafficFaceLibs.FaceLibs;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace GuiView.Libs.Views;

public partial class ContentViewStation : ContentView
{
    /// <summary>
    /// The default is black, and the one-way mode lets a bound source update the view without
    /// pushing changes back.
    /// </summary>
    public static readonly BindableProperty LayoutColorProperty = BindableProperty.Create(nameof(LayoutColor), typeof(Microsoft.Maui.Graphics.Color), typeof(ContentViewStation), Colors.Black,
        BindingMode.OneWay);

    public Microsoft.Maui.Graphics.Color LayoutColor
    {
        get => (Microsoft.Maui.Graphics.Color)GetValue(LayoutColorProperty);
        set => SetValue(LayoutColorProperty, value);
    }

    public ContentViewStation()
    {
        InitializeComponent();
    }
}
