/*
 * Turns each typed command into the calls that a touch or key on the phone would cause on the
 * current page. Run dispatches on the verb. Find looks for the view by name first, then by button,
 * toolbar or image text, then by label text, trying exact case before ignoring case. Tap, Select
 * and Back then raise what the platform would raise. A command that cannot be done as typed throws
 * HostError, which the caller prints without showing the page again.
 */
using System.Globalization;
using System.Reflection;

namespace HeadlessHost;

/// <summary>The typed commands, each done as a touch or key on the phone would do it. They run on the UI thread.</summary>
static class Commands
{
    public const string Help = """
        show                 print the current page
        tap NAME|TEXT        tap a button, image button (also by its image file, e.g. map_icon.png),
                             toolbar item or a view with a tap gesture
        pick NAME INDEX|TEXT choose a picker item
        type NAME TEXT       enter text in a search bar
        search NAME TEXT     enter text in a search bar and press search
        toggle NAME          flip a switch (or check box)
        slide NAME VALUE     set a slider
        check NAME           tick or untick a check box (or flip a switch)
        select NAME INDEX    tap row INDEX of a list (CollectionView, ListView, or a layout's rows)
        pin NAME INDEX       tap pin INDEX of a map;  callout NAME INDEX: tap its callout;  maptap NAME: tap the map
        back                 the device back button
        wait SECONDS         let the app run, then show
        quit                 end
        """;

    /// <summary>
    /// Gesture taps are raised through the non-public SendTapped method, called by reflection with
    /// the view and a null parameter, since no platform handler is present to raise them.
    /// </summary>
    static readonly MethodInfo sendTapped = typeof(TapGestureRecognizer).GetMethod("SendTapped", BindingFlags.Instance | BindingFlags.NonPublic)!;

    /// <summary>Runs one command on the current page; false when nothing changed to show again.</summary>
    public static bool Run(string verb, string rest)
    {
        var page = Screen.CurrentPage();
        switch (verb)
        {
            case "show":
                return true;
            case "tap":
                Tap(Find(page, rest));
                return true;
            case "pick":
                {
                    var (name, arg) = SplitLast(rest);
                    var picker = Find<Picker>(page, name);
                    int index = int.TryParse(arg, out var i) ? i : picker.Items.IndexOf(arg);
                    if (index < 0 || index >= picker.Items.Count) throw new HostError($"{name} has no item {arg} (0..{picker.Items.Count - 1})");
                    picker.SelectedIndex = index;
                    return true;
                }
            case "type":
                {
                    var (name, text) = SplitFirst(rest);
                    Find<SearchBar>(page, name).Text = text;
                    return true;
                }
            case "search":
                {
                    var (name, text) = SplitFirst(rest);
                    var bar = Find<SearchBar>(page, name);
                    Enabled(bar);
                    bar.Text = text;
                    ((ISearchBarController)bar).OnSearchButtonPressed();
                    return true;
                }
            case "toggle":
            case "check":
                switch (Find(page, rest))
                {
                    case Switch s: Enabled(s); s.IsToggled = !s.IsToggled; break;
                    case CheckBox c: Enabled(c); c.IsChecked = !c.IsChecked; break;
                    case var other: throw new HostError($"{rest} is a {other.GetType().Name}, not a switch or check box");
                }
                return true;
            case "slide":
                {
                    var (name, arg) = SplitLast(rest);
                    double value = double.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : throw new HostError($"{arg} is not a number");
                    var s = Find<Slider>(page, name);
                    // As a finger does: press, move, let go.
                    Enabled(s);
                    ((ISliderController)s).SendDragStarted();
                    s.Value = value;
                    ((ISliderController)s).SendDragCompleted();
                    return true;
                }
            case "select":
                {
                    var (name, arg) = SplitLast(rest);
                    Select(Find(page, name), Int(arg));
                    return true;
                }
            case "pin":
            case "callout":
                {
                    var (name, arg) = SplitLast(rest);
                    var map = Find(page, name);
                    if (!Map.IsMap(map)) throw new HostError($"{name} is a {map.GetType().Name}, not a map");
                    var pins = Map.Pins(map);
                    int i = Int(arg);
                    if (i < 0 || i >= pins.Count) throw new HostError($"{name} has no pin {i} ({pins.Count} pins)");
                    var pin = pins[i].Made;
                    if (verb == "pin") Map.Raise(map, "RaisePinClicked", pin);
                    else Map.Raise(map, "RaiseCalloutClicked", pin.GetType().GetProperty("Callout")!.GetValue(pin));
                    return true;
                }
            case "maptap":
                {
                    var map = Find(page, rest);
                    if (!Map.IsMap(map)) throw new HostError($"{rest} is a {map.GetType().Name}, not a map");
                    Map.Raise(map, "RaiseMapClicked");
                    return true;
                }
            case "back":
                Back();
                return true;
            default:
                throw new HostError($"unknown command {verb} (try help)");
        }
    }

