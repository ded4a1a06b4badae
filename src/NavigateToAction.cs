#region

using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;
using System.Windows.Media.Animation;

#endregion

namespace RalleRo
{
    /// <summary>
    /// Menu item that goes to Url when clicked, shows the active state for the current page, and
    /// turns off the other active items.
    /// </summary>
    public class NavigateToAction : Behavior<Control>
    {
        public static readonly DependencyProperty UriProperty =
            DependencyProperty.Register("Uri", typeof (Uri),
                                            typeof (NavigateToAction), new PropertyMetadata(new Uri("", UriKind.RelativeOrAbsolute)));

        private string curState;

        protected override void OnAttached()
        {
            base.OnAttached();

            AssociatedObject.MouseLeftButtonUp += AssociatedObject_MouseLeftButtonUp;
            AssociatedObject.Loaded += AssociatedObject_Loaded;

            // Clicked is static, so every attached instance hears every click, including its own.
            Clicked += NavigateToAction_Clicked;

            curState = InactiveStateName;
        }

        public static event EventHandler<ItemClickedEventArgs> Clicked;

        private void NavigateToAction_Clicked(object sender, ItemClickedEventArgs e)
        {
            // Only the item that was active before, and is not the one just clicked, goes back to
            // inactive and is enabled again.
            if (e.itemName != AssociatedObject.Name && curState == ActiveStateName)
            {
                VisualStateManager.GoToState(AssociatedObject, InactiveStateName, false);
                AssociatedObject.IsEnabled = true;
            }
        }

        private void Menu_Loaded(object sender, EventArgs e)
        {
            // Marks this item active when the page address contains Url. The empty default Url
            // would match any address, so it is excluded here.
            if (HtmlPage.Document.DocumentUri.OriginalString.Contains(Url.OriginalString) &&
                Url.OriginalString != "")
            {
                VisualStateManager.GoToState(AssociatedObject, ActiveStateName, false);
                // A "#" item stays clickable while active, because clicking it does not leave the
                // page.
                if (Url.ToString() == "#") AssociatedObject.IsEnabled = true;
                else AssociatedObject.IsEnabled = false;

                curState = ActiveStateName;
            }
        }

        /// <summary>
        /// Waits until the root element's loading state storyboard completes before checking the
        /// active page.
        /// </summary>
        private void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
        {
            // Wired once; Loaded comes again whenever the item is put back in the tree.
            AssociatedObject.Loaded -= AssociatedObject_Loaded;
            FrameworkElement root = Application.Current.RootVisual as FrameworkElement;
            AddStateCompletedEventHandler(root.FindName(RootElement) as FrameworkElement,
                                          RootElementStateName, Menu_Loaded);
        }

        /// <summary>
        ///   Finds and returns the Storyboard for the indicated state in the given Control
        /// </summary>
        public Storyboard GetStoryboardForState(FrameworkElement control, string stateName)
        {
            Storyboard sb = null;

            // Only looks for state groups on a child named "LayoutRoot". If the same state name
            // appears in more than one group, the last match wins.
            FrameworkElement root = control.FindName("LayoutRoot") as FrameworkElement;

            var groups = VisualStateManager.GetVisualStateGroups(root); //for each group (Common, MouseEvents, etc.)

            foreach (VisualStateGroup group in groups)
            {
                foreach (VisualState state in group.States)
                {
                    //for each state (MouseOver, Pressed, etc.)
                    if (state.Name == stateName)
                    {
                        sb = state.Storyboard;
                    }
                }
            }
            return sb;
        }

        /// <summary>
        ///   Wire up a method to handle the Storyboard.Completed event for the stateName.
        /// </summary>
        public void AddStateCompletedEventHandler(FrameworkElement control, string stateName, EventHandler stateChanged)
        {
            var sb = GetStoryboardForState(control, stateName);
            if (sb != null && null != stateChanged)
            {
                // Keeps the storyboard as the sender but replaces the event arguments with an
                // empty EventArgs.
                sb.Completed += (s, e) => stateChanged(s, new EventArgs());
            }
        }

        private void AssociatedObject_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            VisualStateManager.GoToState(AssociatedObject, ActiveStateName, false);
            curState = ActiveStateName;
            // A "#" Url only marks the item active and does not navigate.
            if (Url.ToString() != "#")
            {
                HtmlPage.Window.Navigate(Url);
            }
            AssociatedObject.IsEnabled = false;

            // Raised after this item has become active, so the other items can turn themselves
            // off.
            Clicked(sender, new ItemClickedEventArgs(AssociatedObject.Name));
        }

        /// <summary>
        ///   Gets or sets Url to navigate
        /// </summary>
        [Category("Common Properties")]
        [Description("Gets or sets Url to navigate")]
        public Uri Url
        {
            get { return (Uri) GetValue(UriProperty); }
            set { SetValue(UriProperty, value); }
        }

        /// <summary>
        ///   Gets or sets the name of the state for the item when the page it is linked to is active
        /// </summary>
        [Description("Gets or sets the name of the state for the item when the page it is linked to is active")]
        [Category("Common Properties")]
        public string ActiveStateName { get; set; }

        /// <summary>
        ///   Gets or sets the name of the state for the item when the page it is linked to is inactive
        /// </summary>
        [Category("Common Properties")]
        [Description("Gets or sets the name of the state for the item when the page it is linked to is inactive")]
        public string InactiveStateName { get; set; }

        /// <summary>
        ///   Gets or sets the name of the state that the root element should go to before button is highlighted
        /// </summary>
        [Category("Common Properties")]
        [Description("Gets or sets the name of the state that the root element should go to before button is highlighted")]
        [CustomPropertyValueEditor(CustomPropertyValueEditor.StateName)]
        public string RootElementStateName { get; set; }

        /// <summary>
        ///   Gets or sets the name of the root element that contains the initial loading animation
        /// </summary>
        [Category("Common Properties")]
        [Description("Gets or sets the name of the root element that contains the initial loading animation")]
        [CustomPropertyValueEditor(CustomPropertyValueEditor.ElementName)]
        public string RootElement { get; set; }

        protected override void OnDetaching()
        {
            Clicked -= NavigateToAction_Clicked;
            AssociatedObject.MouseLeftButtonUp -= AssociatedObject_MouseLeftButtonUp;
            AssociatedObject.Loaded -= AssociatedObject_Loaded;
            base.OnDetaching();
        }
    }

    public class ItemClickedEventArgs : EventArgs
    {
        public string itemName;


        public ItemClickedEventArgs(string item)
        {
            this.itemName = item;
        }
    }
}
