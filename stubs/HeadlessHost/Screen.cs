using System.Collections;
using System.Globalization;

namespace HeadlessHost;

/// <summary>
/// What the screen shows: the current page of the window, its views in order (walked through
/// IVisualTreeElement.GetVisualChildren, x:Name read as StyleId), and the rows of its lists,
/// made from their item templates as a platform would.
/// </summary>
static class Screen
{
    public static Window Window { get; set; }

    /// <summary>The page on top: the last modal page, else the window's page, down through containers.</summary>
    public static Page CurrentPage()
    {
        var page = Window.Navigation.ModalStack.LastOrDefault() ?? Window.Page;
        while (true)
        {
            if (page == null) return null;
            Page inner = (page as NavigationPage)?.CurrentPage;
            if (inner == null || inner == page) return page;
            page = inner;
        }
    }

    /// <summary>The visible elements of a page in order, with their depth among printed lines.</summary>
    public static IEnumerable<(Element Element, int Depth)> Elements(Page page)
    {
        foreach (var item in page.ToolbarItems) yield return (item, 0);
        var titleView = NavigationPage.GetTitleView(page);
        if (titleView != null)
            foreach (var e in Walk(titleView, 0)) yield return e;
        // The title view is also among the page's children: shown once, first.
        foreach (var child in ((IVisualTreeElement)page).GetVisualChildren().OfType<Element>().Where(c => c != titleView))
            foreach (var e in Walk(child, 0)) yield return e;
    }

    static IEnumerable<(Element, int)> Walk(Element e, int depth)
    {
        if (e is VisualElement { IsVisible: false }) yield break;
        bool printed = Line(e) != null;
        yield return (e, depth);
        if (!Descends(e)) yield break;
        foreach (var child in ((IVisualTreeElement)e).GetVisualChildren().OfType<Element>())
            foreach (var x in Walk(child, printed ? depth + 1 : depth)) yield return x;
    }

    /// <summary>Lists and maps show their rows; controls have nothing inside worth showing.</summary>
    static bool Descends(Element e) => e switch
    {
        ItemsView or ListView => false,
        Label or Button or ImageButton or SearchBar or Picker or Switch or Slider or CheckBox
            or Image or ActivityIndicator => false,
        _ => Map.IsMap(e) is false,
    };

    public static string Name(Element e) =>
        !string.IsNullOrEmpty(e.StyleId) ? e.StyleId : e is VisualElement v && !string.IsNullOrEmpty(v.AutomationId) ? v.AutomationId : null;

    static string N(Element e) => Name(e) is { } n ? " #" + n : "";

    public static string Q(string s) => s == null ? "\"\"" : "\"" + s.Replace("\r", "").Replace("\n", "\\n") + "\"";

    static string Num(double d) => d.ToString("0.###", CultureInfo.InvariantCulture);

    public static bool HasTap(Element e) => e is View v && v.GestureRecognizers.OfType<TapGestureRecognizer>().Any();

    public static string LabelText(Label l) => l.FormattedText?.ToString() ?? l.Text;

    public static string Source(ImageSource s) => s switch
    {
        null => "no image",
        FileImageSource f => f.File,
        UriImageSource u => u.Uri?.ToString(),
        _ => s.GetType().Name,
    };

    /// <summary>The line an element shows as, or null for a layout that is neither named nor tappable.</summary>
    public static string Line(Element e)
    {
        string tap = HasTap(e) ? " (tap)" : "";
        string off = e is VisualElement { IsEnabled: false } ? " (disabled)" : "";
        string line = e switch
        {
            Label l => $"label{N(l)} {Q(LabelText(l))}",
            Button b => $"button{N(b)} {Q(b.Text)}",
            ImageButton b => $"imagebutton{N(b)} ({Source(b.Source)})",
            SearchBar s => $"searchbar{N(s)} {Q(s.Text)}" + (string.IsNullOrEmpty(s.Text) && s.Placeholder != null ? $" placeholder {Q(s.Placeholder)}" : ""),
            Picker p => $"picker{N(p)} {Q(p.Title)} [{string.Join(", ", p.Items.Select((x, i) => i == p.SelectedIndex ? "*" + x + "*" : x))}] selected {p.SelectedIndex}",
            Switch s => $"switch{N(s)} {(s.IsToggled ? "on" : "off")}",
            Slider s => $"slider{N(s)} {Num(s.Value)} ({Num(s.Minimum)}..{Num(s.Maximum)})",
            CheckBox c => $"checkbox{N(c)} {(c.IsChecked ? "[x]" : "[ ]")}",
            Image i => $"image{N(i)} ({Source(i.Source)})",
            ActivityIndicator a => a.IsRunning ? $"activity{N(a)} running" : null,
            ToolbarItem t => $"toolbar{N(t)} {Q(t.Text)}",
            ItemsView or ListView => $"{e.GetType().Name.ToLowerInvariant()}{N(e)}",
            _ when Map.IsMap(e) => $"map{N(e)}",
            _ when Name(e) != null || tap != "" => $"{e.GetType().Name}{N(e)}",
            _ => null,
        };
        return line == null ? null : line + tap + off;
    }

