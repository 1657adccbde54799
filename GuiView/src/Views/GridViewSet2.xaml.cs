/*
 * Wraps a XAML-defined title label (lbTitle) and CollectionView (CollView) in a reusable view,
 * with bindable properties for visibility, colours, title and items source, and pass-through
 * properties for the collection's layout and item template. Most sizing methods take a Chinese and
 * an English value and choose by UICultureFlags: Chinese and Taiwan use the first, any other flag
 * the second. For selection, CreateDataTemplate adds a tap recognizer to each item view. The tap
 * handler can then call OnTapped to move the "Selected" visual state and GetTapped to read the
 * tapped item. The SetHeight<T> overloads compute heights with CountHeightHelper on the UI thread
 * and store the result in LayoutHeightRequest.
 */
using GuiView.Libs.Runtimes;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using EvroLio.Utils;
using QLibUI.Utils.UIs;
using System.Collections;
using System.ComponentModel;

namespace GuiView.Libs.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class GridViewSet2 : ContentView
{
	/// <summary>
	/// Declaring type passed to every BindableProperty.Create below.
	/// </summary>
	private static readonly Type SelfType = typeof(GridViewSet2);

    public GridViewSet2()
	{
		// Must run before SetItemsLayout, because DataView returns CollView, which
		// InitializeComponent creates from the XAML.
		InitializeComponent();

        try
        {
            // Default layout is a single vertical column; any exception here is discarded so
            // construction still completes.
            SetItemsLayout(1);
        }
        catch
        {
        }
	}

    #region Bindable Property
    public static readonly BindableProperty IsViewVisibleProperty = BindableProperty.Create("IsViewVisible", typeof(bool), SelfType, true);
    public bool IsViewVisible
    {
        get => (bool)GetValue(IsViewVisibleProperty);
        set => SetValue(IsViewVisibleProperty, value);
    }

    /// <summary>
    /// -1 is the value MAUI size requests treat as "not set", and ResetAllWidthHeightRequest puts
    /// it back.
    /// </summary>
    public static readonly BindableProperty LayoutHeightRequestProperty = BindableProperty.Create("LayoutHeightRequest", typeof(double), SelfType, -1d);
    public double LayoutHeightRequest
    {
        get => (double)GetValue(LayoutHeightRequestProperty);
        set => SetValue(LayoutHeightRequestProperty, value);
    }

    public static readonly BindableProperty LayoutColorProperty = BindableProperty.Create("LayoutColor", typeof(Color), SelfType, Colors.White);
    public Color LayoutColor
    {
        get => (Color)GetValue(LayoutColorProperty);
        set => SetValue(LayoutColorProperty, value);
    }

    public static readonly BindableProperty TitleColorProperty = BindableProperty.Create("TitleColor", typeof(Color), SelfType, Colors.Black);
    public Color TitleColor
    {
        get => (Color)GetValue(TitleColorProperty);
        set => SetValue(TitleColorProperty, value);
    }

    public static readonly BindableProperty TitleFontAttributesProperty = BindableProperty.Create("TitleFontAttributes", typeof(FontAttributes), SelfType, FontAttributes.Bold);
    public FontAttributes TitleFontAttributes
    {
        get => (FontAttributes)GetValue(TitleFontAttributesProperty);
        set => SetValue(TitleFontAttributesProperty, value);
    }

    public static readonly BindableProperty TitleIsVisibleProperty = BindableProperty.Create("TitleIsVisible", typeof(bool), SelfType, true);
    public bool TitleIsVisible
    {
        get => (bool)GetValue(TitleIsVisibleProperty);
        set => SetValue(TitleIsVisibleProperty, value);
    }

    public static readonly BindableProperty TitleTextProperty = BindableProperty.Create("TitleText", typeof(string), SelfType, string.Empty);
    public string TitleText
    {
        get => (string)GetValue(TitleTextProperty);
        set => SetValue(TitleTextProperty, value);
    }

    /// <summary>
    /// The default is read from that static instance once, when this type's static fields
    /// initialize, so later changes to that colour do not change the default.
    /// </summary>
    public static readonly BindableProperty TitleTextColorProperty = BindableProperty.Create("TitleTextColor", typeof(Color), SelfType, HKTrafficFaceLibs.FaceLibs.SRun.Ins.TitleControlColor);
    public Color TitleTextColor
    {
        get => (Color)GetValue(TitleTextColorProperty);
        set => SetValue(TitleTextColorProperty, value);
    }

    /// <summary>
    /// Exposes the XAML elements directly, so callers can configure anything the bindable
    /// properties do not cover.
    /// </summary>
    public CollectionView DataView => CollView;
    public Microsoft.Maui.Controls.Label Title => lbTitle;

