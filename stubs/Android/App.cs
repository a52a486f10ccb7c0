// Stand-in for Android.App / Android.App.Job / Android.Content of Mono.Android: dialogs, alarms, notifications,
// services, jobs, receivers and the system services. Alarms, notifications, jobs and dialogs are kept in public
// lists so the device console can show them and deliver alarms.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;

namespace Android.App
{
    public partial class Activity
    {
        Android.Views.LayoutInflater inflater;
        Android.Views.View contentView;

        public Android.Views.LayoutInflater LayoutInflater => inflater ?? (inflater = new Android.Views.LayoutInflater(this));
        public Android.Views.Window Window { get; } = new Android.Views.Window();
        public Android.Content.PM.ScreenOrientation RequestedOrientation { get; set; } = Android.Content.PM.ScreenOrientation.Unspecified;
        public List<Android.Views.WindowFeatures> RequestedFeatures { get; } = new List<Android.Views.WindowFeatures>();

        /// <summary>The view tree the activity shows (set by SetContentView).</summary>
        public Android.Views.View ContentView => contentView;

        /// <summary>
        /// Always records the feature and returns true. Android's RequestWindowFeature reports
        /// whether the feature is supported, and it throws an AndroidRuntimeException if called
        /// after the content view is set; this stub checks neither.
        /// </summary>
        public bool RequestWindowFeature(Android.Views.WindowFeatures featureId) { RequestedFeatures.Add(featureId); return true; }
        public virtual void SetContentView(int layoutResID) { contentView = LayoutInflater.Inflate(layoutResID, null); }
        public virtual void SetContentView(Android.Views.View view) { contentView = view; }
        public T FindViewById<T>(int id) where T : Android.Views.View { return contentView?.FindViewById<T>(id); }
        public Android.Views.View FindViewById(int id) { return contentView?.FindViewById(id); }
    }

    /// <summary>A dialog window; shown dialogs are listed in Showing for the console.</summary>
    public class Dialog : Java.Lang.Object
    {
        static readonly List<Dialog> showing = new List<Dialog>();

        public Dialog(Context context) { Context = context; }
        public Context Context { get; }
        public Android.Views.Window Window { get; } = new Android.Views.Window();
        public Android.Views.View ContentView { get; private set; }
        public bool IsShowing { get; private set; }

        /// <summary>The dialogs on screen, oldest first.</summary>
        public static IReadOnlyList<Dialog> Showing { get { lock (showing) { return showing.ToList(); } } }

        public virtual void SetContentView(Android.Views.View view) { ContentView = view; }

        public virtual void Show()
        {
            IsShowing = true;
            lock (showing)
            {
                showing.Remove(this);
                showing.Add(this);
            }
        }

        public virtual void Dismiss()
        {
            IsShowing = false;
            lock (showing)
            {
                showing.Remove(this);
            }
        }

        public void Cancel() { Dismiss(); }
    }

    /// <summary>An alert; its title, message and buttons are what the builder held when Create was called (as on Android).</summary>
    public class AlertDialog : Dialog
    {
        /// <summary>Raised when an alert is shown, so the console can present it.</summary>
        public static event EventHandler Shown;

        public const int ButtonPositive = -1;
        public const int ButtonNegative = -2;
        public const int ButtonNeutral = -3;

        protected AlertDialog(Context context) : base(context) { }

        public string Title { get; internal set; }
        public string Message { get; internal set; }
        /// <summary>The buttons by which (ButtonPositive/Negative/Neutral), with their text.</summary>
        public IDictionary<int, string> Buttons => buttons.ToDictionary(b => b.Key, b => b.Value.Item1);
        internal readonly Dictionary<int, Tuple<string, EventHandler<DialogClickEventArgs>>> buttons = new Dictionary<int, Tuple<string, EventHandler<DialogClickEventArgs>>>();

        public void SetTitle(string title) { Title = title; }
        public void SetMessage(string message) { Message = message; }

