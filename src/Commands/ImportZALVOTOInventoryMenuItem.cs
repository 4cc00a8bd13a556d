/*
 * Menu item that fires the console's ZALVOTO inventory import command with its own caption and
 * icon.
 */
using QuabeNix.Bars;
using QuabeNix.QuaneVik.Resources;

namespace QuabeNix.QuaneVik.Commands {
    internal sealed class ImportZALVOTOInventoryMenuItem : CommandMenuBarItem {
        public ImportZALVOTOInventoryMenuItem() : base(ConsoleCommands.ImportZALVOTOInventory, "ZALVOTO Inventory", ApplicationIcons.ZALVOTOInventory) {}
    }
}
