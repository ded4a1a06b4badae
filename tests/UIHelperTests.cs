/*
 * Checks that UIHelper.SetTimeout defers its action: nothing runs at the call. Running the host
 * loop then runs the action exactly once, after a stopwatch shows at least the 50 ms delay.
 */
#region

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using Xunit;

#endregion

namespace RalleRo.Tests
{
    public class UIHelperTests
    {
        [Fact]
        public void SetTimeoutRunsTheActionOnceOnTheLoopAfterTheDelay()
        {
            var runs = new List<TimeSpan>();
            Stopwatch clock = Stopwatch.StartNew();
            UIHelper.SetTimeout(50, () => runs.Add(clock.Elapsed));
            Assert.Empty(runs);
            PluginHost.Run();
            Assert.True(runs.Single() >= TimeSpan.FromMilliseconds(50));
        }
    }
}
