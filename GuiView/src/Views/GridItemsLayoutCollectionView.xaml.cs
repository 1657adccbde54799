/*
 * A reusable grid list view that wraps a CollectionView (exposed as DataView) together with a
 * title label and a footer label, and exposes bindable properties for title styling, visibility,
 * height and two column spans. The layout and size methods pick between a "Chi" value and an "Eng"
 * value: ZHHK and ZHTW select the Chinese value, and every other culture selects the English one.
 * The culture comes either from an argument or from RTRunner.Ins.GetUICulture() at call time.
 * Header and footer helpers hide or detach those parts. The tap helpers keep one ContentView in
 * the "Selected" visual state and can fade a named child label.
 */
using HKTrafficFaceLibs.FaceLibs;
using EvroLio.Utils;
using SRuntime.Runtimes;
using STraffic.STrafficLibs;
using System.Diagnostics.CodeAnalysis;

namespace GuiView.Libs.Views;

public partial class GridItemsLayoutCollectionView : AbstractDataTemplateView
{
    /// <summary>
    /// Holds the ContentView most recently moved to the "Selected" state, so the next tap can
    /// return it to "Normal"; it is replaced only when the tapped sender is a ContentView, and
    /// nothing here clears it.
    /// </summary>
    private ContentView? LastSelected;

    public GridItemsLayoutCollectionView() : base()
    {
        InitializeComponent();
        try
        {
            // Starts as a one-column vertical grid with both spans set to 1; any exception from
            // this call is discarded, so construction still completes.
            SetItemsLayout(1);
        }
        catch { }
    }

    /// <summary>
    /// Passed as the declaring type to every BindableProperty.Create below.
    /// </summary>
    private static readonly Type SelfType = typeof(GridItemsLayoutCollectionView);
    public static readonly BindableProperty IsViewVisibleProperty = BindableProperty.Create(nameof(IsViewVisible), typeof(bool), SelfType, true, BindingMode.OneWay);
    public static readonly BindableProperty TitleColorProperty = BindableProperty.Create(nameof(TitleColor), typeof(Color), SelfType, Colors.Black, BindingMode.OneWay);
    public static readonly BindableProperty TitleFontAttributesProperty = BindableProperty.Create(nameof(TitleFontAttributes), typeof(FontAttributes), SelfType, FontAttributes.Bold, BindingMode.OneWay);
    public static readonly BindableProperty IsTitleVisibleProperty = BindableProperty.Create(nameof(IsTitleVisible), typeof(bool), SelfType, true, BindingMode.OneWay);
    public static readonly BindableProperty TitleTextProperty = BindableProperty.Create(nameof(TitleText), typeof(string), SelfType, string.Empty, BindingMode.OneWay);
    /// <summary>
    /// The default colour is read from SRun.Ins once, when the static fields are initialised, and
    /// not per instance.
    /// </summary>
    public static readonly BindableProperty TitleTextColorProperty = BindableProperty.Create(nameof(TitleTextColor), typeof(Color), SelfType, SRun.Ins.TitleControlColor, BindingMode.OneWay);
    public static readonly BindableProperty IsFooterVisibleProperty = BindableProperty.Create(nameof(IsFooterVisible), typeof(bool), SelfType, true, BindingMode.OneWay);
    /// <summary>
    /// In MAUI, -1 means no explicit size request.
    /// </summary>
    public static readonly BindableProperty DataViewHeightRequestProperty = BindableProperty.Create(nameof(DataViewHeightRequest), typeof(double), SelfType, -1.0, BindingMode.OneWay);
    /// <summary>
    /// ChiSpan and EngSpan only record the spans; setting them through their properties does not
    /// rebuild the layout, because no change callback is registered. The layout methods write them
    /// and then build a new GridItemsLayout.
    /// </summary>
    public static readonly BindableProperty ChiSpanProperty = BindableProperty.Create(nameof(ChiSpan), typeof(int), SelfType, 1, BindingMode.OneWay);
    public static readonly BindableProperty EngSpanProperty = BindableProperty.Create(nameof(EngSpan), typeof(int), SelfType, 1, BindingMode.OneWay);

    public static readonly BindableProperty IsHorizontalProperty = BindableProperty.Create(nameof(IsHorizontal), typeof(bool), SelfType, false, BindingMode.OneWay);

