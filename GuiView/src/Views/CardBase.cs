/*
 * Base for card views, with seven bindable properties: a background colour and three title/text
 * string pairs. Every property is registered against CardBase with two-way binding as its default
 * mode, so values set inside the card flow back to the bound source. The CLR properties only read
 * and write the bindable store.
 */
namespace GuiView.Libs.Views;

/// <summary>
/// Base of the card views (Card01): a background colour and three title/text pairs that the
/// card's XAML binds to through RelativeSource.
/// </summary>
public class CardBase : ContentView
{
    /// <summary>
    /// Held once so every property below registers CardBase as its declaring type.
    /// </summary>
    private static readonly Type SelfType = typeof(CardBase);

    /// <summary>
    /// Transparent by default, so an unset card shows whatever lies behind it.
    /// </summary>
    public static readonly BindableProperty LayoutColorProperty
        = BindableProperty.Create(nameof(LayoutColor), typeof(Color), SelfType, Colors.Transparent, BindingMode.TwoWay);
    /// <summary>
    /// Titles and texts default to an empty string rather than null, so bound labels start blank.
    /// </summary>
    public static readonly BindableProperty Title1Property
        = BindableProperty.Create(nameof(Title1), typeof(string), SelfType, string.Empty, BindingMode.TwoWay);
    public static readonly BindableProperty Title2Property
        = BindableProperty.Create(nameof(Title2), typeof(string), SelfType, string.Empty, BindingMode.TwoWay);
    public static readonly BindableProperty Title3Property
        = BindableProperty.Create(nameof(Title3), typeof(string), SelfType, string.Empty, BindingMode.TwoWay);
    public static readonly BindableProperty Text1Property
        = BindableProperty.Create(nameof(Text1), typeof(string), SelfType, string.Empty, BindingMode.TwoWay);
    public static readonly BindableProperty Text2Property
        = BindableProperty.Create(nameof(Text2), typeof(string), SelfType, string.Empty, BindingMode.TwoWay);
    public static readonly BindableProperty Text3Property
        = BindableProperty.Create(nameof(Text3), typeof(string), SelfType, string.Empty, BindingMode.TwoWay);

    public Color LayoutColor
    {
        get => (Color)GetValue(LayoutColorProperty);
        set => SetValue(LayoutColorProperty, value);
    }

    public string Title1
    {
        get => (string)GetValue(Title1Property);
        set => SetValue(Title1Property, value);
    }

    public string Title2
    {
        get => (string)GetValue(Title2Property);
        set => SetValue(Title2Property, value);
    }

    public string Title3
    {
        get => (string)GetValue(Title3Property);
        set => SetValue(Title3Property, value);
    }

    public string Text1
    {
        get => (string)GetValue(Text1Property);
        set => SetValue(Text1Property, value);
    }

    public string Text2
    {
        get => (string)GetValue(Text2Property);
        set => SetValue(Text2Property, value);
    }

    public string Text3
    {
        get => (string)GetValue(Text3Property);
        set => SetValue(Text3Property, value);
    }
}
