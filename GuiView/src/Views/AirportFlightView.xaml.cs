/*
 * Wraps an inner list of airport flight items in a styled container, with two-way bindable
 * properties for colors, label text, label visibility, font attributes and height. The inner
 * CollectionView comes from the AirportItems element. Its enabled state and item template are
 * exposed as plain properties that raise their own change notifications. Views_Item_Tapped
 * re-raises whatever it receives through the public Tapped event. ResetAllWidthHeightRequest
 * clears size requests on both this view and the inner list.
 */
using HKTrafficFaceLibs.FaceLibs;

namespace GuiView.Libs.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class AirportFlightView : ContentView
{
    #region BindableProperty
    /// <summary>
    /// Owner type shared by every BindableProperty registered below.
    /// </summary>
    private static readonly Type SelfType = typeof(AirportFlightView);

    /// <summary> 세로 높이</summary>
    public static readonly BindableProperty HeightRequestCultureProperty
        = BindableProperty.Create(nameof(HeightRequestCulture), typeof(double), SelfType, -1.0, BindingMode.TwoWay);

    /// <summary> 전체 레이아웃 배경색 </summary>
    public static readonly BindableProperty ColorLayoutProperty
        = BindableProperty.Create(nameof(ColorLayout), typeof(Color)
            , SelfType, Colors.Blue, BindingMode.TwoWay);

    /// <summary> 라벨 영역 배경색 </summary>
    public static readonly BindableProperty ColorLabelProperty
        = BindableProperty.Create(nameof(ColorLabel), typeof(Color)
            , SelfType, Colors.Black, BindingMode.TwoWay);

    /// <summary> 라벨 영역 글꼴색 </summary>
    public static readonly BindableProperty LabelTextColorProperty
        = BindableProperty.Create(nameof(LabelTextColor), typeof(Color)
            , SelfType, SRun.Ins.TitleControlColor, BindingMode.TwoWay);

    /// <summary> 라벨 영역 텍스트 </summary>
    public static readonly BindableProperty LabelTextProperty
        = BindableProperty.Create(nameof(LabelText), typeof(string)
            , SelfType, string.Empty, BindingMode.TwoWay);

    /// <summary> 라벨 영역 보이기 상태 </summary>
    public static readonly BindableProperty IsVisibleLabelProperty
        = BindableProperty.Create(nameof(IsVisibleLabel), typeof(bool)
            , SelfType, true, BindingMode.TwoWay);

    /// <summary> 라벨 영역 FontAttributes </summary>
    public static readonly BindableProperty LabelFontAttributesProperty
        = BindableProperty.Create(nameof(LabelFontAttributes), typeof(FontAttributes)
            , SelfType, FontAttributes.Bold, BindingMode.TwoWay);

    /// <summary> Item 영역 배경색 </summary>
    public static readonly BindableProperty ColorItemLayoutProperty
        = BindableProperty.Create(nameof(ColorItemLayout), typeof(Color)
            , SelfType, Colors.Transparent, BindingMode.TwoWay);
    #endregion

    #region public var
    public double HeightRequestCulture
    {
        get => (double)GetValue(HeightRequestCultureProperty);
        set => SetValue(HeightRequestCultureProperty, value);
    }

    public Color ColorLayout
    {
        get => (Color)GetValue(ColorLayoutProperty);
        set => SetValue(ColorLayoutProperty, value);
    }

    public Color ColorItemLayout
    {
        get => (Color)GetValue(ColorItemLayoutProperty);
        set => SetValue(ColorItemLayoutProperty, value);
    }

    public Color ColorLabel
    {
        get => (Color)GetValue(ColorLabelProperty);
        set => SetValue(ColorLabelProperty, value);
    }

    public Color LabelTextColor
    {
        get => (Color)GetValue(LabelTextColorProperty);
        set => SetValue(LabelTextColorProperty, value);
    }

    public string LabelText
    {
        get => (string)GetValue(LabelTextProperty);
        set => SetValue(LabelTextProperty, value);
    }

    public bool IsVisibleLabel
    {
        get => (bool)GetValue(IsVisibleLabelProperty);
        set => SetValue(IsVisibleLabelProperty, value);
    }

    public FontAttributes LabelFontAttributes
    {
        get => (FontAttributes)GetValue(LabelFontAttributesProperty);
        set => SetValue(LabelFontAttributesProperty, value);
    }

    #endregion

    public event EventHandler Tapped;

    /// <summary>
    /// Private alias, so the proxy properties below reach the same AirportItems element that
    /// ListsView exposes.
    /// </summary>
    private AirportItemView Items { get { return AirportItems; } }
    public CollectionView ListsView { get { return AirportItems.ListsView; } }

    public AirportFlightView()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Passes the original sender on unchanged instead of substituting this view, so subscribers
    /// receive whatever raised the tap.
    /// </summary>
    private void Views_Item_Tapped(object sender, EventArgs e)
    {
        Tapped?.Invoke(sender, e);
    }

    /// <summary>
    /// Sets every size request back to -1, on this view and on the inner list, so layout measures
    /// them automatically again. For example, a HeightRequest of 300 becomes -1.
    /// </summary>
    public void ResetAllWidthHeightRequest()
    {
        HeightRequestCulture = -1;
        HeightRequest = -1;
        WidthRequest = -1;

        ListsView.HeightRequest = -1;
        ListsView.WidthRequest = -1;
    }

    /// <summary>
    /// Not a BindableProperty, so the setter raises OnPropertyChanged itself; changing
    /// ListsView.IsEnabled directly sends no notification for this property.
    /// </summary>
    public bool IsEnabledListsView
    {
        get => Items.ListsView.IsEnabled;
        set
        {
            Items.ListsView.IsEnabled = value;
            OnPropertyChanged(nameof(IsEnabledListsView));
        }
    }

    /// <summary>
    /// Replaces the template the inner list applies to each item; assigning ListsView.ItemTemplate
    /// directly bypasses this notification.
    /// </summary>
    public DataTemplate Item1Template
    {
        get => Items.ListsView.ItemTemplate;
        set
        {
            Items.ListsView.ItemTemplate = value;
            OnPropertyChanged(nameof(Item1Template));
        }
    }
}
