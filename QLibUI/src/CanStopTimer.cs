using Microsoft.Maui.Controls;
using Microsoft.Maui.Dispatching;

namespace QLibUI.Utils
{
    /// <summary>
    /// 使用 StoppableTimer 做計時器, 預設計時 5 秒
    /// </summary>
    public class CanStopTimer
    {
        /// <summary>
        /// Null means no timer is installed; Stop sets it back to null so the next Create builds a
        /// fresh one.
        /// </summary>
        StoppableTimer? Timer { get; set; }
        /// <summary>
        /// 計時器停止
        /// </summary>
        public void Stop()
        {
            // Stops the running timer before dropping the reference, otherwise the dispatcher
            // would keep firing the old callback.
            StopPrivate();
            Timer = null;
        }

        void StopPrivate()
        {
            if (Timer != null && Timer.Running) { Timer.Stop(); }
        }

        /// <summary>
        /// 安裝計時器
        /// </summary>
        /// <param name="ctrl">通常是 Page</param>
        /// <param name="timeOutSecond">時間設定, 單位秒 (default=5)</param>
        /// <param name="timerTick">執行函數</param>
        public void Create(BindableObject ctrl, int timeOutSecond, Action timerTick)
        {
            // Create only installs when no timer exists; a second call while one exists stops it
            // instead, so calling Create twice acts as a toggle and never replaces the callback or
            // span.
            if (Timer == null)
            {
                // The given seconds are stored in TimerSecond, so later calls to the two-argument
                // Create reuse them.
                TimerSecond = timeOutSecond;
                Timer = new(TimeSpan.FromSeconds(TimerSecond), ctrl, timerTick);
                Timer.Start();
            }
            else { if (Timer.Running) { Timer.Stop(); } }
        }

        /// <summary>
        /// 安裝計時器 (default = 5)
        /// </summary>
        /// <param name="ctrl">通常是 Page</param>
        /// <param name="timerTick">執行函數</param>
        public void Create(BindableObject ctrl, Action timerTick)
        {
            if (Timer == null)
            {
                // Uses the current TimerSecond, which is 5 unless set or changed by the
                // three-argument Create; for example, after Create(page, 10, f) then Stop,
                // Create(page, g) ticks every 10 seconds.
                Timer = new(TimeSpan.FromSeconds(TimerSecond), ctrl, timerTick);
                Timer.Start();
            }
            else { if (Timer.Running) { Timer.Stop(); } }
        }
        /// <summary>
        /// 計時器秒數, 預設 5 秒
        /// </summary>
        public int TimerSecond { get; set; } = 5;
    }

    /// <summary>
    /// 參考 MS 用 CancellationTokenSource 做到計時器可以停止
    /// </summary>
    public class StoppableTimer
    {
        private readonly TimeSpan Span;
        private readonly Action Callback;
        /// <summary>
        /// 通常是 Page
        /// </summary>
        private readonly BindableObject Ctrl;
        /// <summary>
        /// Not readonly because Stop swaps in a new source each time it runs.
        /// </summary>
        private CancellationTokenSource Cancellation;

        /// <summary>
        /// 目前是否 Running
        /// </summary>
        public bool Running { get; private set; }

        /// <summary>
        /// Is a thread safe timer that can be cancelled and won't start itself.
        /// </summary>
        public StoppableTimer(TimeSpan timespan, BindableObject ctrl, Action callback)
        {
            Ctrl = ctrl;
            Span = timespan;
            Callback = callback;
            Cancellation = new CancellationTokenSource();
        }


        /// <summary>Start the Timer</summary>
        public void Start()
        {
            // Set before scheduling so Running reads true even before the first tick.
            Running = true;
            // The lambda captures this local copy, so after Stop swaps the field, the old callback
            // still sees its own source as cancelled.
            var cts = Cancellation; // copy the cancellation token source (just in case it is replaced while starting)
            // If Ctrl is null nothing is scheduled, yet Running stays true.
            Ctrl?.Dispatcher.StartTimer(Span,
                () =>
                {
                    // Returning false tells the dispatcher to stop repeating; the check runs
                    // before Callback so no tick runs after a stop.
                    if (cts.IsCancellationRequested)
                    {
                        return false;
                    }
                    Callback();
                    // Returns the current Running, so a Stop made inside Callback also ends the
                    // repeat.
                    return Running;
                });
        }

        /// <summary>Stop the Timer</summary>
        public void Stop()
        {
            // Cleared first so a tick that is already running returns false even before
            // cancellation is seen.
            Running = false;
            // swap the cancellation tokens, then cancel the original
            Interlocked.Exchange(ref Cancellation, new())
                .Cancel();
        }

        public static void Dispose() { }
    }
}
