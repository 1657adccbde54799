/*
 * A reusable MAUI view that wraps a ListView (exposed as DataView) under a styled title, driven by
 * bindable properties for height, colours, font and visibility. ItemsSource and ItemTemplate pass
 * straight through to the inner list. The sizing helpers choose one value for the two Chinese
 * culture flags and another for every other culture. Rows built with CreateDataTemplate raise
 * Tapped, and a handler that calls OnTapped moves the "Selected" visual state from the previously
 * tapped row's layout to the new one, tracked in lastSelected2, and can optionally fade that row's
 * label.
 */
using Microsoft.Maui.Layouts;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls.PlatformConfiguration;

using System.Collections;
using HKTrafficFaceLibs.FaceLibs;
using System.Diagnostics.CodeAnalysis;
using Colors = Microsoft.Maui.Graphics.Colors;
using EvroLio.Utils;
using QLibUI.Utils.UIs;
using ListView = Microsoft.Maui.Controls.ListView;
using Layout = Microsoft.Maui.Controls.Compatibility.Layout<Microsoft.Maui.Controls.View>;

namespace GuiView.Libs.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ListViewSet : ContentView
{
    /// <summary>
    /// InitializeComponent runs first so DataView is available. If reading
    /// SRun.Ins.TitleControlColor throws, the error is swallowed and the title colour keeps the
    /// property's default.
    /// </summary>
    public ListViewSet()
    {
        InitializeComponent();
        try
        {
            TitleTextColor = SRun.Ins.TitleControlColor;
        }
        catch
        {
        }
    }

    static readonly Type SelfType = typeof(ListViewSet);
    /// <summary>
    /// A default of -1 means no explicit height is requested, so the layout sizes itself to its
    /// content.
    /// </summary>
    public static readonly BindableProperty LayoutHeightRequestProperty = BindableProperty.Create(nameof(LayoutHeightRequest), typeof(double), SelfType, -1.0);
    public static readonly BindableProperty LayoutColorProperty = BindableProperty.Create(nameof(LayoutColor), typeof(Color), SelfType, Colors.White);
    public static readonly BindableProperty TitleColorProperty = BindableProperty.Create(nameof(TitleColor), typeof(Color), SelfType, Colors.Black);
    public static readonly BindableProperty TitleFontAttributesProperty = BindableProperty.Create(nameof(TitleFontAttributes), typeof(FontAttributes), SelfType, FontAttributes.Bold);
    public static readonly BindableProperty TitleIsVisibleProperty = BindableProperty.Create(nameof(TitleIsVisible), typeof(bool), SelfType, true);
    public static readonly BindableProperty TitleTextProperty = BindableProperty.Create(nameof(TitleText), typeof(string), SelfType, string.Empty);
    /// <summary>
    /// This default is read once, when the type is first initialized, so each new instance also
    /// reassigns the colour in the constructor.
    /// </summary>
    public static readonly BindableProperty TitleTextColorProperty = BindableProperty.Create(nameof(TitleTextColor), typeof(Color), SelfType, SRun.Ins.TitleControlColor);

    public double LayoutHeightRequest
    {
        get => (double)GetValue(LayoutHeightRequestProperty);
        set => SetValue(LayoutHeightRequestProperty, value);
    }
    public Color LayoutColor
    {
        get => (Color)GetValue(LayoutColorProperty);
        set => SetValue(LayoutColorProperty, value);
    }
    public Color TitleColor
    {
        get => (Color)GetValue(TitleColorProperty);
        set => SetValue(TitleColorProperty, value);
    }
    public FontAttributes TitleFontAttributes
    {
        get => (FontAttributes)GetValue(TitleFontAttributesProperty);
        set => SetValue(TitleFontAttributesProperty, value);
    }
    public bool TitleIsVisible
    {
        get => (bool)GetValue(TitleIsVisibleProperty);
        set => SetValue(TitleIsVisibleProperty, value);
    }
    public string TitleText
    {
        get => (string)GetValue(TitleTextProperty);
        set => SetValue(TitleTextProperty, value);
    }
    public Color TitleTextColor
    {
        get => (Color)GetValue(TitleTextColorProperty);
        set => SetValue(TitleTextColorProperty, value);
    }

