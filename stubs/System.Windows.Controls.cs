// Stand-in for the Silverlight plug-in's System.Windows.Controls: only what src/ calls.
#region

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Media;

#endregion

namespace System.Windows.Controls
{
    public abstract class Control : FrameworkElement
    {
        private bool isEnabled = true;

        /// <summary>
        ///   Whether the control takes clicks; true by default
        /// </summary>
        public bool IsEnabled
        {
            get { return isEnabled; }
            set { isEnabled = value; }
        }
    }

    public class UserControl : Control
    {
        private readonly ResourceDictionary resources = new ResourceDictionary();
        private UIElement content;

        /// <summary>
        ///   The control's root element
        /// </summary>
        public UIElement Content
        {
            get { return content; }
            set
            {
                content = value;
                Adopt(value);
            }
        }

        public ResourceDictionary Resources
        {
            get { return resources; }
        }

        internal override IEnumerable<UIElement> LogicalChildren()
        {
            if (content != null) yield return content;
        }
    }

    public class Canvas : FrameworkElement
    {
        public static readonly DependencyProperty TopProperty =
            DependencyProperty.Register("Top", typeof (double), typeof (Canvas), new PropertyMetadata(0.0));

        private readonly UIElementCollection children;

        public Canvas()
        {
            children = new UIElementCollection(this);
        }

        public UIElementCollection Children
        {
            get { return children; }
        }

        internal override IEnumerable<UIElement> LogicalChildren()
        {
            return children;
        }
    }

    /// <summary>
    ///   A panel's children; each one added gets the panel as its parent
    /// </summary>
    public class UIElementCollection : Collection<UIElement>
    {
        private readonly FrameworkElement owner;

        internal UIElementCollection(FrameworkElement owner)
        {
            this.owner = owner;
        }

        /// <summary>
        /// Unlike Silverlight, which throws when the element already has a parent, this stub adds
        /// it anyway and just sets its Parent to this panel.
        /// </summary>
        protected override void InsertItem(int index, UIElement item)
        {
            base.InsertItem(index, item);
            owner.Adopt(item);
        }
    }

    public class Image : FrameworkElement
    {
        public ImageSource Source { get; set; }
    }
}
