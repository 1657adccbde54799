/*
 * A reusable view that wraps a CollectionView with a header label and a footer label, and exposes
 * bindable properties for header styling, the item list and per-language grid spans. Items reach
 * the inner list in three ways: the ItemsSource setter, the ItemsSourceProperty change callback,
 * or SetBindingItemsSource, which binds the list directly. Layout and size helpers choose between
 * a Chinese value and an English value based on the UI culture flag. Tap helpers keep one selected
 * ContentView in the "Selected" visual state and return every other tapped view to "Normal".
 */
using System.Collections;
using SRuntime.Runtimes;
using HKTrafficFaceLibs.FaceLibs;

namespace GuiView.Libs.Views;

public partial class OneCollectionView : ContentView
{
    #region Property

    public static readonly BindableProperty IsViewVisibleProperty =
        BindableProperty.Create(nameof(IsViewVisible), typeof(bool), typeof(OneCollectionView), true, BindingMode.OneWay);

    public static readonly BindableProperty HeaderColorProperty =
        BindableProperty.Create(nameof(HeaderColor), typeof(Color), typeof(OneCollectionView), Colors.Black, BindingMode.OneWay);

    public static readonly BindableProperty HeaderFontAttributesProperty =
        BindableProperty.Create(nameof(HeaderFontAttributes), typeof(FontAttributes), typeof(OneCollectionView), FontAttributes.Bold, BindingMode.OneWay);

    public static readonly BindableProperty HeaderTextProperty =
        BindableProperty.Create(nameof(HeaderText), typeof(string), typeof(OneCollectionView), string.Empty, BindingMode.OneWay);

    /// <summary>
    /// Because this is a static readonly field, the default colour is read from
    /// SRun.Ins.TitleControlColor once, when the type initializes, and is not re-read later.
    /// </summary>
    public static readonly BindableProperty HeaderTextColorProperty =
        BindableProperty.Create(nameof(HeaderTextColor), typeof(Color), typeof(OneCollectionView), SRun.Ins.TitleControlColor, BindingMode.OneWay);

