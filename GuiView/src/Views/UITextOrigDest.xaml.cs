/*
 * Backs a ContentView that shows an original and a destination string over a background colour,
 * each exposed as a bindable property. SetVisible toggles the view and collapses its RootLayout
 * height while hidden.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace GuiView.Libs.Views;

public partial class UITextOrigDest : ContentView
{
	public UITextOrigDest()
	{
		InitializeComponent();
	}

    /// <summary>
    /// Defaults to Transparent, so no background shows until a colour is set.
    /// </summary>
    public static readonly BindableProperty BorderBgColorProperty =
        BindableProperty.Create(nameof(BorderBgColor), typeof(Color), typeof(UITextOrigDest), Colors.Transparent);

    public Color BorderBgColor
    {
        get { return (Color)GetValue(BorderBgColorProperty); }
        set { this.SetValue(BorderBgColorProperty, value); }
    }

    public static readonly BindableProperty OrigProperty =
        BindableProperty.Create(nameof(Orig), typeof(string), typeof(UITextOrigDest), null);

    public string Orig
    {
        get { return (string)GetValue(OrigProperty); }
        set { this.SetValue(OrigProperty, value); }
    }

    public static readonly BindableProperty DestProperty =
        BindableProperty.Create(nameof(Dest), typeof(string), typeof(UITextOrigDest), null);

    public string Dest
    {
        get { return (string)GetValue(DestProperty); }
        set { this.SetValue(DestProperty, value); }
    }

    public void SetVisible(bool visible)
    {
        this.IsVisible = visible;
        // A HeightRequest of -1 lets layout size the root to its content again, while 0 collapses
        // it so the hidden view takes no space.
        if (visible)
            RootLayout.HeightRequest = -1;
        else
            RootLayout.HeightRequest = 0;
    }
}
