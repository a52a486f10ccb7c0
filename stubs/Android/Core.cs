// Stand-in for the Android host (Mono.Android): the core Java object, context and activity types.
// The device start program (stubs/Device) plays the system's part and calls the lifecycle.
using System;
using System.Collections.Generic;

namespace Android.Runtime
{
    public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1, TransferGlobalRef = 2 }

    /// <summary>Anything with a Java peer.</summary>
    public interface IJavaObject : IDisposable
    {
        IntPtr Handle { get; }
    }
}

namespace Java.Lang
{
    /// <summary>Base of every Java-backed object; its handle is known to the stand-in Java VM (Java.Interop.JavaVM).</summary>
    [Android.Runtime.Register("java/lang/Object", DoNotGenerateAcw = true)]
    public class Object : IDisposable, Android.Runtime.IJavaObject, Java.Interop.IJavaPeerable
    {
        static readonly Java.Interop.JniPeerMembers _members = new Android.Runtime.XAPeerMembers("java/lang/Object", typeof(Object));

        public Object() { Handle = Java.Interop.JavaVM.NewPeerHandle(this); }
        public Object(IntPtr handle, Android.Runtime.JniHandleOwnership transfer)
        {
            if (handle != IntPtr.Zero)
            {
                SetHandle(handle, transfer);
            }
        }

        public IntPtr Handle { get; protected set; }

        public Java.Interop.JniObjectReference PeerReference => new Java.Interop.JniObjectReference(Handle);

        public virtual Java.Interop.JniPeerMembers JniPeerMembers => _members;

        protected virtual IntPtr ThresholdClass => Android.Runtime.JNIEnv.FindClass("java/lang/Object");

        protected virtual Type ThresholdType => typeof(Object);

        /// <summary>Binds this managed object to a Java object of the VM.</summary>
        protected void SetHandle(IntPtr value, Android.Runtime.JniHandleOwnership transfer)
        {
            Handle = value;
            Java.Interop.JavaVM.Bind(value, this);
        }

        public void Dispose() { Dispose(true); Java.Interop.JavaVM.Release(Handle); }
        protected virtual void Dispose(bool disposing) { }

        public static T GetObject<T>(IntPtr jnienv, IntPtr handle, Android.Runtime.JniHandleOwnership transfer) where T : class, Android.Runtime.IJavaObject
        {
            return Java.Interop.JavaVM.GetObject<T>(handle);
        }

        public static T GetObject<T>(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) where T : class, Android.Runtime.IJavaObject
        {
            return Java.Interop.JavaVM.GetObject<T>(handle);
        }

        public static implicit operator Object(string value) { return value == null ? null : new String(value); }
        public static implicit operator Object(bool value) { return new Boolean(value); }
        public static implicit operator Object(int value) { return new Integer(value); }
        public static implicit operator Object(long value) { return new Long(value); }
        public static implicit operator Object(double value) { return new Double(value); }
        public static explicit operator string(Object value) { return value?.ToString(); }
    }

    /// <summary>A Java class object.</summary>
    public sealed class Class : Object
    {
        Class(Type type) { Type = type; }
        public Type Type { get; }
        public string Name => Type.FullName;
        public static Class FromType(Type type) { return new Class(type); }
    }

    public class ClassLoader : Object { }

    /// <summary>java.lang.Throwable; a .NET exception here.</summary>
    public class Throwable : System.Exception
    {
        public Throwable() { }
        public Throwable(string message) : base(message) { }
        public Throwable(string message, System.Exception inner) : base(message, inner) { }
    }

    public class Exception : Throwable
    {
        public Exception() { }
        public Exception(string message) : base(message) { }
        public Exception(string message, System.Exception inner) : base(message, inner) { }
    }

    public class RuntimeException : Exception
    {
        public RuntimeException() { }
        public RuntimeException(string message) : base(message) { }
    }

    /// <summary>Something the Java side can run.</summary>
    public interface IRunnable : Android.Runtime.IJavaObject
    {
        void Run();
    }
}

namespace Java.IO
{
    public class IOException : Java.Lang.Exception
    {
        public IOException(string message) : base(message) { }
        public IOException(string message, System.Exception inner) : base(message, inner) { }
    }

    public class FileNotFoundException : IOException
    {
        public FileNotFoundException(string message) : base(message) { }
    }
}

namespace Android.OS
{
    /// <summary>Key/value state handed to lifecycle calls and carried by intents.</summary>
    public class Bundle : Java.Lang.Object
    {
        internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();
        public void PutString(string key, string value) { Values[key] = value; }
        public string GetString(string key) { return Values.TryGetValue(key, out var v) ? v as string : null; }
        public void PutInt(string key, int value) { Values[key] = value; }
        public int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
        public void PutLong(string key, long value) { Values[key] = value; }
        public void PutBoolean(string key, bool value) { Values[key] = value; }
        public bool GetBoolean(string key, bool defaultValue = false) { return Values.TryGetValue(key, out var v) && v is bool b ? b : defaultValue; }
        public void PutStringArray(string key, string[] value) { Values[key] = value; }
        public string[] GetStringArray(string key) { return Values.TryGetValue(key, out var v) ? v as string[] : null; }
        public void PutParcelable(string key, IParcelable value) { Values[key] = value; }
        public Java.Lang.Object GetParcelable(string key) { return Values.TryGetValue(key, out var v) ? v as Java.Lang.Object : null; }
        public bool ContainsKey(string key) { return Values.ContainsKey(key); }
        public ICollection<string> KeySet() { return Values.Keys; }
        public object Get(string key) { return Values.TryGetValue(key, out var v) ? v : null; }
        public int Size() { return Values.Count; }
    }