    public bool IsHorizontal { set => SetValue(IsHorizontalProperty, value); get => (bool)GetValue(IsHorizontalProperty); }
    public int ChiSpan { set { SetValue(ChiSpanProperty, value); } get => (int)GetValue(ChiSpanProperty); }
    public int EngSpan { set => SetValue(EngSpanProperty, value); get => (int)GetValue(EngSpanProperty); }
    public bool IsViewVisible { set => SetValue(IsViewVisibleProperty, value); get => (bool)GetValue(IsViewVisibleProperty); }
    public bool IsFooterVisible { set { SetValue(IsFooterVisibleProperty, value); } get => (bool)GetValue(IsFooterVisibleProperty); }
    public double DataViewHeightRequest { set => SetValue(DataViewHeightRequestProperty, value); get => (double)GetValue(DataViewHeightRequestProperty); }
    public Color TitleColor { set => SetValue(TitleColorProperty, value); get => (Color)GetValue(TitleColorProperty); }
    public FontAttributes TitleFontAttributes { set { SetValue(TitleFontAttributesProperty, value); } get => (FontAttributes)GetValue(TitleFontAttributesProperty); }
    public bool IsTitleVisible { set => SetValue(IsTitleVisibleProperty, value); get => (bool)GetValue(IsTitleVisibleProperty); }
    public string TitleText { set => SetValue(TitleTextProperty, value); get => (string)GetValue(TitleTextProperty); }
    public Color TitleTextColor { set => SetValue(TitleTextColorProperty, value); get => (Color)GetValue(TitleTextColorProperty); }

    public CollectionView DataView => CollView;
    public Label LabelTitle => lbTitle;
    public Label Footer => lbFooter;

    public DataTemplate? ItemTemplate
    {
        get { return DataView.ItemTemplate; }
        // Forwards to the inner CollectionView; OnPropertyChanged() takes the caller's name, so it
        // raises "ItemTemplate" for bindings on this view.
        set { DataView.ItemTemplate = value; OnPropertyChanged(); }
    }

    // Common Functions
    public void SetItemsLayout(int span)
    {
        // Ignores culture, always builds a vertical grid with no item spacing, and stores the same
        // span in both fields.
        ChiSpan = span;
        EngSpan = span;
        DataView.ItemsLayout = new GridItemsLayout(span, ItemsLayoutOrientation.Vertical);
    }

    /// <summary>
    /// The culture is the caller's argument, defaulting to EN, and is not the runtime culture. For
    /// example, (2, 3, ZHTW) gives two columns and (2, 3) gives three.
    /// </summary>
    public void SetItemsLayout(int chiSpan, int engSpan, UICultureFlags uiCulture = UICultureFlags.EN, ItemsLayoutOrientation orientation = ItemsLayoutOrientation.Vertical)
    {
        ChiSpan = chiSpan;
        EngSpan = engSpan;

        // Any flag other than ZHHK or ZHTW falls to the English span.
        switch (uiCulture)
        {
            case UICultureFlags.ZHHK:
            case UICultureFlags.ZHTW:
                DataView.ItemsLayout = new GridItemsLayout(ChiSpan, orientation);
                break;

            case UICultureFlags.EN:
            default:
                DataView.ItemsLayout = new GridItemsLayout(EngSpan, orientation);
                break;
        }
    }

    /// <summary>
    /// The culture is read at call time, so a later culture change keeps the old span until one of
    /// these methods runs again. For a horizontal orientation, MAUI treats the span as the number
    /// of rows. For example, SetHorizItemsLayout(4, 2) under ZHHK gives four rows.
    /// </summary>
    private void SetItemsLayoutPrivate(int chiSpan, int engSpan, ItemsLayoutOrientation orientation, double vertItemSpacing = 0, double horizItemSpacing = 0)
    {
        ChiSpan = chiSpan;
        EngSpan = engSpan;

        var flag = RTRunner.Ins.GetUICulture();
        switch (flag)
        {
            case UICultureFlags.ZHHK:
            case UICultureFlags.ZHTW:
                DataView.ItemsLayout = new GridItemsLayout(ChiSpan, orientation)
                {
                    VerticalItemSpacing = vertItemSpacing,
                    HorizontalItemSpacing = horizItemSpacing
                };
                break;

            case UICultureFlags.EN:
            default:
                DataView.ItemsLayout = new GridItemsLayout(EngSpan, orientation)
                {
                    VerticalItemSpacing = vertItemSpacing,
                    HorizontalItemSpacing = horizItemSpacing
                };
                break;
        }
    }

    public void SetVertItemsLayout(int chiSpan, int engSpan, double vertItemSpacing = 0, double horizItemSpacing = 0)
    {
        SetItemsLayoutPrivate(chiSpan, engSpan, ItemsLayoutOrientation.Vertical, vertItemSpacing, horizItemSpacing);
    }

