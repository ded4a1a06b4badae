/*
 * Tests of the menu actions that build pages with Pages, show them on the single shared PluginHost
 * and run its loop before checking anything. After each run, a test reads every control's current
 * state and its enabled flag through Pages.Shown. ShowMenu opens an address before showing a page
 * with four NavigateToAction items. Some tests then click an item and run the loop again, and
 * check both the document address and the item states.
 */
#region

using System;
using System.Linq;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using Xunit;

#endregion

namespace RalleRo.Tests
{
    public class MenuTests
    {
        [Fact]
        public void GoToStateActionMovesTheNearestControlWithStates()
        {
            // The page root and the item root both have an "Active" state, so the expected results
            // show that each action moves only its own nearest control.
            var itemRoot = new Canvas {Name = "LayoutRoot"};
            Pages.AddStates(itemRoot, "Active");
            var item = new UserControl {Name = "Item", Content = itemRoot};
            UserControl page = Pages.Page(item);
            var layoutRoot = (FrameworkElement) page.Content;
            Pages.AddStates(layoutRoot, "Ready", "Active");
            Pages.Fire("Loaded", layoutRoot, new GoToStateAction {StateName = "Ready"});
            Pages.Fire("Loaded", itemRoot, new GoToStateAction {StateName = "Active"});
            // No control with states above the page itself: nothing to move
            Pages.Fire("Loaded", page, new GoToStateAction {StateName = "Ready"});

            PluginHost.Show(page);
            // The checks come after Run so that the Loaded triggers attached above have had their
            // chance to fire.
            PluginHost.Run();
            Assert.Equal("Ready, enabled", Pages.Shown(page));
            Assert.Equal("Active, enabled", Pages.Shown(item));
        }

        /// <summary>
        /// The item's root has Active and Inactive states, and the action names the "Page" element
        /// and its "Ready" state as its root. A null url leaves Url unset; this gives the Blank
        /// item.
        /// </summary>
        private static UserControl MenuItem(string name, string url)
        {
            var layoutRoot = new Canvas {Name = "LayoutRoot"};
            Pages.AddStates(layoutRoot, "Active", "Inactive");
            var item = new UserControl {Name = name, Content = layoutRoot};
            var action = new NavigateToAction
                             {
                                 ActiveStateName = "Active",
                                 InactiveStateName = "Inactive",
                                 RootElement = "Page",
                                 RootElementStateName = "Ready"
                             };
            if (url != null) action.Url = new Uri(url, UriKind.Relative);
            action.Attach(item);
            return item;
        }

        /// <summary>
        ///   Opens the address and shows a page that goes to its Ready state when loaded, with the
        ///   menu items Home, About, Top ("#") and Blank (no Url)
        /// </summary>
        private static UserControl[] ShowMenu(string address)
        {
            // The tests index the result in this order: 0 Home, 1 About, 2 Top, 3 Blank.
            UserControl[] items = {MenuItem("Home", "home"), MenuItem("About", "about"), MenuItem("Top", "#"), MenuItem("Blank", null)};
            UserControl page = Pages.Page(items);
            var layoutRoot = (FrameworkElement) page.Content;
            Pages.AddStates(layoutRoot, "Ready");
            Pages.Fire("Loaded", layoutRoot, new GoToStateAction {StateName = "Ready"});
            // The address is set before the page is shown, so it is in place when the items load.
            HtmlPage.Window.Navigate(new Uri(address));
            PluginHost.Show(page);
            PluginHost.Run();
            return items;
        }

        [Fact]
        public void OnPageLoadTheItemOfTheAddressIsActive()
        {
            UserControl[] items = ShowMenu("http://localhost/site/home");
            // Only Home matches "home", so it is Active and disabled; the other items are still in
            // no state.
            Assert.Equal(new[] {"Active, disabled", "none, enabled", "none, enabled", "none, enabled"}, items.Select(Pages.Shown));
        }

        [Fact]
        public void ClickedItemNavigatesAndTurnsTheActiveItemOff()
        {
            UserControl[] items = ShowMenu("http://localhost/site/home");
            PluginHost.Click(items[1]);
            PluginHost.Run();
            Assert.Equal("http://localhost/site/about", HtmlPage.Document.DocumentUri.ToString());
            // The click makes About active and disabled, and returns Home to Inactive and enabled.
            Assert.Equal(new[] {"Inactive, enabled", "Active, disabled", "none, enabled", "none, enabled"}, items.Select(Pages.Shown));
        }

        [Fact]
        public void HashItemIsActiveButEnabledAndItsClickDoesNotNavigate()
        {
            UserControl[] items = ShowMenu("http://localhost/site/#");
            // Top matches the "#" address but stays enabled; the click that follows must leave the
            // address unchanged.
            Assert.Equal(new[] {"none, enabled", "none, enabled", "Active, enabled", "none, enabled"}, items.Select(Pages.Shown));
            PluginHost.Click(items[2]);
            PluginHost.Run();
            Assert.Equal("http://localhost/site/#", HtmlPage.Document.DocumentUri.ToString());
        }
    }
}
