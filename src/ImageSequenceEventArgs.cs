/*
 * Tells Completed handlers whether playback ended running backward past the start (true) or
 * forward past the end (false).
 */
#region

using System;

#endregion

namespace RalleRo
{
    public class ImageSequenceEventArgs : EventArgs
    {
        public bool ReverseCompleted { get; set; }

        public ImageSequenceEventArgs(bool reverseCompleted)
        {
            ReverseCompleted = reverseCompleted;
        }
    }
}
