/*
 * An image-and-text view whose image size is held in two bindable double properties on an abstract
 * base, both -1 until set. The constructors load the XAML first; Clear and SetVisible then act on
 * its Img element. A static helper turns an available width into a 16:9 DisplayAspect after
 * subtracting a fixed margin.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;
using QLibUI.Utils.UIs;

namespace GuiView.Libs.Views;
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ImageText : ImageTextBase
{
    public ImageText()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Chains to the parameterless constructor so InitializeComponent runs before the sizes are
    /// assigned; if assigning throws, the exception is ignored and the -1 defaults stay.
    /// </summary>
    public ImageText(double imageWidth, double imageHeight):this()
    {
        try
        {
            ImageWidth = imageWidth;
            ImageHeight = imageHeight;
        }
        catch {}
        
    }

    public void Clear()
    {

        if (Img.Source != null)
        {
            Img.Source = null;
        }
    }

    public void SetVisible(bool visible)
    {
        if (Img != null)
        {
            Img.IsVisible = visible;
        }
    }


    /// <summary>
    /// Returns null for NaN, zero or negative W, or when W is 20 or less; for example, W = 340
    /// passes a width of 320 to Calc16R9.
    /// </summary>
    public static DisplayAspect GetSize16R9(double W)
    {
        const double Margin = 20;
        if (double.IsNaN(W) || (W <= 0)) return null;

        double width = W - Margin;

        if ((double.IsNaN(width) == false) && (width > 0))
        {
            return DisplayAspect.Calc16R9(width, true);

        }

        return null;
    }

}

[XamlCompilation(XamlCompilationOptions.Compile)]
public abstract class ImageTextBase : ContentView
{


    
    public double ImageWidth
    {
        get => (double)GetValue(ImageWidthProperty);
        set => SetValue(ImageWidthProperty, value);
    }

    public static readonly BindableProperty ImageWidthProperty =
        BindableProperty.Create(nameof(ImageWidth), typeof(double), typeof(ImageText), -1.0);

    public double ImageHeight
    {
        get => (double)GetValue(ImageHeightProperty);
        set => SetValue(ImageHeightProperty, value);
    }

    public static readonly BindableProperty ImageHeightProperty =
        BindableProperty.Create(nameof(ImageHeight), typeof(double), typeof(ImageText), -1.0);
}
