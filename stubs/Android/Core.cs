// Stand-in for the Android host (Mono.Android): the core Java object, context and activity types.
// The device start program (stubs/Device) plays the system's part and calls the lifecycle.
using System;
using System.Collections.Generic;

namespace Android.Runtime
{
    public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1, TransferGlobalRef = 2 }
}

namespace Java.Lang
{
    /// <summary>Base of every Java-backed object; here a plain managed object with a fake handle.</summary>
    public class Object : IDisposable
    {
        static long nextHandle = 1;
        public Object() { Handle = new IntPtr(System.Threading.Interlocked.Increment(ref nextHandle)); }
        public Object(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) { Handle = handle; }
        public IntPtr Handle { get; protected set; }
        public void Dispose() { Dispose(true); }
        protected virtual void Dispose(bool disposing) { }
    }
}

namespace Android.OS
{
    /// <summary>Key/value state handed to lifecycle calls.</summary>
    public class Bundle : Java.Lang.Object
    {
        internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();
        public void PutString(string key, string value) { Values[key] = value; }
        public string GetString(string key) { return Values.TryGetValue(key, out var v) ? v as string : null; }
    }
}

namespace Android.Content
{
    /// <summary>What the app asks the system to start, with its extras.</summary>
    public class Intent : Java.Lang.Object
    {
        public Intent() { }
        public Intent(string action) { Action = action; }
        public Intent(Context packageContext, Type type) { Component = type; }
        public string Action { get; set; }
        public Type Component { get; set; }
        public Android.OS.Bundle Extras { get; } = new Android.OS.Bundle();
    }

    /// <summary>The application environment.</summary>
    public abstract class Context : Java.Lang.Object
    {
        /// <summary>Set by the device: starts activities the way the system does.</summary>
        public static Action<Context, Intent, int> ActivityStarter;
        public virtual void StartActivity(Intent intent) { ActivityStarter?.Invoke(this, intent, -1); }
        public virtual Context ApplicationContext => Android.App.Application.Context;
    }

    public class ContextWrapper : Context { }
}

namespace Android.Views
{
    public class View : Java.Lang.Object
    {
        public View() { }
        public View(Android.Content.Context context) { Context = context; }
        public Android.Content.Context Context { get; protected set; }
    }

    public class ViewGroup : View
    {
        public ViewGroup() { }
        public ViewGroup(Android.Content.Context context) : base(context) { }
        public List<View> Children { get; } = new List<View>();
        public virtual void AddView(View child) { Children.Add(child); }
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
    }

    /// <summary>The running application; the device creates one before the first activity.</summary>
    public class Application : Android.Content.ContextWrapper
    {
        public static Android.Content.Context Context { get; set; }
    }

    /// <summary>An activity; the device calls its lifecycle the way Android does.</summary>
    public class Activity : Android.Content.ContextWrapper
    {
        public Android.Content.Intent Intent { get; set; } = new Android.Content.Intent();
        public bool IsFinishing { get; private set; }
        protected virtual void OnCreate(Android.OS.Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        public virtual void Finish() { IsFinishing = true; }
        public virtual void StartActivityForResult(Android.Content.Intent intent, int requestCode) { ActivityStarter?.Invoke(this, intent, requestCode); }

        /// <summary>Lifecycle entry points for the device (the system's side).</summary>
        public void PerformCreate(Android.OS.Bundle state) { OnCreate(state); }
        public void PerformStart() { OnStart(); }
        public void PerformResume() { OnResume(); }
        public void PerformPause() { OnPause(); }
        public void PerformStop() { OnStop(); }
        public void PerformDestroy() { OnDestroy(); }
    }
}

namespace Android.Support.V4.App
{
    public class FragmentActivity : Android.App.Activity { }
}

namespace Android.Support.V7.App
{
    public class AppCompatActivity : Android.Support.V4.App.FragmentActivity { }
}