    public ListView DataView => CollView;
    /// <summary>
    /// This is a plain property that forwards to the inner list and raises PropertyChanged itself.
    /// To bind the list to a view-model path, use SetBindingItemsSource.
    /// </summary>
    public IEnumerable ItemsSource
    {
        get => DataView!.ItemsSource;
        set
        {
            DataView!.ItemsSource = value;
            OnPropertyChanged(nameof(ItemsSource));
        }
    }
    public DataTemplate ItemTemplate
    {
        get => DataView!.ItemTemplate;
        set
        {
            DataView!.ItemTemplate = value;
            OnPropertyChanged(nameof(ItemTemplate));
        }
    }
    /// <summary>
    /// For example, SetLayoutHeight(300, 250, UICultureFlags.ChinaCUL) sets 300, while any other
    /// culture value sets 250.
    /// </summary>
    public void SetLayoutHeight(double chiHeight, double engHeight, UICultureFlags uiCulture = default)
    {
        switch (uiCulture)
        {
            case UICultureFlags.ChinaOrMacauOrTW:
            case UICultureFlags.ChinaCUL:
                this.LayoutHeightRequest = chiHeight;
                break;
            default:
                this.LayoutHeightRequest = engHeight;
                break;
        }
    }
    /// <summary>
    /// Uses the same culture rule as SetLayoutHeight, but sets this view's own WidthRequest.
    /// </summary>
    public void SetWidth(double chiWidth, double engWidth, UICultureFlags uiCulture = default)
    {
        switch (uiCulture)
        {
            case UICultureFlags.ChinaOrMacauOrTW:
            case UICultureFlags.ChinaCUL:
                this.WidthRequest = chiWidth;
                break;
            default:
                this.WidthRequest = engWidth;
                break;
        }
    }
    /// <summary>
    /// Sets this view's own HeightRequest, not LayoutHeightRequest.
    /// </summary>
    public void SetHeight(double chiHeight, double engHeight, UICultureFlags uiCulture = default)
    {
        switch (uiCulture)
        {
            case UICultureFlags.ChinaOrMacauOrTW:
            case UICultureFlags.ChinaCUL:
                this.HeightRequest = chiHeight;
                break;
            default:
                this.HeightRequest = engHeight;
                break;
        }
    }

    /// <summary>
    /// Holds the layout last put into "Selected", so the next tap can return it to "UnSelected".
    /// </summary>
    Layout? lastSelected2;
    /// <summary>
    /// The previous row is always switched to "UnSelected" first. If the sender is not a ViewCell
    /// holding a ContentView whose content is a Layout, no row gets "Selected", yet the stale
    /// lastSelected2 is still returned.
    /// </summary>
    Layout? OnTappedThis(object sender)
    {
        if (lastSelected2 != null)
        {
            VisualStateManager.GoToState(lastSelected2, "UnSelected");
        }
        if (sender is ViewCell item && item.View is ContentView content && content.Content is Layout layout)
        {
            VisualStateManager.GoToState(layout, "Selected");
            lastSelected2 = layout;
        }
        return lastSelected2;
    }
    /// <summary>
    /// 只能Labe文字淡显动画
    /// </summary>
    public async Task OnTapped(object sender, bool effect = false)
    {
        Layout? layout2 = OnTappedThis(sender);
        // The fade runs only when requested and a layout was found. WhenAny over one task simply
        // completes when that task does.
        if (effect && layout2 != null) await Task.WhenAny(LabelEffect(layout2));
    }
    /// <summary>
    /// Through UIHelper.UIAsync, this fades a Label named LbText to 0.7 opacity over 100 ms and
    /// then back to 1 over 100 ms. Any other sender or element is ignored.
    /// </summary>
    private static async Task LabelEffect(object sender)
    {
        await Task.WhenAny(UIHelper.UIAsync(async () =>
        {
            if (sender is Layout layout2)
            {
                if (layout2.FindByName("LbText") is Label lbView)
                {
                    await lbView.FadeTo(0.7, 100);
                    await lbView.FadeTo(1, 100);
                }
            }
        }));
    }

    /// <summary>
    /// Removing the handler before adding it keeps it attached only once to this cell.
    /// </summary>
    public static ViewCell CreateDataTemplate(View view, EventHandler item_Tapped)
    {
        var result = new ViewCell { View = view };
        result.Tapped -= item_Tapped;
        result.Tapped += item_Tapped;
        return result;
    }

    /// <summary>
    /// The path is resolved against the inner list's binding context, not this view's.
    /// </summary>
    public void SetBindingItemsSource(string nameofObject, BindingMode mode = BindingMode.TwoWay)
    {
        DataView!.SetBinding(ListView.ItemsSourceProperty, nameofObject, mode);
    }
    public void SetBindingTitle(string nameofObject, BindingMode mode = BindingMode.TwoWay)
    {
        this.SetBinding(TitleTextProperty, nameofObject, mode);
    }
    /// <summary>
    /// Setting -1 clears every explicit size request, here and on the inner list, so both measure
    /// to their content again.
    /// </summary>
    public void ResetAllWidthHeightRequest()
    {
        this.HeightRequest = -1;
        this.WidthRequest = -1;
        DataView.HeightRequest = -1;
        DataView.WidthRequest = -1;
        this.LayoutHeightRequest = -1;
    }
}
