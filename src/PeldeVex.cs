/*
 * Fires its actions when a named ImageSequenceControl finishes playing in reverse, the counterpart
 * of ImageSequenceCompletedTrigger. It subscribes to the control's Completed event on the
 * associated element's first Loaded and unsubscribes when detached.
 */
#region

using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

#endregion

namespace RalleRo
{
    public class PeldeVex : TriggerBase<FrameworkElement>
    {
        /// <summary>
        ///   Gets or sets the name of the ImageSequenceControl
        /// </summary>
        [Description("Gets or sets the name of the ImageSequenceControl")]
        [Category("Common Properties")]
        [CustomPropertyValueEditor(CustomPropertyValueEditor.ElementName)]
        public string ImageSequence { get; set; }

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.Loaded += AssociatedObject_Loaded;
        }

        /// <summary>
        /// The control is found again by name because no reference is kept; a null lookup skips the
        /// unsubscribe.
        /// </summary>
        protected override void OnDetaching()
        {
            AssociatedObject.Loaded -= AssociatedObject_Loaded;
            var sequence = AssociatedObject.FindName(ImageSequence) as ImageSequenceControl;
            if (sequence != null) sequence.Completed -= ImageSequence_Completed;
            base.OnDetaching();
        }

        /// <summary>
        /// The lookup result is cast without a null check, so ImageSequence must name an
        /// ImageSequenceControl that FindName can reach when Loaded fires.
        /// </summary>
        private void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
        {
            // Wired once; Loaded comes again whenever the element is put back in the tree.
            AssociatedObject.Loaded -= AssociatedObject_Loaded;
            (AssociatedObject.FindName(ImageSequence) as ImageSequenceControl).Completed +=
                ImageSequence_Completed;
        }

        private void ImageSequence_Completed(object sender, ImageSequenceEventArgs e)
        {
            // ReverseCompleted is true when the tick index fell below zero, so forward completions
            // are ignored.
            if (e.ReverseCompleted)
            {
                InvokeActions(null);
            }
        }
    }
}