        public override void Show()
        {
            base.Show();
            Shown?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Taps a button (as the user does): its handler runs, then the dialog closes.</summary>
        public void Click(int which)
        {
            // The dialog is dismissed before the button's handler runs, so the handler already
            // sees IsShowing false and the dialog gone from Showing. On Android the click listener
            // runs first and the dialog is dismissed after it.
            Dismiss();
            if (buttons.TryGetValue(which, out var b))
            {
                b.Item2?.Invoke(this, new DialogClickEventArgs(which));
            }
        }

        public class Builder : Java.Lang.Object
        {
            readonly Context context;
            string title;
            string message;
            readonly Dictionary<int, Tuple<string, EventHandler<DialogClickEventArgs>>> buttons = new Dictionary<int, Tuple<string, EventHandler<DialogClickEventArgs>>>();

            public Builder(Context context) { this.context = context; }

            public Builder SetTitle(string title) { this.title = title; return this; }
            public Builder SetMessage(string message) { this.message = message; return this; }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { buttons[ButtonPositive] = Tuple.Create(text, handler); return this; }
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { buttons[ButtonNegative] = Tuple.Create(text, handler); return this; }
            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) { buttons[ButtonNeutral] = Tuple.Create(text, handler); return this; }

            public AlertDialog Create()
            {
                var dialog = new AlertDialog(context) { Title = title, Message = message };
                foreach (var b in buttons)
                {
                    dialog.buttons[b.Key] = b.Value;
                }
                return dialog;
            }

            public AlertDialog Show()
            {
                var dialog = Create();
                dialog.Show();
                return dialog;
            }
        }
    }

    /// <summary>A progress alert (message and spinner).</summary>
    public class ProgressDialog : AlertDialog
    {
        public ProgressDialog(Context context) : base(context) { }

        public bool Indeterminate { get; set; }

        public static ProgressDialog Show(Context context, string title, string message, bool indeterminate)
        {
            var dialog = new ProgressDialog(context) { Title = title, Message = message, Indeterminate = indeterminate };
            dialog.Show();
            return dialog;
        }
    }

    public enum AlarmType { RtcWakeup = 0, Rtc = 1, ElapsedRealtimeWakeup = 2, ElapsedRealtime = 3 }

    /// <summary>The alarm service: keeps the scheduled alarms (one per matching pending intent, as Android does).</summary>
    public class AlarmManager : Java.Lang.Object
    {
        public const long IntervalDay = 86400000L;

        /// <summary>One scheduled alarm.</summary>
        public sealed class ScheduledAlarm
        {
            public AlarmType Type { get; internal set; }
            public long TriggerAtMillis { get; internal set; }
            /// <summary>Zero for a one-shot alarm.</summary>
            public long IntervalMillis { get; internal set; }
            public bool Exact { get; internal set; }
            public PendingIntent Operation { get; internal set; }
            /// <summary>
            /// TriggerAt and FireDue read TriggerAtMillis as Unix wall-clock milliseconds for every
            /// AlarmType. On Android the ElapsedRealtime types count milliseconds since boot, so
            /// such alarms fire at other times here.
            /// </summary>
            public DateTime TriggerAt => DateTimeOffset.FromUnixTimeMilliseconds(TriggerAtMillis).LocalDateTime;
        }

        static readonly List<ScheduledAlarm> scheduled = new List<ScheduledAlarm>();

        /// <summary>The alarms now scheduled, soonest first.</summary>
        public static IReadOnlyList<ScheduledAlarm> Scheduled { get { lock (scheduled) { return scheduled.OrderBy(a => a.TriggerAtMillis).ToList(); } } }

        void Add(AlarmType type, long triggerAtMillis, long intervalMillis, bool exact, PendingIntent operation)
        {
            lock (scheduled)
            {
                scheduled.RemoveAll(a => a.Operation.Matches(operation));
                scheduled.Add(new ScheduledAlarm { Type = type, TriggerAtMillis = triggerAtMillis, IntervalMillis = intervalMillis, Exact = exact, Operation = operation });
            }
        }

        public void Set(AlarmType type, long triggerAtMillis, PendingIntent operation) { Add(type, triggerAtMillis, 0, false, operation); }
        public void SetExact(AlarmType type, long triggerAtMillis, PendingIntent operation) { Add(type, triggerAtMillis, 0, true, operation); }
        public void SetRepeating(AlarmType type, long triggerAtMillis, long intervalMillis, PendingIntent operation) { Add(type, triggerAtMillis, intervalMillis, false, operation); }

        public void Cancel(PendingIntent operation)
        {
            lock (scheduled)
            {
                scheduled.RemoveAll(a => a.Operation.Matches(operation));
            }
        }