    /// <summary>
    /// MAUI runs this callback only when the new value differs from the old one. Bindings on
    /// ItemsSourceProperty reach the inner list only through this callback.
    /// </summary>
    public static readonly BindableProperty ItemsSourceProperty =
        BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(OneCollectionView), null, BindingMode.OneWay,
            propertyChanged: (b, o, n) => ((OneCollectionView)b).DataView.ItemsSource = (IEnumerable)n);

    /// <summary>
    /// ChiSpan and EngSpan have no change callback, so setting them directly never rebuilds
    /// ItemsLayout. Only the SetItemsLayout overloads create a new GridItemsLayout from the spans.
    /// </summary>
    public static readonly BindableProperty ChiSpanProperty =
        BindableProperty.Create(nameof(ChiSpan), typeof(int), typeof(OneCollectionView), 1, BindingMode.OneWay);

    public static readonly BindableProperty EngSpanProperty =
        BindableProperty.Create(nameof(EngSpan), typeof(int), typeof(OneCollectionView), 1, BindingMode.OneWay);

    /// <summary>
    /// Nothing here reads this value when building the layout. Orientation comes only from the
    /// SetItemsLayout parameter.
    /// </summary>
    public static readonly BindableProperty IsHorizontalProperty =
        BindableProperty.Create(nameof(IsHorizontal), typeof(bool), typeof(OneCollectionView), false, BindingMode.OneWay);

    public bool IsHorizontal
    {
        get => (bool)GetValue(IsHorizontalProperty);
        set => SetValue(IsHorizontalProperty, value);
    }

    public int ChiSpan
    {
        get => (int)GetValue(ChiSpanProperty);
        set => SetValue(ChiSpanProperty, value);
    }

    public int EngSpan
    {
        get => (int)GetValue(EngSpanProperty);
        set => SetValue(EngSpanProperty, value);
    }

    public bool IsViewVisible
    {
        get => (bool)GetValue(IsViewVisibleProperty);
        set => SetValue(IsViewVisibleProperty, value);
    }

    public Color HeaderColor
    {
        get => (Color)GetValue(HeaderColorProperty);
        set => SetValue(HeaderColorProperty, value);
    }

    public FontAttributes HeaderFontAttributes
    {
        get => (FontAttributes)GetValue(HeaderFontAttributesProperty);
        set => SetValue(HeaderFontAttributesProperty, value);
    }

    public string HeaderText
    {
        get => (string)GetValue(HeaderTextProperty);
        set => SetValue(HeaderTextProperty, value);
    }

    public Color HeaderTextColor
    {
        get => (Color)GetValue(HeaderTextColorProperty);
        set => SetValue(HeaderTextColorProperty, value);
    }

    /// <summary>
    /// InitializeComponent must run first, because DataView returns CollView, which the XAML
    /// creates.
    /// </summary>
    public OneCollectionView()
    {
        InitializeComponent();
        try
        {
            // The view starts as a single-column vertical grid. Any exception from building that
            // layout is swallowed so the view can still be constructed.
            SetItemsLayout(1);
        }
        catch
        {
        }
    }
    #endregion


    #region Get

    public CollectionView DataView => CollView;

    public Label LabelHeader => LbHeader;

    public Label Footer => LbFooter;


    public IEnumerable ItemsSource
    {
        get
        {
            // The getter returns what the inner CollectionView holds; values set through SetValue
            // or a binding on ItemsSourceProperty reach the list through the change callback.
            return DataView.ItemsSource;
        }
        set
        {
            // SetValue fires the change callback, which assigns the same list to DataView again.
            // The explicit OnPropertyChanged raises the notification even when the value has not
            // changed.
            DataView.ItemsSource = value;
            SetValue(ItemsSourceProperty, value);
            OnPropertyChanged(nameof(ItemsSource));
        }
    }

    /// <summary>
    /// 数据项格式，水平则RowDefinitions，否则ColumnDefinitions
    /// </summary>
    public IItemsLayout ItemsLayout
    {
        // This is a plain forwarding property, not a BindableProperty, so it cannot be the target
        // of a binding.
        get => DataView.ItemsLayout;
        set
        {
            DataView.ItemsLayout = value;
            OnPropertyChanged(nameof(ItemsLayout));
        }
    }

    /// <summary>
    /// 数据模板
    /// </summary>
    public DataTemplate ItemTemplate
    {
        get => DataView.ItemTemplate;
        set
        {
            DataView.ItemTemplate = value;
            OnPropertyChanged(nameof(ItemTemplate));
        }
    }
    #endregion


    #region SetDataView

    /// <summary>
    /// 设置栅格跨度
    /// </summary>
    /// <param name="span">相同跨度设置</param>
    public void SetItemsLayout(int span)
    {
        // Both spans are recorded as equal and the grid is always vertical. For example,
        // SetItemsLayout(2) gives a two-column vertical grid.
        ChiSpan = span;
        EngSpan = span;
        ItemsLayout = new GridItemsLayout(span, ItemsLayoutOrientation.Vertical);
    }

    /// <summary>
    /// 设置栅格跨度
    /// </summary>
    /// <param name="chiSpan">中文时跨度</param>
    /// <param name="engSpan">英文时跨度</param>
    /// <param name="uiCulture">当前系统语言</param>
    /// <param name="orientation">格式垂直还是水平</param>
    public void SetItemsLayout(int chiSpan, int engSpan, EvroLio.Utils.UICultureFlags uiCulture = default, ItemsLayoutOrientation orientation = ItemsLayoutOrientation.Vertical)
    {
        ChiSpan = chiSpan;
        EngSpan = engSpan;
        // Only Chinese and HongKong select chiSpan; every other flag selects engSpan. For example,
        // SetItemsLayout(2, 3, HongKong) gives two columns, and any other flag gives three.
        if (uiCulture == EvroLio.Utils.UICultureFlags.Chinese || uiCulture == EvroLio.Utils.UICultureFlags.HongKong)
        {
            ItemsLayout = new GridItemsLayout(chiSpan, orientation);
        }
        else
        {
            ItemsLayout = new GridItemsLayout(engSpan, orientation);
        }
    }

    /// <summary>
    /// 设置跨度和宽度
    /// </summary>
    public void SetLayout(int chiSpan, int engSpan, EvroLio.Utils.UICultureFlags uiCulture, double width = -1)
    {
        // The width goes to the inner CollectionView, unlike SetWidth, which sizes this outer
        // view. The default -1 leaves the width unset, as in MAUI.
        DataView.WidthRequest = width;
        SetItemsLayout(chiSpan, engSpan, uiCulture);
    }



    public void SetWidth(double chiWidth, double engWidth, EvroLio.Utils.UICultureFlags uiCulture = default)
    {
        // This uses the same culture rule as SetItemsLayout, but applies it to the outer view's
        // WidthRequest.
        if (uiCulture == EvroLio.Utils.UICultureFlags.Chinese || uiCulture == EvroLio.Utils.UICultureFlags.HongKong)
        {
            WidthRequest = chiWidth;
        }
        else
        {
            WidthRequest = engWidth;
        }
    }

    public void SetHeight(double chiHeight, double engHeight, EvroLio.Utils.UICultureFlags uiCulture = default)
    {
        if (uiCulture == EvroLio.Utils.UICultureFlags.Chinese || uiCulture == EvroLio.Utils.UICultureFlags.HongKong)
        {
            HeightRequest = chiHeight;
        }
        else
        {
            HeightRequest = engHeight;
        }
    }

    /// <summary>
    /// 创建控件模板
    /// </summary>
    public static ContentView CreateDataTemplate(ContentView view, EventHandler<TappedEventArgs> handler)
    {
        // Binding CommandParameter to "." gives it the tapped view's BindingContext, usually the
        // item. The handler then receives that item as TappedEventArgs.Parameter, which
        // GetTapped<T> reads.
        var tapped = new TapGestureRecognizer() { NumberOfTapsRequired = 1 };

        tapped.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".", BindingMode.TwoWay);
        tapped.Tapped += handler;

        view.GestureRecognizers.Add(tapped);
        return view;
    }

    #endregion


    #region Binding

    public void SetBindingItemsSource(string nameofObject, BindingMode mode = BindingMode.TwoWay)
    {
        // This binds the inner CollectionView directly and bypasses ItemsSourceProperty.
        DataView.SetBinding(ItemsView.ItemsSourceProperty, nameofObject, mode);
    }

    /// <summary>
    /// The binding is set on this view's HeaderTextProperty and defaults to TwoWay.
    /// </summary>
    public void SetBindingHeaderText(string nameofObject, BindingMode mode = BindingMode.TwoWay)
    {
        this.SetBinding(HeaderTextProperty, nameofObject, mode);
    }

    #endregion


    #region Hide Header / Footer

    /// <summary>
    /// 设置视图头部是否可见
    /// </summary>
    /// <param name="visible">可见设置</param>
    public void ShowHeader(bool visible)
    {
        // This acts only when the CollectionView header is a View. A string header or a null
        // header is left unchanged.
        if (DataView.Header is View v)
        {
            v.IsVisible = visible;
        }
    }

    /// <summary>
    /// 设置视图底部是否可见
    /// </summary>
    /// <param name="visible">可见设置</param>
    public void ShowFooter(bool visible)
    {
        if (DataView.Footer is View v)
        {
            v.IsVisible = visible;
        }
    }

    /// <summary>
    /// 如果列表有数据才显示标题
    /// </summary>
    public void ShowLabelHeaderIf<T>()
    {
        // The list must implement IList<T> for exactly this T. For example, a List<Foo> is not an
        // IList<object>, so ShowLabelHeaderIf<object>() does nothing. This method only ever makes
        // the header visible, never hides it.
        if (DataView.ItemsSource is IList<T> list)
        {
            // 数据空置不刷新
            if (EvroLio.Utils.CollectionHelper.IsNullOrEmpty(list))
            {
                return;
            }
            if (DataView.Header is Label lb)
            {
                // 未有标题，无所谓显示不
                if (string.IsNullOrEmpty(lb.Text))
                {
                    return;
                }
                lb.IsVisible = true;
            }
        }
    }

    /// <summary>
    /// 如果标题未有文本，则隐藏控件
    /// </summary>
    public void HideLabelHeader()
    {
        // This mirrors ShowLabelHeaderIf: the header is hidden only when it is a Label with no
        // text.
        if (DataView.Header is Label lb)
        {
            // 有文本则不处理
            if (!string.IsNullOrEmpty(lb.Text))
            {
                return;
            }
            // 没有文本则隐藏控件
            lb.IsVisible = false;
        }
    }

    /// <summary>
    /// 隐藏页头、页尾文本信息
    /// </summary>
    /// <param name="headerVisible">页头可见</param>
    /// <param name="footerVisible">页尾可见</param>
    public void InitCommon(bool headerVisible, bool footerVisible)
    {
        ShowHeader(headerVisible);
        ShowFooter(footerVisible);
        // Both scroll bars are hidden no matter which visibility flags are passed.
        DataView.VerticalScrollBarVisibility = ScrollBarVisibility.Never;
        DataView.HorizontalScrollBarVisibility = ScrollBarVisibility.Never;
    }

    /// <summary>
    /// 清除标题
    /// </summary>
    public void ClearTitleText()
    {
        HeaderText = string.Empty;
    }
    #endregion


    /// <summary>
    /// This is the one view currently shown as "Selected". It is shared across taps so the next tap
    /// can reset it.
    /// </summary>
    private ContentView LastSelected;

    /// <summary>
    /// 点击事件触发
    ///  <para/>告知上一选中对象取消选中，并选中当前对象
    /// </summary>
    private ContentView OnTappedThis(object sender)
    {
        // The previous view is reset before the new one is selected. Tapping the same view twice
        // sends it to Normal and then back to Selected. If the sender is not a ContentView, the
        // previous view goes to Normal, but it stays in LastSelected and is still returned.
        if (LastSelected != null)
        {
            VisualStateManager.GoToState(LastSelected, "Normal");
        }
        if (sender is ContentView frame)
        {
            VisualStateManager.GoToState(frame, "Selected");
            LastSelected = frame;
        }
        return LastSelected;
    }

    /// <summary>
    /// 点击事件触发
    ///  <para/>告知上一选中对象取消选中，并选中当前对象
    /// </summary>
    public async Task<ContentView> OnTapped(object sender, bool effect = false, string childName = "lbText")
    {
        var str = OnTappedThis(sender);
        // The label effect runs only when requested and only when some view has been selected.
        // Otherwise the selected view is returned unchanged.
        if (effect && str is not null)
        {
            return await LabelEffect(str, childName);
        }
        return str;
    }

    private async Task<ContentView> LabelEffect(object sender, string childName = "lbText")
    {
        // 处理其他效果
        if (string.IsNullOrEmpty(childName))
        {
            return default;
        }
        if (sender is ContentView sl)
        {
            // FindByName looks the name up in the view's XAML name scope. If the named element is
            // missing or is not a Label, no animation runs, but the view is still returned.
            if (sl.FindByName(childName) is Label lb)
            {
                await SRunBase.LabelEffectFadeTo(lb);
            }
            return sl;
        }
        return default;
    }

    /// <summary>
    /// 获取点击参数，类型不符则返回默认值
    /// </summary>
    public T GetTapped<T>(EventArgs e)
    {
        // This returns default(T) when the event args are not TappedEventArgs, and also when the
        // parameter is null or of another type.
        if (e is not TappedEventArgs ta)
        {
            return default;
        }
        return (ta.Parameter is T c) ? c : default;
    }

    /// <summary>
    /// 获取触发视图
    ///  <para/>View view = GetTappedView(sender);
    /// </summary>
    public View GetTappedView(object sender)
    {
        // This returns the sender as a View, or null for any other type.
        View ret = null;
        if (sender is View child)
        {
            ret = child;
        }
        return ret;
    }

    /// <summary>
    /// 获取触发视图
    ///  <para/>if (GetTappedChild(sender) is Grid g)
    /// </summary>
    public static Layout GetTappedChild(object sender)
    {
        Layout ret = null;
        if (sender is ContentView frame)
        {
            // This returns the ContentView's Content only when that content is a Layout; otherwise
            // it returns null.
            if (frame.Content is Layout child)
            {
                ret = child;
            }
        }
        return ret;
    }

    #region ArrivingTimeStackView_Tapped Utils


    public void ResetAllWidthHeightRequest()
    {
        // -1 clears the size requests on both the outer view and the inner CollectionView, so
        // layout falls back to measured sizes.
        HeightRequest = -1;
        WidthRequest = -1;
        DataView.HeightRequest = -1;
        DataView.WidthRequest = -1;
    }

    public void ResetAllWidthHeightRequest(bool resetWidth, bool resetHeight)
    {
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

    /// <summary>
    /// This matches InitCommon(false, false), and also clears all size requests.
    /// </summary>
    public void InitHideHeaderFooter()
    {
        ShowHeader(false);
        ShowFooter(false);
        DataView.VerticalScrollBarVisibility = ScrollBarVisibility.Never;
        DataView.HorizontalScrollBarVisibility = ScrollBarVisibility.Never;
        ResetAllWidthHeightRequest();
    }

    #endregion


    /// <summary>
    /// This is a parameterless shortcut that makes a View header visible.
    /// </summary>
    public void ShowHeader()
    {
        ShowHeader(true);
    }
}
