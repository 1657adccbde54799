namespace HeadlessHost;

/// <summary>The one call into the app: what a platform calls to build it.</summary>
static class AppEntry
{
    /// <summary>The app's assembly name.</summary>
    public static string AppName => typeof(global::BusStop.MauiProgram).Assembly.GetName().Name!;

    public static MauiApp CreateMauiApp() => global::BusStop.MauiProgram.CreateMauiApp();
}