        /// <summary>Fires an alarm now (the device's clock reached it): sends its pending intent; a repeating alarm moves on by its interval.</summary>
        public static void Fire(ScheduledAlarm alarm)
        {
            lock (scheduled)
            {
                if (alarm.IntervalMillis > 0)
                {
                    alarm.TriggerAtMillis += alarm.IntervalMillis;
                }
                else
                {
                    scheduled.Remove(alarm);
                }
            }
            alarm.Operation.Send();
        }

        /// <summary>Fires every alarm due at the given time.</summary>
        public static int FireDue(DateTime now)
        {
            long ms = new DateTimeOffset(now).ToUnixTimeMilliseconds();
            int fired = 0;
            foreach (var a in Scheduled.Where(a => a.TriggerAtMillis <= ms))
            {
                Fire(a);
                fired++;
            }
            return fired;
        }
    }

    [Flags]
    public enum PendingIntentFlags { OneShot = 1073741824, NoCreate = 536870912, CancelCurrent = 268435456, UpdateCurrent = 134217728, Immutable = 67108864 }

    /// <summary>A token for an intent the system sends later; same kind, request code and filterEquals intent = the same pending intent.</summary>
    public sealed class PendingIntent : Java.Lang.Object, IParcelable
    {
        enum Kind { Activity, Broadcast, Service }

        static readonly List<PendingIntent> live = new List<PendingIntent>();

        readonly Kind kind;

        PendingIntent(Kind kind, Context context, int requestCode, Intent intent)
        {
            this.kind = kind;
            Context = context;
            RequestCode = requestCode;
            Intent = intent;
        }

        public Context Context { get; }
        public int RequestCode { get; }
        public Intent Intent { get; private set; }
        public bool Cancelled { get; private set; }

        internal bool Matches(PendingIntent other)
        {
            return other != null && other.kind == kind && other.RequestCode == RequestCode && other.Intent.FilterEquals(Intent);
        }

        static PendingIntent Get(Kind kind, Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            var made = new PendingIntent(kind, context, requestCode, intent);
            lock (live)
            {
                var existing = live.FirstOrDefault(p => p.Matches(made));
                if (existing != null)
                {
                    if ((flags & PendingIntentFlags.CancelCurrent) != 0)
                    {
                        existing.Cancel();
                    }
                    else
                    {
                        if ((flags & PendingIntentFlags.UpdateCurrent) != 0)
                        {
                            existing.Intent = intent;
                        }
                        return existing;
                    }
                }
                if ((flags & PendingIntentFlags.NoCreate) != 0)
                {
                    return null;
                }
                live.Add(made);
                return made;
            }
        }

