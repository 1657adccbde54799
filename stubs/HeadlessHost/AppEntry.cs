using System.Reflection;

namespace HeadlessHost;

/// <summary>The one call into the app: its MauiProgram.CreateMauiApp() (see HeadlessHost.csproj).</summary>
static class AppEntry
{
    static readonly Dictionary<string, string> meta = typeof(AppEntry).Assembly
        .GetCustomAttributes<AssemblyMetadataAttribute>().ToDictionary(a => a.Key, a => a.Value);

    /// <summary>The app's assembly name (HeadlessHost.csproj: AppAssemblyName).</summary>
    public static string AppName => meta["AppAssemblyName"];

    public static MauiApp CreateMauiApp()
    {
#if APP_CALL_DIRECT
        return global::BusStop.MauiProgram.CreateMauiApp();
#else
        var typeName = meta["AppProgramType"];
        var assembly = Assembly.Load(AppName);
        var type = assembly.GetType(typeName)
            ?? throw new InvalidOperationException($"{typeName} is not in {assembly.GetName().Name}: the app has no MauiProgram yet");
        var create = type.GetMethod("CreateMauiApp", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static, Type.EmptyTypes)
            ?? throw new InvalidOperationException($"{typeName} has no static CreateMauiApp()");
        try
        {
            return (MauiApp)create.Invoke(null, null);
        }
        catch (TargetInvocationException e) when (e.InnerException != null)
        {
            System.Runtime.ExceptionServices.ExceptionDispatchInfo.Throw(e.InnerException);
            throw;
        }
#endif
    }
}
