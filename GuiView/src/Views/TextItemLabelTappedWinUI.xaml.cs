/*
 * A content view for WinUI that shows sized text and switches its look between named visual
 * states. It declares bindable properties for background, selected color, layout orientation, font
 * size and label text color. Setting CurrentState, either directly or through SelectedState and
 * NormalState, runs a change callback. That callback sends GoToState to the VisualStateManager,
 * but only when the bindable is this control and its Content is a Layout. LabelMinimumWidthRequest
 * is not bindable and reads or writes the lbText label directly.
 */
using ClassLibs.ClassLib;
using SRuntime.Runtimes;
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Schema;
using MauiCtrl = Microsoft.Maui.Controls;

namespace GuiView.Libs.Views;

/// <summary>
/// 用于在 WinUI 平台下,显示自适应大小的文本内容控件,仅支持已知的显示。
/// </summary>
[MauiCtrl.Xaml.XamlCompilation(MauiCtrl.Xaml.XamlCompilationOptions.Compile)]
public partial class TextItemLabelTappedWinUI : MauiCtrl.ContentView
{
    #region 构造

    public TextItemLabelTappedWinUI()
    {
        // Must run first, because it builds the content that LabelText and the state callback rely
        // on.
        InitializeComponent();
    }

    /// <summary>
    /// Cached once so each BindableProperty.Create call below uses the same declaring type.
    /// </summary>
    private static readonly Type SelfType = typeof(TextItemLabelTappedWinUI);

    /// <summary>
    /// 背景色
    /// </summary>
    public static readonly MauiCtrl.BindableProperty LayoutColorProperty = MauiCtrl.BindableProperty.Create(
        propertyName: nameof(LayoutColor),
        returnType: typeof(Microsoft.Maui.Graphics.Color),
        declaringType: SelfType,
        defaultValue: Microsoft.Maui.Graphics.Colors.Transparent);
    /// <summary>
    /// 文本显示大小
    /// </summary>
    public static readonly MauiCtrl.BindableProperty LabelFontSizeProperty = MauiCtrl.BindableProperty.Create(
        propertyName: nameof(LabelFontSize),
        returnType: typeof(double),
        declaringType: SelfType,
        defaultValue: SRunBase.LabelTextFontSizeDefault);
    /// <summary>
    /// 选中时背景颜色
    /// </summary>
    public static readonly MauiCtrl.BindableProperty SelectedColorProperty = MauiCtrl.BindableProperty.Create(
        propertyName: nameof(SelectedColor),
        returnType: typeof(Microsoft.Maui.Graphics.Color),
        declaringType: SelfType,
        defaultValue: Microsoft.Maui.Graphics.Colors.Transparent);
    /// <summary>
    /// 布局内容方向
    /// </summary>
    public static readonly MauiCtrl.BindableProperty LayoutOrientationProperty = MauiCtrl.BindableProperty.Create(
        propertyName: nameof(LayoutOrientation),
        returnType: typeof(MauiCtrl.StackOrientation),
        declaringType: SelfType,
        defaultValue: MauiCtrl.StackOrientation.Vertical);
    /// <summary>
    /// 底部标题文本颜色
    /// </summary>
    public static readonly MauiCtrl.BindableProperty LabelTextColorProperty = MauiCtrl.BindableProperty.Create(
        propertyName: nameof(LabelTextColor),
        returnType: typeof(Microsoft.Maui.Graphics.Color),
        declaringType: SelfType,
        defaultValue: Microsoft.Maui.Graphics.Color.FromArgb("#FFd9e3e5"));

    /// <summary>
    /// 用于 SetProperty 的绑定特殊处理
    /// </summary>
    public static readonly MauiCtrl.BindableProperty CurrentStateProperty = MauiCtrl.BindableProperty.CreateAttached(
        propertyName: "CurrentState",
        returnType: typeof(string),
        declaringType: typeof(MauiCtrl.VisualElement),
        defaultValue: string.Empty,
        propertyChanged: CurrentStatePropertyChanged);

