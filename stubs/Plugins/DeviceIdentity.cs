// Stand-in helper for the device plugins (Plugin.DeviceInfo, Xamarin.Essentials.DeviceInfo/AppInfo): what this device
// says about itself. Values may be set by environment variables; the id is kept in the device's data folder.
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace PriviMex.Stubs.Plugins
{
    /// <summary>The identity of the device stand-in, shared by the device plugins.</summary>
    static class DeviceIdentity
    {
        static string Env(string name, string fallback)
        {
            var value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? fallback : value;
        }

        public static string DataDirectory
        {
            get
            {
                var dir = Env("PRIVIMEX_DATA_DIR", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".privimex-device", "files"));
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static string Model => Env("PRIVIMEX_DEVICE_MODEL", "PriviMex Device");

        public static string Manufacturer => Env("PRIVIMEX_DEVICE_MANUFACTURER", "Mono");

        public static string Name => Env("PRIVIMEX_DEVICE_NAME", Environment.MachineName);

        /// <summary>The Android version the device plays.</summary>
        public static string OsVersion => Env("PRIVIMEX_DEVICE_OS_VERSION", "9");

        /// <summary>A stable id, made once and kept in the data folder.</summary>
        public static string Id
        {
            get
            {
                var file = Path.Combine(DataDirectory, "device-id");
                if (!File.Exists(file))
                {
                    File.WriteAllText(file, Guid.NewGuid().ToString("N").Substring(0, 16));
                }
                return Env("PRIVIMEX_DEVICE_ID", File.ReadAllText(file).Trim());
            }
        }

        /// <summary>The installed app's version: $PRIVIMEX_APP_VERSION, else the version of the app's assembly.</summary>
        public static string AppVersion
        {
            get
            {
                var app = Xamarin.Forms.Application.Current?.GetType().Assembly
                    ?? AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == "PriviMex");
                var informational = app?.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion;
                var version = app?.GetName().Version;
                return Env("PRIVIMEX_APP_VERSION", informational ?? (version == null ? "1.0.0" : version.ToString(3)));
            }
        }
    }
}
