/*
 * Defines the toolbar items for the redeploy and deploy-once commands, plus the "Link To" and
 * "Import" target menus. Each command item passes a command, a caption and an icon to its base
 * class. Each target menu fills its ItemsSource from a static NewItems property. Its context-menu
 * counterpart reads that same property, so both places list the same entries in the same order.
 */
using System.Collections.Generic;
using QuabeNix.Bars;
using QuabeNix.General;

namespace QuabeNix.QuaneVik.Commands
{
    internal sealed class RedeployToFailedMenuItem : CommandMenuBarItem
    {
        public RedeployToFailedMenuItem() :
            base(
                ConsoleCommands.RedeployToFailed,
                "Redeploy to Failed Computers",
                ApplicationIcons.RetryFailed)
        {
        }
    }

    internal sealed class StartDeploymentMenuItem : CommandMenuBarItem
    {
        public StartDeploymentMenuItem() :
            base(
                ConsoleCommands.StartDeployment,
                "Deploy Once",
                ApplicationIcons.DeploymentAdd)
        {
        }
    }

    internal sealed class TargetsAddLinkMenu : MenuBarMenu
    {
        public TargetsAddLinkMenu()
        {
            Text = "Link To";
            ItemsSource = NewItems;
        }

        /// <summary>
        /// Each read builds a new list of new item objects, so the menu bar menu and the context
        /// menu never share instances. Adding an entry here changes both menus.
        /// </summary>
        internal static IEnumerable<object> NewItems
        {
            get
            {
                return new List<object>
                           {
                               new AddLinkActiveDirectoryMenuItem(),
                               new AddLinkZALVOTOInventoryMenuItem(),
                               new AddLinkSpiceworksGroupMenuItem(),
                               new AddLinkTargetListMenuItem(),
                           };
            }
        }
    }

    internal sealed class TargetAddLinkContextMenu : AAContextMenu
    {
        public TargetAddLinkContextMenu() 
        {
            // Reads the shared property, so this context menu gets its own fresh set of the four
            // link items.
            ItemsSource = TargetsAddLinkMenu.NewItems;
        }
    }

    internal sealed class TargetsImportMenu : MenuBarMenu
    {
        public TargetsImportMenu()
        {
            Text = "Import";
            ItemsSource = NewItems;
        }

        /// <summary>
        /// Like the link list, this builds new instances on every read. The six entries include a
        /// nested recent-files menu as the last item.
        /// </summary>
        internal static IEnumerable<object> NewItems
        {
            get
            {
                return new List<object>
                                  {
                                      new ImportActiveDirectoryMenuItem(),
                                      new ImportZALVOTOInventoryMenuItem(),
                                      new ImportSpiceworksMenuItem(),
                                      new ImportTargetListMenuItem(),
                                      new ImportFileMenuItem(),
                                      new ImportFileRecentMenu(),
                                  };
            }
        }
    }

    internal sealed class TargetImportContextMenu : AAContextMenu
    {
        public TargetImportContextMenu()
        {
            // Reads the shared property, giving this context menu its own instances of the same
            // six import entries.
            ItemsSource = TargetsImportMenu.NewItems;
        }
    }
}