    /// <summary>Something that can travel in an intent or bundle.</summary>
    public interface IParcelable : Android.Runtime.IJavaObject { }

    public interface IBinder : Android.Runtime.IJavaObject { }
}

namespace Android.Content
{
    /// <summary>What the app asks the system to start, with its extras.</summary>
    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionSendto = "android.intent.action.SENDTO";
        public const string ActionBootCompleted = "android.intent.action.BOOT_COMPLETED";
        public const string ActionPick = "android.intent.action.PICK";
        public const string ActionGetContent = "android.intent.action.GET_CONTENT";
        public const string ExtraEmail = "android.intent.extra.EMAIL";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraText = "android.intent.extra.TEXT";

        public Intent() { }
        public Intent(string action) { Action = action; }
        public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }
        /// <summary>
        /// The context argument is ignored and only the activity type is kept as the component,
        /// whereas Android builds the component from the context's package and the class.
        /// </summary>
        public Intent(Context packageContext, Type type) { Component = type; }
        public string Action { get; set; }
        public Type Component { get; set; }
        public Android.Net.Uri Data { get; set; }
        public ActivityFlags Flags { get; set; }
        public Intent Selector { get; set; }
        public Android.OS.Bundle Extras { get; } = new Android.OS.Bundle();

        /// <summary>
        /// Android's setData also clears any type set earlier by setType; this stub leaves Type as
        /// it was.
        /// </summary>
        public Intent SetData(Android.Net.Uri data) { Data = data; return this; }
        public Intent SetAction(string action) { Action = action; return this; }
        public string Type { get; private set; }
        /// <summary>
        /// Android's setType also clears any data set earlier; this stub keeps Data.
        /// </summary>
        public Intent SetType(string type) { Type = type; return this; }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }

        public Intent PutExtra(string name, string value) { Extras.PutString(name, value); return this; }
        public Intent PutExtra(string name, bool value) { Extras.PutBoolean(name, value); return this; }
        public Intent PutExtra(string name, int value) { Extras.PutInt(name, value); return this; }
        public Intent PutExtra(string name, long value) { Extras.PutLong(name, value); return this; }
        public Intent PutExtra(string name, string[] value) { Extras.PutStringArray(name, value); return this; }
        public Intent PutExtra(string name, Android.OS.IParcelable value) { Extras.PutParcelable(name, value); return this; }

        public bool HasExtra(string name) { return Extras.ContainsKey(name); }
        public string GetStringExtra(string name) { return Extras.GetString(name); }
        public bool GetBooleanExtra(string name, bool defaultValue) { return Extras.GetBoolean(name, defaultValue); }
        public int GetIntExtra(string name, int defaultValue) { return Extras.GetInt(name, defaultValue); }
        public string[] GetStringArrayExtra(string name) { return Extras.GetStringArray(name); }
        public Java.Lang.Object GetParcelableExtra(string name) { return Extras.GetParcelable(name); }

        /// <summary>Android's filterEquals: same action, data and component (extras are not compared).</summary>
        public bool FilterEquals(Intent other)
        {
            // Only action, component and the data's text are compared; Android's filterEquals also
            // compares the type, package and categories.
            return other != null && other.Action == Action && other.Component == Component
                && (other.Data?.ToString() == Data?.ToString());
        }
    }

    /// <summary>The application environment.</summary>
    public abstract class Context : Java.Lang.Object
    {
        public const string AlarmService = "alarm";
        public const string NotificationService = "notification";
        public const string PowerService = "power";
        public const string JobSchedulerService = "jobscheduler";

        /// <summary>Set by the device: starts activities the way the system does.</summary>
        public static Action<Context, Intent, int> ActivityStarter;
        public virtual void StartActivity(Intent intent)
        {
            // An intent that names no activity of the app goes to the device's other apps.
            if (intent.Component == null) Android.App.DeviceApps.Start(intent);
            else ActivityStarter?.Invoke(this, intent, -1);
        }
        public virtual Context ApplicationContext => Android.App.Application.Context;

        /// <summary>The application package name; the device may set it.</summary>
        public static string Package { get; set; } = "air.it.patente.quizapp";
        public virtual string PackageName => Package;

        public virtual ContentResolver ContentResolver => ContentResolver.Instance;
        public virtual Android.Content.PM.PackageManager PackageManager => Android.Content.PM.PackageManager.Instance;

        public virtual Android.Content.Res.Resources Resources => Android.Content.Res.Resources.System;

        /// <summary>The system services of this machine (one of each, as on a device).</summary>
        public virtual Java.Lang.Object GetSystemService(string name) { return SystemServices.Get(name); }

        /// <summary>Starts a service of this app: creates it and calls OnCreate and OnStartCommand, as the system does.</summary>
        public virtual ComponentName StartService(Intent service)
        {
            if (service?.Component == null || !typeof(Android.App.Service).IsAssignableFrom(service.Component))
            {
                return null;
            }
            // A new instance is created on every call, whereas Android reuses a service that is
            // already running and calls only onStartCommand again.
            var instance = (Android.App.Service)Activator.CreateInstance(service.Component);
            instance.PerformStart(service);
            return new ComponentName(this, Java.Lang.Class.FromType(service.Component));
        }

        /// <summary>Delivers a broadcast to the receiver the intent names.</summary>
        public virtual void SendBroadcast(Intent intent)
        {
            if (intent?.Component != null && typeof(BroadcastReceiver).IsAssignableFrom(intent.Component))
            {
                // The receiver is created and run at once on the caller's thread, whereas Android
                // delivers sendBroadcast asynchronously; an intent that names no receiver class is
                // dropped here instead of reaching matching registered receivers.
                var receiver = (BroadcastReceiver)Activator.CreateInstance(intent.Component);
                receiver.OnReceive(this, intent);
            }
        }
    }

    public class ContextWrapper : Context { }
}

