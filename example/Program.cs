/*
 * Builds one page in code and drives it through the stub plug-in host. The page's LayoutRoot holds
 * an Intro image sequence, played when it loads, a trigger that moves the page to Ready once that
 * sequence completes, and three menu items, each with its own navigate action. After pointing the
 * stub browser at args[2], it shows the page and runs the dispatcher loop until nothing is left,
 * then prints the film strip, the page state and the items. When a fourth argument names an item,
 * it clicks that item, runs the loop again and prints the new address. Fewer than three arguments
 * throw before anything is shown, and an unknown item name returns 1.
 */
#region

using System;
using System.Linq;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Interactivity;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

#endregion

namespace RalleRo.Example
{
    /// <summary>
    ///   Does the plug-in's part for one page built as a designer would in Blend: an intro sequence
    ///   that brings the page to its Ready state, and a menu. Arguments: first frame, last frame,
    ///   page address, and optionally the menu item to click.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            var layoutRoot = new Canvas {Name = "LayoutRoot"};
            // The states go on the page's content, not the page, because the stub's
            // VisualStateManager.GoToState and StateOf below both read the groups of a
            // UserControl's Content.
            AddStates(layoutRoot, "Ready");
            var page = new UserControl {Name = "Page", Content = layoutRoot};

            var intro = new ImageSequenceControl
                            {
                                Name = "Intro",
                                FirstFrameSource = new BitmapImage(new Uri(args[0], UriKind.Relative)),
                                LastFrameSource = new BitmapImage(new Uri(args[1], UriKind.Relative))
                            };
            intro.Completed += (sender, e) =>
                               Console.WriteLine("intro completed " + (e.ReverseCompleted ? "in reverse" : "forward"));
            var play = new EventTrigger("Loaded");
            play.Actions.Add(new ImageSequenceAction());
            // The trigger must be attached before PluginHost.Show, which raises Loaded only once
            // on each element present in the tree at that moment.
            play.Attach(intro);
            layoutRoot.Children.Add(intro);

            // ImageSequence is matched against the control's Name, so it must stay equal to
            // "Intro"; the tests expect this trigger to run after a forward completion only.
            var ready = new ImageSequenceCompletedTrigger {ImageSequence = "Intro"};
            ready.Actions.Add(new GoToStateAction {StateName = "Ready"});
            ready.Attach(layoutRoot);

            // The item names are what a fourth argument must match; "#" is the third item's
            // relative URL.
            UserControl[] items = {MenuItem("Home", "home"), MenuItem("About", "about"), MenuItem("Top", "#")};
            foreach (UserControl item in items) layoutRoot.Children.Add(item);

            // new Uri(string) accepts only an absolute address here, so a relative args[2] throws
            // UriFormatException.
            HtmlPage.Window.Navigate(new Uri(args[2]));
            PluginHost.Show(page);
            // Content is read only after Show, since the tests show the frame canvas and its film
            // strip exist once the control has loaded; the film is the first child, and the clip
            // is one frame's size.
            var frame = (Canvas) intro.Content;
            var film = (Canvas) frame.Children[0];
            Rect clip = ((RectangleGeometry) frame.Clip).Rect;
            Console.WriteLine("intro: {0} frames of {1} x {2}", film.Children.Count, clip.Width, clip.Height);
            // Run returns only when the dispatcher queue is empty, so playback and the storyboards
            // it started have finished by the next line.
            PluginHost.Run();
            // The film moves up one frame height per frame: with 3-pixel-high frames, showing the
            // eighth gives -21.
            Console.WriteLine("intro film offset: " + film.GetValue(Canvas.TopProperty));
            Console.WriteLine("page state: " + StateOf(page));
            PrintItems(items);
            if (args.Length < 4) return 0;

            // An exact, case-sensitive match on Name, so "home", the URL, does not find "Home".
            UserControl clicked = items.FirstOrDefault(item => item.Name == args[3]);
            if (clicked == null)
            {
                Console.WriteLine("the page has no menu item named " + args[3]);
                return 1;
            }
            Console.WriteLine("click " + clicked.Name);
            // Click does nothing for a disabled item, and the second Run lets whatever the click
            // queued finish before the address is read.
            PluginHost.Click(clicked);
            PluginHost.Run();
            Console.WriteLine("page address: " + HtmlPage.Document.DocumentUri);
            PrintItems(items);
            return 0;
        }

        /// <summary>
        ///   Gives the element one visual state group with the named states
        /// </summary>
        private static void AddStates(FrameworkElement element, params string[] names)
        {
            var group = new VisualStateGroup();
            // Each state gets an empty Storyboard rather than null, so GoToState begins one, which
            // in this host completes at the next frame.
            foreach (string name in names) group.States.Add(new VisualState {Name = name, Storyboard = new Storyboard()});
            // GetVisualStateGroups creates the collection on first use, so a fresh element needs
            // no setup; calling this twice would add a second group.
            VisualStateManager.GetVisualStateGroups(element).Add(group);
        }

        private static UserControl MenuItem(string name, string url)
        {
            var layoutRoot = new Canvas {Name = "LayoutRoot"};
            AddStates(layoutRoot, "Active", "Inactive");
            var item = new UserControl {Name = name, Content = layoutRoot};
            // RootElement and RootElementStateName are given as names and must match the page's
            // Name and its Ready state.
            new NavigateToAction
                {
                    Url = new Uri(url, UriKind.Relative),
                    ActiveStateName = "Active",
                    InactiveStateName = "Inactive",
                    RootElement = "Page",
                    RootElementStateName = "Ready"
                }.Attach(item);
            return item;
        }

        private static string StateOf(UserControl control)
        {
            // Only the first group is read; every control passed here has exactly one group from
            // AddStates, and one without groups would throw ArgumentOutOfRangeException.
            VisualState state = VisualStateManager.GetVisualStateGroups((FrameworkElement) control.Content)[0].CurrentState;
            // CurrentState stays null until some GoToState succeeds, which prints as "none".
            return state == null ? "none" : state.Name;
        }

        private static void PrintItems(UserControl[] items)
        {
            foreach (UserControl item in items)
                Console.WriteLine("{0}: {1}, {2}", item.Name, StateOf(item), item.IsEnabled ? "enabled" : "disabled");
        }
    }
}
