// Stand-in for the phone's MAUI platform: this console program runs the app where there is no
// Android (no MAUI workload, no handlers, nothing drawn). It supplies what the platform would:
//   - the UI thread: one thread with a SynchronizationContext loop, MAUI's dispatcher
//     (DispatcherProvider.SetCurrent) and Essentials' MainThread (its internal
//     SetCustomImplementation, by reflection)                                   UiLoop.cs
//   - the Essentials the app calls, each through its internal SetCurrent/SetDefault: device info
//     (an Android phone, set before the first page is built), display, app info, preferences
//     (a JSON file in a temporary folder; HOST_DATA keeps one between runs),
//     connectivity (Internet), location (HOST_LOCATION "lat,lon", default 22.3193,114.1694),
//     browser and clipboard (they print what they are given)                    Essentials.cs
//   - the window: the app's MauiProgram.CreateMauiApp(), the App from IApplication,
//     CreateWindow(null), then Created/Activated (App.OnStart).                 AppEntry.cs
//   - the screen and the finger: commands read from standard input, one a line (typed or piped),
//     `show` prints the current page as text, `tap`, `pick`, `type`, `select`, `back`, ...
//     act on views found by x:Name or text; after each the UI is left to settle (queue idle,
//     HTTP requests done, HOST_SETTLE_MS quiet) and the page is printed again.
//                                                                      Screen.cs, Commands.cs
// Run: dotnet run --project stubs/HeadlessHost  (then type `help`), or pipe a script into it.
// End of input, or `quit`, ends it. Errors in a command are printed; the program goes on.
using HeadlessHost;

var ui = new UiLoop();
bool echo = Console.IsInputRedirected;

try
{
    ui.Invoke(() =>
    {
        var app = AppEntry.Start(ui);
        Console.WriteLine($"[host] {app.GetType().FullName} running as an Android phone; data in {Essentials.DataFolder}");
    });
}
catch (Exception e)
{
    Console.WriteLine("! the app did not start: " + UiLoop.Describe(e));
    Console.WriteLine(e);
    Essentials.Cleanup();
    return 1;
}

ui.Settle();
Show();

string line;
while ((line = Console.ReadLine()) != null)
{
    line = line.Trim();
    if (line.Length == 0 || line.StartsWith('#')) continue;
    if (echo) Console.WriteLine("> " + line);
    int space = line.IndexOf(' ');
    string verb = (space < 0 ? line : line[..space]).ToLowerInvariant();
    string rest = space < 0 ? "" : line[(space + 1)..].Trim();
    if (verb is "quit" or "exit") break;
    if (verb is "help" or "?") { Console.WriteLine(Commands.Help); continue; }
    try
    {
        bool show = true;
        if (verb == "wait")
            Thread.Sleep(TimeSpan.FromSeconds(double.TryParse(rest, System.Globalization.CultureInfo.InvariantCulture, out var s) && s >= 0
                ? s : throw new HostError($"wait takes seconds, not {rest}")));
        else
            show = ui.Invoke(() => Commands.Run(verb, rest));
        ui.Settle();
        if (show) Show();
    }
    catch (HostError e)
    {
        Console.WriteLine("! " + e.Message);
    }
    catch (Exception e)
    {
        // Thrown by the app's code: the page may have changed before it, so it is shown.
        Console.WriteLine("! " + UiLoop.Describe(e));
        ui.Settle();
        Show();
    }
}
Essentials.Cleanup();
return 0;

void Show()
{
    try
    {
        ui.Invoke(() => Screen.Print(Screen.CurrentPage()));
    }
    catch (Exception e)
    {
        Console.WriteLine("! cannot show the page: " + UiLoop.Describe(e));
    }
}