namespace Android.Views
{
    /// <summary>Something that holds views.</summary>
    public interface IViewParent : Android.Runtime.IJavaObject { }

    public partial class View : Java.Lang.Object
    {
        public View() { }
        public View(Android.Content.Context context) { Context = context; }
        public View(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public Android.Content.Context Context { get; protected internal set; }
    }

    public partial class ViewGroup : View, IViewParent
    {
        public ViewGroup() { }
        public ViewGroup(Android.Content.Context context) : base(context) { }
        public ViewGroup(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public List<View> Children { get; } = new List<View>();
        public virtual void AddView(View child)
        {
            // There is no check for a child that already has a parent; Android throws an
            // IllegalStateException in that case.
            Children.Add(child);
            child.Parent = this;
        }
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public Android.Content.PM.LaunchMode LaunchMode { get; set; }
        public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
        public Android.Content.PM.ScreenOrientation ScreenOrientation { get; set; }
    }

    /// <summary>Result code an activity hands back.</summary>
    public enum Result { Canceled = 0, FirstUser = 1, Ok = -1 }

    /// <summary>The running application; the device creates one before the first activity.</summary>
    public class Application : Android.Content.ContextWrapper
    {
        public static Android.Content.Context Context { get; set; }
    }

    /// <summary>An activity; the device calls its lifecycle the way Android does.</summary>
    public partial class Activity : Android.Content.ContextWrapper
    {
        public Android.Content.Intent Intent { get; set; } = new Android.Content.Intent();
        public bool IsFinishing { get; private set; }
        protected virtual void OnCreate(Android.OS.Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnActivityResult(int requestCode, Result resultCode, Android.Content.Intent data) { }
        protected virtual void OnNewIntent(Android.Content.Intent intent) { }
        public virtual void OnConfigurationChanged(Android.Content.Res.Configuration newConfig) { }
        public virtual void Finish() { IsFinishing = true; Finished?.Invoke(this, EventArgs.Empty); }
        public virtual void StartActivityForResult(Android.Content.Intent intent, int requestCode)
        {
            // A picture intent goes to the device's gallery or camera app, which answers with an activity result.
            if (PictureApps.Start(this, intent, requestCode)) return;
            if (intent.Component == null) DeviceApps.Start(intent);
            else ActivityStarter?.Invoke(this, intent, requestCode);
        }

        /// <summary>Raised when the activity calls Finish, so the device can close it.</summary>
        public event EventHandler Finished;

        /// <summary>Lifecycle entry points for the device (the system's side).</summary>
        public void PerformCreate(Android.OS.Bundle state) { Plugin.CurrentActivity.CrossCurrentActivity.Track(this); OnCreate(state); }
        public void PerformStart() { OnStart(); }
        public void PerformResume() { Plugin.CurrentActivity.CrossCurrentActivity.Track(this); OnResume(); }
        public void PerformPause() { OnPause(); }
        public void PerformStop() { OnStop(); }
        public void PerformDestroy() { OnDestroy(); }
        public void PerformNewIntent(Android.Content.Intent intent) { OnNewIntent(intent); }
        public void PerformActivityResult(int requestCode, Result resultCode, Android.Content.Intent data) { OnActivityResult(requestCode, resultCode, data); }
        public void PerformConfigurationChanged(Android.Content.Res.Configuration newConfig) { OnConfigurationChanged(newConfig); }
    }
}

namespace Android.Support.V4.App
{
    public class FragmentActivity : Android.App.Activity
    {
        FragmentManager fragmentManager;
        public FragmentManager SupportFragmentManager => fragmentManager ?? (fragmentManager = new FragmentManager(this));
    }
}

namespace Android.Support.V7.App
{
    public class AppCompatActivity : Android.Support.V4.App.FragmentActivity { }
}
