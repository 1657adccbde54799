/*
 * Wraps a CollectionView (DataView) with a title label and a footer label, and exposes its items
 * source, layout, template and header/footer through properties and helper methods. Bindable
 * properties hold title, span and visibility values, and ItemsSourceProperty forwards any bound
 * list straight into DataView. The SetItemsLayout family builds grid or linear layouts, choosing
 * ChiSpan-side or EngSpan-side values by UICultureFlags. The OnTapped helpers keep the last tapped
 * ContentView in LastSelected and move it between the "Normal" and "Selected" visual states.
 */
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;

using EvroLio.Utils;

using STraffic.STrafficLibs;

namespace GuiView.Libs.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
[SuppressMessage("ReSharper", "ArrangeNamespaceBody")]
[SuppressMessage("ReSharper", "UnusedMember.Global")]
public partial class AutoHeightOneCollectionView : ContentView
{
  /// <summary>
  /// Starts with a one-column vertical grid and spans of 1. An exception from that first layout is
  /// swallowed so the control is still constructed.
  /// </summary>
  public AutoHeightOneCollectionView()
  {
    InitializeComponent();

    try
    {
      SetItemsLayout(1);
    }
    catch
    {
      // ignored
    }
  }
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
  public bool IsFooterVisible
  {
    get => (bool)GetValue(IsFooterVisibleProperty);
    set => SetValue(IsFooterVisibleProperty, value);
  }
  public double DataViewHeightRequest
  {
    get => (double)GetValue(DataViewHeightRequestProperty);
    set => SetValue(DataViewHeightRequestProperty, value);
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
  public bool IsTitleVisible
  {
    get => (bool)GetValue(IsTitleVisibleProperty);
    set => SetValue(IsTitleVisibleProperty, value);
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
  public CollectionView DataView => CollView;
  public Label LabelTitle => lbTitle;
  public Label Footer => lbFooter;
  public IEnumerable ItemsSource
  {
    get
    {
      // Returns what the inner list holds; a value bound on ItemsSourceProperty reaches it through
      // the change callback.
      return DataView.ItemsSource;
    }
    set
    {
      // DataView is assigned first, so SetValue's change callback only reassigns the same list.
      // The callback runs only when the value differs from the stored one.
      DataView.ItemsSource = value;
      SetValue(ItemsSourceProperty, value);
      OnPropertyChanged(nameof(ItemsSource));
    }
  }
  public IItemsLayout ItemsLayout
  {
    // Passes straight through to DataView with no bindable property behind it, so it cannot be a
    // binding target.
    get => DataView.ItemsLayout;
    set
    {
      DataView.ItemsLayout = value;
      OnPropertyChanged(nameof(ItemsLayout));
    }
  }
  public DataTemplate ItemTemplate
  {
    get => DataView.ItemTemplate;
    set
    {
      DataView.ItemTemplate = value;
      OnPropertyChanged(nameof(ItemTemplate));
    }
  }
  #region Layout相關
  /// <summary>
  /// Goes through the ItemsLayout setter, so unlike the other overloads it raises a change
  /// notification.
  /// </summary>
  public void SetItemsLayout(int span)
  {
    ChiSpan = span;
    EngSpan = span;
    ItemsLayout = new GridItemsLayout(span, 
        ItemsLayoutOrientation.Vertical);
  }
  #endregion
  #region 垂直 水平

  /// <summary>
  /// For example, (2, 3, Taiwan) gives a two-column grid and (2, 3, any other culture) gives three
  /// columns. Orientation defaults to Vertical. Spans are recorded but not re-read later, so
  /// changing ChiSpan afterwards does not relayout.
  /// </summary>
  public void SetItemsLayout
  (int chiSpan, int engSpan, UICultureFlags uiCulture = default, ItemsLayoutOrientation orientation = default)
  {
    this.ChiSpan = chiSpan;
    this.EngSpan = engSpan;


    switch (uiCulture)
    {
      case UICultureFlags.Taiwan:
      case UICultureFlags.Taiwan2:
        this.DataView.ItemsLayout = new GridItemsLayout(chiSpan, orientation);
        break;
      default:
        this.DataView.ItemsLayout = new GridItemsLayout(engSpan, orientation);
        break;
    }
  }
  /// <summary>
  /// The culture is read from RTRunner.Ins at call time. A later culture change does not affect an
  /// existing layout until one of these methods runs again.
  /// </summary>
  private void SetItemsLayout
  (int chiSpan, int engSpan, double vertItemSpacing, double horizItemSpacing,
      ItemsLayoutOrientation orientation)
  {
    this.ChiSpan = chiSpan;
    this.EngSpan = engSpan;


    var uiCulture = RTRunner.Ins.GetUICulture();
    switch (uiCulture)
    {
      case UICultureFlags.Taiwan:
      case UICultureFlags.Taiwan2:
        this.DataView.ItemsLayout = new GridItemsLayout(chiSpan, orientation)
        {
          VerticalItemSpacing = vertItemSpacing,
          HorizontalItemSpacing = horizItemSpacing,
        };
        break;
      default:
        this.DataView.ItemsLayout = new GridItemsLayout(engSpan, orientation)
        {
          VerticalItemSpacing = vertItemSpacing,
          HorizontalItemSpacing = horizItemSpacing,
        };
        break;
    }
  }
  public void SetHorizItemsLayout(int chiSpan, int engSpan, double vertItemSpacing, double horizItemSpacing)
  {
    SetItemsLayout(chiSpan, engSpan, vertItemSpacing, horizItemSpacing,
        ItemsLayoutOrientation.Horizontal);
  }
  public void SetVertItemsLayout(int chiSpan, int engSpan, double vertItemSpacing, double horizItemSpacing)
  {
    SetItemsLayout(chiSpan, engSpan, vertItemSpacing, horizItemSpacing,
        ItemsLayoutOrientation.Vertical);
  }
  /// <summary>
  /// Uses one span for both cultures, so the culture lookup has no effect on the column count.
  /// </summary>
  public void SetHorizItemsLayout(int chiEngSpan, double vertItemSpacing, double horizItemSpacing)
  {
    SetItemsLayout(chiEngSpan, chiEngSpan, vertItemSpacing, horizItemSpacing,
        ItemsLayoutOrientation.Horizontal);
  }
  public void SetVertItemsLayout(int chiEngSpan, double vertItemSpacing, double horizItemSpacing)
  {
    SetItemsLayout(chiEngSpan, chiEngSpan, vertItemSpacing, horizItemSpacing,
        ItemsLayoutOrientation.Vertical);
  }
  /// <summary>
  /// The width goes to DataView, not to this control; the default of -1 leaves its width unset.
  /// </summary>
  public void SetLayout
  (int chiSpan, int engSpan, UICultureFlags uiCulture, double width = -1)
  {
    this.DataView.WidthRequest = width;
    this.SetItemsLayout(chiSpan, engSpan, uiCulture);
  }
  /// <summary>
  /// Linear layouts ignore ChiSpan and EngSpan and leave them unchanged.
  /// </summary>
  private void SetLinearItemsLayoutPrivate(ItemsLayoutOrientation orientation, double itemSpacing = 0.0)
  {
    this.DataView.ItemsLayout = new LinearItemsLayout(orientation)
    {
      ItemSpacing = itemSpacing
    };
  }
  public void SetHorizLinearItemsLayout(double itemSpacing = 0.0)
  {
    SetLinearItemsLayoutPrivate(ItemsLayoutOrientation.Horizontal, itemSpacing);
  }
  public void SetVertLinearItemsLayout(double itemSpacing = 0.0)
  {
    SetLinearItemsLayoutPrivate(ItemsLayoutOrientation.Vertical, itemSpacing);
  }
  #endregion
  /// <summary>
  /// Sets the request on this control itself, not on DataView. Taiwan and Taiwan2 pick chiWidth,
  /// and every other culture picks engWidth.
  /// </summary>
  public void SetWidth
      (double chiWidth, double engWidth, UICultureFlags uiCulture = default)
  {
    switch (uiCulture)
    {
      case UICultureFlags.Taiwan:
      case UICultureFlags.Taiwan2:
        WidthRequest = chiWidth;
        break;
      default:
        WidthRequest = engWidth;
        break;
    }
  }
  public void SetHeight(double chiHeight, double engHeight, UICultureFlags uiCulture = default)
  {
    switch (uiCulture)
    {
      case UICultureFlags.Taiwan:
      case UICultureFlags.Taiwan2:
        HeightRequest = chiHeight;
        break;
      default:
        HeightRequest = engHeight;
        break;
    }
  }
  /// <summary>
  /// Binds DataView's own ItemsSource, bypassing ItemsSourceProperty, so
  /// GetValue(ItemsSourceProperty) does not track this binding. The default mode is TwoWay.
  /// </summary>
  public void SetBindingItemsSource(string nameofObject, 
      BindingMode mode = BindingMode.TwoWay)
  {
    this.DataView.SetBinding(ItemsView.ItemsSourceProperty, nameofObject, mode);
  }
  public void SetBindingTitle(string nameofObject, 
      BindingMode mode = BindingMode.TwoWay)
  {
    // The TwoWay default here overrides the OneWay default declared on TitleTextProperty.
    this.SetBinding(TitleTextProperty, nameofObject , mode);
  }
  #region SetOnTapped
  /// <summary>
  /// Holds the only reference used to undo the previous "Selected" state.
  /// </summary>
  private ContentView? LastSelected { get; set; }
  private ContentView? OnTappedThis(object sender)
  {
    // The previous item is reset before the sender is checked. A tap from a non-ContentView
    // therefore clears the highlight but still returns the old item.
    if (LastSelected != null)
    {
      VisualStateManager.GoToState(LastSelected, "Normal");
    }

    if (sender is not ContentView sl)
    {
      return LastSelected;
    }

    VisualStateManager.GoToState(sl, "Selected");
    LastSelected = sl;
    return LastSelected;
  }
  public async Task<ContentView?> OnTapped(object sender, bool effect = false,
      string childName = "lbText")
  {
    var sl = OnTappedThis(sender);
    // The effect runs only when something is selected.
    if (effect && sl != null)
    {
      // With an empty childName, LabelEffect returns null, so the caller gets null even though the
      // selection changed.
      return await LabelEffect(sl, childName);
    }
    return sl;
  }
  private static async Task<ContentView?> LabelEffect(object sender,
      string childName = "lbText")
  {
    if (string.IsNullOrEmpty(childName))
    {
      return null;
    }
    if (sender is not ContentView sl)
    {
      return null;
    }
    // If no child with that name is a Label, no animation plays, but the view is still returned.
    if (sl.FindByName(childName) is Label l)
    {
       await SRuntime.Runtimes.SRunBase.LabelEffectFadeTo(l);
    }
    return sl;
  }
  #endregion
  #region GetTappedWhen Sender
  /// <summary>
  /// Returns default when the args are not TappedEventArgs or the parameter is not a T. For a value
  /// type such as int, that is 0, which cannot be told apart from a real 0 parameter.
  /// </summary>
  public T? GetTapped<T>(EventArgs e)
  {
    if (e is not TappedEventArgs tappedEvent)
    {
      return default;
    }
    if (tappedEvent.Parameter is not T result)
    {
      return default;
    }
    return result;
  }
  public View? GetTappedView(object sender)
  {
    View? result = null;

    if (sender is View sl)
    {
      result = sl;
    }

    return result;
  }
  /// <summary>
  /// Returns the ContentView's content only when it is a Layout; any other content yields null.
  /// </summary>
  public static Layout? GetTappedChild(object sender)
  {
    Layout? layout = null;

    if (sender is not ContentView sl)
    {
      return null;
    }
    if (sl.Content is Layout result)
    {
      layout = result;
    }

    return layout;
  }
  #endregion

  #region Header 及 Footer

  public void ClearTitleText()
  {
    TitleText = string.Empty;
  }
  public void ShowHeader(bool visible)
  {
    // Does nothing when the header is a plain object or string rather than a View.
    if (this.DataView.Header is View view)
    {
      view.IsVisible = visible;
    }
  }
  public void ShowFooter(bool visible)
  {
    if (this.DataView.Footer is View view)
    {
      view.IsVisible = visible;
    }
  }
  public void InitCommonSettings(bool footer = false, bool neverScroll = false)
  {
    // Hides both the lbFooter label and whatever View DataView.Footer holds.
    Footer.IsVisible = footer;

    ShowFooter(footer);

    if (neverScroll)
    {
      // Only the scrollbars are hidden.
      this.DataView.VerticalScrollBarVisibility = ScrollBarVisibility.Never;
      this.DataView.HorizontalScrollBarVisibility = ScrollBarVisibility.Never;
    }
  }
  public void SetHeaderNull()
  {
    LabelTitle.IsVisible = false;
    // The header is hidden before it is detached. Once it is null, ShowHeader does nothing until a
    // View header is set again, for example by CreateLabelTitleHeader.
    ShowHeader(false);
    this.DataView.Header = null;
  }
  public void ResetAllWidthHeightRequest()
  {
    // -1 puts each request back to its unset value, so layout sizes the control and list from
    // their content and parent again.
    HeightRequest = -1;
    WidthRequest = -1;

    this.DataView.HeightRequest = -1;
    this.DataView.WidthRequest = -1;
  }

  public void ResetAllWidthHeightRequest(bool resetWidth, bool resetHeight)
  {
    if (resetWidth)
    {
      WidthRequest = -1;
      this.DataView.WidthRequest = -1;
    }
    if (resetHeight)
    {
      HeightRequest = -1;
      this.DataView.HeightRequest = -1;
    }
  }
  public void InitHideHeaderFooter()
  {
    ShowHeader(false);
    this.DataView.Header = null;
    // DataView.Footer is hidden but stays attached, so ShowFooter(true) can bring it back.
    ShowFooter(false);
    Footer.IsVisible = false;
    this.DataView.VerticalScrollBarVisibility = ScrollBarVisibility.Never;
    this.DataView.HorizontalScrollBarVisibility = ScrollBarVisibility.Never;
    ResetAllWidthHeightRequest();

  }
  public void SetJustHeaderNull()
  {
    ShowHeader(false);
    this.DataView.Header = null;
  }
  public void SetFooterNull()
  {
    ShowFooter(false);
    Footer.IsVisible = false;
  }
  public void SetLabelTitleHeaderText(string src)
  {
    // Acts only on a header of type LabelTitle, such as one made by CreateLabelTitleHeader.
    // Concatenating with string.Empty turns a null src into "".
    if (this.DataView.Header is LabelTitle l)
    {
      l.Text = string.Empty + src;
    }
  }
  public void CreateLabelTitleHeader(string src)
  {
    var ml = new LabelTitle()
    {
      Text = string.Empty + src
    };
    this.DataView.Header = ml;
  }
  /// <summary>
  /// Only ever shows the header and never hides it. It requires ItemsSource to be an IList&lt;T&gt;
  /// with the exact T given, the list to be non-empty by IsNullOrEmpty, and the header to be a
  /// Label with text.
  /// </summary>
  public void ShowLabelHeaderIf<T>()
  {
    if (this.DataView.ItemsSource is IList<T> ls)
    {
      if (ls.IsNullOrEmpty())
      {
        return;
      }
      if (this.DataView.Header is Label l)
      {
        if (string.IsNullOrEmpty(l.Text))
        {
          return;
        }

        l.IsVisible = true;
      }
    }
  }
  #endregion

  /// <summary>
  /// Static initializers run in textual order, so this must stay above the BindableProperty fields
  /// that pass it to Create. Otherwise they would receive null.
  /// </summary>
  private static readonly Type SelfType = typeof(AutoHeightOneCollectionView);

  public static readonly BindableProperty IsViewVisibleProperty =
      BindableProperty.Create(nameof(IsViewVisible), typeof(bool), SelfType, true, BindingMode.OneWay);

  public static readonly BindableProperty TitleColorProperty =
      BindableProperty.Create(nameof(TitleColor), typeof(Color), SelfType, Colors.Black, BindingMode.OneWay);

  public static readonly BindableProperty TitleFontAttributesProperty =
      BindableProperty.Create(nameof(TitleFontAttributes), typeof(FontAttributes), SelfType, FontAttributes.Bold, BindingMode.OneWay);

  public static readonly BindableProperty IsTitleVisibleProperty =
      BindableProperty.Create(nameof(IsTitleVisible), typeof(bool), SelfType, true, BindingMode.OneWay);

  public static readonly BindableProperty TitleTextProperty =
      BindableProperty.Create(nameof(TitleText), typeof(string), SelfType, string.Empty, BindingMode.OneWay);

  /// <summary>
  /// The default colour is read once, when the type is initialized, so later changes to
  /// TitleControlColor do not reach this default.
  /// </summary>
  public static readonly BindableProperty TitleTextColorProperty =
      BindableProperty.Create(nameof(TitleTextColor), typeof(Color), SelfType,
          HKTrafficFaceLibs.FaceLibs.SRun.Ins.TitleControlColor, BindingMode.OneWay);

  public static readonly BindableProperty ItemsSourceProperty =
      BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), SelfType, null, BindingMode.OneWay,
          propertyChanged: (b, o, n) => ((AutoHeightOneCollectionView)b).DataView.ItemsSource = (IEnumerable)n);

  public static readonly BindableProperty IsFooterVisibleProperty =
      BindableProperty.Create(nameof(IsFooterVisible), typeof(bool), SelfType, true, BindingMode.OneWay);

  /// <summary>
  /// A default of -1 means "no request".
  /// </summary>
  public static readonly BindableProperty DataViewHeightRequestProperty =
      BindableProperty.Create(nameof(DataViewHeightRequest), typeof(double), SelfType, -1d, BindingMode.OneWay);

  /// <summary>
  /// ChiSpanProperty, EngSpanProperty and IsHorizontalProperty have no change callbacks, so setting
  /// them does not change the layout by itself.
  /// </summary>
  public static readonly BindableProperty ChiSpanProperty =
      BindableProperty.Create(nameof(ChiSpan), typeof(int), SelfType, 1, BindingMode.OneWay);

  public static readonly BindableProperty EngSpanProperty =
      BindableProperty.Create(nameof(EngSpan), typeof(int), SelfType, 1, BindingMode.OneWay);

  public static readonly BindableProperty IsHorizontalProperty =
      BindableProperty.Create(nameof(IsHorizontal), typeof(bool), SelfType, false, BindingMode.OneWay);
}
