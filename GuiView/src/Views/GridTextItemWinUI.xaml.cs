/*
 * Lays out a list of TextItem or District values as tappable cells in a grid with an optional
 * title, and tracks which cell is selected. The static MakeChildren is the entry point. It hides
 * the whole view for an empty list. Otherwise it calls MarkChildren to clear and rebuild ChildGrid
 * row by row, lets ShowTitleIf decide the title's visibility, and then applies the requested view
 * visibility. Each cell keeps its source item as Tag and BindingContext, which GetTextItems and
 * GetBindingContext read back later. Tap handlers call OnTapped, which moves the Selected visual
 * state from the last tapped cell to the new one and can fade a named label inside it.
 */
using ClassLibs.ClassLib;
using GuiView.Libs.Runtimes;
using HKTrafficFaceLibs.FaceLibs.EvcsLibs;
using EvroLio.Utils;
using QLibUI.Utils.UIs;
using SRuntime.Runtimes;

namespace GuiView.Libs.Views;


public partial class GridTextItemWinUI : ContentView
{
    /// <summary>
    /// The cell that currently holds the Selected visual state. It is null until the first tap on a
    /// ContentView, and it survives rebuilds because Clear does not reset it.
    /// </summary>
    private ContentView? LastSelected;

    /// <summary>
    /// These bindable properties default to OneWay, but a binding can still ask for another mode,
    /// as SetBindingTitle does.
    /// </summary>
    public static readonly BindableProperty LayoutColorProperty =
         BindableProperty.Create(nameof(LayoutColor),
                                 typeof(Color),
                                 typeof(GridTextItemWinUI),
                                 Colors.Blue,
                                 BindingMode.OneWay);

    public static readonly BindableProperty TitleColorProperty =
         BindableProperty.Create(nameof(TitleColor),
                                 typeof(Color),
                                 typeof(GridTextItemWinUI),
                                 Colors.Black,
                                 BindingMode.OneWay);

    public static readonly BindableProperty IsTitleVisibleProperty =
         BindableProperty.Create(nameof(IsTitleVisible),
                                 typeof(bool),
                                 typeof(GridTextItemWinUI),
                                 false,
                                 BindingMode.OneWay);

    public static readonly BindableProperty TitleTextProperty =
         BindableProperty.Create(nameof(TitleText),
                                 typeof(string),
                                 typeof(GridTextItemWinUI),
                                 string.Empty,
                                 BindingMode.OneWay);

    public static readonly BindableProperty TitleTextColorProperty =
         BindableProperty.Create(nameof(TitleTextColor),
                                 typeof(Color),
                                 typeof(GridTextItemWinUI),

                                 Color.FromArgb("#B6B6B6"),
                                 BindingMode.OneWay);

    public static readonly BindableProperty ChildGridChildrenProperty =
        BindableProperty.Create(nameof(ChildGridChildren),
                                typeof(IList<IView>),
                                typeof(GridTextItemWinUI),
                                null,
                                BindingMode.OneWay);

