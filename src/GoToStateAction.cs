/*
 * Moves a control to a named visual state when its trigger fires. Invoke queues the work on the
 * associated element's dispatcher. FindTargetElement then climbs the Parent chain to the first
 * element that declares visual state groups, and returns that element's Control parent or the
 * element itself. Only a Control result gets the state change, animated unless UseTransitions is
 * cleared.
 */
#region

using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

#endregion

namespace RalleRo
{
    /// <summary>
    ///   Changes to a visual state
    /// </summary>
    [Description("Changes to a visual state")]
    public class GoToStateAction : TriggerAction<FrameworkElement>
    {
        /// <summary>
        /// Backing store for UseTransitions; it defaults to true, so state changes animate unless
        /// it is set to false.
        /// </summary>
        public static readonly DependencyProperty UseTransitionsProperty =
            DependencyProperty.Register("UseTransitions", typeof (bool),
                                        typeof (GoToStateAction), new PropertyMetadata(true));

        /// <summary>
        ///   Gets or sets the name of the state to change to
        /// </summary>
        [Category("Common Properties")]
        [Description("Gets or sets the name of the state to change to")]
        [CustomPropertyValueEditor(CustomPropertyValueEditor.StateName)]
        public string StateName { get; set; }

        /// <summary>
        ///   Gets or sets a value specifying whether to animate the transition
        /// </summary>
        [Category("Common Properties")]
        [Description("Gets or sets a value specifying whether to animate the transition")]
        public bool UseTransitions
        {
            get { return (bool) GetValue(UseTransitionsProperty); }
            set { SetValue(UseTransitionsProperty, value); }
        }

        protected override void OnAttached()
        {
            base.OnAttached();
        }

        /// <summary>
        /// The lookup and state change run later on the dispatcher, not inside the trigger's own
        /// event, and StateName and UseTransitions are read when the queued delegate runs.
        /// </summary>
        protected override void Invoke(object parameter)
        {
            AssociatedObject.Dispatcher.BeginInvoke(delegate
                                                        {
                                                            // A null result, or an element that is not a
                                                            // Control, leaves the state unchanged.
                                                            Control target = FindTargetElement(AssociatedObject) as Control;
                                                            if (target != null)
                                                                VisualStateManager.GoToState(target, StateName,
                                                                                             UseTransitions);
                                                        });
        }

        internal static FrameworkElement FindTargetElement(FrameworkElement element)
        {
            while (element != null)
            {
                var groups = VisualStateManager.GetVisualStateGroups(element);
                if (groups != null && groups.Count > 0)
                {
                    // Groups declared on an element whose parent is a Control are treated as that
                    // control's states, so the parent is returned; otherwise the element holding
                    // the groups is returned.
                    Control parentControl = element.Parent as Control;
                    if (parentControl != null) return parentControl;
                    return element;
                }
                element = element.Parent as FrameworkElement;
            }
            // Reached when no ancestor declares any groups.
            return null;
        }
    }
}
