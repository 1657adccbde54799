/*
 * Defines a list cell whose look is driven by bindable properties: a selection flag, a height
 * value, layout and selected-item colours, and a column collection. Each property is a static
 * BindableProperty with a CLR wrapper that reads and writes it through GetValue and SetValue. An
 * attached string property moves any visual element into the visual state it names whenever it
 * changes.
 */
using GuiView.Libs.Models;
using System.Runtime;

namespace GuiView.Libs.Views;

public partial class SearchAllItemCell : ViewCell
{
    public SearchAllItemCell()
	{
		// Builds the cell's XAML layout. The static bindable properties below are registered
		// before this constructor runs.
		InitializeComponent();
	}

    /// <summary>
    /// This field must stay above the property fields that use it. Static initializers run in
    /// textual order, so placing it below them would pass a null declaring type.
    /// </summary>
    private static readonly Type SelfType = typeof(SearchAllItemCell);

    public bool IsSelected
    {
        get { return (bool)GetValue(IsSelectedProperty); }
        set { SetValue(IsSelectedProperty, value); }
    }

    /// <summary>
    /// Defaults to TwoWay, so a binding to IsSelected writes changes back to its source without an
    /// explicit Mode.
    /// </summary>
    public static readonly BindableProperty IsSelectedProperty =
        BindableProperty.Create(
            propertyName: nameof(IsSelected), returnType: typeof(bool), declaringType: SelfType,
            defaultBindingMode: BindingMode.TwoWay, defaultValue: false);

    public double HeightRequestCulture
    {
        get { return (double)GetValue(HeightRequestCultureProperty); }
        set { SetValue(HeightRequestCultureProperty, value); }
    }

    /// <summary>
    /// Reads as -1.0 until a value is set or bound.
    /// </summary>
    public static readonly BindableProperty HeightRequestCultureProperty =
        BindableProperty.Create(
            propertyName: nameof(HeightRequestCulture), returnType: typeof(double), declaringType: SelfType,
            defaultBindingMode: BindingMode.OneWay, defaultValue: -1.0);

    public Color ColorLayout
    {
        get { return (Color)GetValue(ColorLayoutProperty); }
        set { SetValue(ColorLayoutProperty, value); }
    }

    public static readonly BindableProperty ColorLayoutProperty =
        BindableProperty.Create(
            propertyName: nameof(ColorLayout), returnType: typeof(Color), declaringType: SelfType,
            defaultBindingMode: BindingMode.OneWay, defaultValue: Colors.Transparent);

    public ColumnDefinitionCollection Columns
    {
        get { return (ColumnDefinitionCollection)GetValue(ColumnsProperty); }
        set { SetValue(ColumnsProperty, value); }
    }

    //ColumnsProperty
    public static readonly BindableProperty ColumnsProperty =
        BindableProperty.Create(
            propertyName: nameof(Columns), returnType: typeof(ColumnDefinitionCollection), declaringType: typeof(Grid),
            defaultValue: new ColumnDefinitionCollection(), defaultBindingMode: BindingMode.OneWay);

    public Color ColorSelectedItem
    {
        get { return (Color)GetValue(ColorSelectedItemProperty); }
        set { SetValue(ColorSelectedItemProperty, value); }
    }

    public static readonly BindableProperty ColorSelectedItemProperty =
        BindableProperty.Create(
            propertyName: nameof(ColorSelectedItem), returnType: typeof(Color), declaringType: SelfType,
            defaultBindingMode: BindingMode.TwoWay, defaultValue: Colors.Transparent);

    /// <summary>
    /// Attached property, so XAML can set it on any element. Its changed callback switches that
    /// element's visual state.
    /// </summary>
    public static readonly BindableProperty CurrentStateProperty =
        BindableProperty.CreateAttached(
        propertyName: "CurrentState",
        returnType: typeof(string),
        declaringType: typeof(VisualElement),
        defaultValue: "",
        defaultBindingMode: BindingMode.OneWay,
        propertyChanged: CurrentStatePropertyChanged);

    /// <summary>
    /// Convert.ToString turns null into an empty string, so null or "" leaves the current state in
    /// place. A value like "Selected" calls GoToState(element, "Selected").
    /// </summary>
    private static void CurrentStatePropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (!String.IsNullOrEmpty(Convert.ToString(newValue)))
        {
            VisualStateManager.GoToState(bindable as VisualElement, newValue as string);
        }
    }
}
