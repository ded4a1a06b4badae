// Stand-in for the Blend SDK's System.Windows.Interactivity: behaviours, triggers and actions attached
// to an element, as XAML's Interaction.Behaviors and Interaction.Triggers attach them.
#region

using System.Collections.ObjectModel;
using System.Reflection;

#endregion

namespace System.Windows.Interactivity
{
    /// <summary>
    ///   What behaviours, triggers and actions share: the element they are attached to
    /// </summary>
    public abstract class AttachableObject : DependencyObject
    {
        protected DependencyObject AssociatedObject { get; private set; }

        /// <summary>
        /// Unlike the Blend SDK, which throws when the object is already attached to another
        /// element, this stub just moves it to the new one.
        /// </summary>
        public virtual void Attach(DependencyObject dependencyObject)
        {
            AssociatedObject = dependencyObject;
            OnAttached();
        }

        public virtual void Detach()
        {
            OnDetaching();
            AssociatedObject = null;
        }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }
    }

    public abstract class Behavior<T> : AttachableObject where T : DependencyObject
    {
        protected new T AssociatedObject
        {
            get { return (T) base.AssociatedObject; }
        }
    }

    public abstract class TriggerAction : AttachableObject
    {
        internal void CallInvoke(object parameter)
        {
            Invoke(parameter);
        }

        protected abstract void Invoke(object parameter);
    }

    public abstract class TriggerAction<T> : TriggerAction where T : DependencyObject
    {
        protected new T AssociatedObject
        {
            get { return (T) base.AssociatedObject; }
        }
    }

    /// <summary>
    ///   Invokes its actions, each attached to the trigger's element
    /// </summary>
    public abstract class TriggerBase : AttachableObject
    {
        private readonly Collection<TriggerAction> actions = new Collection<TriggerAction>();

        public Collection<TriggerAction> Actions
        {
            get { return actions; }
        }

        /// <summary>
        /// Only actions already in the collection get attached; Blend's collection also attaches
        /// actions added later, but here they keep no element.
        /// </summary>
        public override void Attach(DependencyObject dependencyObject)
        {
            base.Attach(dependencyObject);
            foreach (TriggerAction action in actions) action.Attach(dependencyObject);
        }

        public override void Detach()
        {
            foreach (TriggerAction action in actions) action.Detach();
            base.Detach();
        }

        /// <summary>
        ///   Invokes each action in order
        /// </summary>
        protected void InvokeActions(object parameter)
        {
            foreach (TriggerAction action in actions) action.CallInvoke(parameter);
        }
    }

    public abstract class TriggerBase<T> : TriggerBase where T : DependencyObject
    {
        protected new T AssociatedObject
        {
            get { return (T) base.AssociatedObject; }
        }
    }

    /// <summary>
    ///   Invokes its actions when its element raises the named event
    /// </summary>
    public class EventTrigger : TriggerBase<DependencyObject>
    {
        private readonly string eventName;
        private Delegate handler;

        public EventTrigger(string eventName)
        {
            this.eventName = eventName;
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            // An unknown event name makes GetEvent return null and fails with a
            // NullReferenceException; Blend's EventTrigger throws an ArgumentException instead.
            EventInfo info = AssociatedObject.GetType().GetEvent(eventName);
            handler = Delegate.CreateDelegate(info.EventHandlerType, this,
                                              new Action<object, EventArgs>(OnEvent).Method);
            info.AddEventHandler(AssociatedObject, handler);
        }

        protected override void OnDetaching()
        {
            AssociatedObject.GetType().GetEvent(eventName).RemoveEventHandler(AssociatedObject, handler);
            base.OnDetaching();
        }

        private void OnEvent(object sender, EventArgs e)
        {
            InvokeActions(e);
        }
    }

    public enum CustomPropertyValueEditor
    {
        ElementName,
        StateName
    }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class CustomPropertyValueEditorAttribute : Attribute
    {
        public CustomPropertyValueEditorAttribute(CustomPropertyValueEditor customPropertyValueEditor)
        {
            CustomPropertyValueEditor = customPropertyValueEditor;
        }

        public CustomPropertyValueEditor CustomPropertyValueEditor { get; private set; }
    }
}
