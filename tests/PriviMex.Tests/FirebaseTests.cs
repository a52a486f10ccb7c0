/*
 * Tests the Firebase-facing code: CrossDataSnapshot's conversion of snapshot trees,
 * CrossCloudServicesManager's reaction to app_id records from another device, and
 * RemoteConfigImplementation reading values patched on the stub server. ServerFixture is created
 * once for the class and shared by its tests. It points PRIVIMEX_DATA_DIR at its own folder,
 * starts the stub server and Forms, and on Dispose stops the server, restores the variable and
 * deletes the folder. Tests that change App statics or environment variables save them first and
 * put them back in finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Firebase;
using Firebase.Database;
using Firebase.RemoteConfig;
using Newtonsoft.Json.Linq;
using PriviMex;
using PriviMex.Dependencies;
using PriviMex.Droid.Dependencies;
using PriviMex.Droid.Services;
using PriviMex.Droid.Utils;
using PriviMex.Model.Entities;
using PriviMex.Model.Entities.Candidate;
using PriviMex.Services.RealtimeDatabase;
using PriviMex.SessioneDatabase.Model;
using PriviMex.SettingsService;
using PriviMex.Util;
using PriviMex.ViewModels;
using Xamarin.Forms;
using Xunit;

/// <summary>
/// Firebase family: snapshot and Java value conversions, the single-device login decision, Remote Config
/// values switched on the stub server, and a value written from outside reaching the app's listener.
/// </summary>
public class FirebaseTests : IClassFixture<FirebaseTests.ServerFixture>
{
    /// <summary>The stub server in this process, reached through the default web proxy as a run reaches it through http_proxy.</summary>
    public class ServerFixture : IDisposable
    {
        /// <summary>
        /// The GUID gives each fixture its own folder, holding both the device settings and the
        /// server's data.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "privimex-firebase-" + Guid.NewGuid().ToString("N"));
        private readonly PriviMex.StubServer.Server _server;
        /// <summary>
        /// The variable's value from before the fixture, which Dispose puts back.
        /// </summary>
        private readonly string _deviceDir = Environment.GetEnvironmentVariable("PRIVIMEX_DATA_DIR");

        public ServerFixture()
        {
            // The device's settings (its AppId) go to a folder of the test's own.
            Environment.SetEnvironmentVariable("PRIVIMEX_DATA_DIR", Path.Combine(_dir, "device"));
            // The server keeps its data in the "server" subfolder, apart from the device's.
            _server = PriviMex.Tests.AccountFixture.StartServer(Path.Combine(_dir, "server"));
            // Same as in DataTests: Forms is started on a pool thread, and that thread's context
            // is cleared again.
            Task.Run(() =>
            {
                Xamarin.Forms.Forms.Init(null, null);
                SynchronizationContext.SetSynchronizationContext(null);
            }).Wait();
        }

        /// <summary>A request straight to the server's REST calls, as curl sends them.</summary>
        public void Send(string method, string path, string body) => PriviMex.Tests.AccountFixture.Send(_server, method, path, body);

        public void Dispose()
        {
            // The server is stopped before its folder is deleted. An IOException during deletion
            // is ignored, so teardown never fails the run.
            _server.Stop();
            Environment.SetEnvironmentVariable("PRIVIMEX_DATA_DIR", _deviceDir);
            try
            {
                Directory.Delete(_dir, true);
            }
            catch (IOException)
            {
            }
        }
    }

    private readonly ServerFixture _f;

    public FirebaseTests(ServerFixture f)
    {
        _f = f;
    }

    /// <summary>
    /// FirebaseApp.GetInstance throws IllegalStateException while no app named "snapshots" exists,
    /// so the first call creates the app and later calls reuse it. Because the URL is in the
    /// reserved .invalid domain, it is never reached. A null json gives a snapshot with no value.
    /// </summary>
    private static DataSnapshot Snapshot(string json)
    {
        FirebaseApp app;
        try
        {
            app = FirebaseApp.GetInstance("snapshots");
        }
        catch (Java.Lang.IllegalStateException)
        {
            app = FirebaseApp.InitializeApp(null, new FirebaseOptions.Builder().SetDatabaseUrl("http://snapshots.invalid").Build(), "snapshots");
        }
        return new DataSnapshot(FirebaseDatabase.GetInstance(app).Reference.Child("nodo"), json == null ? null : JToken.Parse(json));
    }

    [Fact]
    public void CrossDataSnapshotCopiesTheTreeWithItsTypes()
    {
        var snapshot = new CrossDataSnapshot(Snapshot("{\"s\":\"testo\",\"b\":true,\"n\":42,\"d\":2.5,\"o\":{\"x\":7,\"y\":\"z\"}}"));

        var json = snapshot.ToJObject();

        Assert.Equal("testo", (string)json["s"]);
        Assert.Equal(JTokenType.Boolean, json["b"].Type);
        Assert.Equal(JTokenType.Integer, json["n"].Type);
        Assert.Equal(2.5, (double)json["d"]);
        Assert.Equal(7L, (long)json["o"]["x"]);
        Assert.True(snapshot.Child("n").IsLong());
        Assert.True(snapshot.Child("d").IsDouble());
        Assert.Equal("z", snapshot.ToParserJson().Child("o").GetStringValue("y"));
        // The keys come back sorted (b, d, n, o, s), not in the JSON's order s, b, n, d, o.
        Assert.Equal(new[] { "b", "d", "n", "o", "s" }, snapshot.GetChildren().ConvertAll(c => c.GetKey()));
    }

    [Fact]
    public void MissingNodeGivesNoObjectAndAnEmptyParser()
    {
        var snapshot = new CrossDataSnapshot(Snapshot(null));

        Assert.False(snapshot.Exists());
        Assert.Null(snapshot.ToJObject());
        Assert.False(snapshot.ToParserJson().Exists());
        Assert.False(snapshot.ChildExist("app_id"));
    }

    [Fact]
    public async Task AnotherDeviceOnTheAccountLogsOutOnlyWithLoginCheckOn()
    {
        // The statics this test replaces are saved here and restored in finally.
        var application = Application.Current;
        var candidate = App.Candidate;
        var remoteConfigProperty = typeof(App).GetProperty(nameof(App.RemoteConfig));
        var appRemoteConfig = App.RemoteConfig;
        try
        {
            Application.Current = new Application { MainPage = new ContentPage() };
            new LocalSettingsService().SetString("AppId", "device-A");
            App.Candidate = new FullAccessCandidate(null, null) { CodiceAttivo = new Codice { StringaCodice = "CODE-1" } };
            var remoteConfig = new PriviMex.Tests.AccountFixture.Config { LoginCheck = true };
            // App.RemoteConfig is set through its PropertyInfo. The config object stays
            // referenced, so changing LoginCheck later affects the manager.
            remoteConfigProperty.SetValue(null, remoteConfig);
            var services = new RecordingServices();
            var manager = new CrossCloudServicesManager(new LocalSettingsService(), services, 12);

            // Init is non-public and is reached by reflection. It returns a Task, which is
            // awaited. Afterwards the stored AppId has been sent under the code and the code has
            // been subscribed.
            await (Task)typeof(CrossCloudServicesManager).GetMethod("Init", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(manager, null);

            Assert.Equal(new[] { "CODE-1=device-A" }, services.Sent);
            Assert.Equal("CODE-1", services.Subscribed);

            // Between them, the device's own record and an empty event add exactly one more
            // SendStoredAppId call.
            services.Raise(Record("device-A"));
            services.Raise(null);
            Assert.Equal(2, services.Sent.Count);
            remoteConfig.LoginCheck = false;
            services.Raise(Record("device-B"));
            // Disconnected is never reset, so false here means none of the three events so far
            // disconnected.
            Assert.False(services.Disconnected);

            remoteConfig.LoginCheck = true;
            services.Raise(Record("device-B"));
            // With LoginCheck back on, a record from another device disconnects.
            Assert.True(services.Disconnected);
        }
        finally
        {
            Application.Current = application;
            App.Candidate = candidate;
            remoteConfigProperty.SetValue(null, appRemoteConfig);
        }
    }

    [Fact]
    public async Task RemoteConfigReadsTheValuesSwitchedOnTheServer()
    {
        // The app version the config compares against is read from this variable, which is
        // restored in finally.
        var appVersion = Environment.GetEnvironmentVariable("PRIVIMEX_APP_VERSION");
        Environment.SetEnvironmentVariable("PRIVIMEX_APP_VERSION", "2.1.0");
        try
        {
            // Every value is sent as a string, and the reads below convert them.
            _f.Send("PATCH", "/remoteconfig",
                "{\"server_maintenance_enabled\":\"true\",\"force_update_required\":\"true\",\"force_update_current_version\":\"2.2.0\"," +
                "\"login_check\":\"false\",\"demo_video_max_count\":\"7\",\"quiz_min_version_required\":\"2.3\"}");
            var remoteConfig = new RemoteConfigImplementation();
            remoteConfig.Init(new LocalSettingsService());
            // Developer mode fetches past the 15-minute cache, which an earlier fetch in this process may have filled.
            FirebaseRemoteConfig.Instance.SetConfigSettings(new FirebaseRemoteConfigSettings.Builder().SetDeveloperModeEnabled(true).Build());

            await remoteConfig.FetchData();

            Assert.True(remoteConfig.ServerMaintenanceEnabled());
            // The app is 2.1.0 and the server's current version is 2.2.0, so the update is forced.
            Assert.True(remoteConfig.ForceUpdateEnabled());
            Assert.False(remoteConfig.LoginCheckEnabled());
            Assert.Equal(7, remoteConfig.GetDemoVideoMaxCount());
            // The value "2.3" is read back as 23.
            Assert.Equal(23, remoteConfig.GetQuizMinVersionRequired());

            _f.Send("PATCH", "/remoteconfig", "{\"force_update_current_version\":\"2.1.0\"}");
            await remoteConfig.FetchData();

            // With the current version equal to the app's 2.1.0, no update is forced.
            Assert.False(remoteConfig.ForceUpdateEnabled());

            // 2.10.0 is newer than 2.9.10, though its digits read as a smaller number.
            Environment.SetEnvironmentVariable("PRIVIMEX_APP_VERSION", "2.10.0");
            _f.Send("PATCH", "/remoteconfig", "{\"force_update_current_version\":\"2.9.10\"}");
            await remoteConfig.FetchData();

            // Each part is compared as a number: 10 > 9 in the second part decides, so no update
            // is forced.
            Assert.False(remoteConfig.ForceUpdateEnabled());
        }
        finally
        {
            Environment.SetEnvironmentVariable("PRIVIMEX_APP_VERSION", appVersion);
        }
    }

    /// <summary>
    /// Builds the event a node change raises, carrying a single app_id.
    /// </summary>
    private static ServicesEventArgs Record(string appId) => new ServicesEventArgs(new CloudServices(new ParserJson("{\"app_id\":\"" + appId + "\"}")));

    /// <summary>
    /// Records the manager's calls instead of reaching Firebase. Raise invokes OnStateChanged on
    /// the calling thread, so asserts right after it see the outcome.
    /// </summary>
    private class RecordingServices : IServicesManager
    {
        public List<string> Sent = new List<string>();
        public string Subscribed;
        public bool Disconnected;

        public event ServicesEventHandler OnStateChanged;

        public Task Authenticate() => Task.FromResult(0);
        public void SubscribeToServices(string codiceAttivo) { Subscribed = codiceAttivo; }
        public void Disconnect() { Disconnected = true; }
        public void SendStoredAppId(string codiceAttivo, string storedAppId) { Sent.Add(codiceAttivo + "=" + storedAppId); }
        public void UpdateStatistics(string codiceAttivo, int idSchool, string storedAppId, string deviceInfo) { }
        public void Raise(ServicesEventArgs e) { OnStateChanged?.Invoke(this, e); }
    }
}
