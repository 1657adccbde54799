/*
 * Adds to ContentView a bindable bool IsExpanded, false by default; the CLR property reads and
 * writes it through the bindable property store.
 */
namespace ControlExLibs.ControlEx.Views;

/// <summary> 可展開/收合的 View 基底 </summary>
public class ExpanderViewBase : ContentView
{
    public static readonly BindableProperty IsExpandedProperty =
        BindableProperty.Create(nameof(IsExpanded), typeof(bool), typeof(ExpanderViewBase), false);

    public bool IsExpanded
    {
        get => (bool)GetValue(IsExpandedProperty);
        set => SetValue(IsExpandedProperty, value);
    }
}