    public static void Print(Page page)
    {
        if (page == null) { Console.WriteLine("=== (no page)"); return; }
        var stack = page.Navigation.NavigationStack.Select(p => p == null ? "(root)" : p.Title ?? p.GetType().Name);
        var modal = Window.Navigation.ModalStack.Count;
        Console.WriteLine($"=== {page.Title} ({page.GetType().Name})  stack: {string.Join(" > ", stack)}{(modal > 0 ? $"  modal: {modal}" : "")}");
        foreach (var (e, depth) in Elements(page))
        {
            var line = Line(e);
            if (line == null) continue;
            var indent = new string(' ', 2 * depth);
            Console.WriteLine(indent + line);
            var rows = e is ItemsView or ListView ? Rows(e) : Map.IsMap(e) ? Map.Pins(e) : null;
            if (rows == null) continue;
            if (rows.Count == 0) Console.WriteLine(indent + "  (no rows)" + (e is ItemsView iv && EmptyText(iv) is { } empty ? " " + Q(empty) : ""));
            foreach (var r in rows) Console.WriteLine(indent + "  " + r.Text);
        }
        Console.WriteLine("===");
    }

    static string EmptyText(ItemsView v) => v.EmptyView switch
    {
        string s => s,
        View view => RowText(view),
        _ => null,
    };

    /// <summary>A list's row: the item, the text its template shows, and the cell or content made for it.</summary>
    public record Row(int Index, object Item, string Text, object Made);

    /// <summary>The rows of a CollectionView or ListView, numbered from 0.</summary>
    public static List<Row> Rows(Element list)
    {
        var rows = new List<Row>();
        if (list is ListView lv)
        {
            int i = 0;
            foreach (Cell cell in lv.TemplatedItems)
                rows.Add(new Row(i, cell.BindingContext, Numbered(i++, CellText(cell), Equals(lv.SelectedItem, cell.BindingContext)), cell));
            return rows;
        }
        if (list is not ItemsView view || view.ItemsSource == null) return rows;
        var selected = (view as SelectableItemsView)?.SelectedItem;
        int k = 0;
        foreach (var item in view.ItemsSource)
        {
            var made = Make(view, view.ItemTemplate, item);
            rows.Add(new Row(k, item, Numbered(k++, made != null ? RowText(made) : item?.ToString(), Equals(selected, item)), made));
        }
        return rows;
    }

    static string Numbered(int i, string text, bool selected) => $"[{i}]{(selected ? "*" : "")} {text}";

    /// <summary>Creates a row's templated view (as a platform does for a visible row) and binds it to its item.</summary>
    static View Make(ItemsView view, DataTemplate template, object item)
    {
        if (template == null) return null;
        var content = template.CreateContent();
        var made = content as View ?? (content as ViewCell)?.View;
        if (made == null) return null;
        made.BindingContext = item;
        made.Parent = view;
        return made;
    }

    static string CellText(Cell cell) => cell is ViewCell { View: { } v } ? RowText(v) : "";

    /// <summary>The text a row shows: its visible labels (and buttons), joined.</summary>
    public static string RowText(View view)
    {
        var texts = new List<string>();
        void Collect(Element e)
        {
            if (e is VisualElement { IsVisible: false }) return;
            if (e is Label l && !string.IsNullOrEmpty(LabelText(l))) texts.Add(LabelText(l).Replace("\n", "\\n"));
            else if (e is Button b && !string.IsNullOrEmpty(b.Text)) texts.Add("[" + b.Text + "]");
            if (e is IVisualTreeElement t)
                foreach (var c in t.GetVisualChildren().OfType<Element>()) Collect(c);
        }
        Collect(view);
        return string.Join(" | ", texts);
    }
}

/// <summary>The map stand-in (stubs/Mapsui.UI.Maui), reached by reflection: Pins and the Raise* methods.</summary>
static class Map
{
    public static bool IsMap(Element e) => e.GetType().GetProperty("Pins")?.GetValue(e) is IList && e.GetType().GetMethod("RaisePinClicked") != null;

    public static List<Screen.Row> Pins(Element map)
    {
        var rows = new List<Screen.Row>();
        var pins = (IList)map.GetType().GetProperty("Pins")!.GetValue(map)!;
        for (int i = 0; i < pins.Count; i++)
        {
            var pin = pins[i];
            string Get(string p) => pin?.GetType().GetProperty(p)?.GetValue(pin)?.ToString();
            bool shown = pin?.GetType().GetMethod("IsCalloutVisible")?.Invoke(pin, null) is true;
            var text = string.Join(" | ", new[] { Get("Label"), Get("Address") }.Where(s => !string.IsNullOrEmpty(s)));
            rows.Add(new Screen.Row(i, pin, $"[{i}] pin {text}{(shown ? " (callout shown)" : "")}", pin));
        }
        return rows;
    }

    /// <summary>Calls a public Raise* method of the map, its optional parameters left at their defaults.</summary>
    public static object Raise(Element map, string method, params object[] args)
    {
        var m = map.GetType().GetMethod(method) ?? throw new HostError($"{map.GetType().Name} has no {method}");
        var ps = m.GetParameters();
        var all = ps.Select((p, i) => i < args.Length ? args[i] : p.HasDefaultValue ? p.DefaultValue : null).ToArray();
        return m.Invoke(map, all);
    }
}
