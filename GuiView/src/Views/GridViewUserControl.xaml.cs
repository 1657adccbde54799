/*
 * Wraps a CollectionView (CollView) and a title Label (lbTitle) from the XAML into a reusable list
 * control styled through bindable properties. The ItemsSource, ItemTemplate and SelectedItem
 * wrappers store each value in its bindable property and copy it into the inner CollectionView on
 * both get and set, so reading one also resyncs the view. Height is chosen per UI culture:
 * SetHeight asks CountHeightHelper for a pair of heights on the UI thread, and SetLayoutHeight
 * keeps one of them in HeightRequestCulture. The reset methods set size requests back to -1, the
 * MAUI value for no explicit request.
 */
using GuiView.Libs.Runtimes;
using HKTrafficFaceLibs.FaceLibs;
using Microsoft.Maui.Controls.Xaml;
using EvroLio.Utils;
using SRuntime.Runtimes;
using System.Collections;
namespace GuiView.Libs.Views;
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class GridViewUserControl : ContentView
{
    /// <summary>
    /// Declaring type passed to every BindableProperty.Create below.
    /// </summary>
    private static readonly Type SelfType = typeof(GridViewUserControl);

    //依語系指定的高度
    public static readonly BindableProperty HeightRequestCultureProperty = BindableProperty.Create(nameof(HeightRequestCulture), typeof(double), SelfType, defaultValue: -1.0, propertyChanged: null, defaultBindingMode: BindingMode.OneWay);
    //整個控制項的背景色
    public static readonly BindableProperty ColorLayoutProperty = BindableProperty.Create(nameof(ColorLayout), typeof(Color), SelfType, defaultValue: Colors.Blue, propertyChanged: null, defaultBindingMode: BindingMode.OneWay);
    //顯示 Label 的 StackLayout 背景色
    public static readonly BindableProperty ColorLabelProperty = BindableProperty.Create(nameof(ColorLabel), typeof(Color), SelfType, defaultValue: Colors.Black, propertyChanged: null, defaultBindingMode: BindingMode.OneWay);
    //Label 的文字顏色
    public static readonly BindableProperty LabelTextColorProperty = BindableProperty.Create(nameof(LabelTextColor), typeof(Color), SelfType, defaultValue: SRun.Ins.TitleControlColor, propertyChanged: null, defaultBindingMode: BindingMode.OneWay);
    //Label 要顯示什麼字
    public static readonly BindableProperty LabelTextProperty = BindableProperty.Create(nameof(LabelText), typeof(string), SelfType, defaultValue: string.Empty, propertyChanged: null, defaultBindingMode: BindingMode.OneWay);
    //Label 是否顯示
    public static readonly BindableProperty IsVisibleLabelProperty = BindableProperty.Create(nameof(IsVisibleLabel), typeof(bool), SelfType, defaultValue: true, propertyChanged: null, defaultBindingMode: BindingMode.OneWay);
    //Label 顯示字型的特性
    public static readonly BindableProperty LabelFontAttributesProperty = BindableProperty.Create(nameof(LabelFontAttributes), typeof(FontAttributes), SelfType, defaultValue: FontAttributes.Bold, propertyChanged: null, defaultBindingMode: BindingMode.OneWay);
    //資料來源
    public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), SelfType, defaultValue: null, propertyChanged: null, defaultBindingMode: BindingMode.OneWay);
    //資料顯示樣板
    public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), SelfType, defaultValue: null, propertyChanged: null, defaultBindingMode: BindingMode.OneWay);
    //被選取的項目
    public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), SelfType, defaultValue: null, propertyChanged: null, defaultBindingMode: BindingMode.OneWay);
    /// <summary>
    /// Like the properties above, IsBusy has no change callback, so this class only stores it and
    /// notifies bindings.
    /// </summary>
    public static readonly BindableProperty IsBusyProperty = BindableProperty.Create(nameof(IsBusy), typeof(bool), SelfType, defaultValue: false, propertyChanged: null, defaultBindingMode: BindingMode.OneWay);

    public bool IsBusy { get => (bool)GetValue(IsBusyProperty); set => SetValue(IsBusyProperty, value); }
    /// <summary>
    /// Defaults to -1, the same value the reset methods write; SetLayoutHeight is the method here
    /// that picks a real value for it.
    /// </summary>
    public double HeightRequestCulture { get => (double)GetValue(HeightRequestCultureProperty); set => SetValue(HeightRequestCultureProperty, value); }
    public Color ColorLayout { get => (Color)GetValue(ColorLayoutProperty); set => SetValue(ColorLayoutProperty, value); }
    public Color ColorLabel { get => (Color)GetValue(ColorLabelProperty); set => SetValue(ColorLabelProperty, value); }
    public Color LabelTextColor { get => (Color)GetValue(LabelTextColorProperty); set => SetValue(LabelTextColorProperty, value); }
    public string LabelText { get => (string)GetValue(LabelTextProperty); set => SetValue(LabelTextProperty, value); }
    public bool IsVisibleLabel { get => (bool)GetValue(IsVisibleLabelProperty); set => SetValue(IsVisibleLabelProperty, value); }
    public FontAttributes LabelFontAttributes { get => (FontAttributes)GetValue(LabelFontAttributesProperty); set => SetValue(LabelFontAttributesProperty, value); }
    /// <summary>
    /// DataView and Title expose the XAML-named elements so the height helpers can measure them and
    /// callers can adjust them directly.
    /// </summary>
    public CollectionView DataView => CollView;
    public Label Title => lbTitle;
    //資料來源
    public new IEnumerable ItemsSource { get => DataView.ItemsSource = base.GetValue(ItemsSourceProperty) as IEnumerable; set { base.SetValue(ItemsSourceProperty, DataView.ItemsSource = value); OnPropertyChanged(nameof(ItemsSource)); } }
    //Layout指定方式
    public new IItemsLayout ItemsLayout { get => DataView.ItemsLayout; set { DataView.ItemsLayout = value; OnPropertyChanged(nameof(ItemsLayout)); } }
    //被選取的項目
    public new object SelectedItem { get => DataView.SelectedItem = GetValue(SelectedItemProperty); set { base.SetValue(SelectedItemProperty, DataView.SelectedItem = value); OnPropertyChanged(nameof(SelectedItem)); } }
    //資料顯示樣板
    public new DataTemplate ItemTemplate { get => DataView.ItemTemplate = base.GetValue(ItemTemplateProperty) as DataTemplate; set { base.SetValue(ItemTemplateProperty, DataView.ItemTemplate = value); OnPropertyChanged(nameof(ItemTemplate)); } }

    public GridViewUserControl()
    {
        // Must run before the try block, because SetItemsLayout writes through DataView, which is
        // null until the XAML elements are created.
        InitializeComponent();
        try
        {
            // Starts as a vertical grid with one item per row; callers can call SetItemsLayout
            // again with a larger span.
            SetItemsLayout(1);
            // Reassigns the text color at construction because the bindable default above was read
            // from SRun.Ins only once, when the static field was initialized.
            LabelTextColor = SRun.Ins.TitleControlColor;
        }
        catch (Exception ex) { }
    }

    /// <summary>
    /// 整體視圖布局，資料XY排列方式
    /// </summary>
    /// <param name="span">n個一行</param>
    public new void SetItemsLayout(int span) => ItemsLayout = new GridItemsLayout(span, ItemsLayoutOrientation.Vertical);
    /// <summary>
    /// 指定長度
    /// </summary>
    /// <param name="chiHeight">繁體字語系的長度</param>
    /// <param name="engHeight">英文語系的長度</param>
    /// <param name="uiCulture">指定當前Server語系為何種語言</param>
    public void SetLayoutHeight(double chiHeight, double engHeight, UICultureFlags uiCulture = UICultureFlags.None)
        => HeightRequestCulture = uiCulture switch {
            UICultureFlags.Tcu or UICultureFlags.Chu => chiHeight,
            _ => engHeight
        };
    /// <summary>
    /// Returns true only when CountHeightHelper gives a result and the height is applied; a null
    /// result leaves HeightRequestCulture as it was. This overload gives the helper only the
    /// element type T, DataView, the spans and the title.
    /// </summary>
    public async Task<bool> SetHeight<T>(int chiSpan, int engSpan, UICultureFlags uiCulture)
    {
        // Captured by the lambda, set inside the callback given to SRunBase.UIAsync, and read
        // after the await.
        bool ok = false;
        await SRunBase.UIAsync(this, () => {
            var setHeight = CountHeightHelper.SetHeight<T>(DataView, chiSpan, engSpan, this.Title);
            if (setHeight != null)
            {
                // Example: if the helper returns ChiValue 300 and EngValue 360, Tcu or Chu gives
                // HeightRequestCulture 300, while None or any other flag gives 360.
                SetLayoutHeight(setHeight.ChiValue, setHeight.EngValue, uiCulture);
                ok = true;
            }
        });
        return ok;
    }
    /// <summary>
    /// Same flow as the overload above, but the helper also receives the given items list.
    /// </summary>
    public async Task<bool> SetHeight<T>(IList<T> items, int chiSpan, int engSpan, UICultureFlags uiCulture)
    {
        bool ok = false;
        await SRunBase.UIAsync(this, () => {
            var setHeight = CountHeightHelper.SetHeight(items, DataView, chiSpan, engSpan, this.Title);
            if (setHeight != null)
            {
                SetLayoutHeight(setHeight.ChiValue, setHeight.EngValue, uiCulture);
                ok = true;
            }
        });
        return ok;
    }
    public void ResetAllWidthHeightRequest()
    {
        // The chained assignment sets all three to -1: the culture height and this control's own
        // height and width requests; the next line does the same for the inner view.
        HeightRequestCulture = base.HeightRequest = base.WidthRequest = -1;
        DataView.HeightRequest = DataView.WidthRequest = -1;
    }
    /// <summary>
    /// Selective reset: resetWidth clears the width on both the control and DataView, and
    /// resetHeight clears both heights plus HeightRequestCulture; passing false for both changes
    /// nothing.
    /// </summary>
    public void ResetAllWidthHeightRequest(bool resetWidth, bool resetHeight)
    {
        if (resetWidth)
            base.WidthRequest = DataView.WidthRequest = -1;
        if (resetHeight)
            HeightRequestCulture = base.HeightRequest = DataView.HeightRequest = -1;
    }
}
