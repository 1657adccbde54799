namespace GuiView.Libs.Views;

/// <summary>
/// A card laid out as a grid of three title/text rows (titles in the narrow left column, texts in
/// the wide right column), as Card01 shows them. TextHidden1-3 carry values that belong to the row
/// (such as its direction) but are not shown.
/// </summary>
public class GridCard01 : CardBase
{
    private static readonly Type SelfType = typeof(GridCard01);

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

    public GridCard01()
    {
        var grid = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition { Width = new GridLength(0.3, GridUnitType.Star) },
                new ColumnDefinition { Width = new GridLength(0.7, GridUnitType.Star) },
            },
        };
        grid.SetBinding(Grid.BackgroundColorProperty, new Binding(nameof(LayoutColor), source: this));

        AddRow(grid, 0, Title1Property, Text1Property);
        AddRow(grid, 1, Title2Property, Text2Property);
        AddRow(grid, 2, Title3Property, Text3Property);
        Content = grid;
    }

    private void AddRow(Grid grid, int row, BindableProperty title, BindableProperty text)
    {
        grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

        var lbTitle = new LabelBreak { BreakType = LabelBreakType.Medium };
        SetStyle(lbTitle, "Label_Body1_Gray01");
        lbTitle.SetBinding(Label.TextProperty, new Binding(title.PropertyName, source: this));

        var lbText = new LabelBreak();
        SetStyle(lbText, "Label_Body1_White01");
        lbText.SetBinding(Label.TextProperty, new Binding(text.PropertyName, source: this));

        grid.Add(lbTitle, 0, row);
        grid.Add(lbText, 1, row);
    }

    /// <summary>
    /// Applies the app's style of that key when the app defines it (the same styles Card01 names).
    /// </summary>
    private static void SetStyle(Label label, string key)
    {
        if (Application.Current?.Resources is { } res && res.TryGetValue(key, out var value) && value is Style style)
        {
            label.Style = style;
        }
    }
}