    /// <summary>
    /// Single-span overloads pass one value as both the Chinese and the English span.
    /// </summary>
    public void SetVertItemsLayout(int chiEngSpan, double vertItemSpacing = 0, double horizItemSpacing = 0)
    {
        SetItemsLayoutPrivate(chiEngSpan, chiEngSpan, ItemsLayoutOrientation.Vertical, vertItemSpacing, horizItemSpacing);
    }

    public void SetHorizItemsLayout(int chiSpan, int engSpan, double vertItemSpacing = 0, double horizItemSpacing = 0)
    {
        SetItemsLayoutPrivate(chiSpan, engSpan, ItemsLayoutOrientation.Horizontal, vertItemSpacing, horizItemSpacing);
    }

    public void SetHorizItemsLayout(int chiEngSpan, double vertItemSpacing = 0, double horizItemSpacing = 0)
    {
        SetItemsLayoutPrivate(chiEngSpan, chiEngSpan, ItemsLayoutOrientation.Horizontal, vertItemSpacing, horizItemSpacing);
    }

    public void SetLayout(int chiSpan, int engSpan, UICultureFlags uiCulture, double width = -1)
    {
        // Sizes the inner CollectionView, not this view, before applying the spans; the default of
        // -1 clears any width request.
        DataView.WidthRequest = width;
        SetItemsLayout(chiSpan, engSpan, uiCulture);
    }

    public void SetWidth(double chiWidth, double engWidth, UICultureFlags uiCulture = UICultureFlags.EN)
    {
        // Writes this view's own WidthRequest, chosen by the same culture rule. For example, (300,
        // 400) with EN sets 400.
        switch (uiCulture)
        {
            case UICultureFlags.ZHHK:
            case UICultureFlags.ZHTW:
                base.WidthRequest = chiWidth;
                break;

            case UICultureFlags.EN:
            default:
                base.WidthRequest = engWidth;
                break;
        }
    }

    public void SetHeight(double chiHeight, double engHeight, UICultureFlags uiCulture = UICultureFlags.EN)
    {
        // Writes this view's own HeightRequest; ZHHK and ZHTW take chiHeight, and anything else
        // takes engHeight.
        switch (uiCulture)
        {
            case UICultureFlags.ZHHK:
            case UICultureFlags.ZHTW:
                base.HeightRequest = chiHeight;
                break;

            case UICultureFlags.EN:
            default:
                base.HeightRequest = engHeight;
                break;
        }
    }

    public void SetBindingItemsSource(string nameofObject, BindingMode mode = BindingMode.TwoWay)
    {
        // The path is resolved against DataView's BindingContext, which it inherits from this view
        // unless one is set on it directly.
        DataView.SetBinding(ItemsView.ItemsSourceProperty, nameofObject, mode);
    }

    public void SetBindingTitle(string nameofObject, BindingMode mode = BindingMode.TwoWay)
    {
        // Binds this view's TitleText, and so whatever reads TitleTextProperty, to the given path.
        this.SetBinding(TitleTextProperty, nameofObject, mode);
    }

    /// <summary>
    /// CommonSettings and InitHideHeaderFooter both set these to AddOtherUIValue true,
    /// UseViewsValue false and UseOffsetValue true.
    /// </summary>
    public bool AddOtherUIValue { set; get; } = false;
    public bool UseViewsValue { set; get; }
    public bool UseOffsetValue { set; get; }

    public void SetHeaderVisible(bool visible)
    {
        // Acts only when the header is a View; a string or data object header is left unchanged.
        if (DataView.Header is View vw)
        {
            vw.IsVisible = visible;
        }
    }

    public void SetFooterVisible(bool visible)
    {
        // Like SetHeaderVisible, this has no effect on a footer that is not a View.
        if (DataView.Footer is View vw)
        {
            vw.IsVisible = visible;
        }
    }

    public void CommonSettings(bool footer)
    {
        // Toggles both the footer label and the CollectionView's own footer view, and leaves the
        // header untouched.
        Footer.IsVisible = footer;
        SetFooterVisible(footer);

        UseViewsValue = false;
        UseOffsetValue = true;
        AddOtherUIValue = true;

        DataView.VerticalScrollBarVisibility = ScrollBarVisibility.Never;
        DataView.HorizontalScrollBarVisibility = ScrollBarVisibility.Never;
    }

    public void SetHeaderNull()
    {
        // Unlike SetJustHeaderNull, this also hides the title label. The header view is hidden
        // before it is detached, so it stays hidden if it is reattached later.
        LabelTitle.IsVisible = false;
        SetHeaderVisible(false);
        DataView.Header = null;
    }