        public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags) { return Get(Kind.Broadcast, context, requestCode, intent, flags); }
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) { return Get(Kind.Activity, context, requestCode, intent, flags); }
        public static PendingIntent GetService(Context context, int requestCode, Intent intent, PendingIntentFlags flags) { return Get(Kind.Service, context, requestCode, intent, flags); }

        public void Cancel()
        {
            Cancelled = true;
            lock (live)
            {
                live.Remove(this);
            }
        }

        /// <summary>Performs the operation: delivers the broadcast, starts the activity or the service.</summary>
        public void Send()
        {
            // A cancelled pending intent returns silently here, whereas Android's Send throws
            // PendingIntent.CanceledException. The OneShot flag is never read, so the same token
            // can be sent again, unlike Android, where a OneShot pending intent can be used only
            // once.
            if (Cancelled)
            {
                return;
            }
            var context = Application.Context ?? Context;
            switch (kind)
            {
                case Kind.Broadcast: context.SendBroadcast(Intent); break;
                case Kind.Activity: context.StartActivity(Intent); break;
                default: context.StartService(Intent); break;
            }
        }
    }

    public enum NotificationImportance { Unspecified = -1000, None = 0, Min = 1, Low = 2, Default = 3, High = 4, Max = 5 }
    public enum NotificationVisibility { Secret = -1, Private = 0, Public = 1 }
    public enum NotificationPriority { Min = -2, Low = -1, Default = 0, High = 1, Max = 2 }

    /// <summary>A notification as built; its parts are readable for the console.</summary>
    public class Notification : Java.Lang.Object, IParcelable
    {
        public const string CategoryMessage = "msg";

        public string Title { get; private set; }
        public string Text { get; private set; }
        public string BigText { get; private set; }
        public int SmallIcon { get; private set; }
        public string Category { get; private set; }
        public bool GroupSummary { get; private set; }
        public bool AutoCancel { get; private set; }
        public int Color { get; private set; }
        public PendingIntent ContentIntent { get; private set; }
        public string ChannelId { get; private set; }
        public bool ShowWhen { get; private set; } = true;
        public Android.Net.Uri Sound { get; private set; }
        public int Priority { get; private set; }

        public abstract class Style : Java.Lang.Object { }

        public class BigTextStyle : Style
        {
            internal string Text;
            public BigTextStyle() { }
            public BigTextStyle BigText(string cs) { Text = cs; return this; }
        }

        public class Builder : Java.Lang.Object
        {
            readonly Notification n = new Notification();

            public Builder(Context context) { }

            public Builder SetContentTitle(string title) { n.Title = title; return this; }
            public Builder SetContentText(string text) { n.Text = text; return this; }
            public Builder SetStyle(Style style) { n.BigText = (style as BigTextStyle)?.Text; return this; }
            public Builder SetSmallIcon(int icon) { n.SmallIcon = icon; return this; }
            public Builder SetCategory(string category) { n.Category = category; return this; }
            public Builder SetGroupSummary(bool isGroupSummary) { n.GroupSummary = isGroupSummary; return this; }
            public Builder SetAutoCancel(bool autoCancel) { n.AutoCancel = autoCancel; return this; }
            public Builder SetColor(int argb) { n.Color = argb; return this; }
            public Builder SetContentIntent(PendingIntent intent) { n.ContentIntent = intent; return this; }
            public Builder SetChannelId(string channelId) { n.ChannelId = channelId; return this; }
            public Builder SetShowWhen(bool show) { n.ShowWhen = show; return this; }
            public Builder SetSound(Android.Net.Uri sound) { n.Sound = sound; return this; }
            /// <summary>
            /// Ignores the colour and both timings and stores nothing, while Android's SetLights
            /// keeps them on the notification for the LED.
            /// </summary>
            public Builder SetLights(int argb, int onMs, int offMs) { return this; }
            public Builder SetPriority(int pri) { n.Priority = pri; return this; }

            public Notification Build()
            {
                var built = (Notification)n.MemberwiseClone();
                return built;
            }
        }
    }

    public class NotificationChannel : Java.Lang.Object, IParcelable
    {
        public NotificationChannel(string id, string name, NotificationImportance importance) { Id = id; Name = name; Importance = importance; }
        public string Id { get; }
        public string Name { get; }
        public NotificationImportance Importance { get; }
        public NotificationVisibility LockscreenVisibility { get; set; }
        public int LightColor { get; set; }
        public bool Vibration { get; private set; }
        public bool Lights { get; private set; }
        public void EnableVibration(bool vibration) { Vibration = vibration; }
        public void EnableLights(bool lights) { Lights = lights; }
    }

    /// <summary>The notification service: the notifications on the status bar and the channels, readable by the console.</summary>
    public class NotificationManager : Java.Lang.Object
    {
        static readonly List<KeyValuePair<int, Notification>> shown = new List<KeyValuePair<int, Notification>>();
        static readonly Dictionary<string, NotificationChannel> channels = new Dictionary<string, NotificationChannel>();

        /// <summary>The notifications now shown, by id, oldest first.</summary>
        public static IReadOnlyList<KeyValuePair<int, Notification>> Shown { get { lock (shown) { return shown.ToList(); } } }
        public static IReadOnlyCollection<NotificationChannel> Channels { get { lock (shown) { return channels.Values.ToList(); } } }

        /// <summary>Whether the user lets the app notify (settings of the device).</summary>
        public static bool Enabled { get; set; } = true;

        public void CreateNotificationChannel(NotificationChannel channel)
        {
            lock (shown)
            {
                channels[channel.Id] = channel;
            }
        }

        /// <summary>
        /// Stores the notification whatever Enabled says. On Android a notification is not shown
        /// while the user has blocked the app's notifications.
        /// </summary>
        public void Notify(int id, Notification notification)
        {
            lock (shown)
            {
                shown.RemoveAll(n => n.Key == id);
                shown.Add(new KeyValuePair<int, Notification>(id, notification));
            }
        }

        public void Cancel(int id)
        {
            lock (shown)
            {
                shown.RemoveAll(n => n.Key == id);
            }
        }

        public void CancelAll()
        {
            lock (shown)
            {
                shown.Clear();
            }
        }

        /// <summary>The user taps a notification: its content intent is sent and, if auto-cancel, it goes away.</summary>
        public static void Tap(int id)
        {
            Notification n;
            lock (shown)
            {
                n = shown.FirstOrDefault(s => s.Key == id).Value;
                if (n != null && n.AutoCancel)
                {
                    shown.RemoveAll(s => s.Key == id);
                }
            }
            n?.ContentIntent?.Send();
        }
    }

    public enum StartCommandResult { StickyCompatibility = 0, Sticky = 1, NotSticky = 2, RedeliverIntent = 3 }

    [Flags]
    public enum StartCommandFlags { Redelivery = 1, Retry = 2 }

    /// <summary>A background service; Context.StartService creates it and runs OnCreate and OnStartCommand.</summary>
    public abstract class Service : ContextWrapper
    {
        public bool Stopped { get; private set; }
        public virtual void OnCreate() { }
        public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId) { return StartCommandResult.Sticky; }
        public virtual void OnDestroy() { }
        public abstract IBinder OnBind(Intent intent);
        public void StopSelf()
        {
            if (!Stopped)
            {
                Stopped = true;
                OnDestroy();
            }
        }

        static int nextStartId;

        internal void PerformStart(Intent intent)
        {
            OnCreate();
            if (!Stopped)
            {
                OnStartCommand(intent, 0, System.Threading.Interlocked.Increment(ref nextStartId));
            }
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        public string Name { get; set; }
        public string Permission { get; set; }
        public bool Enabled { get; set; }
        public bool Exported { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { Actions = actions; }
        public string[] Actions { get; }
        public string[] Categories { get; set; }
    }
}

