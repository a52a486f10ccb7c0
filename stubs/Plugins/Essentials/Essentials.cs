// Stand-in for Xamarin.Essentials (all but Preferences and FileSystem, which have their own files): launcher,
// connectivity, app and device information, as the app calls them.
using System;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using PriviMex.Stubs.Plugins;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Essentials
{
    /// <summary>Opens links in other apps: the text screen notes what was opened.</summary>
    public static class Launcher
    {
        public static Task<bool> OpenAsync(Uri uri)
        {
            TextScreen.Notice("opened " + uri);
            return Task.FromResult(true);
        }

        public static Task<bool> OpenAsync(string uri)
        {
            return OpenAsync(new Uri(uri));
        }

        public static Task<bool> CanOpenAsync(Uri uri)
        {
            return Task.FromResult(true);
        }
    }

    public enum NetworkAccess { Unknown, None, Local, ConstrainedInternet, Internet }

    public enum ConnectionProfile { Unknown, Bluetooth, Cellular, Ethernet, WiFi }

    public class ConnectivityChangedEventArgs : EventArgs
    {
        public ConnectivityChangedEventArgs(NetworkAccess access) { NetworkAccess = access; }
        public NetworkAccess NetworkAccess { get; }
    }

    /// <summary>The network state: this machine's network interfaces ($PRIVIMEX_OFFLINE=1 plays a phone without network).</summary>
    public static class Connectivity
    {
        static NetworkAccess last = NetworkAccess;
        static EventHandler<ConnectivityChangedEventArgs> changed;

        public static NetworkAccess NetworkAccess
        {
            get
            {
                if (Environment.GetEnvironmentVariable("PRIVIMEX_OFFLINE") == "1") return NetworkAccess.None;
                return NetworkInterface.GetIsNetworkAvailable() ? NetworkAccess.Internet : NetworkAccess.Local;
            }
        }

        /// <summary>Raised on the UI thread when the state changes (checked every two seconds while someone listens).</summary>
        public static event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged
        {
            add
            {
                if (changed == null)
                {
                    last = NetworkAccess;
                    UiThread.StartTimer(TimeSpan.FromSeconds(2), () =>
                    {
                        var now = NetworkAccess;
                        if (now != last)
                        {
                            last = now;
                            changed?.Invoke(null, new ConnectivityChangedEventArgs(now));
                        }
                        return changed != null;
                    });
                }
                changed += value;
            }
            remove { changed -= value; }
        }
    }

    /// <summary>The app as installed on the device.</summary>
    public static class AppInfo
    {
        public static string Name => "PriviMex";

        public static string PackageName => "it.privimex";

        public static string VersionString => DeviceIdentity.AppVersion;

        public static string BuildString => DeviceIdentity.AppVersion;

        public static void ShowSettingsUI()
        {
            TextScreen.Notice("opened the app's settings");
        }
    }

    /// <summary>The device's own description.</summary>
    public static class DeviceInfo
    {
        public static string Model => DeviceIdentity.Model;

        public static string Manufacturer => DeviceIdentity.Manufacturer;

        public static string Name => DeviceIdentity.Name;

        public static string VersionString => DeviceIdentity.OsVersion;
    }
}
