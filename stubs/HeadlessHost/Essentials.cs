/*
 * Puts fixed or console-backed implementations of the Essentials services in place through their
 * internal setters, called by reflection. The data folder is temporary unless HOST_DATA names one.
 * Preferences live in a JSON file that is rewritten on every change. Device, display, app info,
 * connectivity and location give fixed answers, and browser and clipboard print what they are
 * given.
 */
using System.Globalization;
using System.Reflection;
using System.Text.Json;
using Microsoft.Maui.ApplicationModel.DataTransfer;

namespace HeadlessHost;

/// <summary>
/// The Essentials the app calls, which throw on plain net10.0: each is put in place through its
/// internal static setter (SetCurrent / SetDefault), called by reflection.
/// </summary>
static class Essentials
{
    public static string DataFolder { get; private set; }
    static bool fresh;

    /// <summary>A fresh folder (no HOST_DATA) goes when the program ends.</summary>
    public static void Cleanup()
    {
        try { if (fresh) Directory.Delete(DataFolder, true); }
        catch (IOException) { }
    }

    public static void Install(string appName)
    {
        // HOST_DATA keeps the phone's files between runs; otherwise each run starts fresh.
        DataFolder = Environment.GetEnvironmentVariable("HOST_DATA") is { Length: > 0 } d
            ? Directory.CreateDirectory(d).FullName
            : Directory.CreateTempSubdirectory("HeadlessHost-").FullName;
        fresh = Environment.GetEnvironmentVariable("HOST_DATA") is not { Length: > 0 };

        Set(typeof(DeviceInfo), "SetCurrent", new HostDeviceInfo());
        Set(typeof(DeviceDisplay), "SetCurrent", new HostDeviceDisplay());
        Set(typeof(AppInfo), "SetCurrent", new HostAppInfo(appName));
        Set(typeof(Preferences), "SetDefault", new FilePreferences(Path.Combine(DataFolder, "preferences.json")));
        Set(typeof(Connectivity), "SetCurrent", new HostConnectivity());
        Set(typeof(Geolocation), "SetDefault", new HostGeolocation());
        Set(typeof(Browser), "SetDefault", new HostBrowser());
        Set(typeof(Clipboard), "SetDefault", new HostClipboard());
    }

    static void Set(Type type, string setter, object implementation) =>
        type.GetMethod(setter, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)!
            .Invoke(null, new[] { implementation });
}

sealed class HostDeviceInfo : IDeviceInfo
{
    public string Model => "Pixel 7";
    public string Manufacturer => "Google";
    public string Name => "HeadlessHost";
    public string VersionString => "14";
    public Version Version => new(14, 0);
    public DevicePlatform Platform => DevicePlatform.Android;
    public DeviceIdiom Idiom => DeviceIdiom.Phone;
    public DeviceType DeviceType => DeviceType.Physical;
}

sealed class HostDeviceDisplay : IDeviceDisplay
{
    public bool KeepScreenOn { get; set; }
    /// <summary>
    /// Unlike a device, the display reports a fixed 1080×2400 portrait screen at density 2.75 and
    /// never raises MainDisplayInfoChanged.
    /// </summary>
    public DisplayInfo MainDisplayInfo => new(1080, 2400, 2.75, DisplayOrientation.Portrait, DisplayRotation.Rotation0, 60);
    public event EventHandler<DisplayInfoChangedEventArgs> MainDisplayInfoChanged { add { } remove { } }
}

sealed class HostAppInfo : IAppInfo
{
    public HostAppInfo(string name) => Name = name;
    public string PackageName => "com.headlesshost." + Name.ToLowerInvariant();
    public string Name { get; }
    public string VersionString => "1.0";
    public Version Version => new(1, 0);
    public string BuildString => "1";
    public void ShowSettingsUI() => Console.WriteLine("[appinfo] open the app's settings");
    public AppTheme RequestedTheme => AppTheme.Light;
    public AppPackagingModel PackagingModel => AppPackagingModel.Packaged;
    public LayoutDirection RequestedLayoutDirection => LayoutDirection.LeftToRight;
}

/// <summary>Preferences in a JSON file: shared name, then key, then the value as invariant text.</summary>
sealed class FilePreferences : IPreferences
{
    readonly string file;
    readonly object gate = new();
    readonly Dictionary<string, Dictionary<string, string>> stores;

    public FilePreferences(string file)
    {
        this.file = file;
        stores = File.Exists(file)
            ? JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, string>>>(File.ReadAllText(file))
            : new();
    }