namespace Android.App.Job
{
    public enum NetworkType { None = 0, Any = 1, Unmetered = 2, NotRoaming = 3, Cellular = 4 }

    public class JobInfo : Java.Lang.Object
    {
        public int Id { get; private set; }
        public ComponentName Service { get; private set; }
        public NetworkType NetworkType { get; private set; }
        public bool IsRequireCharging { get; private set; }

        public class Builder : Java.Lang.Object
        {
            readonly JobInfo info = new JobInfo();
            public Builder(int jobId, ComponentName jobService) { info.Id = jobId; info.Service = jobService; }
            public Builder SetRequiredNetworkType(NetworkType networkType) { info.NetworkType = networkType; return this; }
            public Builder SetRequiresCharging(bool requiresCharging) { info.IsRequireCharging = requiresCharging; return this; }
            /// <summary>
            /// Returns the builder's own JobInfo each time, so setters called after Build change
            /// jobs already built or scheduled; Android's Build makes a new JobInfo.
            /// </summary>
            public JobInfo Build() { return info; }
        }
    }

    public class JobParameters : Java.Lang.Object
    {
        internal JobParameters(int jobId) { JobId = jobId; }
        public int JobId { get; }
    }

    /// <summary>The job scheduler service: pending jobs (one per id) that the device runs when their conditions hold.</summary>
    public class JobScheduler : Java.Lang.Object
    {
        public const int ResultSuccess = 1;

        static readonly List<JobInfo> pending = new List<JobInfo>();

        public static IReadOnlyList<JobInfo> Pending { get { lock (pending) { return pending.ToList(); } } }

        public int Schedule(JobInfo job)
        {
            lock (pending)
            {
                pending.RemoveAll(j => j.Id == job.Id);
                pending.Add(job);
            }
            return ResultSuccess;
        }

        public void Cancel(int jobId)
        {
            lock (pending)
            {
                pending.RemoveAll(j => j.Id == jobId);
            }
        }

        /// <summary>Runs a pending job (its conditions hold): creates its service and calls OnStartJob.</summary>
        public static JobService Run(JobInfo job)
        {
            lock (pending)
            {
                pending.Remove(job);
            }
            var service = (JobService)Activator.CreateInstance(job.Service.Class.Type);
            service.OnCreate();
            service.OnStartJob(new JobParameters(job.Id));
            return service;
        }
    }