    /// <summary>
    /// Has no default or change callback here; SetBindingItemsSource binds the inner
    /// CollectionView's own ItemsSourceProperty instead.
    /// </summary>
    public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create("ItemsSource", typeof(IEnumerable), SelfType);
    public IEnumerable ItemsSource
    {
        get => (IEnumerable)GetValue(ItemsSourceProperty);
        set => SetValue(ItemsSourceProperty, value);
    }    
    #endregion

    /// <summary>
    /// Not backed by a bindable property, so the setter raises PropertyChanged by name after
    /// updating the inner view.
    /// </summary>
    public IItemsLayout ItemsLayout
    {
        get => DataView.ItemsLayout;
        set 
        {
            DataView.ItemsLayout = value;
            OnPropertyChanged("ItemsLayout");
        }
    }

    public DataTemplate ItemTemplate
    {
        get => DataView.ItemTemplate;
        set 
        {
            DataView.ItemTemplate = value;
            OnPropertyChanged("ItemTemplate");
        }
    }

    /// <summary>
    /// For example, SetItemsLayout(3) gives three columns that scroll vertically.
    /// </summary>
    public void SetItemsLayout(int span)
    {
        ItemsLayout = new GridItemsLayout(span, ItemsLayoutOrientation.Vertical);
    }

    /// <summary>
    /// For example, (2, 3, UICultureChinese) gives two columns; any flag other than Chinese or
    /// Taiwan gives three.
    /// </summary>
    public void SetItemsLayout(int chiSpan, int engSpan, UICultureFlags uiCulture = UICultureFlags.UICultureDefualt, ItemsLayoutOrientation orientation = ItemsLayoutOrientation.Vertical)
    {
        switch (uiCulture)
        {
            case UICultureFlags.UICultureChinese:
            case UICultureFlags.UICultureTaiwan:
                ItemsLayout = new GridItemsLayout(chiSpan, orientation);
                break;
            default:
                ItemsLayout = new GridItemsLayout(engSpan, orientation);
                break;
        }
    }

    /// <summary>
    /// Sets LayoutHeightRequest, not this view's HeightRequest; SetHeight changes the latter.
    /// </summary>
    public void SetLayoutHeight(double chiHeight, double engHeight, UICultureFlags uiCulture = UICultureFlags.UICultureDefualt)
    {
        switch (uiCulture)
        {
            case UICultureFlags.UICultureChinese:
            case UICultureFlags.UICultureTaiwan:
                LayoutHeightRequest = chiHeight;
                break;
            default:
                LayoutHeightRequest = engHeight;
                break;
        }
    }

    public void SetLayout(int chiSpan, int engSpan, double chiHeight, double engHeight, UICultureFlags uiCulture, double width = -1)
    {
        // The default width of -1 clears any earlier width request on the inner CollectionView.
        DataView.WidthRequest = width;
        SetLayoutHeight(chiHeight, engHeight, uiCulture);
        SetItemsLayout(chiSpan, engSpan, uiCulture);
    }

    /// <summary>
    /// Same as the overload above, but leaves LayoutHeightRequest unchanged.
    /// </summary>
    public void SetLayout(int chiSpan, int engSpan, UICultureFlags uiCulture, double width = -1)
    {
        DataView.WidthRequest = width;
        SetItemsLayout(chiSpan, engSpan, uiCulture);
    }

    /// <summary>
    /// Applies to this view's own WidthRequest; SetLayout sets the inner CollectionView's width
    /// instead.
    /// </summary>
    public void SetWidth(double chiWidth, double engWidth, UICultureFlags uiCulture = UICultureFlags.UICultureDefualt)
    {
        switch (uiCulture)
        {
            case UICultureFlags.UICultureChinese:
            case UICultureFlags.UICultureTaiwan:
                WidthRequest = chiWidth;
                break;
            default:
                WidthRequest = engWidth;
                break;
        }
    }

    public void SetHeight(double chiHeight, double engHeight, UICultureFlags uiCulture = UICultureFlags.UICultureDefualt)
    {
        switch (uiCulture)
        {
            case UICultureFlags.UICultureChinese:
            case UICultureFlags.UICultureTaiwan:
                HeightRequest = chiHeight;
                break;
            default:
                HeightRequest = engHeight;
                break;
        }
    }

    /// <summary>
    /// The one item view currently put in the "Selected" state; shared by every tap on this
    /// instance.
    /// </summary>
    ContentView LastSelected;
    /// <summary>
    /// Tap A then B: A goes to UnSelected, B to Selected, and B is stored. A later sender that is
    /// not a ContentView still unselects B, but B stays stored and is returned.
    /// </summary>
    private ContentView OnTappedThis(object sender)
    {
        if (LastSelected != null)
            VisualStateManager.GoToState(LastSelected, "UnSelected");

        if (sender is ContentView contentview)
        {
            VisualStateManager.GoToState(contentview, "Selected");
            LastSelected = contentview;
        }

        return LastSelected;
    }