    public void ClearTitleText()
    {
        TitleText = string.Empty;
    }

    private ContentView? OnTappedThis(object sender)
    {
        // The previous item is reset first, so only one item is in "Selected" at a time.
        if (LastSelected is not null)
        {
            VisualStateManager.GoToState(LastSelected, "Normal");
        }

        if (sender is ContentView st)
        {
            VisualStateManager.GoToState(st, "Selected");
            LastSelected = st;
        }

        // When the sender is not a ContentView, this still returns the earlier LastSelected, which
        // has already been reset to "Normal".
        return LastSelected;
    }

    public async Task<ContentView?> OnTapped(object sender, bool effect = false, string childName = "lbText")
    {
        var cv = OnTappedThis(sender);
        // The fade runs only when it is requested and a ContentView was found; otherwise the
        // selection is returned at once.
        if (effect && cv is not null)
        {
            return await LabelEffect(cv, childName);
        }

        return cv;
    }

    private static async Task<ContentView?> LabelEffect(object sender, string childName = "lbText")
    {
        // An empty or null child name returns null before any lookup.
        if (string.IsNullOrEmpty(childName)) return null;

        if (sender is ContentView cv)
        {
            // The fade is awaited, so the caller resumes after it ends. The ContentView is
            // returned even when no Label has that name.
            if (cv.FindByName(childName) is Label lb)
            {
                await SRunBase.LabelEffectFadeTo(lb);
            }

            return cv;
        }

        return null;
    }

    /// <summary>
    /// Returns the tap's Parameter only when it is of type T, and otherwise returns default. For
    /// example, with Parameter 5, GetTapped&lt;int&gt; gives 5 and GetTapped&lt;string&gt; gives
    /// null.
    /// </summary>
    public T? GetTapped<T>(EventArgs e)
    {
        TappedEventArgs? t = e as TappedEventArgs;
        if (t is null) return default;

        if (t.Parameter is T param)
        {
            return param;
        }

        return default;
    }

    public View? GetTappedView(object sender)
    {
        // Returns the sender as a View, or null for any other sender.
        View? view = null;
        if (sender is View cnv)
        {
            view = cnv;
        }
        return view;
    }

    public static Layout? GetTappedChild(object sender)
    {
        // Returns the ContentView's Content only when it is a Layout; every other case gives null.
        Layout? layout = null;
        if (sender is ContentView l)
        {
            if (l.Content is Layout l2)
            {
                layout = l2;
            }
        }
        return layout;
    }

    public void ResetAllWidthHeightRequest()
    {
        // Sets -1 on both this view and the inner CollectionView, so neither keeps an explicit
        // size.
        HeightRequest = -1;
        WidthRequest = -1;
        DataView.HeightRequest = -1;
        DataView.WidthRequest = -1;
    }

    public void ResetAllWidthHeightRequest(bool resetWidth, bool resetHeight)
    {
        // Width and height are reset independently, each on both this view and DataView.
        if (resetWidth)
        {
            WidthRequest = -1;
            DataView.WidthRequest = -1;
        }

        if (resetHeight)
        {
            HeightRequest = -1;
            DataView.HeightRequest = -1;
        }
    }

    public void InitHideHeaderFooter()
    {
        // Does the same as SetJustHeaderNull, SetFooterNull and the flag and scrollbar settings of
        // CommonSettings, then clears all size requests; unlike SetHeaderNull, the title label
        // stays visible.
        SetHeaderVisible(false);
        DataView.Header = null;
        SetFooterVisible(false);
        Footer.IsVisible = false;

        UseViewsValue = false;
        UseOffsetValue = true;
        AddOtherUIValue = true;

        DataView.VerticalScrollBarVisibility = ScrollBarVisibility.Never;
        DataView.HorizontalScrollBarVisibility = ScrollBarVisibility.Never;

        ResetAllWidthHeightRequest();
    }

    public void SetJustHeaderNull()
    {
        SetHeaderVisible(false);
        DataView.Header = null;
    }

    public void SetFooterNull()
    {
        SetFooterVisible(false);
        Footer.IsVisible = false;
    }

    public void SetLabelTitleHeaderText(string src)
    {
        // Updates only a header of type LabelTitle, such as one made by CreateLabelTitleHeader.
        // Concatenating with string.Empty turns a null src into "".
        if (DataView.Header is LabelTitle lb)
        {
            lb.Text = string.Empty + src;
        }
    }

    public void CreateLabelTitleHeader(string src)
    {
        // Replaces whatever header DataView had before.
        LabelTitle title = new LabelTitle
        {
            Text = string.Empty + src
        };
        DataView.Header = title;
    }
}
