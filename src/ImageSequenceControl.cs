/*
 * Plays a numbered series of frame images as a flipbook. On first load it reads the numbers in the
 * first and last frame URIs, builds every frame between them as Images stacked down one canvas,
 * and clips the outer canvas to a single frame. A Storyboard with no animations serves as the
 * clock: each Completed moves the strip up to the frame for the current tick and restarts it. This
 * goes on until the frame passes the end or the tick index drops below zero, which raises
 * Completed. Play sets the starting index after Delay milliseconds.
 */
#region

using System;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Resources;

#endregion

namespace RalleRo
{
    public class ImageSequenceControl : UserControl
    {
        private int numberOfImages;
        private string ffs; //first frame source (of the whole sequence)
        private string lfs; //last frame source (of the whole sequence)
        private double imageHeight;
        private double imageWidth;

        /// <summary>
        ///   Gets or sets the speed the image sequence should be played at
        /// </summary>
        [Description("Gets or sets the speed the image sequence should be played at")]
        [Category("Common Properties")]
        public double SpeedValue
        {
            get { return speedValue; }
            set { speedValue = value; }
        }

        /// <summary>
        ///   Gets or sets the ImageSource for the first frame in the image sequence
        /// </summary>
        [Category("Common Properties")]
        [Description("Gets or sets the ImageSource for the first frame in the image sequence")]
        public ImageSource FirstFrameSource
        {
            get { return firstFrameSource; }
            set { firstFrameSource = value; }
        }

        /// <summary>
        ///   Gets or sets the ImageSource for the last frame in the image sequence
        /// </summary>
        [Description("Gets or sets the ImageSource for the last frame in the image sequence")]
        [Category("Common Properties")]
        public ImageSource LastFrameSource
        {
            get { return lastFrameSource; }
            set { lastFrameSource = value; }
        }

        private string formatter = "0";
        private Canvas myFrame = new Canvas();
        private Canvas myFilm = new Canvas();
        private Storyboard sb = new Storyboard();

        /// <summary>
        /// Frames advanced per tick: at 0.6 the frame is floor(index * 0.6), so ticks 0 to 5 show
        /// frames 0, 0, 1, 1, 2, 3.
        /// </summary>
        private double speedValue = 0.6;
        private int index = 0;
        private double currentFrame = 0;

        private ImageSource firstFrameSource;
        private ImageSource lastFrameSource;
        private int firstImageNum = 0;
        private int offsetTop = 0;
        internal int Delay;
        internal int StartupImageNum = 0; //number of the image to start playing sequence form
        internal bool PlayReverse = false; //Should play in reverse
        public event EventHandler<ImageSequenceEventArgs> Completed;

        public ImageSequenceControl()
        {
            Loaded += ImageSequenceControl_Loaded;
        }

        private void ImageSequenceControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The strip is built once; Loaded comes again whenever the control is put back in the tree.
            Loaded -= ImageSequenceControl_Loaded;
            Content = myFrame;
            myFrame.Children.Add(myFilm);

            sb = new Storyboard();
            Resources.Add("sb", sb);
            sb.Completed += sb_Completed;

            var image = new Image();
            image.Source = FirstFrameSource;
            myFilm.Children.Add(image);

            ffs = ((BitmapImage)firstFrameSource).UriSource.ToString();

            // Takes the first digit run that contains a nonzero digit, keeping its leading zeros:
            // a URI ending frame0001.png gives "0001" and firstImageNum 1.
            string firstNum = Regex.Match(ffs, "0*[1-9][0-9]*").Value;
            firstImageNum = Convert.ToInt16(firstNum);

            lfs = ((BitmapImage)lastFrameSource).UriSource.ToString();
            string lastNum = Regex.Match(lfs, "0*[1-9][0-9]*").Value;
            // With a last frame of frame0120.png this is 120 - 1 + 1 = 120 frames.
            numberOfImages = Convert.ToInt16(lastNum) - firstImageNum + 1;

            // Adds one zero per digit of the last number, so "0120" gives the format "0000" and
            // frame 7 is written "0007".
            int lastNumLength = lastNum.Length;
            for (int i = 1; i < lastNumLength; i++)
            {
                formatter += "0";
            }

            imageHeight = ((BitmapImage)firstFrameSource).PixelHeight;
            imageWidth = ((BitmapImage)firstFrameSource).PixelWidth;

            // Each later frame URI is the first URI with its number text swapped; frame i sits i -
            // firstImageNum frame heights down the strip.
            for (int i = firstImageNum + 1; i <= Convert.ToInt16(lastNum); i++)
            {
                string fs = ffs.Replace(firstNum, i.ToString(formatter));
                Image frameImage = new Image();
                frameImage.Source = new BitmapImage(new Uri(fs, UriKind.Relative));
                frameImage.SetValue(Canvas.TopProperty, ++offsetTop * imageHeight);
                myFilm.Children.Add(frameImage);
            }

            RectangleGeometry r = new RectangleGeometry();
            r.Rect = new Rect(0, 0, imageWidth, imageHeight);
            myFrame.Clip = r;
        }

        public void Play()
        {
            UIHelper.SetTimeout(Delay, () =>
            {
                // Converts the 1-based StartupImageNum to a tick index: start 4 at speed 0.6 gives
                // ceil(3 / 0.6) = 5, and floor(5 * 0.6) = 3 is the fourth frame.
                index = (int)Math.Ceiling((StartupImageNum - 1) / SpeedValue);
                sb.Begin();
            });
        }

        private void sb_Completed(object sender, EventArgs e)
        {
            currentFrame = Math.Floor(index * SpeedValue);
            if (currentFrame < numberOfImages && index >= 0)
            {
                myFilm.SetValue(Canvas.TopProperty, currentFrame * -imageHeight);
                sb.Begin();
            }
            else
            {
                // For 120 frames at 0.6, forward play stops at index 200, where floor(200 * 0.6) =
                // 120 raises Completed(false). Reverse play stops when the index reaches -1, which
                // raises Completed(true).
                sb.Stop();
                if (currentFrame >= numberOfImages)
                {
                    if (Completed != null)
                        Completed(this, new ImageSequenceEventArgs(false));
                }
                if (index <= 0)
                {
                    if (Completed != null)
                        Completed(this, new ImageSequenceEventArgs(true));
                }

                // The index is reset for the next Play, and returning here skips the step below.
                index = (int)Math.Ceiling((StartupImageNum - 1) / SpeedValue);
                return;
            }

            // PlayReverse is read on every tick, so changing it during play turns the index
            // around.
            if (!PlayReverse)
                index = index + 1;
            else index = index - 1;
        }
    }
}
