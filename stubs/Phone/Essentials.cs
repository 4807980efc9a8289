// Part of the phone stand-in: the device services (MAUI Essentials) that the app calls, with only
// the members it uses; the rest of each interface throws NotSupportedException.
using System.Globalization;
using System.Reflection;
using Microsoft.Maui.ApplicationModel.Communication;
using Microsoft.Maui.Controls.Internals;

namespace Phone;

public static class Essentials
{
    /// <summary>Puts the stand-ins behind Preferences, AppInfo, DeviceInfo, Geolocation, PhoneDialer and Browser.</summary>
    public static void Install()
    {
        Set(typeof(Preferences), "SetDefault", new PhonePreferences());
        Set(typeof(AppInfo), "SetCurrent", new PhoneAppInfo());
        Set(typeof(DeviceInfo), "SetCurrent", new PhoneDeviceInfo());
        Set(typeof(Geolocation), "SetDefault", new PhoneGeolocation());
        Set(typeof(PhoneDialer), "SetDefault", new PhoneDialerStandIn());
        Set(typeof(Browser), "SetDefault", new PhoneBrowser());
        DispatcherProvider.SetCurrent(UiThread.Main);
        DependencyService.RegisterSingleton<IFontNamedSizeService>(new PhoneFontSizes());
    }

    private static void Set(Type type, string method, object implementation) =>
        type.GetMethod(method, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).Invoke(null, new[] { implementation });
}

/// <summary>The phone's sizes for FontSize="Medium" and the other named sizes.</summary>
public class PhoneFontSizes : IFontNamedSizeService
{
    public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
    {
        NamedSize.Micro => 10,
        NamedSize.Small => 12,
        NamedSize.Medium => 17,
        NamedSize.Large => 22,
        _ => 14,
    };
}

/// <summary>The phone's stored preferences; they outlive an app start, as on a phone.</summary>
public class PhonePreferences : IPreferences
{
    /// <summary>
    /// Values are kept only in this static dictionary, so they last until the process ends, unlike
    /// MAUI Preferences, which write to the platform's storage.
    /// </summary>
    public static readonly Dictionary<string, object> Store = new Dictionary<string, object>();

    /// <summary>
    /// sharedName is ignored here, so every name shares one store, unlike MAUI, which keeps each
    /// shared name apart.
    /// </summary>
    public bool ContainsKey(string key, string sharedName = null) { lock (Store) return Store.ContainsKey(key); }

    public void Remove(string key, string sharedName = null) { lock (Store) Store.Remove(key); }

    public void Clear(string sharedName = null) { lock (Store) Store.Clear(); }

    public void Set<T>(string key, T value, string sharedName = null) { lock (Store) Store[key] = value; }

    public T Get<T>(string key, T defaultValue, string sharedName = null)
    {
        lock (Store) return Store.TryGetValue(key, out object value) ? (T)value : defaultValue;
    }
}

public class PhoneAppInfo : IAppInfo
{
    /// <summary>The installed app's version; the setting PHONE_APP_VERSION, else 1.0.</summary>
    public static string AppVersion = Environment.GetEnvironmentVariable("PHONE_APP_VERSION") ?? "1.0";

    public string VersionString => AppVersion;
    public string PackageName => throw new NotSupportedException();
    public string Name => throw new NotSupportedException();
    public Version Version => throw new NotSupportedException();
    public string BuildString => throw new NotSupportedException();
    public void ShowSettingsUI() => throw new NotSupportedException();
    /// <summary>
    /// Always Light here, unlike MAUI, which reports the system theme.
    /// </summary>
    public AppTheme RequestedTheme => AppTheme.Light;
    public AppPackagingModel PackagingModel => throw new NotSupportedException();
    public LayoutDirection RequestedLayoutDirection => LayoutDirection.LeftToRight;
}

public class PhoneDeviceInfo : IDeviceInfo
{
    /// <summary>
    /// Always Android, whatever the host is, unlike MAUI, which reports the platform it runs on.
    /// </summary>
    public DevicePlatform Platform => DevicePlatform.Android;
    public string Model => throw new NotSupportedException();
    public string Manufacturer => throw new NotSupportedException();
    public string Name => throw new NotSupportedException();
    public string VersionString => throw new NotSupportedException();
    public Version Version => throw new NotSupportedException();
    public DeviceIdiom Idiom => throw new NotSupportedException();
    public DeviceType DeviceType => throw new NotSupportedException();
}

public class PhoneGeolocation : IGeolocation
{
    /// <summary>Where the phone is and how fast it moves: the setting PHONE_LOCATION ("lat,lon" or
    /// "lat,lon,speed" in m/s), else standing at the airport.</summary>
    public static string Position = Environment.GetEnvironmentVariable("PHONE_LOCATION") ?? "39.8561,-104.6737";

    /// <summary>
    /// The request and the cancellation token are ignored, and no location permission is asked for,
    /// unlike MAUI.
    /// </summary>
    public Task<Location> GetLocationAsync(GeolocationRequest request, CancellationToken cancelToken)
    {
        double[] parts = Position.Split(',').Select(p => double.Parse(p, CultureInfo.InvariantCulture)).ToArray();
        return Task.FromResult(new Location(parts[0], parts[1], DateTimeOffset.Now) { Speed = parts.Length > 2 ? parts[2] : null });
    }

    public Task<Location> GetLastKnownLocationAsync() => GetLocationAsync(null, default);
    public bool IsListeningForeground => false;
    public bool IsEnabled => true;
    /// <summary>
    /// Handlers are dropped, so these events never fire.
    /// </summary>
    public event EventHandler<GeolocationLocationChangedEventArgs> LocationChanged { add { } remove { } }
    public event EventHandler<GeolocationListeningFailedEventArgs> ListeningFailed { add { } remove { } }
    public Task<bool> StartListeningForegroundAsync(GeolocationListeningRequest request) => throw new NotSupportedException();
    public void StopListeningForeground() => throw new NotSupportedException();
}

/// <summary>Prints the number instead of dialing it.</summary>
public class PhoneDialerStandIn : IPhoneDialer
{
    public static readonly List<string> Dialed = new List<string>();

    public bool IsSupported => true;

    public void Open(string number)
    {
        Dialed.Add(number);
        Console.WriteLine("phone dials " + number);
    }
}

/// <summary>Prints the address instead of opening it.</summary>
public class PhoneBrowser : IBrowser
{
    public static readonly List<string> Opened = new List<string>();

    public Task<bool> OpenAsync(Uri uri, BrowserLaunchOptions options)
    {
        Opened.Add(uri.ToString());
        Console.WriteLine("browser opens " + uri);
        return Task.FromResult(true);
    }
}
