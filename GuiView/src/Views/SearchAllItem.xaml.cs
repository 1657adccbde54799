/*
 * A MAUI content view that exposes a selection flag, a separator flag, a height value, two colours
 * and a column collection as bindable properties for XAML to bind. Each CLR property only forwards
 * to GetValue or SetValue on its static BindableProperty, which stores the per-instance value.
 */
using GuiView.Libs.Models;

namespace GuiView.Libs.Views;

public partial class SearchAllItem : ContentView
{
    public SearchAllItem()
    {
        // Loads the XAML markup from the generated partial half of this class; named elements
        // exist only after this call.
        InitializeComponent();
    }

	/// <summary>
	/// XAML bindings call SetValue directly, not these setters, so logic added to any setter here
	/// would not run for bound values.
	/// </summary>
	public bool IsSelected
	{
        get => (bool)GetValue(IsSelectedProperty);
        set => SetValue(IsSelectedProperty, value);
    }

    public bool IsShowSeparatorBoxView
    {
        get => (bool)GetValue(IsShowSeparatorBoxViewProperty);
        set => SetValue(IsShowSeparatorBoxViewProperty, value);
    }

    public double HeightRequestCulture
    {
        get => (double)GetValue(HeightRequestCultureProperty);
        set => SetValue(HeightRequestCultureProperty, value);
    }

    public Microsoft.Maui.Graphics.Color ColorLayout
    {
        get => (Microsoft.Maui.Graphics.Color)GetValue(ColorLayoutProperty);
        set => SetValue(ColorLayoutProperty, value);
    }

    public ColumnDefinitionCollection Columns
    {
        get => (ColumnDefinitionCollection)GetValue(ColumnsProperty);
        set => SetValue(ColumnsProperty, value);
    }

    public Microsoft.Maui.Graphics.Color ColorSelectedItem
    {
        get => (Microsoft.Maui.Graphics.Color)GetValue(ColorSelectedItemProperty);
        set => SetValue(ColorSelectedItemProperty, value);
    }


    /// <summary>
    /// Static fields initialise in text order, so this must stay above the Create calls that read
    /// it; below them it would still be null.
    /// </summary>
    private static readonly Type SelfType = typeof(SearchAllItem);

    /// <summary>
    /// TwoWay by default, so a change made from inside the view is written back to the bound
    /// source.
    /// </summary>
    public static readonly BindableProperty IsSelectedProperty = BindableProperty.Create(
        propertyName: nameof(IsSelected),
        returnType: typeof(bool),
        declaringType: SelfType,
        defaultValue: false,
        defaultBindingMode: BindingMode.TwoWay
    );

    public static readonly BindableProperty IsShowSeparatorBoxViewProperty = BindableProperty.Create(
        propertyName: nameof(IsShowSeparatorBoxView),
        returnType: typeof(bool),
        declaringType: SelfType,
        defaultValue: true,
        defaultBindingMode: BindingMode.OneWay
    );

    public static readonly BindableProperty HeightRequestCultureProperty = BindableProperty.Create(
        propertyName: nameof(HeightRequestCulture),
        returnType: typeof(double),
        declaringType: SelfType,
        defaultValue: -1.0,
        defaultBindingMode: BindingMode.OneWay
    );

    public static readonly BindableProperty ColorLayoutProperty = BindableProperty.Create(
        propertyName: nameof(ColorLayout),
        returnType: typeof(Microsoft.Maui.Graphics.Color),
        declaringType: SelfType,
        defaultValue: Colors.Transparent,
        defaultBindingMode: BindingMode.OneWay
    );

    /// <summary>
    /// The default collection is one object built when the class loads, so every instance that
    /// never sets Columns shares it.
    /// </summary>
    public static readonly BindableProperty ColumnsProperty = BindableProperty.Create(
        propertyName: nameof(Columns),
        returnType: typeof(ColumnDefinitionCollection),
        declaringType: typeof(Microsoft.Maui.Controls.Grid),
        defaultValue: new ColumnDefinitionCollection(),
        defaultBindingMode: BindingMode.OneWay
    );

    /// <summary>
    /// Also TwoWay by default, like IsSelected.
    /// </summary>
    public static readonly BindableProperty ColorSelectedItemProperty = BindableProperty.Create(
        propertyName: nameof(ColorSelectedItem),
        returnType: typeof(Microsoft.Maui.Graphics.Color),
        declaringType: SelfType,
        defaultValue: Colors.Transparent,
        defaultBindingMode: BindingMode.TwoWay
    );
}
