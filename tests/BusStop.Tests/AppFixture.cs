using HeadlessHost;

namespace BusStop.Tests;

/// <summary> Tests of the whole app, started as the host starts it, on the open-data stand-in. </summary>
[CollectionDefinition("App")]
public class AppCollection : ICollectionFixture<AppFixture> { }

public sealed class AppFixture
{
    internal UiLoop Ui { get; } = new();

    public AppFixture()
    {
        OpenDataServers.UseStandIn();
        Ui.Invoke(() => AppEntry.Start(Ui));
        Ui.Settle();
    }

    /// <summary> Host commands, one a line (tap, pick, select, back ...), each left to settle. </summary>
    public void Run(params string[] lines)
    {
        OpenDataServers.UseStandIn();
        foreach (var line in lines)
        {
            int space = line.IndexOf(' ');
            Ui.Invoke(() => Commands.Run(space < 0 ? line : line[..space], space < 0 ? "" : line[(space + 1)..]));
            Ui.Settle();
        }
    }

    public Page Page => Ui.Invoke(Screen.CurrentPage);

    public T Find<T>(string name) where T : Element => Ui.Invoke(() => (T)Commands.Find(Screen.CurrentPage(), name));

    /// <summary> The rows of a list as its templates show them. </summary>
    public List<string> Rows(string name) => Ui.Invoke(() =>
    {
        var view = Commands.Find(Screen.CurrentPage(), name);
        var list = view is ItemsView or ListView ? view : Commands.FirstList(view);
        return Screen.Rows(list).Select(r => System.Text.RegularExpressions.Regex.Replace(r.Text, @"^\[\d+\]\*? ", "")).ToList();
    });

    /// <summary> Back to the main menu. </summary>
    public void Home() => Ui.Invoke(() => { _ = Screen.Window.Page.Navigation.PopToRootAsync(false); });
}
