using System.Reflection;
using Microsoft.Maui.Controls.Internals;

namespace HeadlessHost;

/// <summary>
/// DisplayAlert, DisplayActionSheet and DisplayPromptAsync: printed and answered. A window's
/// AlertManager passes them to its internal IAlertManagerSubscription, which a platform sets
/// when it connects; here a DispatchProxy for that interface is put in its _subscription field.
/// The answer is the first button (accept), unless the `answer` command queued another.
/// </summary>
public class Dialogs : DispatchProxy
{
    static readonly Queue<string> answers = new();
    static UiLoop loop;

    /// <summary>Queues the answer to the next dialog: a button's text, "cancel", or a prompt's text.</summary>
    public static void QueueAnswer(string answer) => answers.Enqueue(answer);

    internal static void Attach(Window window, UiLoop uiLoop)
    {
        loop = uiLoop;
        var manager = typeof(Window).GetProperty("AlertManager", BindingFlags.Instance | BindingFlags.NonPublic)!.GetValue(window)!;
        var subscriptionType = typeof(Window).Assembly.GetType("Microsoft.Maui.Controls.Platform.IAlertManagerSubscription", true)!;
        var proxy = DispatchProxy.Create(subscriptionType, typeof(Dialogs));
        manager.GetType().GetField("_subscription", BindingFlags.Instance | BindingFlags.NonPublic)!.SetValue(manager, proxy);
    }

    protected override object Invoke(MethodInfo method, object[] args)
    {
        switch (args[1])
        {
            case AlertArguments a:
                {
                    var answer = answers.Count > 0 ? answers.Dequeue() : null;
                    bool accept = a.Accept != null && (answer == null || !Is(answer, a.Cancel) && !Is(answer, "cancel") && !Is(answer, "no") && !Is(answer, "false"));
                    Console.WriteLine($"[alert] {a.Title}: {a.Message} [{a.Accept}{(a.Cancel != null ? " | " + a.Cancel : "")}] -> {(accept ? a.Accept : a.Cancel)}");
                    loop.Post(_ => a.SetResult(accept), null);
                    break;
                }
            case ActionSheetArguments s:
                {
                    var buttons = (s.Buttons ?? Enumerable.Empty<string>()).Where(b => b != null).ToList();
                    var all = new[] { s.Destruction }.Concat(buttons).Append(s.Cancel).Where(b => b != null).ToList();
                    var answer = answers.Count > 0 ? answers.Dequeue() : null;
                    string choice = answer == null ? buttons.FirstOrDefault() ?? s.Destruction ?? s.Cancel
                        : Is(answer, "cancel") ? s.Cancel
                        : all.FirstOrDefault(b => Is(b, answer)) ?? (int.TryParse(answer, out var i) && i >= 0 && i < buttons.Count ? buttons[i] : answer);
                    Console.WriteLine($"[actionsheet] {s.Title} [{string.Join(" | ", all)}] -> {choice}");
                    loop.Post(_ => s.SetResult(choice), null);
                    break;
                }
            case PromptArguments p:
                {
                    var answer = answers.Count > 0 ? answers.Dequeue() : null;
                    string text = answer == null ? p.InitialValue ?? "" : Is(answer, "cancel") ? null : answer;
                    Console.WriteLine($"[prompt] {p.Title}: {p.Message} [{p.Accept} | {p.Cancel}] -> {(text == null ? p.Cancel : "\"" + text + "\"")}");
                    loop.Post(_ => p.SetResult(text), null);
                    break;
                }
            case bool busy when method.Name == "OnPageBusy":
                if (busy) Console.WriteLine("[busy]");
                break;
        }
        return null;
    }

    static bool Is(string a, string b) => b != null && string.Equals(a?.Trim(), b.Trim(), StringComparison.OrdinalIgnoreCase);
}
