// Stand-in for the Java side of the Google VR SDK widgets (com.google.vr.sdk.widgets.common / .video) that the
// binding assemblies call through JNI: a plain "VR device" with no picture. Loading really fetches the video
// (Android.Media.MediaSource: HTTP through http_proxy, files, data: URIs); playing advances the position on a clock,
// renders "frames" through the widget renderer and calls the listener (load success/error, new frame, completion,
// display mode changes) on the thread that loaded the video.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Java.Interop
{
    /// <summary>
    /// Widget views join a static list when constructed and leave it on shutdown, which lets Of
    /// find a live widget by its peer. Each view creates its renderer on the first resumeRendering,
    /// then forwards pause, resume, stereo mode and head rotation to it through JNI calls. Listener
    /// callbacks all go through Notify, which posts to the SynchronizationContext captured at
    /// construction or at loadVideo, and drops the call once the view is shut down or has no
    /// listener. The video view keeps its state and position under one lock, and a 100 ms timer
    /// advances the position, asks for a frame and stops in Completed once the duration is reached.
    /// Each load bumps a version number, so a slower earlier load, or a timer started for it,
    /// leaves the state untouched.
    /// </summary>
    [JavaClass("com/google/vr/sdk/widgets/common/VrEventListener")]
    public class VrEventListenerJava : JavaInstance
    {
        void onLoadSuccess() { }
        void onLoadError(IntPtr errorMessage) { }
        void onClick() { }
        void onDisplayModeChanged(int newDisplayMode) { }
    }

    [JavaClass("com/google/vr/sdk/widgets/video/VrVideoEventListener")]
    public class VrVideoEventListenerJava : VrEventListenerJava
    {
        void onCompletion() { }
        void onNewFrame() { }
    }

    /// <summary>The native renderer of a widget: counts the frames it draws while resumed.</summary>
    [JavaClass("com/google/vr/sdk/widgets/common/VrWidgetRenderer")]
    public class VrWidgetRendererJava : JavaInstance
    {
        static long nextNative;

        public long Frames { get; private set; }
        public bool Paused { get; private set; } = true;
        public bool StereoMode { get; private set; }

        long nativeCreate(IntPtr classLoader, IntPtr appContext, float currentYaw) { return Interlocked.Increment(ref nextNative); }
        void nativeDestroy(long nativeRenderer) { Paused = true; }
        void nativeOnPause(long nativeRenderer) { Paused = true; }
        void nativeOnResume(long nativeRenderer) { Paused = false; }
        /// <summary>
        /// Nothing is drawn: a frame only increments the counter, and only while resumed, whereas
        /// the real renderer draws the scene with OpenGL.
        /// </summary>
        void nativeRenderFrame(long nativeRenderer) { if (!Paused) Frames++; }
        void nativeSetStereoMode(long nativeRenderer, bool stereoMode) { StereoMode = stereoMode; }
        void nativeGetHeadRotation(long nativeRenderer, IntPtr yawAndPitch)
        {
            var a = JavaVM.GetObject<JavaArray>(yawAndPitch);
            // The array always comes back as zero yaw and pitch, whereas the real renderer writes
            // the head orientation tracked from the phone's sensors.
            if (a != null) Array.Clear(a.Items, 0, a.Items.Length);
        }
    }

    /// <summary>The widget view: display mode, buttons, rendering and the event listener.</summary>
    [JavaClass("com/google/vr/sdk/widgets/common/VrWidgetView")]
    public class VrWidgetViewJava : JavaInstance
    {
        public const int DisplayModeEmbedded = 1;
        public const int DisplayModeFullscreenMono = 2;
        public const int DisplayModeFullscreenStereo = 3;

        static readonly List<VrWidgetViewJava> live = new List<VrWidgetViewJava>();

        protected SynchronizationContext Context;
        protected IntPtr Listener;
        protected IntPtr Renderer;
        long nativeRenderer;

        public int DisplayMode { get; private set; } = DisplayModeEmbedded;
        public bool Rendering { get; private set; }
        public bool IsShutdown { get; private set; }
        public bool InfoButtonEnabled { get; private set; } = true;
        public bool FullscreenButtonEnabled { get; private set; } = true;
        public bool StereoModeButtonEnabled { get; private set; } = true;
        public bool TransitionViewEnabled { get; private set; } = true;
        public bool TouchTrackingEnabled { get; private set; } = true;
        public bool FlingingEnabled { get; private set; } = true;
        public bool PureTouchTracking { get; private set; }
        public long RenderedFrames => (JavaVM.Instance(Renderer) as VrWidgetRendererJava)?.Frames ?? 0;

        void init(IntPtr context) { Created(); }
        void init(IntPtr context, IntPtr attrs) { Created(); }

        /// <summary>The Java constructor's work (subclasses' constructors call it, as super does).</summary>
        protected void Created()
        {
            Context = SynchronizationContext.Current;
            lock (live)
            {
                live.Add(this);
            }
        }

        /// <summary>The widget whose view is this one, while it is not shut down (for the device console).</summary>
        public static VrWidgetViewJava Of(object view)
        {
            lock (live)
            {
                return live.FirstOrDefault(w => w.Peer == view);
            }
        }

        /// <summary>What the widget shows, as one line of text.</summary>
        public virtual string ScreenText => "VR widget, " + ModeText;

        protected string ModeText => DisplayMode == DisplayModeFullscreenStereo ? "fullscreen stereo (cardboard)" : DisplayMode == DisplayModeFullscreenMono ? "fullscreen" : "embedded";

        /// <summary>The buttons the widget draws over its picture in the current display mode.</summary>
        public IReadOnlyList<string> Buttons
        {
            get
            {
                var buttons = new List<string>();
                if (DisplayMode != DisplayModeEmbedded) buttons.Add("Back");
                if (DisplayMode == DisplayModeEmbedded && FullscreenButtonEnabled) buttons.Add("Fullscreen");
                if (DisplayMode != DisplayModeFullscreenStereo && StereoModeButtonEnabled) buttons.Add("Cardboard");
                return buttons;
            }
        }

        /// <summary>The back key: a fullscreen mode (the widget's fullscreen window) goes back to the embedded view; true when it did.</summary>
        public bool BackPressed()
        {
            if (IsShutdown || DisplayMode == DisplayModeEmbedded) return false;
            setDisplayMode(DisplayModeEmbedded);
            return true;
        }

        /// <summary>The user presses one of the Buttons: Back leaves the fullscreen modes, the others enter theirs.</summary>
        public void Press(string button)
        {
            switch (button)
            {
                case "Back": setDisplayMode(DisplayModeEmbedded); break;
                case "Fullscreen": setDisplayMode(DisplayModeFullscreenMono); break;
                case "Cardboard": setDisplayMode(DisplayModeFullscreenStereo); break;
            }
        }

        int getDisplayMode() { return DisplayMode; }

        void setDisplayMode(int newDisplayMode)
        {
            if (newDisplayMode == DisplayMode) return;
            DisplayMode = newDisplayMode;
            if (Renderer != IntPtr.Zero) Call(Renderer, "nativeSetStereoMode", "(JZ)V", nativeRenderer, newDisplayMode == DisplayModeFullscreenStereo);
            Notify("onDisplayModeChanged", "(I)V", newDisplayMode);
        }

        void getHeadRotation(IntPtr yawAndPitch)
        {
            if (Renderer != IntPtr.Zero) Call(Renderer, "nativeGetHeadRotation", "(J[F)V", nativeRenderer, yawAndPitch);
        }

        void pauseRendering()
        {
            Rendering = false;
            if (Renderer != IntPtr.Zero) Call(Renderer, "nativeOnPause", "(J)V", nativeRenderer);
        }

        void resumeRendering()
        {
            if (IsShutdown) return;
            if (Renderer == IntPtr.Zero)
            {
                Renderer = (IntPtr)Call(Handle, "createRenderer", "(Landroid/content/Context;Lcom/google/vr/sdk/widgets/common/VrWidgetRenderer$GLThreadScheduler;FF)Lcom/google/vr/sdk/widgets/common/VrWidgetRenderer;", IntPtr.Zero, IntPtr.Zero, 0.001f, 0.001f);
                nativeRenderer = (long)Call(Renderer, "nativeCreate", "(Ljava/lang/ClassLoader;Landroid/content/Context;F)J", IntPtr.Zero, IntPtr.Zero, 0f);
            }
            Rendering = true;
            Call(Renderer, "nativeOnResume", "(J)V", nativeRenderer);
        }

        void setEventListener(IntPtr eventListener) { Listener = eventListener; }
        void setFlingingEnabled(bool enabled) { FlingingEnabled = enabled; }
        void setFullscreenButtonEnabled(bool enabled) { FullscreenButtonEnabled = enabled; }
        void setInfoButtonEnabled(bool enabled) { InfoButtonEnabled = enabled; }
        void setPureTouchTracking(bool enabled) { PureTouchTracking = enabled; }
        void setStereoModeButtonEnabled(bool enabled) { StereoModeButtonEnabled = enabled; }
        void setTouchTrackingEnabled(bool enabled) { TouchTrackingEnabled = enabled; }
        void setTransitionViewEnabled(bool enabled) { TransitionViewEnabled = enabled; }

        void shutdown()
        {
            if (IsShutdown) return;
            pauseRendering();
            if (Renderer != IntPtr.Zero) Call(Renderer, "nativeDestroy", "(J)V", nativeRenderer);
            IsShutdown = true;
            lock (live)
            {
                live.Remove(this);
            }
            OnShutdown();
        }

        protected virtual void OnShutdown() { }

        /// <summary>Draws a frame if rendering (the GL thread's work).</summary>
        protected void RenderFrame()
        {
            if (Rendering && Renderer != IntPtr.Zero) Call(Renderer, "nativeRenderFrame", "(J)V", nativeRenderer);
        }

        /// <summary>Calls the event listener on the widget's thread (as the SDK posts to the UI thread).</summary>
        protected void Notify(string name, string signature, params object[] args)
        {
            Action call = () =>
            {
                if (!IsShutdown && Listener != IntPtr.Zero)
                {
                    Call(Listener, name, signature, args);
                }
            };
            if (Context != null) Context.Post(_ => call(), null); else call();
        }

        /// <summary>The user taps the widget.</summary>
        public void Tap() { Notify("onClick", "()V"); }
    }

    /// <summary>The 360° video widget: the VR video "device".</summary>
    [JavaClass("com/google/vr/sdk/widgets/video/VrVideoView")]
    public class VrVideoViewJava : VrWidgetViewJava
    {
        public enum PlayerState { Idle, Loading, Ready, Playing, Paused, Completed, Error, Shutdown }

        static readonly List<VrVideoViewJava> active = new List<VrVideoViewJava>();

        /// <summary>The video widgets alive now (for the device console).</summary>
        public static IReadOnlyList<VrVideoViewJava> Active { get { lock (active) { return active.ToList(); } } }

        readonly object gate = new object();
        Timer clock;
        DateTime lastTick;
        DateTime lastFrame;
        double position;
        int loadVersion;
        bool playWhenReady = true;

        public string Uri { get; private set; }
        public int InputType { get; private set; }
        public PlayerState State { get; private set; } = PlayerState.Idle;
        public long DurationMs { get; private set; }
        public long PositionMs { get { lock (gate) { return (long)position; } } }
        public float Volume { get; private set; } = 1f;
        public string LastError { get; private set; }

        /// <summary>The video, its state and the display mode; the position only while it stands still, so a playing video does not redraw the screen.</summary>
        public override string ScreenText
        {
            get
            {
                string state;
                lock (gate)
                {
                    var length = (DurationMs / 1000.0).ToString("0.0", System.Globalization.CultureInfo.InvariantCulture) + " s";
                    var at = (position / 1000.0).ToString("0.0", System.Globalization.CultureInfo.InvariantCulture) + " s of " + length;
                    state = State == PlayerState.Playing ? "playing (" + length + ")" : State == PlayerState.Paused ? "paused at " + at
                        : State == PlayerState.Error ? "error: " + LastError : State.ToString().ToLowerInvariant();
                }
                var name = Uri == null ? "(no video)" : Uri.Substring(Uri.LastIndexOf('/') + 1);
                return "VR video " + name + ": " + state + ", " + ModeText + (Volume == 0f ? ", muted" : string.Empty) + "  (tap: the widget's click)";
            }
        }

        void init(IntPtr context) { Created(); }
        void init(IntPtr context, IntPtr attrs) { Created(); }

        IntPtr createRenderer(IntPtr context, IntPtr glThreadScheduler, float xMetersPerPixel, float yMetersPerPixel)
        {
            var renderer = JavaVM.NewObject(JavaVM.FindClass("com/google/vr/sdk/widgets/common/VrWidgetRenderer"), "()V");
            JavaVM.Construct(renderer, new object[0]);
            return renderer;
        }

        void loadVideo(IntPtr uri, IntPtr options)
        {
            Context = SynchronizationContext.Current ?? Context;
            Uri = JavaVM.GetObject<Java.Lang.Object>(uri)?.ToString();
            InputType = options == IntPtr.Zero ? 1 : Convert.ToInt32(JavaVM.Instance(options).GetField("inputType") ?? 1);
            int version;
            lock (gate)
            {
                StopClock();
                version = ++loadVersion;
                State = PlayerState.Loading;
                position = 0;
            }
            lock (active)
            {
                if (!active.Contains(this)) active.Add(this);
            }
            var source = Uri;
            Task.Run(() =>
            {
                byte[] data;
                try
                {
                    data = Android.Media.MediaSource.Load(source);
                }
                catch (Exception e)
                {
                    lock (gate)
                    {
                        if (version != loadVersion || IsShutdown) return;
                        State = PlayerState.Error;
                        LastError = e.Message;
                    }
                    Notify("onLoadError", "(Ljava/lang/String;)V", Android.Runtime.JNIEnv.NewString("Failed to load video: " + e.Message));
                    return;
                }
                lock (gate)
                {
                    if (version != loadVersion || IsShutdown) return;
                    DurationMs = Android.Media.MediaSource.DurationMs(data, true);
                    State = PlayerState.Ready;
                    if (playWhenReady) StartClock();
                }
                Notify("onLoadSuccess", "()V");
            });
        }

        void playVideo()
        {
            lock (gate)
            {
                playWhenReady = true;
                if (State == PlayerState.Ready || State == PlayerState.Paused || State == PlayerState.Completed)
                {
                    if (State == PlayerState.Completed) position = 0;
                    StartClock();
                }
            }
        }

        void pauseVideo()
        {
            lock (gate)
            {
                playWhenReady = false;
                if (State == PlayerState.Playing)
                {
                    Advance();
                    StopClock();
                    State = PlayerState.Paused;
                }
            }
        }

        void seekTo(long positionMs)
        {
            lock (gate)
            {
                Advance();
                position = Math.Max(0, DurationMs > 0 ? Math.Min(positionMs, DurationMs) : positionMs);
            }
        }

        void setVolume(float volume) { Volume = volume; }

        void StartClock()
        {
            State = PlayerState.Playing;
            lastTick = DateTime.UtcNow;
            int version = loadVersion;
            clock?.Dispose();
            clock = new Timer(_ => Tick(version), null, 100, 100);
        }

        void StopClock()
        {
            clock?.Dispose();
            clock = null;
        }

        void Advance()
        {
            if (State == PlayerState.Playing)
            {
                var now = DateTime.UtcNow;
                position = Math.Min(DurationMs, position + (now - lastTick).TotalMilliseconds * Android.Media.MediaSource.TimeScale);
                lastTick = now;
            }
        }

        void Tick(int version)
        {
            bool completed;
            lock (gate)
            {
                if (version != loadVersion || State != PlayerState.Playing || IsShutdown) return;
                Advance();
                completed = position >= DurationMs;
                if (completed)
                {
                    StopClock();
                    State = PlayerState.Completed;
                }
            }
            RenderFrame();
            // This device reports a new frame to the listener once a second, so the UI thread has quiet moments while a video plays.
            if (DateTime.UtcNow - lastFrame >= TimeSpan.FromSeconds(1))
            {
                lastFrame = DateTime.UtcNow;
                Notify("onNewFrame", "()V");
            }
            if (completed)
            {
                Notify("onCompletion", "()V");
            }
        }

        protected override void OnShutdown()
        {
            lock (gate)
            {
                StopClock();
                State = PlayerState.Shutdown;
            }
            lock (active)
            {
                active.Remove(this);
            }
        }
    }

    [JavaClass("com/google/vr/sdk/widgets/video/VrVideoView$Options")]
    public class VrVideoViewOptionsJava : JavaInstance
    {
        void init() { Fields["inputType"] = 1; }
    }
}