    /// <summary>A service that runs scheduled jobs.</summary>
    public abstract class JobService : Android.App.Service
    {
        public abstract bool OnStartJob(JobParameters @params);
        public abstract bool OnStopJob(JobParameters @params);
        public override IBinder OnBind(Intent intent) { return null; }

        /// <summary>Set when the job calls JobFinished (reschedule wanted or not).</summary>
        public bool? FinishedNeedsReschedule { get; private set; }

        /// <summary>
        /// Only records the answer. Android's JobFinished also ends the job and, when
        /// wantsReschedule is true, schedules it again by its back-off policy, while nothing here
        /// puts the job back in Pending.
        /// </summary>
        public void JobFinished(JobParameters @params, bool wantsReschedule) { FinishedNeedsReschedule = wantsReschedule; }
    }
}

namespace Android.Content
{
    /// <summary>Receives broadcasts (alarms, boot).</summary>
    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public string Name { get; set; }
        public bool Enabled { get; set; }
        public bool Exported { get; set; }
    }

    public class ComponentName : Java.Lang.Object
    {
        public ComponentName(Context pkg, Java.Lang.Class cls) { Class = cls; }
        public Java.Lang.Class Class { get; }
        public string ClassName => Class.Name;
    }

    /// <summary>The content resolver; here it holds the global settings values (Settings.Global) and opens file: content.</summary>
    public class ContentResolver : Java.Lang.Object
    {
        internal static readonly ContentResolver Instance = new ContentResolver();
        internal readonly Dictionary<string, string> GlobalSettings = new Dictionary<string, string>();

        /// <summary>Opens the content a URI names; here file: URIs (what the gallery and camera apps hand back).</summary>
        public System.IO.Stream OpenInputStream(Android.Net.Uri uri)
        {
            // Any scheme but file throws FileNotFoundException here, including the content: and
            // android.resource: URIs that Android's resolver opens; a null uri throws too.
            if (uri?.Scheme != "file") throw new Java.IO.FileNotFoundException("no content provider for " + uri);
            try { return System.IO.File.OpenRead(uri.Path); }
            catch (System.IO.IOException e) { throw new Java.IO.FileNotFoundException(e.Message); }
        }
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) { Which = which; }
        public int Which { get; }
    }

    [Flags]
    public enum ActivityFlags { NewTask = 268435456, ClearTop = 67108864, SingleTop = 536870912, NoHistory = 1073741824 }

    public class ActivityNotFoundException : Android.Util.AndroidRuntimeException
    {
        public ActivityNotFoundException() { }
        public ActivityNotFoundException(string message) : base(message) { }
    }

    /// <summary>
    /// Has no members here, unlike Android's ClipboardManager, which gets and sets the primary
    /// clip.
    /// </summary>
    public class ClipboardManager : Java.Lang.Object { }

    /// <summary>The system services of the machine, one of each.</summary>
    static class SystemServices
    {
        static readonly Dictionary<string, Java.Lang.Object> services = new Dictionary<string, Java.Lang.Object>
        {
            { Context.AlarmService, new Android.App.AlarmManager() },
            { Context.NotificationService, new Android.App.NotificationManager() },
            { Context.JobSchedulerService, new Android.App.Job.JobScheduler() },
            { Context.PowerService, new Android.OS.PowerManager() },
            { "clipboard", new ClipboardManager() },
        };

        internal static Java.Lang.Object Get(string name) { return services.TryGetValue(name, out var s) ? s : null; }
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges { Orientation = 128, ScreenLayout = 256, ScreenSize = 1024, LayoutDirection = 8192, Keyboard = 16, KeyboardHidden = 32 }

    public enum LaunchMode { Multiple = 0, SingleTop = 1, SingleTask = 2, SingleInstance = 3 }

    public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1, User = 2, Sensor = 4, UserLandscape = 11, UserPortrait = 12 }
}

namespace Android.Content.Res
{
    public class Configuration : Java.Lang.Object
    {
        public Android.Content.PM.ScreenOrientation Orientation { get; set; }
    }

    public partial class Resources : Java.Lang.Object
    {
        public static Resources System { get; } = new Resources();
        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();
        public Configuration Configuration { get; } = new Configuration();
    }
}
