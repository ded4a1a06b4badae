/*
 * Runs an action once after a delay on the dispatcher thread. SetTimeout starts a DispatcherTimer
 * subclass that carries the action, and the shared tick handler stops that timer, runs the action
 * and unhooks itself.
 */
#region

using System;

#endregion

namespace RalleRo
{
    public static class UIHelper
    {
        public static void SetTimeout(int milliseconds, Action func)
        {
            var timer = new DispatcherTimerContainingAction
                            {
                                Interval = new TimeSpan(0, 0, 0, 0, milliseconds),
                                Action = func
                            };
            timer.Tick += _onTimeout;
            timer.Start();
        }

        private static void _onTimeout(object sender, EventArgs arg)
        {
            var timer = sender as DispatcherTimerContainingAction;
            timer.Stop();
            timer.Action();
            timer.Tick -= _onTimeout;
        }
    }

    /// <summary>
    /// Holds the callback so the static tick handler can reach it through sender.
    /// </summary>
    public class DispatcherTimerContainingAction : System.Windows.Threading.DispatcherTimer
    {
        public Action Action { get; set; }
    }
}
