// Stand-in for Android's main thread (Android.OS.Looper): one thread runs, in order, everything that
// is posted to it, and awaits that start on it resume on it. An exception that escapes a posted
// action is written to standard output as a crash, and the loop goes on.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Android.OS
{
    public sealed class Looper
    {
        public static Looper MainLooper { get; private set; }

        readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();

        Thread _thread;

        public bool IsCurrentThread => Thread.CurrentThread == _thread;

        /// <summary>
        /// Makes the calling thread the main thread.
        /// </summary>
        public static void PrepareMainLooper()
        {
            MainLooper = new Looper { _thread = Thread.CurrentThread };
            SynchronizationContext.SetSynchronizationContext(new LooperContext(MainLooper));
        }

        /// <summary>
        /// Runs the main thread's queue; it returns only when the process ends.
        /// </summary>
        public static void Loop()
        {
            foreach (var action in MainLooper._queue.GetConsumingEnumerable())
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Console.WriteLine("[crash] " + e);
                }
            }
        }

        public void Post(Action action) => _queue.Add(action);

        class LooperContext : SynchronizationContext
        {
            readonly Looper _looper;

            public LooperContext(Looper looper) => _looper = looper;

            public override void Post(SendOrPostCallback d, object state) => _looper.Post(() => d(state));

            public override SynchronizationContext CreateCopy() => this;
        }
    }
}
