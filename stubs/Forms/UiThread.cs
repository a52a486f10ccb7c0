// Stand-in for the Android main looper (Xamarin.Forms.Platform.Android): one UI thread that runs queued work,
// the Forms timers and the console commands in turn.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>The single UI-thread dispatcher loop; also the SynchronizationContext of that thread.</summary>
    public sealed class UiThread : SynchronizationContext
    {
        static readonly object gate = new object();
        static readonly Queue<Action> queue = new Queue<Action>();
        static Thread thread;
        static DateTime lastWork = DateTime.UtcNow;

        public static readonly UiThread Instance = new UiThread();

        /// <summary>Called when the queue runs dry after some work (the screen prints itself then).</summary>
        public static event Action Idle;

        public static bool IsUiThread => thread == null || Thread.CurrentThread == thread;

        /// <summary>Makes the calling thread the UI thread.</summary>
        public static void Claim()
        {
            thread = Thread.CurrentThread;
            SetSynchronizationContext(Instance);
        }

        /// <summary>The claiming thread gives the UI thread up (work posted later runs on the thread pool).</summary>
        public static void Release()
        {
            if (Thread.CurrentThread == thread)
            {
                thread = null;
                SetSynchronizationContext(null);
            }
        }

        /// <summary>Queues work for the UI thread; with no UI thread claimed it runs on the thread pool.</summary>
        public static void Post(Action action)
        {
            if (thread == null)
            {
                ThreadPool.QueueUserWorkItem(_ =>
                {
                    try { action(); }
                    catch (Exception e) { Console.Error.WriteLine("[ui] " + e); }
                });
                return;
            }
            lock (gate)
            {
                queue.Enqueue(action);
                Monitor.PulseAll(gate);
            }
        }

        public override void Post(SendOrPostCallback d, object state) { Post(() => d(state)); }

        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsUiThread) { d(state); return; }
            using (var done = new ManualResetEventSlim())
            {
                Post(() => { try { d(state); } finally { done.Set(); } });
                done.Wait();
            }
        }

        public override SynchronizationContext CreateCopy() { return this; }

        /// <summary>Runs queued work until <paramref name="until"/> is true at an idle moment, or the time is over.</summary>
        public static void Run(Func<bool> until, TimeSpan max)
        {
            var end = max == Timeout.InfiniteTimeSpan ? DateTime.MaxValue : DateTime.UtcNow + max;
            bool worked = false;
            while (true)
            {
                Action next = null;
                lock (gate)
                {
                    if (queue.Count > 0) next = queue.Dequeue();
                }
                if (next != null)
                {
                    worked = true;
                    lastWork = DateTime.UtcNow;
                    try { next(); }
                    catch (Exception e) { Console.Error.WriteLine("[ui] " + e); }
                    continue;
                }
                if (worked)
                {
                    worked = false;
                    try { Idle?.Invoke(); }
                    catch (Exception e) { Console.Error.WriteLine("[ui] " + e); }
                    continue;
                }
                if (until() || DateTime.UtcNow >= end) return;
                lock (gate)
                {
                    if (queue.Count == 0) Monitor.Wait(gate, 50);
                }
            }
        }

        /// <summary>True when nothing ran on the UI thread for the given time.</summary>
        public static bool QuietFor(TimeSpan span)
        {
            lock (gate) return queue.Count == 0 && DateTime.UtcNow - lastWork >= span;
        }

        /// <summary>Runs queued work until the UI has been quiet for <paramref name="settle"/> (at most <paramref name="max"/>).</summary>
        public static void RunUntilQuiet(TimeSpan settle, TimeSpan max) { Run(() => QuietFor(settle), max); }

        /// <summary>Calls <paramref name="callback"/> on the UI thread every interval while it returns true.</summary>
        public static void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => Post(() =>
            {
                if (!callback()) timer.Dispose();
                else timer.Change(interval, Timeout.InfiniteTimeSpan);
            }), null, interval, Timeout.InfiniteTimeSpan);
        }
    }
}