    /// <summary>
    /// Without effect, only the visual state changes; with it, the label fade also runs on the
    /// returned view.
    /// </summary>
    public async Task OnTapped(object sender, bool effect = false)
    {
        var content = OnTappedThis(sender);
        if (effect && content != null)
        {
            await Task.WhenAny(LabelEffect(content));
        }
    }

    /// <summary>
    /// Looks up an element named "LbText" in the view's name scope on the UI thread; if none exists
    /// or it is not a Label, nothing happens.
    /// </summary>
    private static async Task LabelEffect(object sender)
    {
        await Task.WhenAny(UIHelper.UIAsync(new Action(async () =>
        {
            if (sender is ContentView content)
            {
                if (content.FindByName("LbText") is Microsoft.Maui.Controls.Label result)
                {
                    await Task.WhenAny(SRuntime.Runtimes.SRunBase.LabelEffectFadeTo(result));
                }
            }
        })));
    }

    public static ContentView CreateDataTemplate(ContentView view, EventHandler<TappedEventArgs> handler)
    {
        var tap = new TapGestureRecognizer() { NumberOfTapsRequired = 1 };
        // Path "." binds CommandParameter to the item view's binding context, which is the item it
        // renders, so the handler receives that item as TappedEventArgs.Parameter.
        tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".", BindingMode.TwoWay);
        tap.Tapped += handler;
        view.GestureRecognizers.Add(tap);

        // Returns the same view, so the call can wrap a view inline when building a template.
        return view;
    }

    public void SetBindingItemsSource(string nameofObject, BindingMode mode = BindingMode.TwoWay)
    {
        // The path resolves against the CollectionView's binding context, which it inherits from
        // this view unless set separately.
        DataView.SetBinding(ItemsView.ItemsSourceProperty, nameofObject, mode);
    }
    public void SetBindingTitle(string nameofObject, BindingMode mode = BindingMode.TwoWay)
    {
        this.SetBinding(TitleTextProperty, nameofObject, mode);
    }

    /// <summary>
    /// Returns default when e is not TappedEventArgs or the parameter is not a T, including a null
    /// parameter; GetTapped&lt;string&gt; on an int parameter gives null.
    /// </summary>
    public T GetTapped<T>(EventArgs e)
    {
        if (e is not TappedEventArgs t)
        {
            return default;
        }
        else if (t.Parameter is T p)
        {
            return p;
        }
        else
        {
            return default;
        }
    }

    public void SetBothScrollBarVisibility(ScrollBarVisibility horizontal = ScrollBarVisibility.Default, ScrollBarVisibility vertical = ScrollBarVisibility.Default)
    {
        DataView.HorizontalScrollBarVisibility = horizontal;
        DataView.VerticalScrollBarVisibility = vertical;
    }

    /// <summary>
    /// The helper runs inside SRunBase.UIAsync. ok becomes true only when it returns a
    /// CountHeightHelper, whose Chinese and English values then go through SetLayoutHeight; it is
    /// read after the await.
    /// </summary>
    public async Task<bool> SetHeight<T>(int chiSpan, int engSpan, UICultureFlags uiCulture)
    {
        bool ok = false;
        await SRuntime.Runtimes.SRunBase.UIAsync(this, new Action(() =>
        {
            if (GuiView.Libs.Runtimes.CountHeightHelper.SetHeight<T>(DataView, chiSpan, engSpan, Title) is GuiView.Libs.Runtimes.CountHeightHelper res)
            {
                SetLayoutHeight(res.ChiValue, res.EngValue, uiCulture);
                ok = true;
            }
        }));
        return ok;
    }

    /// <summary>
    /// Same as the overload above, but also passes the given items to CountHeightHelper.
    /// </summary>
    public async Task<bool> SetHeight<T>(IList<T> items, int chiSpan, int engSpan, UICultureFlags uiCulture)
    {
        bool ok = false;
        await SRuntime.Runtimes.SRunBase.UIAsync(this, new Action(() =>
        {
            if (GuiView.Libs.Runtimes.CountHeightHelper.SetHeight<T>(items, DataView, chiSpan, engSpan, Title) is GuiView.Libs.Runtimes.CountHeightHelper res)
            {
                SetLayoutHeight(res.ChiValue, res.EngValue, uiCulture);
                ok = true;
            }
        }));
        return ok; 
    }

    /// <summary>
    /// Puts all five size requests back to -1, on this view, on the inner CollectionView, and in
    /// LayoutHeightRequest.
    /// </summary>
    public void ResetAllWidthHeightRequest()
    {
        this.WidthRequest = -1;
        this.HeightRequest = -1;
        DataView.WidthRequest = -1;
        DataView.HeightRequest = -1;
        LayoutHeightRequest = -1;
    }
}