    Dictionary<string, string> Store(string sharedName)
    {
        sharedName ??= "";
        if (!stores.TryGetValue(sharedName, out var s)) stores[sharedName] = s = new();
        return s;
    }

    void Save() => File.WriteAllText(file, JsonSerializer.Serialize(stores, new JsonSerializerOptions { WriteIndented = true }));

    public bool ContainsKey(string key, string sharedName = null) { lock (gate) return Store(sharedName).ContainsKey(key); }
    public void Remove(string key, string sharedName = null) { lock (gate) { Store(sharedName).Remove(key); Save(); } }
    public void Clear(string sharedName = null) { lock (gate) { Store(sharedName).Clear(); Save(); } }

    public void Set<T>(string key, T value, string sharedName = null)
    {
        lock (gate)
        {
            if (value is null) Store(sharedName).Remove(key);
            else Store(sharedName)[key] = value switch
            {
                DateTime dt => dt.ToBinary().ToString(CultureInfo.InvariantCulture),
                DateTimeOffset dto => dto.ToString("O", CultureInfo.InvariantCulture),
                _ => Convert.ToString(value, CultureInfo.InvariantCulture),
            };
            Save();
        }
    }

    public T Get<T>(string key, T defaultValue, string sharedName = null)
    {
        string text;
        lock (gate)
            if (!Store(sharedName).TryGetValue(key, out text)) return defaultValue;
        try
        {
            var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (type == typeof(DateTime)) return (T)(object)DateTime.FromBinary(long.Parse(text, CultureInfo.InvariantCulture));
            if (type == typeof(DateTimeOffset)) return (T)(object)DateTimeOffset.Parse(text, CultureInfo.InvariantCulture);
            return (T)Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
        catch (FormatException)
        {
            return defaultValue;
        }
    }
}

sealed class HostConnectivity : IConnectivity
{
    /// <summary>
    /// Connectivity always reports Internet over WiFi, and ConnectivityChanged never fires.
    /// </summary>
    public IEnumerable<ConnectionProfile> ConnectionProfiles => new[] { ConnectionProfile.WiFi };
    public NetworkAccess NetworkAccess => NetworkAccess.Internet;
    public event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged { add { } remove { } }
}

/// <summary>The phone's position: HOST_LOCATION as "lat,lon", by default a point in Kowloon.</summary>
sealed class HostGeolocation : IGeolocation
{
    static Location Here()
    {
        var parts = (Environment.GetEnvironmentVariable("HOST_LOCATION") ?? "").Split(',');
        if (parts.Length == 2
            && double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var lat)
            && double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var lon))
            return new Location(lat, lon) { Timestamp = DateTimeOffset.Now, Accuracy = 10 };
        return new Location(22.3193, 114.1694) { Timestamp = DateTimeOffset.Now, Accuracy = 10 };
    }

    public bool IsEnabled => true;
    public bool IsListeningForeground { get; private set; }
    public event EventHandler<GeolocationLocationChangedEventArgs> LocationChanged;
    public event EventHandler<GeolocationListeningFailedEventArgs> ListeningFailed { add { } remove { } }

    public Task<Location> GetLastKnownLocationAsync() => Task.FromResult(Here());
    public Task<Location> GetLocationAsync(GeolocationRequest request, CancellationToken cancelToken) => Task.FromResult(Here());

    public Task<bool> StartListeningForegroundAsync(GeolocationListeningRequest request)
    {
        IsListeningForeground = true;
        // Listening raises LocationChanged only once, with the fixed position; no later positions
        // follow as they would on a device.
        LocationChanged?.Invoke(this, new GeolocationLocationChangedEventArgs(Here()));
        return Task.FromResult(true);
    }

    public void StopListeningForeground() => IsListeningForeground = false;
}

sealed class HostBrowser : IBrowser
{
    public Task<bool> OpenAsync(Uri uri, BrowserLaunchOptions options)
    {
        // No browser is opened: the URI is printed and the call reports success.
        Console.WriteLine("[browser] open " + uri);
        return Task.FromResult(true);
    }
}

sealed class HostClipboard : IClipboard
{
    string text;
    public bool HasText => !string.IsNullOrEmpty(text);
    public event EventHandler<EventArgs> ClipboardContentChanged;
    public Task<string> GetTextAsync() => Task.FromResult(text);

    public Task SetTextAsync(string value)
    {
        text = value;
        Console.WriteLine("[clipboard] " + value);
        ClipboardContentChanged?.Invoke(this, EventArgs.Empty);
        return Task.CompletedTask;
    }
}