    public Color TitleColor
    {
        get => (Color)GetValue(TitleColorProperty);
        set => SetValue(TitleColorProperty, value);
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

    public Color LayoutColor
    {
        get => (Color)GetValue(LayoutColorProperty);
        set => SetValue(LayoutColorProperty, value);
    }

    /// <summary>
    /// True when ChildGrid has no cells; GetTextItems uses it to return an empty list early.
    /// </summary>
    public bool IsEmpty => CollectionHelper.IsNullOrEmpty(ChildGrid.Children);

    private bool XStatic { get; set; }

    public GridTextItemWinUI()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Removes the cells and both kinds of definition so the next layout starts from an empty grid;
    /// title and view visibility are left unchanged.
    /// </summary>
    public void Clear()
    {
        ChildGrid.Children.Clear();
        ChildGrid.RowDefinitions.Clear();
        ChildGrid.ColumnDefinitions.Clear();
    }

    /// <summary>
    /// Hides the title and the view before emptying the grid.
    /// </summary>
    public void ClearAndHide()
    {
        IsTitleVisible = false;
        IsVisible = false;
        Clear();
    }

    /// <summary>
    /// Gives the rows needed for the items at srcMaxColumnCount per row, rounded up. For example, 7
    /// items at 3 per row give 7 / 3 = 2 with remainder 1, so 3 rows, while 6 items give exactly 2.
    /// A null or empty list gives 0, and a column count of zero makes the modulo throw
    /// DivideByZeroException.
    /// </summary>
    private int CountRow<T>(IList<T>? src, int srcMaxColumnCount)
    {
        if(CollectionHelper.IsNullOrEmpty(src)) { return 0; }

        _ = XStatic;

        int
        count = src.Count;
        int
        mod = count % srcMaxColumnCount;
        int
        rowCount = count / srcMaxColumnCount;

        if(mod >= 1) { ++rowCount; }

        return rowCount;
    }

    public Grid ChildGrid => childGrid;

    /// <summary>
    /// Sets title visibility, empties the grid, then sets view visibility; unlike ClearAndHide, the
    /// caller chooses both flags.
    /// </summary>
    public void Init(bool titleVisible, bool visible)
    {
        this.IsTitleVisible = titleVisible;
        Clear();
        this.IsVisible = visible;
    }

    /// <summary>
    /// Gives the number of cells in the grid, or 0 when there are none.
    /// </summary>
    public int Count()
    {
        if(CollectionHelper.IsNullOrEmpty(this.childGrid.Children)) { return 0; }
        return this.childGrid.Children.Count;
    }

    /// <summary>
    /// Returns the grid's live Children collection; the value read from ChildGridChildrenProperty
    /// is discarded.
    /// </summary>
    private IList<IView> ChildGridChildren
    {
        get
        {
            _ = (IList<IView>)GetValue(ChildGridChildrenProperty);
            return ChildGrid.Children;
        }
    }

    /// <summary>
    /// Binds TitleText to the path nameofObject on this view's BindingContext; the TwoWay default
    /// passed here overrides the property's OneWay default.
    /// </summary>
    public void SetBindingTitle(string nameofObject, BindingMode mode = BindingMode.TwoWay)
    {
        this.SetBinding(TitleTextProperty, nameofObject, mode, null, null);
    }

    /// <summary>
    /// Shows the title only when the grid has at least one cell and the lbTitle label has non-empty
    /// text; every other case hides it.
    /// </summary>
    public void ShowTitleIf()
    {
        var
        childGridChildrens = ChildGrid.Children;
        if(childGridChildrens is not null)
        {
            if(CollectionHelper.IsNullOrEmpty(childGridChildrens))
            {
                IsTitleVisible = false;
            }
            else
            {
                // Checks the label's current text rather than the TitleText property.
                if(string.IsNullOrEmpty(this.lbTitle.Text))
                {
                    IsTitleVisible = false;
                }
                else
                {
                    IsTitleVisible = true;
                }
            }
        }
        else
        {
            IsTitleVisible = false;
        }
    }

    /// <summary>
    /// Rebuilds ChildGrid from src. It returns false, with the grid left empty, when src is empty,
    /// no rows result, or the split yields nothing. Each part returned by src.Split(rowCount)
    /// becomes one grid row, and each item in that part becomes one cell at (row, column), in
    /// order.
    /// </summary>
    private bool MarkChildren(IList<TextItem> src,
                              int srcMaxColumnCount,
                              string fontSize,
                              EventHandler<TappedEventArgs> handler,
                              double minWidth)
    {
        Clear();

        if(CollectionHelper.IsNullOrEmpty(src)) { return false; }

        int
        rowCount = CountRow(src, srcMaxColumnCount);
        // A negative column count reaches this check: 7 items at -3 give 7 / -3 = -2 with
        // remainder 1, so -1 rows and a false result.
        if(rowCount <= 0) { return false; }

        var
        srcLists = src.Split(rowCount);
        if(CollectionHelper.IsNullOrEmpty(srcLists)) { return false; }

        var
        isRowDone = false;
        foreach(var item in srcLists)
        {
            ChildGrid.RowDefinitions.Add(new RowDefinition());

            // Column definitions are added once, one for each item of the first part, so the first
            // row sets the grid's column count.
            if(!isRowDone)
            {
                foreach(var add in item)
                {
                    ChildGrid.ColumnDefinitions.Add(new ColumnDefinition());
                }

                isRowDone = true;
            }
        }

        var
        row = 0;
        foreach(var row0 in srcLists)
        {
            var column = 0;
            foreach(var x in row0)
            {
                TextItemLabelTapped childGridMarkChildrens;
                // A minWidth of zero or below is passed on as 0; for example, -5 becomes 0.
                if(minWidth > 0)
                {
                    childGridMarkChildrens = RtHelper.CreateTextItemLabelTapped(fontSize, minWidth);
                }
                else
                {
                    childGridMarkChildrens = RtHelper.CreateTextItemLabelTapped(fontSize, 0);
                }

                childGridMarkChildrens.Text = x.Text;
                childGridMarkChildrens.Tag = x;
                // It is also the cell's BindingContext: the cell's XAML binds to a TextItem, the
                // tap carries it as its parameter, and GetBindingContext hands it on.
                childGridMarkChildrens.BindingContext = x;

                // The grid receives the object that CreateDataTemplate returns with the tap
                // handler attached, not the bare cell.
                var childGridMarkChildrensx = UIHelper.CreateDataTemplate(childGridMarkChildrens, handler, 1);

                Grid.SetRow(childGridMarkChildrensx, row);
                Grid.SetColumn(childGridMarkChildrensx, column);
                ChildGrid.Children.Add(childGridMarkChildrensx);

                column++;
            }

            row++;
        }

        return true;
    }

    /// <summary>
    /// Uses the same layout steps as the TextItem overload, but builds DistrictView cells that show
    /// the District's Name and keep the District as Tag.
    /// </summary>
    private bool MarkChildren(IList<District> src,
                              int srcMaxColumnCount,
                              string fontSize,
                              EventHandler<TappedEventArgs> handler,
                              double minWidth)
    {
        Clear();

        if(CollectionHelper.IsNullOrEmpty(src)) { return false; }

        int
        rowCount = CountRow(src, srcMaxColumnCount);
        if(rowCount <= 0) { return false; }

        var
        srcLists = src.Split(rowCount);
        if(CollectionHelper.IsNullOrEmpty(srcLists)) { return false; }

        var
        isRowDone = false;
        foreach(var item in srcLists)
        {
            ChildGrid.RowDefinitions.Add(new RowDefinition());

            if(!isRowDone)
            {
                foreach(var add in item)
                {
                    ChildGrid.ColumnDefinitions.Add(new ColumnDefinition());
                }

                isRowDone = true;
            }
        }

        var
        row = 0;
        foreach(var row0 in srcLists)
        {
            var column = 0;
            foreach(var x in row0)
            {
                DistrictView childGridMarkChildrens;
                if(minWidth > 0)
                {
                    childGridMarkChildrens = RtHelper.CreateDistrictView(fontSize, minWidth);
                }
                else
                {
                    childGridMarkChildrens = RtHelper.CreateDistrictView(fontSize, 0);
                }

                childGridMarkChildrens.Text = x.Name;
                childGridMarkChildrens.Tag = x;
                // The cell's XAML binds to a District, so the District is its BindingContext too.
                childGridMarkChildrens.BindingContext = x;

                var childGridMarkChildrensx = UIHelper.CreateDataTemplate(childGridMarkChildrens, handler, 1);

                Grid.SetRow(childGridMarkChildrensx, row);
                Grid.SetColumn(childGridMarkChildrensx, column);
                ChildGrid.Children.Add(childGridMarkChildrensx);

                column++;
            }

            row++;
        }

        return true;
    }

    /// <summary>
    /// For a null or empty list, the title and view are hidden and the grid keeps its earlier
    /// cells, because MarkChildren and its Clear are never reached.
    /// </summary>
    public static void MakeChildren(GridTextItemWinUI ui,
                                    IList<TextItem> list,
                                    bool visible,
                                    int columnCount,
                                    string fontSize,
                                    EventHandler<TappedEventArgs> handler,
                                    double minWidth = 0)
    {
        if(CollectionHelper.IsNullOrEmpty(list))
        {
            ui.IsTitleVisible = false;
            ui.IsVisible = false;
            return;
        }

        var
        maxColumnCount = columnCount;

        // The result of MarkChildren is ignored. When it fails, the grid has already been cleared,
        // so ShowTitleIf then hides the title.
        ui.MarkChildren(list, maxColumnCount, fontSize, handler, minWidth);

        ui.ShowTitleIf();
        // Visibility is applied after the title, so visible set to false hides even a filled grid.
        ui.IsVisible = visible;
    }

    /// <summary>
    /// This is the District counterpart of the method above; here minWidth has no default value.
    /// </summary>
    public static void MakeChildren(GridTextItemWinUI ui,
                                    IList<District> list,
                                    bool visible,
                                    int columnCount,
                                    string fontSize,
                                    EventHandler<TappedEventArgs> handler,
                                    double minWidth)
    {
        if(CollectionHelper.IsNullOrEmpty(list))
        {
            ui.IsTitleVisible = false;
            ui.IsVisible = false;
            return;
        }

        var
        maxColumnCount = columnCount;

        ui.MarkChildren(list, maxColumnCount, fontSize, handler, minWidth);

        ui.ShowTitleIf();
        ui.IsVisible = visible;
    }

    /// <summary>
    /// Collects the Tag of each grid child that is itself a TextItemLabelTapped holding a TextItem,
    /// in child order. Other children are skipped, and an empty grid yields an empty list, never
    /// null.
    /// </summary>
    public IList<TextItem> GetTextItems()
    {
        IList<TextItem>
        results = new List<TextItem>();

        if(IsEmpty) { return results; }

        foreach(var x in ChildGrid.Children)
        {
            if(x is TextItemLabelTapped y)
            {
                if(y.Tag is TextItem tag)
                {
                    results.Add(tag);
                }
            }
        }
        return results;
    }

    /// <summary>
    /// Puts the previous cell in Normal and, if the sender is a ContentView, puts it in Selected
    /// and remembers it. A sender of another type leaves the previous cell in Normal, yet that cell
    /// is still returned as LastSelected.
    /// </summary>
    private ContentView? OnTappedThis(object sender)
    {
        if(LastSelected is not null)
        {
            VisualStateManager.GoToState(LastSelected, "Normal");
        }

        if(sender is ContentView newSelected)
        {
            VisualStateManager.GoToState(newSelected, "Selected");
            LastSelected = newSelected;
        }

        return LastSelected;
    }

    /// <summary>
    /// The selection state changes whatever the effect flag is. With effect true and a selected
    /// cell, the label named childName inside that cell is also faded before the cell is returned.
    /// </summary>
    public async Task<ContentView?> OnTapped(object sender, bool effect = false, string childName = "lbText")
    {
        var
        contView = OnTappedThis(sender);
        if(effect)
        {
            if(contView is not null)
            {
                return await LabelEffect(contView, childName);
            }
            else
            {
                return contView;
            }
        }
        return contView;
    }

    private static async Task<ContentView?> LabelEffect(object sender, string childName = "lbText")
    {
        // An empty childName returns null even though OnTappedThis has already changed the
        // selection.
        if(string.IsNullOrEmpty(childName)) { return null; }

        if(sender is ContentView contV)
        {
            // FindByName looks the name up in the cell's name scope. If nothing is found, or the
            // element is not a Label, no fade runs but the cell is still returned.
            if(
               contV.FindByName(childName)
               is Label label)
            {
                await SRunBase.LabelEffectFadeTo(label);
            }

            return contV;
        }

        return null;
    }

    /// <summary>
    /// Instance form of the static TextItem MakeChildren, filling this view.
    /// </summary>
    public void MakeChildren(IList<TextItem> list,
                             bool visible,
                             int columnCount,
                             string fontSize,
                             EventHandler<TappedEventArgs> handler,
                             double minWidth = 0)
    {
        MakeChildren(this, list, visible, columnCount, fontSize, handler, minWidth);
    }

    /// <summary>
    /// Finds the cell of this view that the tapped sender is, or lies inside (a tap handler may be
    /// given the cell or its label), and returns it; its BindingContext is the TextItem it shows.
    /// Null when the sender is not in one of this view's cells.
    /// </summary>
    public IBindingLabel? GetBindingContext(object? sender)
    {
        // Walks up Parent links from the sender and stops at this view or at the root. A sender
        // that is not an Element ends the loop at once, which gives null.
        for(var element = sender as Element; element is not null && element != this; element = element.Parent)
        {
            if(element is IBindingLabel cell && element.Parent == ChildGrid)
            {
                return cell;
            }
        }
        return null;
    }

    /// <summary>
    /// The cell MakeChildren puts in the grid for each TextItem: a TextItemLabelTapped whose
    /// BindingContext (and Tag) is that TextItem.
    /// </summary>
    public class TextItemView : TextItemLabelTapped, IBindingLabel
    {
    }
}
