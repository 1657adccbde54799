using System.Collections.Concurrent;
using System.Diagnostics;
using System.Reflection;

namespace HeadlessHost;

/// <summary>
/// The UI thread: one thread running posted work in order, as the phone's main looper does.
/// It is the SynchronizationContext of that thread, the MAUI dispatcher of it, and the
/// MainThread of Essentials. The command reader waits on it with <see cref="Invoke"/> and
/// <see cref="Settle"/>.
/// </summary>
sealed class UiLoop : SynchronizationContext
{
    readonly BlockingCollection<(SendOrPostCallback Callback, object State, bool Tick)> queue = new();
    int pending;              // queued or running work, plus short delayed dispatches
    long lastActivity;        // when work other than timer ticks was last posted or finished

    public UiLoop()
    {
        Dispatcher = new HostDispatcher(this);
        Thread = new Thread(Run) { IsBackground = true, Name = "UI" };
        Thread.Start();
    }

    public Thread Thread { get; }
    public IDispatcher Dispatcher { get; }
    public bool IsUiThread => Thread.CurrentThread == Thread;
    static long Now => Environment.TickCount64;

    /// <summary>Makes this loop the dispatcher of MAUI and the MainThread of Essentials.</summary>
    public void Install()
    {
        DispatcherProvider.SetCurrent(new HostDispatcherProvider(this));
        typeof(MainThread).GetMethod("SetCustomImplementation", BindingFlags.Static | BindingFlags.NonPublic)!
            .Invoke(null, new object[] { (Func<bool>)(() => IsUiThread), (Action<Action>)(a => Post(_ => a(), null)) });
        HttpWatch.Start();
    }

    void Run()
    {
        SetSynchronizationContext(this);
        foreach (var (callback, state, tick) in queue.GetConsumingEnumerable())
        {
            try
            {
                callback(state);
            }
            catch (Exception e)
            {
                // On a phone this would end the app; here it is printed and the loop goes on.
                Console.WriteLine("! unhandled on the UI thread: " + Describe(e));
            }
            finally
            {
                Interlocked.Decrement(ref pending);
                if (!tick) Volatile.Write(ref lastActivity, Now);
            }
        }
    }

    public void Enqueue(SendOrPostCallback callback, object state, bool tick)
    {
        Interlocked.Increment(ref pending);
        if (!tick) Volatile.Write(ref lastActivity, Now);
        queue.Add((callback, state, tick));
    }

    public override void Post(SendOrPostCallback d, object state) => Enqueue(d, state, false);

    public override void Send(SendOrPostCallback d, object state)
    {
        if (IsUiThread) d(state);
        else Invoke(() => d(state));
    }

    public override SynchronizationContext CreateCopy() => this;

    // An async void method (an async event handler) started on this thread reports here until it
    // ends: settling waits for the ones started in the last HOST_ASYNC_MS (default 5000) ms;
    // older ones are taken for loops that run in the background.
    readonly List<long> operations = new();

    public override void OperationStarted() { lock (operations) operations.Add(Now); }

    public override void OperationCompleted()
    {
        lock (operations) if (operations.Count > 0) operations.RemoveAt(operations.Count - 1);
    }

    bool RecentOperations(long window)
    {
        lock (operations) return operations.Any(t => Now - t < window);
    }

    /// <summary>Posts after a delay; a short delay counts as work still to come when settling.</summary>
    public void PostDelayed(TimeSpan delay, Action action)
    {
        bool counted = delay <= TimeSpan.FromSeconds(2);
        if (counted) Interlocked.Increment(ref pending);
        Task.Delay(delay).ContinueWith(_ =>
        {
            Post(s => action(), null);
            if (counted) Interlocked.Decrement(ref pending);
        });
    }

    /// <summary>Runs an action on the UI thread and waits for it; its exception is rethrown here.</summary>
    public void Invoke(Action action)
    {
        if (IsUiThread) { action(); return; }
        Exception error = null;
        using var done = new ManualResetEventSlim();
        Post(_ =>
        {
            try { action(); }
            catch (Exception e) { error = e; }
            finally { done.Set(); }
        }, null);
        if (!done.Wait(TimeSpan.FromSeconds(60)))
        {
            Console.WriteLine("! the UI thread has not answered for 60 s (on a phone: the app is not responding)");
            Environment.Exit(2);
        }
        if (error != null) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Throw(error);
    }

