/*
 * Starts an ImageSequenceControl when a trigger fires. Inside a dispatcher call its properties are
 * copied onto the control and then Play is called, which waits Delay milliseconds before starting
 * from StartupImageNum.
 */
#region

using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Interactivity;

#endregion

namespace RalleRo
{
    [Description("Starts playing ImageSequence")]
    public class ImageSequenceAction : TriggerAction<ImageSequenceControl>
    {
        /// <summary>
        /// Defaults to false; when true the control counts its tick index down instead of up.
        /// </summary>
        public static readonly DependencyProperty PlayReverseProperty =
            DependencyProperty.Register("PlayReverse", typeof(bool),
            typeof(ImageSequenceAction), new PropertyMetadata(false));

        /// <summary>
        /// A 1-based position in the sequence; the default 1 makes Play start at index 0, the first
        /// frame.
        /// </summary>
        public static readonly DependencyProperty StartupImageNumProperty =
            DependencyProperty.Register("StartupImageNum", typeof(int),
            typeof(ImageSequenceAction), new PropertyMetadata(1));

        /// <summary>
        /// Defines whether to play reverse from current frame
        /// </summary>
        [Category("Common Properties")]
        [Description("Defines whether to play reverse from current frame")]
        public bool PlayReverse
        {
            get { return (bool)GetValue(PlayReverseProperty); }
            set { SetValue(PlayReverseProperty, value); }
        }

        /// <summary>
        ///   Gets or sets the image number in the sequence to start playing from
        /// </summary>
        [Category("Common Properties")]
        [Description("Gets or sets the image number in the sequence to start playing from")]
        public int StartupImageNum
        {
            get { return (int) GetValue(StartupImageNumProperty); }
            set { SetValue(StartupImageNumProperty, value); }
        }

        /// <summary>
        ///   Delays the action
        /// </summary>
        [Category("Common Properties")]
        [Description("Delays the action")]
        public TimeSpan Delay { get; set; }

        protected override void OnAttached()
        {
            base.OnAttached();
        }

        protected override void Invoke(object parameter)
        {
            // The settings are copied before Play because Play reads Delay at once and
            // StartupImageNum when its timeout fires. The Delay TimeSpan becomes whole
            // milliseconds by truncation, so 1.5 s gives 1500 and 0.9 ms gives 0.
            AssociatedObject.Dispatcher.BeginInvoke(delegate
            {
                AssociatedObject.Delay = (int) Delay.TotalMilliseconds;
                AssociatedObject.StartupImageNum = StartupImageNum;
                AssociatedObject.PlayReverse = PlayReverse;
                AssociatedObject.Play();
            });
        }
    }
}
