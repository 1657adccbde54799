/*
 * Three string bindable properties that go with Card01's rows. Each is registered once on this
 * type with an empty-string default and two-way binding. Its CLR wrapper reads and writes through
 * GetValue and SetValue, so bindings and code share the same stored value.
 */
namespace GuiView.Libs.Views;

/// <summary>
/// Card01's three title/text rows, with TextHidden1-3 carrying values that belong to the rows
/// (such as their direction) but are not shown.
/// </summary>
public class GridCard01 : Card01
{
    private static readonly Type SelfType = typeof(GridCard01);

    /// <summary>
    /// Two-way mode lets a change made on the view flow back to the bound source, and an unset
    /// property reads as an empty string rather than null.
    /// </summary>
    public static readonly BindableProperty TextHidden1Property
        = BindableProperty.Create(nameof(TextHidden1), typeof(string), SelfType, string.Empty, BindingMode.TwoWay);
    public static readonly BindableProperty TextHidden2Property
        = BindableProperty.Create(nameof(TextHidden2), typeof(string), SelfType, string.Empty, BindingMode.TwoWay);
    public static readonly BindableProperty TextHidden3Property
        = BindableProperty.Create(nameof(TextHidden3), typeof(string), SelfType, string.Empty, BindingMode.TwoWay);

    public string TextHidden1
    {
        get => (string)GetValue(TextHidden1Property);
        set => SetValue(TextHidden1Property, value);
    }

    public string TextHidden2
    {
        get => (string)GetValue(TextHidden2Property);
        set => SetValue(TextHidden2Property, value);
    }

    public string TextHidden3
    {
        get => (string)GetValue(TextHidden3Property);
        set => SetValue(TextHidden3Property, value);
    }
}
