/*
 * Menus for creating new report profiles. A context menu and a menu-bar menu both take their items
 * from CreateMenuItems, which builds one AddItem command entry for each report type. The context
 * menu rebuilds its items when it loads and each time it opens, while the menu-bar menu builds
 * them once in its constructor.
 */
using System.Collections.Generic;
using QuabeNix.Bars;
using QuabeNix.Controls;
using QuabeNix.DevEx;
using QuabeNix.QuaneVik;
using QuabeNix.QuaneVik.Commands;

namespace QuabeNix.QuaneVik.Preferences
{
    internal class NewReportDefinitionPopupMenu : AAContextMenu
    {
        internal NewReportDefinitionPopupMenu()
            : base()
        {
            this.Loaded += this.OnLoaded;
            this.ContextMenuOpening += this.OnContextMenuOpening;
        }

        private void OnContextMenuOpening(object sender, System.Windows.Controls.ContextMenuEventArgs contextMenuEventArgs)
        {
            // A fresh list of item instances is assigned each time the menu opens.
            this.ItemsSource = NewReportDefinitionMenuItem.CreateMenuItems();
        }

        private void OnLoaded(object sender, System.Windows.RoutedEventArgs routedEventArgs)
        {
            this.ItemsSource = NewReportDefinitionMenuItem.CreateMenuItems();
        }
    }

    internal class AddReportDefinitionTypeMenu : MenuBarMenu
    {
        public AddReportDefinitionTypeMenu()
        {
            this.Text = "New Report Profile";

            this.ItemsSource = NewReportDefinitionMenuItem.CreateMenuItems();

        }
    }

    internal class NewReportDefinitionMenuItem : CommandMenuBarItem
    {
        private NewReportDefinitionMenuItem(string reportType)
            : base(ConsoleCommands.AddItem, reportType)
        {
            // The report type string given to the base constructor is also set as the command
            // parameter, so running the item passes "Deployment Report" or "Schedule Report" to
            // ConsoleCommands.AddItem.
            this.CommandParameter = reportType;
        }

        public static IEnumerable<NewReportDefinitionMenuItem> CreateMenuItems()
        {
            return new List<NewReportDefinitionMenuItem>
                {
                    new NewReportDefinitionMenuItem("Deployment Report"),
                    new NewReportDefinitionMenuItem("Schedule Report"),
                };
        }
    }

}
