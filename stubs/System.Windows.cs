// Stand-in for the Silverlight plug-in's System.Windows: only what src/ calls, and the host's part
// (PluginHost) that a page needs to be shown, clicked and run.
#region

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

#endregion

namespace System.Windows
{
    /// <summary>
    ///   Holds dependency property values; unset ones read as the property's default
    /// </summary>
    public class DependencyObject
    {
        private readonly Dictionary<DependencyProperty, object> values = new Dictionary<DependencyProperty, object>();

        /// <summary>
        ///   The one dispatcher of the page
        /// </summary>
        public Dispatcher Dispatcher
        {
            get { return Dispatcher.Current; }
        }

        public object GetValue(DependencyProperty dp)
        {
            object value;
            return values.TryGetValue(dp, out value) ? value : dp.DefaultValue;
        }

        public void SetValue(DependencyProperty dp, object value)
        {
            values[dp] = value;
        }
    }

    public class DependencyProperty
    {
        private DependencyProperty(object defaultValue)
        {
            DefaultValue = defaultValue;
        }

        internal object DefaultValue { get; private set; }

        public static DependencyProperty Register(string name, Type propertyType, Type ownerType,
                                                  PropertyMetadata typeMetadata)
        {
            return new DependencyProperty(typeMetadata.DefaultValue);
        }
    }

    public class PropertyMetadata
    {
        public PropertyMetadata(object defaultValue)
        {
            DefaultValue = defaultValue;
        }

        public object DefaultValue { get; private set; }
    }

    public class ResourceDictionary : Dictionary<object, object>
    {
    }

    public class RoutedEventArgs : EventArgs
    {
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public struct Rect
    {
        public Rect(double x, double y, double width, double height)
            : this()
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public double X { get; private set; }
        public double Y { get; private set; }
        public double Width { get; private set; }
        public double Height { get; private set; }
    }

    public abstract class UIElement : DependencyObject
    {
        public Media.Geometry Clip { get; set; }

        public event MouseButtonEventHandler MouseLeftButtonUp;

        internal void RaiseMouseLeftButtonUp()
        {
            if (MouseLeftButtonUp != null) MouseLeftButtonUp(this, new MouseButtonEventArgs());
        }
    }

    /// <summary>
    ///   An element of the page's tree, with a name and a parent
    /// </summary>
    public abstract class FrameworkElement : UIElement
    {
        public string Name { get; set; }

        public DependencyObject Parent { get; private set; }

        public event RoutedEventHandler Loaded;

        /// <summary>
        ///   Finds the named element among this element and its descendants, nearest first, then in
        ///   the whole tree from its root; null when no element has that name
        /// </summary>
        public object FindName(string name)
        {
            FrameworkElement root = this;
            while (root.Parent is FrameworkElement) root = (FrameworkElement) root.Parent;
            return Tree().Concat(root.Tree()).FirstOrDefault(element => element.Name == name);
        }

        /// <summary>
        ///   This element and its descendants, nearest first
        /// </summary>
        internal IEnumerable<FrameworkElement> Tree()
        {
            var queue = new Queue<FrameworkElement>();
            queue.Enqueue(this);
            while (queue.Count > 0)
            {
                FrameworkElement element = queue.Dequeue();
                yield return element;
                foreach (UIElement child in element.LogicalChildren())
                {
                    if (child is FrameworkElement) queue.Enqueue((FrameworkElement) child);
                }
            }
        }

        internal virtual IEnumerable<UIElement> LogicalChildren()
        {
            return Enumerable.Empty<UIElement>();
        }

        internal void Adopt(UIElement child)
        {
            var element = child as FrameworkElement;
            if (element != null) element.Parent = this;
        }

        internal void RaiseLoaded()
        {
            if (Loaded != null) Loaded(this, new RoutedEventArgs());
        }
    }

    public class Application
    {
        private static readonly Application current = new Application();

        public static Application Current
        {
            get { return current; }
        }

        public UIElement RootVisual { get; internal set; }
    }

    /// <summary>
    ///   The plug-in's part: shows a page, clicks an element and runs the page's loop
    /// </summary>
    public static class PluginHost
    {
        /// <summary>
        ///   Makes the page the root visual, then raises Loaded once on every element of its tree
        /// </summary>
        public static void Show(FrameworkElement page)
        {
            Application.Current.RootVisual = page;
            foreach (FrameworkElement element in page.Tree().ToList()) element.RaiseLoaded();
        }

        /// <summary>
        ///   Raises MouseLeftButtonUp on the element, unless it is a disabled Control
        /// </summary>
        public static void Click(UIElement element)
        {
            var control = element as Control;
            if (control == null || control.IsEnabled) element.RaiseMouseLeftButtonUp();
        }

        /// <summary>
        ///   Runs the loop until nothing is queued, timed or playing
        /// </summary>
        public static void Run()
        {
            Dispatcher.Current.Run();
        }
    }

    public class VisualState
    {
        public string Name { get; set; }

        public Media.Animation.Storyboard Storyboard { get; set; }
    }

    public class VisualStateGroup
    {
        private readonly Collection<VisualState> states = new Collection<VisualState>();

        public Collection<VisualState> States
        {
            get { return states; }
        }

        public VisualState CurrentState { get; internal set; }
    }

    public static class VisualStateManager
    {
        private static readonly DependencyProperty VisualStateGroupsProperty =
            DependencyProperty.Register("VisualStateGroups", typeof (Collection<VisualStateGroup>),
                                        typeof (VisualStateManager), new PropertyMetadata(null));

        /// <summary>
        ///   The element's visual state groups, made empty on first use
        /// </summary>
        public static Collection<VisualStateGroup> GetVisualStateGroups(FrameworkElement obj)
        {
            var groups = (Collection<VisualStateGroup>) obj.GetValue(VisualStateGroupsProperty);
            if (groups == null) obj.SetValue(VisualStateGroupsProperty, groups = new Collection<VisualStateGroup>());
            return groups;
        }

        /// <summary>
        ///   Moves the control into the state of that name in the groups of its root element, and
        ///   begins the state's storyboard; false when no group has that state
        /// </summary>
        public static bool GoToState(Control control, string stateName, bool useTransitions)
        {
            if (control == null) throw new ArgumentNullException("control");
            if (stateName == null) throw new ArgumentNullException("stateName");
            var userControl = control as UserControl;
            var root = userControl == null ? null : userControl.Content as FrameworkElement;
            if (root == null) return false;
            foreach (VisualStateGroup group in GetVisualStateGroups(root))
            {
                foreach (VisualState state in group.States)
                {
                    if (state.Name != stateName) continue;
                    group.CurrentState = state;
                    if (state.Storyboard != null) state.Storyboard.Begin();
                    return true;
                }
            }
            return false;
        }
    }
}
