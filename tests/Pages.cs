#region

using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using System.Windows.Media.Animation;
using Xunit;

#endregion

// The tests share the one host, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RalleRo.Tests
{
    /// <summary>
    ///   Builds pages as a designer does in Blend
    /// </summary>
    internal static class Pages
    {
        /// <summary>
        ///   A UserControl named Page whose LayoutRoot holds the elements
        /// </summary>
        internal static UserControl Page(params UIElement[] elements)
        {
            var layoutRoot = new Canvas {Name = "LayoutRoot"};
            foreach (UIElement element in elements) layoutRoot.Children.Add(element);
            return new UserControl {Name = "Page", Content = layoutRoot};
        }

        /// <summary>
        ///   Fires the action when the element raises the event, as Interaction.Triggers does
        /// </summary>
        internal static void Fire(string eventName, FrameworkElement element, TriggerAction action)
        {
            var trigger = new EventTrigger(eventName);
            trigger.Actions.Add(action);
            trigger.Attach(element);
        }

        /// <summary>
        ///   Gives the element one visual state group with the named states
        /// </summary>
        internal static void AddStates(FrameworkElement element, params string[] names)
        {
            var group = new VisualStateGroup();
            foreach (string name in names) group.States.Add(new VisualState {Name = name, Storyboard = new Storyboard()});
            VisualStateManager.GetVisualStateGroups(element).Add(group);
        }

        /// <summary>
        ///   The current state of the control's root element's group, and whether it is enabled
        /// </summary>
        internal static string Shown(UserControl control)
        {
            VisualState state = VisualStateManager.GetVisualStateGroups((FrameworkElement) control.Content)[0].CurrentState;
            return (state == null ? "none" : state.Name) + (control.IsEnabled ? ", enabled" : ", disabled");
        }
    }
}