    /// <summary>
    /// 当前控件的状态改变
    /// </summary>
    /// <param name="bindable"></param>
    /// <param name="oldValue"></param>
    /// <param name="newValue"></param>
    static void CurrentStatePropertyChanged(MauiCtrl.BindableObject bindable, object? oldValue, object? newValue)
    {
        // Any exception from the conversion or the dispatch is swallowed, so a bad state value
        // never reaches the caller that set the property.
        try
        {
            // Convert.ToString turns a null object into an empty string, so null and "" are both
            // stopped by the check inside the callback.
            var state = Convert.ToString(newValue);
            // The state is converted before the callback runs, so the callback captures a string
            // and not the raw bound value.
            SRunBase.UIMainThread(() =>
            {
                // An empty state leaves the current visual state as it is. The default value is
                // string.Empty, so a control that never had a state set does not change.
                if (string.IsNullOrEmpty(state)) return;
                // The attached property can be set on any VisualElement, but only this control
                // goes on to a state change. Other elements are ignored without a message.
                if (bindable is MauiCtrl.VisualElement vel)
                {
                    if (vel is TextItemLabelTappedWinUI inLabel)
                    {
                        if (inLabel.Content is MauiCtrl.Layout)
                        {
                            // The state string is used as the visual state name. For example,
                            // SelectedState sets "Selected", which leads to GoToState(vel,
                            // "Selected"). Assigning the same value twice does not raise the
                            // change callback again.
                            MauiCtrl.VisualStateManager.GoToState(vel, state);
                        }
                    }
                }
            });
        }
        catch { }
    }

    /// <summary>
    /// 当前状态，Selected/Normal
    /// </summary>
    public string CurrentState
    {
        // The value is stored in the attached property, so a binding on CurrentState and a direct
        // set both go through CurrentStatePropertyChanged.
        get => (string)GetValue(CurrentStateProperty);
        set => SetValue(CurrentStateProperty, value);
    }
    /// <summary>
    /// 布局内容的方向
    /// </summary>
    public MauiCtrl.StackOrientation LayoutOrientation
    {
        get => (MauiCtrl.StackOrientation)GetValue(LayoutOrientationProperty);
        set => SetValue(LayoutOrientationProperty, value);
    }
    /// <summary>
    /// 文本显示属性
    /// </summary>
    public double LabelFontSize
    {
        get => (double)GetValue(LabelFontSizeProperty);
        set => SetValue(LabelFontSizeProperty, value);
    }
    /// <summary>
    /// 背景色
    /// </summary>
    public Microsoft.Maui.Graphics.Color LayoutColor
    {
        get => (Microsoft.Maui.Graphics.Color)GetValue(LayoutColorProperty);
        set => SetValue(LayoutColorProperty, value);
    }
    /// <summary>
    /// 选中时背景色
    /// </summary>
    public Microsoft.Maui.Graphics.Color SelectedColor
    {
        get => (Microsoft.Maui.Graphics.Color)GetValue(SelectedColorProperty);
        set => SetValue(SelectedColorProperty, value);
    }
    /// <summary>
    /// 文本颜色
    /// </summary>
    public Microsoft.Maui.Graphics.Color LabelTextColor
    {
        get { return (Microsoft.Maui.Graphics.Color)GetValue(LabelTextColorProperty); }
        set { SetValue(LabelTextColorProperty, value); }
    }
    /// <summary>
    /// 文本组件
    /// </summary>
    private MauiCtrl.Label LabelText { get { return lbText; } }
    /// <summary>
    /// 底部标题文本最小长度
    /// </summary>
    public double LabelMinimumWidthRequest
    {
        // This value is not stored in a bindable property, so it cannot be bound. It is only valid
        // once InitializeComponent has run.
        get { return LabelText.MinimumWidthRequest; }
        set { LabelText.MinimumWidthRequest = value; }
    }

    /// <summary>
    /// 转到选中 Selected 状态
    /// </summary>
    public void SelectedState()
    {
        // The string must match a visual state name defined for this control, or GoToState finds
        // no state to apply.
        CurrentState = "Selected";
    }
    /// <summary>
    ///  转到正常 Normal 状态。
    /// </summary>
    public void NormalState()
    {
        // Returns the control to the "Normal" visual state through the same CurrentState change
        // path.
        CurrentState = "Normal";
    }

    #endregion
}
