// Stand-in for Android.Media of Mono.Android: a MediaPlayer that really loads its source (HTTP through the
// http_proxy setting, data: URIs, files) and then "plays" by advancing its position on a clock, reporting
// prepared, completion and errors through its events and listeners. No sound or picture is produced.
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace Android.Media
{
    public enum MediaError { Unknown = 1, ServerDied = 100, Io = -1004, Malformed = -1007, Unsupported = -1010, TimedOut = -110 }

    public enum RingtoneType { Ringtone = 1, Notification = 2, Alarm = 4, All = 7 }

    public static class RingtoneManager
    {
        public static Android.Net.Uri GetDefaultUri(RingtoneType type)
        {
            return Android.Net.Uri.Parse(type == RingtoneType.Notification ? "content://settings/system/notification_sound" : "content://settings/system/ringtone");
        }
    }

    /// <summary>Loads media bytes the way the platform players do (shared by MediaPlayer and the VR video widget).</summary>
    public static class MediaSource
    {
        /// <summary>How fast the media clock runs (1 = real time); the device may speed it up for scripted runs.</summary>
        public static double TimeScale { get; set; } = 1.0;

        public static byte[] Load(string uri)
        {
            if (string.IsNullOrEmpty(uri))
            {
                throw new Java.IO.IOException("setDataSource failed: empty source");
            }
            if (uri.StartsWith("data:", StringComparison.OrdinalIgnoreCase))
            {
                int comma = uri.IndexOf(',');
                var payload = uri.Substring(comma + 1);
                return uri.Substring(0, comma).EndsWith(";base64", StringComparison.OrdinalIgnoreCase) ? Convert.FromBase64String(payload) : System.Text.Encoding.UTF8.GetBytes(Uri.UnescapeDataString(payload));
            }
            if (uri.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || uri.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                try
                {
                    var request = (HttpWebRequest)WebRequest.Create(uri);
                    var proxy = Environment.GetEnvironmentVariable("http_proxy") ?? Environment.GetEnvironmentVariable("HTTP_PROXY");
                    if (!string.IsNullOrEmpty(proxy))
                    {
                        request.Proxy = new WebProxy(proxy);
                    }
                    request.Timeout = 30000;
                    using (var response = request.GetResponse())
                    using (var stream = response.GetResponseStream())
                    using (var memory = new MemoryStream())
                    {
                        stream.CopyTo(memory);
                        return memory.ToArray();
                    }
                }
                catch (WebException e)
                {
                    throw new Java.IO.IOException("Prepare failed.: status=0x1 (" + e.Message + ")", e);
                }
            }
            var path = uri.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? new Uri(uri).LocalPath : uri;
            if (!File.Exists(path))
            {
                throw new Java.IO.IOException("setDataSource failed.: status=0x80000000");
            }
            return File.ReadAllBytes(path);
        }

        /// <summary>Play time of the media from its size at a nominal bit rate (128 kbit/s audio, 2 Mbit/s video).</summary>
        public static int DurationMs(byte[] data, bool video)
        {
            long bitsPerSecond = video ? 2000000L : 128000L;
            return (int)Math.Max(100, data.LongLength * 8L * 1000L / bitsPerSecond);
        }
    }

    public class MediaPlayer : Java.Lang.Object
    {
        public interface IOnPreparedListener : Android.Runtime.IJavaObject
        {
            void OnPrepared(MediaPlayer mp);
        }

        public interface IOnCompletionListener : Android.Runtime.IJavaObject
        {
            void OnCompletion(MediaPlayer mp);
        }

        public interface IOnErrorListener : Android.Runtime.IJavaObject
        {
            bool OnError(MediaPlayer mp, [Android.Runtime.GeneratedEnum] MediaError what, int extra);
        }

        public class ErrorEventArgs : EventArgs
        {
            public ErrorEventArgs(MediaError what, int extra) { What = what; Extra = extra; }
            public MediaError What { get; }
            public int Extra { get; }
            public bool Handled { get; set; }
        }

        readonly SynchronizationContext context = SynchronizationContext.Current;
        readonly object gate = new object();
        string source;
        Timer clock;
        int version;
        DateTime lastTick;
        double position;

        public event EventHandler Prepared;
        public event EventHandler Completion;
        public event EventHandler<ErrorEventArgs> Error;

        public bool IsPrepared { get; private set; }
        public bool IsPlaying { get; private set; }
        public int Duration { get; private set; } = -1;
        public int CurrentPosition { get { lock (gate) { Advance(); return (int)position; } } }
        public float Volume { get; private set; } = 1f;

        public void SetDataSource(string path)
        {
            if (source != null)
            {
                throw new Java.Lang.IllegalStateException("setDataSource called in state " + (IsPrepared ? "prepared" : "initialized"));
            }
            source = path;
        }

        public void SetVolume(float leftVolume, float rightVolume) { Volume = Math.Max(leftVolume, rightVolume); }

        void Loaded(byte[] data)
        {
            Duration = MediaSource.DurationMs(data, source.StartsWith("http", StringComparison.OrdinalIgnoreCase) && !source.EndsWith(".mp3", StringComparison.OrdinalIgnoreCase));
            position = 0;
            IsPrepared = true;
        }

        /// <summary>Loads the source now; throws Java.IO.IOException if it cannot be read.</summary>
        public void Prepare()
        {
            Loaded(MediaSource.Load(source));
        }

        /// <summary>Loads the source in the background, then reports Prepared (or Error).</summary>
        public void PrepareAsync()
        {
            int v = version;
            var s = source;
            Task.Run(() =>
            {
                try
                {
                    var data = MediaSource.Load(s);
                    if (v != version) return;
                    Loaded(data);
                    Post(() => Prepared?.Invoke(this, EventArgs.Empty));
                }
                catch (Exception)
                {
                    if (v != version) return;
                    Post(() => Error?.Invoke(this, new ErrorEventArgs(MediaError.Unknown, (int)MediaError.Io)));
                }
            });
        }

        public void Start()
        {
            if (!IsPrepared)
            {
                throw new Java.Lang.IllegalStateException("start called in state idle");
            }
            lock (gate)
            {
                if (IsPlaying) return;
                if (position >= Duration) position = 0;
                IsPlaying = true;
                lastTick = DateTime.UtcNow;
                int v = version;
                clock = new Timer(_ => Tick(v), null, 50, 50);
            }
        }

        public void Pause()
        {
            lock (gate)
            {
                Advance();
                IsPlaying = false;
                clock?.Dispose();
                clock = null;
            }
        }

        public void SeekTo(int msec) { lock (gate) { position = Math.Max(0, Math.Min(msec, Duration)); lastTick = DateTime.UtcNow; } }

        public void Stop()
        {
            Pause();
            lock (gate)
            {
                position = 0;
            }
        }

        public void Reset()
        {
            Pause();
            lock (gate)
            {
                version++;
                source = null;
                IsPrepared = false;
                Duration = -1;
                position = 0;
            }
        }

        public void Release() { Reset(); }

        void Advance()
        {
            if (IsPlaying)
            {
                var now = DateTime.UtcNow;
                position = Math.Min(Duration, position + (now - lastTick).TotalMilliseconds * MediaSource.TimeScale);
                lastTick = now;
            }
        }

        void Tick(int v)
        {
            bool completed = false;
            lock (gate)
            {
                if (v != version || !IsPlaying) return;
                Advance();
                if (position >= Duration)
                {
                    IsPlaying = false;
                    clock?.Dispose();
                    clock = null;
                    completed = true;
                }
            }
            if (completed)
            {
                Post(() => { if (v == version) Completion?.Invoke(this, EventArgs.Empty); });
            }
        }

        void Post(Action action)
        {
            if (context != null) context.Post(_ => action(), null); else action();
        }
    }
}
