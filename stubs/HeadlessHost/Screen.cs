using System.Collections;
using System.Globalization;
using System.Reflection;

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
            page.IsPlatformEnabled = true;
            Page inner = page switch
            {
                NavigationPage n => n.CurrentPage,
                Shell s => s.CurrentPage ?? ShellContentPage(s),
                FlyoutPage f => f.IsPresented ? f.Flyout : f.Detail,
                TabbedPage t => t.CurrentPage,
                _ => null,
            };
            if (inner == null || inner == page) return page;
            page = inner;
        }
    }

    /// <summary>A shell's first page is made by its platform renderer: made here from its ShellContent.</summary>
    static Page ShellContentPage(Shell shell)
    {
        if (shell.CurrentItem?.CurrentItem?.CurrentItem is not IShellContentController content) return null;
        Page page;
        try
        {
            page = content.GetOrCreateContent();
        }
        catch (ArgumentNullException e) when (e.ParamName == "provider")
        {
            throw new NotSupportedException("a Shell page made from a ContentTemplate type needs the platform's MauiContext; not supported here");
        }
        page?.SendAppearing();
        return shell.CurrentPage ?? page;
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
        ItemsView or ListView or TableView => false,
        Label or Button or ImageButton or InputView or Picker or Switch or Slider or Stepper or CheckBox
            or DatePicker or TimePicker or Image or ActivityIndicator or ProgressBar or WebView => false,
        _ => Map.IsMap(e) is false,
    };

    public static string Name(Element e) =>
        !string.IsNullOrEmpty(e.StyleId) ? e.StyleId : e is VisualElement v && !string.IsNullOrEmpty(v.AutomationId) ? v.AutomationId : null;

    static string N(Element e) => Name(e) is { } n ? " #" + n : "";

    public static string Q(string s) => s == null ? "\"\"" : "\"" + s.Replace("\r", "").Replace("\n", "\\n") + "\"";

    static string Num(double d) => d.ToString("0.###", CultureInfo.InvariantCulture);

    public static bool HasTap(Element e) => e is View v && v.GestureRecognizers.OfType<TapGestureRecognizer>().Any();

    public static string LabelText(Label l) => l.FormattedText?.ToString() ?? l.Text;

    static string Source(ImageSource s) => s switch
    {
        null => "no image",
        FileImageSource f => f.File,
        UriImageSource u => u.Uri?.ToString(),
        FontImageSource f => "glyph " + f.Glyph,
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
            InputView i => $"{(i is Editor ? "editor" : "entry")}{N(i)} {Q(i.Text)}" + (string.IsNullOrEmpty(i.Text) && i.Placeholder != null ? $" placeholder {Q(i.Placeholder)}" : ""),
            Picker p => $"picker{N(p)} {Q(p.Title)} [{string.Join(", ", p.Items.Select((x, i) => i == p.SelectedIndex ? "*" + x + "*" : x))}] selected {p.SelectedIndex}",
            Switch s => $"switch{N(s)} {(s.IsToggled ? "on" : "off")}",
            Slider s => $"slider{N(s)} {Num(s.Value)} ({Num(s.Minimum)}..{Num(s.Maximum)})",
            Stepper s => $"stepper{N(s)} {Num(s.Value)} ({Num(s.Minimum)}..{Num(s.Maximum)})",
            CheckBox c => $"checkbox{N(c)} {(c.IsChecked ? "[x]" : "[ ]")}",
            RadioButton r => $"radio{N(r)} {(r.IsChecked ? "(o)" : "( )")} {Q(r.Content?.ToString())}",
            DatePicker d => $"datepicker{N(d)} {d.Date:yyyy-MM-dd}",
            TimePicker t => $"timepicker{N(t)} {t.Time}",
            Image i => $"image{N(i)} ({Source(i.Source)})",
            ActivityIndicator a => a.IsRunning ? $"activity{N(a)} running" : null,
            ProgressBar p => $"progress{N(p)} {Num(p.Progress)}",
            WebView w => $"webview{N(w)} {(w.Source as UrlWebViewSource)?.Url}",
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

    /// <summary>A list's row: the item (or group header), the text its template shows, and the cell or content made for it.</summary>
    public record Row(int Index, object Item, string Text, object Made, int Group = -1, int InGroup = -1);

    /// <summary>The rows of a CollectionView/CarouselView or ListView, numbered from 0 (group headers unnumbered).</summary>
    public static List<Row> Rows(Element list)
    {
        var rows = new List<Row>();
        if (list is ListView lv)
        {
            if (!lv.IsGroupingEnabled)
            {
                int i = 0;
                foreach (Cell cell in lv.TemplatedItems)
                    rows.Add(new Row(i, cell.BindingContext, Numbered(i, CellText(cell), Equals(lv.SelectedItem, cell.BindingContext)), cell, -1, i++));
                return rows;
            }
            // Grouped: the list holds one header cell per group; the groups are internal lists of cells.
            var getGroup = lv.TemplatedItems.GetType().GetMethod("GetGroup", BindingFlags.Instance | BindingFlags.NonPublic, new[] { typeof(int) });
            int n = 0;
            for (int g = 0; g < lv.TemplatedItems.Count; g++)
            {
                rows.Add(new Row(-1, null, "-- " + CellText(lv.TemplatedItems[g]), null));
                int j = 0;
                foreach (Cell cell in (IEnumerable)getGroup!.Invoke(lv.TemplatedItems, new object[] { g }))
                    rows.Add(new Row(n, cell.BindingContext, Numbered(n++, CellText(cell), Equals(lv.SelectedItem, cell.BindingContext)), cell, g, j++));
            }
            return rows;
        }
        if (list is not ItemsView view || view.ItemsSource == null) return rows;
        var selectable = view as SelectableItemsView;
        bool Selected(object item) => selectable != null && (Equals(selectable.SelectedItem, item) || selectable.SelectedItems?.Contains(item) == true);
        int k = 0;
        if (view is GroupableItemsView { IsGrouped: true } grouped)
        {
            foreach (var group in grouped.ItemsSource)
            {
                var header = grouped.GroupHeaderTemplate != null ? RowText(Make(grouped, grouped.GroupHeaderTemplate, group)) : group?.ToString();
                rows.Add(new Row(-1, group, "-- " + header, null));
                foreach (var item in group as IEnumerable ?? Array.Empty<object>())
                {
                    var made = Make(view, view.ItemTemplate, item);
                    rows.Add(new Row(k, item, Numbered(k++, made != null ? RowText(made) : item?.ToString(), Selected(item)), made));
                }
            }
            return rows;
        }
        foreach (var item in view.ItemsSource)
        {
            var made = Make(view, view.ItemTemplate, item);
            rows.Add(new Row(k, item, Numbered(k++, made != null ? RowText(made) : item?.ToString(), Selected(item)), made));
        }
        return rows;
    }

    static string Numbered(int i, string text, bool selected) => $"[{i}]{(selected ? "*" : "")} {text}";

    /// <summary>Creates a row's templated view (as a platform does for a visible row) and binds it to its item.</summary>
    static View Make(ItemsView view, DataTemplate template, object item)
    {
        if (template is DataTemplateSelector selector) template = selector.SelectTemplate(item, view);
        if (template == null) return null;
        var content = template.CreateContent();
        var made = content as View ?? (content as ViewCell)?.View;
        if (made == null) return null;
        made.BindingContext = item;
        made.Parent = view;
        return made;
    }

    static string CellText(Cell cell) => cell switch
    {
        TextCell t => string.Join(" | ", new[] { t.Text, t.Detail }.Where(s => !string.IsNullOrEmpty(s))),
        SwitchCell s => $"{s.Text} {(s.On ? "on" : "off")}",
        EntryCell en => $"{en.Label} {Q(en.Text)}",
        ViewCell v => v.View != null ? RowText(v.View) : "",
        _ => cell?.ToString(),
    };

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
