#region

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using RalleRo;
using Xunit;

#endregion

// The tests share the one host, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RalleRo.Tests
{
    public class ImageSequenceTests
    {
        /// <summary>
        ///   A sequence named Intro from the given first frame (frames/img001.png is 4 x 3 pixels) to
        ///   frames/img008.png
        /// </summary>
        internal static ImageSequenceControl Intro(string firstFrame = "frames/img001.png")
        {
            return new ImageSequenceControl
                       {
                           Name = "Intro",
                           FirstFrameSource = new BitmapImage(new Uri(firstFrame, UriKind.Relative)),
                           LastFrameSource = new BitmapImage(new Uri("frames/img008.png", UriKind.Relative))
                       };
        }

        /// <summary>
        ///   A page as Blend builds it: a UserControl named Page whose LayoutRoot holds the elements
        /// </summary>
        internal static UserControl Page(params UIElement[] elements)
        {
            var layoutRoot = new Canvas {Name = "LayoutRoot"};
            foreach (UIElement element in elements) layoutRoot.Children.Add(element);
            return new UserControl {Name = "Page", Content = layoutRoot};
        }

        [Fact]
        public void LoadsEveryFrameIntoAFilmStripUnderAOneFrameClip()
        {
            ImageSequenceControl intro = Intro();
            PluginHost.Show(Page(intro));

            var frame = (Canvas) intro.Content;
            var film = (Canvas) frame.Children[0];
            Assert.Equal(8, film.Children.Count);
            Assert.Equal(new Rect(0, 0, 4, 3), ((RectangleGeometry) frame.Clip).Rect);
            for (int k = 1; k < 8; k++)
            {
                var image = (Image) film.Children[k];
                Assert.Equal(k * 3.0, image.GetValue(Canvas.TopProperty));
                Assert.Equal("frames/img00" + (k + 1) + ".png", ((BitmapImage) image.Source).UriSource.OriginalString);
            }
        }
    }
}
