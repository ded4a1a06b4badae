/*
 * Tests an eight-frame ImageSequenceControl by showing it in a page through the stub host and
 * running the dispatcher loop. They check the film strip and clip it builds on load, and which
 * frame shows after each storyboard pass, forward and in reverse. They also check the direction
 * each Completed reports and when each completion trigger runs. Play and
 * RunsAfterForwardThenReverse hold the shared setup. All tests share the stub's one static
 * dispatcher, which each Run drains before returning.
 */
#region

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using Xunit;

#endregion

namespace RalleRo.Tests
{
    public class ImageSequenceTests
    {
        /// <summary>
        ///   A sequence named Intro from the given first frame (frames/img001.png is 4 x 3 pixels) to
        ///   frames/img008.png
        /// </summary>
        private static ImageSequenceControl Intro(string firstFrame = "frames/img001.png")
        {
            // The Name "Intro" is what the triggers' ImageSequence property refers to.
            return new ImageSequenceControl
                       {
                           Name = "Intro",
                           FirstFrameSource = new BitmapImage(new Uri(firstFrame, UriKind.Relative)),
                           LastFrameSource = new BitmapImage(new Uri("frames/img008.png", UriKind.Relative))
                       };
        }

        [Fact]
        public void LoadsEveryFrameIntoAFilmStripUnderAOneFrameClip()
        {
            ImageSequenceControl intro = Intro();
            UserControl page = Pages.Page(intro);
            PluginHost.Show(page);
            // Loaded again, as when the page is taken out of the tree and put back
            PluginHost.Show(page);

            var frame = (Canvas) intro.Content;
            var film = (Canvas) frame.Children[0];
            // Eight children, not sixteen, although Loaded was raised twice, so a second load must
            // not append another set of frames.
            Assert.Equal(8, film.Children.Count);
            // The clip is one frame, sized from the first PNG's header: 4 x 3 pixels.
            Assert.Equal(new Rect(0, 0, 4, 3), ((RectangleGeometry) frame.Clip).Rect);
            // Frames are stacked downward one frame height apart; index 0 is skipped because its
            // Top is left at the default 0.
            for (int k = 1; k < 8; k++)
            {
                var image = (Image) film.Children[k];
                Assert.Equal(k * 3.0, image.GetValue(Canvas.TopProperty));
                // The file names count up from the first path's number and keep its padding: k = 7
                // gives frames/img008.png.
                Assert.Equal("frames/img00" + (k + 1) + ".png", ((BitmapImage) image.Source).UriSource.OriginalString);
            }
        }

        [Fact]
        public void FailsOnLoadWhenTheFirstFramePathHasNoNumber()
        {
            // "first.png" has no digits, so the failure comes during Show, when the control loads,
            // not when it is built.
            Assert.Throws<FormatException>(() => PluginHost.Show(Pages.Page(Intro("frames/first.png"))));
        }

        /// <summary>
        ///   Plays the intro with the action, fired when it loads, and gives the frame shown after
        ///   each storyboard pass (0 is the first frame), the time of the first pass, and each
        ///   Completed's ReverseCompleted
        /// </summary>
        private static List<double> Play(ImageSequenceAction action, out TimeSpan firstPass, List<bool> completions)
        {
            ImageSequenceControl intro = Intro();
            intro.Completed += (sender, e) => completions.Add(e.ReverseCompleted);
            // The action is attached before Show, because Show raises Loaded only once.
            Pages.Fire("Loaded", intro, action);
            Stopwatch clock = Stopwatch.StartNew();
            PluginHost.Show(Pages.Page(intro));

            var film = (Canvas) ((Canvas) intro.Content).Children[0];
            var frames = new List<double>();
            TimeSpan first = TimeSpan.Zero;
            ((Storyboard) intro.Resources["sb"]).Completed += (sender, e) =>
                                                                  {
                                                                      // This handler is added after Show but before Run,
                                                                      // and storyboards complete only while the loop runs,
                                                                      // so it sees every pass; intro.Resources must
                                                                      // already hold "sb" at this point.
                                                                      if (frames.Count == 0) first = clock.Elapsed;
                                                                      // Film offset divided by minus the 3-pixel frame
                                                                      // height gives the frame index: Top -6 is frame 2.
                                                                      frames.Add((double) film.GetValue(Canvas.TopProperty) / -3);
                                                                  };
            PluginHost.Run();
            firstPass = first;
            return frames;
        }

