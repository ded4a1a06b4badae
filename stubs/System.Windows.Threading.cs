// Stand-in for the Silverlight plug-in's System.Windows.Threading: the page's one dispatcher loop,
// which waits in real time for whatever is due next.
#region

using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

#endregion

namespace System.Windows.Threading
{
    public class Dispatcher
    {
        internal static readonly Dispatcher Current = new Dispatcher();

        private static readonly TimeSpan Frame = TimeSpan.FromTicks(TimeSpan.TicksPerSecond / 60);

        private readonly Stopwatch clock = Stopwatch.StartNew();

        /// <summary>
        ///   What is due, in the order it is due; actions due at the same time run in the order queued
        /// </summary>
        private readonly List<KeyValuePair<TimeSpan, Action>> queue = new List<KeyValuePair<TimeSpan, Action>>();

        /// <summary>
        ///   Queues the action for a later turn of the loop
        /// </summary>
        public void BeginInvoke(Action a)
        {
            Schedule(TimeSpan.Zero, a);
        }

        internal void Schedule(TimeSpan delay, Action action)
        {
            TimeSpan due = clock.Elapsed + delay;
            queue.Insert(queue.FindLastIndex(entry => entry.Key <= due) + 1,
                         new KeyValuePair<TimeSpan, Action>(due, action));
        }

        /// <summary>
        ///   Runs the action at the plug-in's next frame, 60 a second
        /// </summary>
        internal void AtNextFrame(Action action)
        {
            Schedule(Frame - TimeSpan.FromTicks(clock.Elapsed.Ticks % Frame.Ticks), action);
        }

        internal void Run()
        {
            while (queue.Count > 0)
            {
                KeyValuePair<TimeSpan, Action> next = queue[0];
                TimeSpan wait;
                while ((wait = next.Key - clock.Elapsed) > TimeSpan.Zero) Thread.Sleep(wait);
                queue.RemoveAt(0);
                next.Value();
            }
        }
    }

    /// <summary>
    ///   Ticks on the loop after each Interval until stopped
    /// </summary>
    public class DispatcherTimer
    {
        private int started;

        public TimeSpan Interval { get; set; }

        public event EventHandler Tick;

        public void Start()
        {
            int run = ++started;
            Dispatcher.Current.Schedule(Interval, () => Elapse(run));
        }

        public void Stop()
        {
            started++;
        }

        private void Elapse(int run)
        {
            if (run != started) return;
            if (Tick != null) Tick(this, EventArgs.Empty);
            if (run == started) Dispatcher.Current.Schedule(Interval, () => Elapse(run));
        }
    }
}
