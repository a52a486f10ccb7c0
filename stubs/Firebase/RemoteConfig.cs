// Stand-in for Firebase.RemoteConfig (Xamarin.Firebase.Config, the older API with developer mode and ActivateFetched):
// defaults from the app's XML resource, values fetched from the stub server
// (POST firebaseremoteconfig.googleapis.com/v1/projects/<project>/namespaces/firebase:fetch), kept in memory only.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;

namespace Firebase.RemoteConfig
{
    /// <summary>Settings of the Remote Config client.</summary>
    public class FirebaseRemoteConfigSettings : Java.Lang.Object
    {
        public bool IsDeveloperModeEnabled { get; private set; }

        public class Builder : Java.Lang.Object
        {
            readonly FirebaseRemoteConfigSettings settings = new FirebaseRemoteConfigSettings();

            public Builder SetDeveloperModeEnabled(bool enabled) { settings.IsDeveloperModeEnabled = enabled; return this; }
            public FirebaseRemoteConfigSettings Build() { return settings; }
        }
    }

    /// <summary>
    /// Firebase's info also carries the last fetch time and the last fetch status. This interface
    /// exposes only the settings; FetchTimeMillis stays on the internal class.
    /// </summary>
    public interface IFirebaseRemoteConfigInfo
    {
        FirebaseRemoteConfigSettings ConfigSettings { get; }
    }

    class RemoteConfigInfo : Java.Lang.Object, IFirebaseRemoteConfigInfo
    {
        public FirebaseRemoteConfigSettings ConfigSettings { get; set; } = new FirebaseRemoteConfigSettings();
        public long FetchTimeMillis { get; set; } = -1;
    }

    /// <summary>A fetch that did not reach or was refused by the server.</summary>
    public class FirebaseRemoteConfigFetchException : Exception
    {
        public FirebaseRemoteConfigFetchException(string message) : base(message) { }
    }

    /// <summary>Default, fetched and active values of the default app.</summary>
    public class FirebaseRemoteConfig : Java.Lang.Object
    {
        const string FetchUrl = "http://firebaseremoteconfig.googleapis.com/v1/projects/{0}/namespaces/firebase:fetch";
        static readonly Lazy<FirebaseRemoteConfig> instance = new Lazy<FirebaseRemoteConfig>(() => new FirebaseRemoteConfig());

        readonly object gate = new object();
        readonly RemoteConfigInfo info = new RemoteConfigInfo();
        Dictionary<string, string> defaults = new Dictionary<string, string>();
        Dictionary<string, string> active = new Dictionary<string, string>();
        Dictionary<string, string> fetched;

        public static FirebaseRemoteConfig Instance => instance.Value;

        public IFirebaseRemoteConfigInfo Info => info;

        public void SetConfigSettings(FirebaseRemoteConfigSettings settings) { info.ConfigSettings = settings; }

        /// <summary>Reads the defaults from the app's XML resource (res/xml/&lt;name&gt;.xml, a defaultsMap of entries).</summary>
        public void SetDefaults(int resourceId)
        {
            var values = new Dictionary<string, string>();
            var file = FindXmlResource(resourceId);
            if (file != null)
            {
                foreach (var entry in XDocument.Load(file).Root.Elements("entry"))
                {
                    values[(string)entry.Element("key")] = (string)entry.Element("value") ?? string.Empty;
                }
            }
            else
            {
                Console.Error.WriteLine("[remoteconfig] defaults resource " + resourceId + " not found");
            }
            lock (gate)
            {
                defaults = values;
            }
        }

        /// <summary>Fetches unless the last fetch is younger than the given seconds.</summary>
        public async Task FetchAsync(long cacheExpirationSeconds)
        {
            long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            // Developer mode is never read, so a fetch inside the cache window is skipped quietly
            // in either mode. A fetch is never throttled here, whereas Firebase throws its
            // throttling exception for too many fetches outside developer mode.
            if (info.FetchTimeMillis >= 0 && now - info.FetchTimeMillis < cacheExpirationSeconds * 1000)
            {
                return;
            }
            var app = FirebaseApp.Instance;
            var url = string.Format(CultureInfo.InvariantCulture, FetchUrl, Uri.EscapeDataString(app.Options.ProjectId));
            StubTransport.Response response;
            try
            {
                response = await StubTransport.SendAsync(HttpMethod.Post, url, new JObject { ["appId"] = app.Options.ApplicationId }).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                throw new FirebaseRemoteConfigFetchException("Fetch failed: " + e.GetBaseException().Message);
            }
            var json = response.Json() as JObject;
            if (!response.Ok || json == null)
            {
                throw new FirebaseRemoteConfigFetchException("Fetch failed: HTTP " + response.Status);
            }
            var entries = new Dictionary<string, string>();
            if (json["entries"] is JObject values)
            {
                foreach (var p in values)
                {
                    entries[p.Key] = p.Value.Type == JTokenType.String ? (string)p.Value : p.Value.ToString(Newtonsoft.Json.Formatting.None);
                }
            }
            lock (gate)
            {
                fetched = entries;
                info.FetchTimeMillis = now;
            }
        }

        /// <summary>Makes the last fetched values active; false when there was nothing new to activate.</summary>
        public bool ActivateFetched()
        {
            lock (gate)
            {
                if (fetched == null)
                {
                    return false;
                }
                active = fetched;
                fetched = null;
                return true;
            }
        }

        string Raw(string key)
        {
            lock (gate)
            {
                if (active.TryGetValue(key, out var value) || defaults.TryGetValue(key, out value))
                {
                    return value;
                }
                return null;
            }
        }

        public string GetString(string key) { return Raw(key) ?? string.Empty; }

        public bool GetBoolean(string key)
        {
            var value = (Raw(key) ?? string.Empty).Trim().ToLowerInvariant();
            // Firebase also counts "t" as true. This stub does not, so a value of "t" reads as
            // false here.
            return value == "true" || value == "1" || value == "yes" || value == "y" || value == "on";
        }

        public long GetLong(string key)
        {
            return long.TryParse(Raw(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out var value) ? value : 0;
        }

        public double GetDouble(string key)
        {
            return double.TryParse(Raw(key), NumberStyles.Float, CultureInfo.InvariantCulture, out var value) ? value : 0;
        }

        /// <summary>The resource's name comes from the app's Resource.Xml class; the file is Resources/xml/&lt;name&gt;.xml
        /// beside the program or in the project folder above it.</summary>
        static string FindXmlResource(int resourceId)
        {
            string name = null;
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(t => t != null).ToArray();
                }
                foreach (var type in types.Where(t => t.Name == "Xml" && t.DeclaringType != null && t.DeclaringType.Name == "Resource"))
                {
                    foreach (var field in type.GetFields(BindingFlags.Public | BindingFlags.Static))
                    {
                        if (field.FieldType == typeof(int) && (int)field.GetValue(null) == resourceId)
                        {
                            name = field.Name;
                        }
                    }
                }
            }
            if (name == null)
            {
                return null;
            }
            var relative = Path.Combine("Resources", "xml", name + ".xml");
            foreach (var start in new[] { AppDomain.CurrentDomain.BaseDirectory, Directory.GetCurrentDirectory() })
            {
                for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                {
                    foreach (var candidate in new[] { Path.Combine(dir.FullName, relative), Path.Combine(dir.FullName, "008_PriviMex", relative) })
                    {
                        if (File.Exists(candidate))
                        {
                            return candidate;
                        }
                    }
                }
            }
            return null;
        }
    }
}
