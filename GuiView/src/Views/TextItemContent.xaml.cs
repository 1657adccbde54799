/*
 * Provides a content view whose layout color, label font size and selected-item color are bindable
 * properties, so XAML can bind to them. CreateNew builds an instance and may replace the default
 * font size with a double read from resources by the given key.
 */
using ClassLibs.ClassLib;
using static QLibUI.Utils.UIs.ResourcesReseterBase;

namespace GuiView.Libs.Views;

public partial class TextItemContent : ContentView
{
    /// <summary>
    /// Shared owner type passed to every BindableProperty.Create call below.
    /// </summary>
    private static readonly Type SelfType = typeof(TextItemContent);

    public static readonly BindableProperty ColorItemLayoutProperty
        = BindableProperty.Create(nameof(ColorItemLayout), typeof(Color), SelfType, Colors.Transparent);
    public Color ColorItemLayout
    {
        get => (Color)GetValue(ColorItemLayoutProperty);
        set => SetValue(ColorItemLayoutProperty, value);
    }


    /// <summary>
    /// The default comes from a runtime setting, read once when the static field is initialized.
    /// </summary>
    public static readonly BindableProperty LabelTextFontSizeProperty
        = BindableProperty.Create(nameof(LabelTextFontSize), typeof(double), SelfType, SRuntime.Runtimes.SRunBase.LabelTextFontSizeDefault);
    public double LabelTextFontSize
    {
        get => (double)GetValue(LabelTextFontSizeProperty);
        set => SetValue(LabelTextFontSizeProperty, value);
    }


    public static readonly BindableProperty ColorSelectedItemProperty
        = BindableProperty.Create(nameof(ColorSelectedItem), typeof(Color), SelfType, Colors.Transparent);
    public Color ColorSelectedItem
    {
        get => (Color)GetValue(ColorSelectedItemProperty);
        set => SetValue(ColorSelectedItemProperty, value);
    }

    public TextItemContent()
    {
        this.InitializeComponent();
    }

    public static TextItemContent CreateNew(string resFontSize)
    {
        var output = new TextItemContent();
        double fontSize = GetResourceDictionaryOnIdiomDouble(resFontSize);
        // Only a positive value replaces the default; a result of 0 or -1 leaves LabelTextFontSize
        // unchanged.
        if (fontSize > 0d)
        {
            output.LabelTextFontSize = fontSize;
        }
        return output;
    }
}