    static int Int(string s) => int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i) ? i : throw new HostError($"{s} is not a number");

    static string Called(Element e) => Screen.Name(e) ?? (e as Button)?.Text ?? (e as ToolbarItem)?.Text ?? e.GetType().Name;

    static (string, string) SplitFirst(string s)
    {
        int space = s.IndexOf(' ');
        return space < 0 ? (s, "") : (s[..space], s[(space + 1)..]);
    }

    static (string, string) SplitLast(string s)
    {
        int space = s.LastIndexOf(' ');
        if (space < 0) throw new HostError("expected NAME and a value");
        return (s[..space].Trim(), s[(space + 1)..]);
    }

    static void Enabled(VisualElement v)
    {
        if (!v.IsEnabled) throw new HostError($"{Called(v)} is disabled");
    }

    static T Find<T>(Page page, string key) where T : Element =>
        Find(page, key) as T ?? throw new HostError($"{key} is not a {typeof(T).Name}");

    /// <summary>
    /// An element of the page by x:Name (StyleId) or AutomationId; else by the text of a button or
    /// toolbar item, or the image file of an image button; else by a label's text (for tapping).
    /// Exact case first.
    /// </summary>
    public static Element Find(Page page, string key)
    {
        if (string.IsNullOrWhiteSpace(key)) throw new HostError("expected a NAME");
        key = key.Trim();
        var all = Screen.Elements(page).Select(x => x.Element).ToList();
        foreach (var comparison in new[] { StringComparison.Ordinal, StringComparison.OrdinalIgnoreCase })
        {
            bool Is(string s) => string.Equals(s?.Trim(), key, comparison);
            var found = all.FirstOrDefault(e => Is(Screen.Name(e)))
                ?? all.FirstOrDefault(e => e switch
                {
                    Button b => Is(b.Text),
                    ToolbarItem t => Is(t.Text),
                    ImageButton i => Is(Screen.Source(i.Source)),
                    _ => false,
                })
                ?? all.FirstOrDefault(e => e is Label l && Is(Screen.LabelText(l)));
            if (found != null) return found;
        }
        throw new HostError($"no view named {key} on this page");
    }

    /// <summary>A tap: buttons are pressed, released and clicked; other views raise the tap gesture they (or their nearest ancestor) have.</summary>
    public static void Tap(Element e)
    {
        switch (e)
        {
            case Button or ImageButton:
                Enabled((VisualElement)e);
                var button = (IButtonController)e;
                button.SendPressed();
                button.SendReleased();
                button.SendClicked();
                return;
            case ToolbarItem t:
                if (!t.IsEnabled) throw new HostError($"{t.Text} is disabled");
                ((IMenuItemController)t).Activate();
                return;
            case CheckBox c: Enabled(c); c.IsChecked = !c.IsChecked; return;
            case Switch s: Enabled(s); s.IsToggled = !s.IsToggled; return;
        }
        for (var x = e; x != null && x is not Page; x = x.Parent)
            if (x is View v && Screen.HasTap(v)) { SendTap(v); return; }
        throw new HostError($"{Called(e)} does not react to a tap");
    }

    static void SendTap(View v)
    {
        Enabled(v);
        foreach (var g in v.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
            sendTapped.Invoke(g, new object[] { v, null });
    }

    /// <summary>The first view with a tap gesture in a row's view (the row itself first).</summary>
    static View Tappable(Element e)
    {
        if (e is VisualElement { IsVisible: false }) return null;
        if (e is View v && Screen.HasTap(v)) return v;
        return ((IVisualTreeElement)e).GetVisualChildren().OfType<Element>().Select(Tappable).FirstOrDefault(t => t != null);
    }

    /// <summary>A tap on a row: a CollectionView selects it (and its row's tap gesture fires); a ListView gets NotifyRowTapped; a layout's row is tapped.</summary>
    static void Select(Element list, int index)
    {
        if (list is ItemsView or ListView)
        {
            var rows = Screen.Rows(list);
            if (index < 0 || index >= rows.Count) throw new HostError($"{Screen.Name(list)} has no row {index} ({rows.Count} rows)");
            var row = rows[index];
            if (list is ListView lv)
            {
                lv.NotifyRowTapped(row.Index, (Cell)row.Made);
                return;
            }
            bool done = false;
            if (list is SelectableItemsView s && s.SelectionMode != SelectionMode.None)
            {
                s.SelectedItem = row.Item;
                done = true;
            }
            if (row.Made is Element made && Tappable(made) is { } tappable) { SendTap(tappable); done = true; }
            if (!done) throw new HostError($"row {index} of {Screen.Name(list)} takes no selection and has no tap");
            return;
        }
        if (list is Layout layout)
        {
            var children = layout.Children.OfType<View>().Where(c => c.IsVisible).ToList();
            if (index < 0 || index >= children.Count) throw new HostError($"{Screen.Name(list)} has no row {index} ({children.Count} rows)");
            var child = children[index];
            if (child is Button or ImageButton) Tap(child);
            else if (Tappable(child) is { } tappable) SendTap(tappable);
            else Tap(child);
            return;
        }
        // A view that wraps its list (a ContentView around a CollectionView): its first list.
        if (list is IVisualTreeElement tree && FirstList(tree) is Element inner)
        {
            Select(inner, index);
            return;
        }
        throw new HostError($"{Called(list)} is not a list");
    }

    internal static Element FirstList(IVisualTreeElement e)
    {
        foreach (var child in e.GetVisualChildren())
        {
            if (child is ItemsView or ListView) return (Element)child;
            if (FirstList(child) is Element found) return found;
        }
        return null;
    }

    /// <summary>The device back button: the window offers it to the top page (OnBackButtonPressed); a modal page nobody handles is popped.</summary>
    static void Back()
    {
        var window = Screen.Window;
        // BackButtonClicked returns true when a page handled the back press. Only an unhandled
        // press falls through to popping a modal page.
        if (((IWindow)window).BackButtonClicked()) return;
        if (window.Navigation.ModalStack.Count > 0)
        {
            // The pop is started without being awaited; the caller's Settle afterwards lets it
            // finish before the page is printed.
            _ = window.Navigation.PopModalAsync();
            return;
        }
        // A phone would close the app here, but this host only prints a note and keeps the app
        // running.
        Console.WriteLine("(back at the first page: a phone would leave the app)");
    }
}

/// <summary>A command that cannot be done as typed (no such view, wrong kind, disabled): printed, the page not shown again.</summary>
sealed class HostError : Exception
{
    public HostError(string message) : base(message) { }
}