        [Fact]
        public void PlaysForwardFromStartupImageNumAfterTheDelay()
        {
            TimeSpan firstPass;
            var completions = new List<bool>();
            var action = new ImageSequenceAction {StartupImageNum = 2, Delay = TimeSpan.FromMilliseconds(100)};

            // StartupImageNum is 1-based, so 2 starts on index 1; a frame can repeat across
            // passes, and playback ends on index 7.
            Assert.Equal(new double[] {1, 1, 2, 3, 3, 4, 4, 5, 6, 6, 7, 7, 7}, Play(action, out firstPass, completions));
            // The first pass comes no sooner than the 100 ms Delay after Show.
            Assert.True(firstPass >= TimeSpan.FromMilliseconds(100));
            // Exactly one Completed, and it reports a forward finish.
            Assert.Equal(new[] {false}, completions);
        }

        [Fact]
        public void PlaysInReverseFromTheLastFrame()
        {
            TimeSpan firstPass;
            var completions = new List<bool>();
            var action = new ImageSequenceAction {StartupImageNum = 8, PlayReverse = true};

            // Starting at 8 shows index 7 first and ends on index 0, with one Completed that
            // reports reverse.
            Assert.Equal(new double[] {7, 6, 6, 5, 4, 4, 3, 3, 2, 1, 1, 0, 0, 0}, Play(action, out firstPass, completions));
            Assert.Equal(new[] {true}, completions);
        }

        /// <summary>
        ///   Counts the trigger's runs
        /// </summary>
        private class Runs : TriggerAction<DependencyObject>
        {
            public int Count;

            protected override void Invoke(object parameter)
            {
                Count++;
            }
        }

        /// <summary>
        ///   Plays the intro forward when loaded, then in reverse when clicked, with the trigger on
        ///   LayoutRoot, and gives how often it ran after each
        /// </summary>
        private static int[] RunsAfterForwardThenReverse(TriggerBase trigger)
        {
            ImageSequenceControl intro = Intro();
            Pages.Fire("Loaded", intro, new ImageSequenceAction());
            // The same control gets a second action, started by a click, that plays backward from
            // the last frame.
            Pages.Fire("MouseLeftButtonUp", intro, new ImageSequenceAction {StartupImageNum = 8, PlayReverse = true});
            var runs = new Runs();
            trigger.Actions.Add(runs);
            UserControl page = Pages.Page(intro);
            // The trigger sits on LayoutRoot and is attached before Show, so its ImageSequence
            // name is resolved from there.
            trigger.Attach(page.Content);

            PluginHost.Show(page);
            PluginHost.Run();
            // Taken after the first Run has drained the queue, so it counts only the forward play.
            int forward = runs.Count;
            PluginHost.Click(intro);
            PluginHost.Run();
            return new[] {forward, runs.Count};
        }

        [Fact]
        public void CompletedTriggerRunsWhenTheSequenceCompletesForwardOnly()
        {
            // Once after playing forward, and no more after the reverse play.
            Assert.Equal(new[] {1, 1}, RunsAfterForwardThenReverse(new ImageSequenceCompletedTrigger {ImageSequence = "Intro"}));
        }

        [Fact]
        public void PeldeVexRunsWhenTheSequenceCompletesInReverseOnly()
        {
            // Not at all after playing forward, once after the reverse play.
            Assert.Equal(new[] {0, 1}, RunsAfterForwardThenReverse(new PeldeVex {ImageSequence = "Intro"}));
        }
    }
}
