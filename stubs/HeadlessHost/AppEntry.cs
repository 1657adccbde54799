using Microsoft.Extensions.DependencyInjection;

namespace HeadlessHost;

/// <summary>The one call into the app: what a platform calls to build it, then its window.</summary>
static class AppEntry
{
    /// <summary>On the UI thread: the platform's services, the app, its window (App.OnStart).</summary>
    public static Application Start(UiLoop ui)
    {
        ui.Install();
        Essentials.Install(typeof(global::BusStop.MauiProgram).Assembly.GetName().Name!);
        var mauiApp = global::BusStop.MauiProgram.CreateMauiApp();
        var app = (Application)mauiApp.Services.GetRequiredService<IApplication>();
        var window = (Window)((IApplication)app).CreateWindow(null);
        ((IWindow)window).Created();     // as the platform does once the window is up: App.OnStart
        ((IWindow)window).Activated();
        Screen.Window = window;
        return app;
    }
}