    public T Invoke<T>(Func<T> func)
    {
        T result = default;
        Invoke(() => { result = func(); });
        return result;
    }

    /// <summary>
    /// Waits until the UI is idle: no queued work, no HTTP request in flight, no recent async
    /// event handler still running, and nothing posted for HOST_SETTLE_MS (default 300)
    /// milliseconds; at most HOST_SETTLE_MAX_MS (default 15000).
    /// </summary>
    public void Settle()
    {
        long quiet = EnvInt("HOST_SETTLE_MS", 300), max = EnvInt("HOST_SETTLE_MAX_MS", 15000), async = EnvInt("HOST_ASYNC_MS", 5000);
        long start = Now;
        while (Now - start < max)
        {
            if (Volatile.Read(ref pending) == 0 && HttpWatch.InFlight == 0 && Now - Volatile.Read(ref lastActivity) >= quiet
                && !RecentOperations(async))
                return;
            Thread.Sleep(10);
        }
        Console.WriteLine($"(still busy after {max} ms: {pending} queued, {HttpWatch.InFlight} HTTP requests)");
    }

    static long EnvInt(string name, long fallback) =>
        long.TryParse(Environment.GetEnvironmentVariable(name), out var v) && v >= 0 ? v : fallback;

    public static string Describe(Exception e)
    {
        while (e is TargetInvocationException or AggregateException && e.InnerException != null) e = e.InnerException;
        var at = e.StackTrace?.Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.Length > 0);
        return $"{e.GetType().Name}: {e.Message}" + (at != null ? $" ({at})" : "");
    }
}

sealed class HostDispatcherProvider : IDispatcherProvider
{
    readonly UiLoop loop;
    public HostDispatcherProvider(UiLoop loop) => this.loop = loop;

    // As on a phone: only the UI thread has a dispatcher; elsewhere MAUI falls back to the app's.
    public IDispatcher GetForCurrentThread() => loop.IsUiThread ? loop.Dispatcher : null;
}

sealed class HostDispatcher : IDispatcher
{
    readonly UiLoop loop;
    public HostDispatcher(UiLoop loop) => this.loop = loop;

    public bool IsDispatchRequired => !loop.IsUiThread;
    public bool Dispatch(Action action) { loop.Post(_ => action(), null); return true; }
    public bool DispatchDelayed(TimeSpan delay, Action action) { loop.PostDelayed(delay, action); return true; }
    public IDispatcherTimer CreateTimer() => new HostTimer(loop);
}

/// <summary>A dispatcher timer: ticks run on the UI thread and do not keep the UI from settling.</summary>
sealed class HostTimer : IDispatcherTimer
{
    readonly UiLoop loop;
    Timer timer;
    public HostTimer(UiLoop loop) => this.loop = loop;

    public TimeSpan Interval { get; set; }
    public bool IsRepeating { get; set; } = true;
    public bool IsRunning { get; private set; }
    public event EventHandler Tick;

    public void Start()
    {
        if (IsRunning) return;
        IsRunning = true;
        var period = Interval <= TimeSpan.Zero ? TimeSpan.FromMilliseconds(1) : Interval;
        timer = new Timer(_ => loop.Enqueue(_ => OnTick(), null, true), null, period, IsRepeating ? period : Timeout.InfiniteTimeSpan);
    }

    public void Stop()
    {
        IsRunning = false;
        timer?.Dispose();
        timer = null;
    }

    void OnTick()
    {
        if (!IsRunning) return;
        if (!IsRepeating) Stop();
        Tick?.Invoke(this, EventArgs.Empty);
    }
}

/// <summary>Counts HTTP requests in flight (from the HttpClient diagnostic events), so settling waits for them.</summary>
sealed class HttpWatch : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
{
    static int inFlight;
    public static int InFlight => Volatile.Read(ref inFlight);
    public static void Start() => DiagnosticListener.AllListeners.Subscribe(new HttpWatch());

    public void OnNext(DiagnosticListener listener)
    {
        if (listener.Name == "HttpHandlerDiagnosticListener") listener.Subscribe(this, (_, _, _) => true);
    }

    public void OnNext(KeyValuePair<string, object> e)
    {
        if (e.Key == "System.Net.Http.Request") Interlocked.Increment(ref inFlight);
        else if (e.Key == "System.Net.Http.Response") Interlocked.Decrement(ref inFlight);
    }

    public void OnCompleted() { }
    public void OnError(Exception error) { }
}
