// Stand-in for the Android device (the system's part): starts the stub server if needed, creates the application
// context, launches the app's MainLauncher activity with Android's lifecycle calls, and runs the text screen's console.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Xamarin.Forms.Platform.Android;

namespace PriviMex.Device
{
    /// <summary>The device start program: <c>PriviMex.Device.exe [--no-server]</c>.</summary>
    public static class Program
    {
        static readonly List<Activity> activities = new List<Activity>();
        static Process server;

        public static int Main(string[] args)
        {
            var port = int.TryParse(Environment.GetEnvironmentVariable("PRIVIMEX_STUB_PORT"), out var p) ? p : 8631;
            if (!args.Contains("--no-server") && !Answers(port))
            {
                server = StartServer(port);
                // Ctrl+C ends the device: the server it started ends with it.
                Console.CancelKeyPress += (s, e) => { if (!server.HasExited) server.Kill(); };
            }
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("http_proxy")))
            {
                Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
            }
            try
            {
                UiThread.Claim();
                Application.Context = new Application();
                Context.ActivityStarter = (from, intent, requestCode) => Launch(intent);
                TextScreen.BeforeBack = CloseTopActivity;
                // The system clock delivers due alarms once a second.
                UiThread.StartTimer(TimeSpan.FromSeconds(1), () => { AlarmManager.FireDue(DateTime.Now); return true; });
                var launcher = FindLauncher(Assembly.Load("PriviMex"));
                // Google Play services' push connection delivers this install's pushes while the app runs.
                Firebase.Messaging.PushReceiver.Start(launcher);
                UiThread.Post(() => Launch(new Intent(Application.Context, launcher)));
                TextScreen.RunConsole(Console.In);
                UiThread.Post(() =>
                {
                    foreach (var activity in Enumerable.Reverse(activities).ToList())
                    {
                        Close(activity);
                    }
                });
                UiThread.RunUntilQuiet(TimeSpan.FromMilliseconds(100), TimeSpan.FromSeconds(5));
                return 0;
            }
            finally
            {
                if (server != null && !server.HasExited)
                {
                    server.Kill();
                }
            }
        }

        /// <summary>The activity type the app marks [Activity(MainLauncher = true)].</summary>
        public static Type FindLauncher(Assembly app)
        {
            return app.GetTypes().First(t => typeof(Activity).IsAssignableFrom(t) && (t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher ?? false));
        }

        /// <summary>Starts an activity as Android does: the one in front pauses and stops, the new one is created, started and resumed.</summary>
        static void Launch(Intent intent)
        {
            var front = activities.LastOrDefault();
            front?.PerformPause();
            // A single-top activity already in front gets the intent instead of a new instance.
            if (front?.GetType() == intent.Component && intent.Component.GetCustomAttribute<ActivityAttribute>()?.LaunchMode == LaunchMode.SingleTop)
            {
                front.PerformNewIntent(intent);
                front.PerformResume();
                return;
            }
            var activity = (Activity)Activator.CreateInstance(intent.Component);
            activity.Intent = intent;
            activity.Finished += (s, e) => UiThread.Post(() => Close(activity));
            activities.Add(activity);
            activity.PerformCreate(null);
            activity.PerformStart();
            activity.PerformResume();
            front?.PerformStop();
            if (activities.Count > 1)
            {
                TextScreen.Notice("activity " + intent.Component.Name + " in front (back closes it)");
            }
        }

        /// <summary>Ends an activity; the one below comes back to the front.</summary>
        static void Close(Activity activity)
        {
            if (!activities.Remove(activity))
            {
                return;
            }
            activity.PerformPause();
            var below = activities.LastOrDefault();
            if (below != null)
            {
                below.PerformStart();
                below.PerformResume();
            }
            activity.PerformStop();
            activity.PerformDestroy();
            if (below == null)
            {
                TextScreen.Out.WriteLine("(the app's last activity finished: the app is closed)");
                TextScreen.Quit();
            }
        }

        /// <summary>The back key with an activity of the app in front of the Forms one closes it.</summary>
        static bool CloseTopActivity()
        {
            if (activities.Count < 2)
            {
                return false;
            }
            activities.Last().Finish();
            return true;
        }

        static bool Answers(int port)
        {
            try
            {
                using (var client = new TcpClient())
                {
                    return client.ConnectAsync("127.0.0.1", port).Wait(500) && client.Connected;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>Runs the stub server beside this program as a child process (its output goes to stub-server.log) and waits until it answers.</summary>
        static Process StartServer(int port)
        {
            var exe = Path.Combine(Path.GetDirectoryName(typeof(Program).Assembly.Location), "PriviMex.StubServer.exe");
            var log = Path.Combine(Path.GetDirectoryName(exe), "stub-server.log");
            var info = new ProcessStartInfo("mono", "\"" + exe + "\"") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            info.EnvironmentVariables["PRIVIMEX_STUB_PORT"] = port.ToString();
            var process = Process.Start(info);
            var writer = new StreamWriter(log, false) { AutoFlush = true };
            process.OutputDataReceived += (s, e) => { if (e.Data != null) lock (writer) writer.WriteLine(e.Data); };
            process.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (writer) writer.WriteLine(e.Data); };
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            for (var i = 0; i < 100 && !process.HasExited && !Answers(port); i++)
            {
                Thread.Sleep(200);
            }
            Console.WriteLine(process.HasExited ? "stub server did not start; see " + log : "stub server on 127.0.0.1:" + port + " (log: " + log + ")");
            return process;
        }
    }
}
