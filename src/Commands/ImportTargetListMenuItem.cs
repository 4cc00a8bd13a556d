/*
 * Menu item that fires the console's target list import command with its own caption and icon.
 */
using QuabeNix.Bars;
using QuabeNix.QuaneVik.Resources;

namespace QuabeNix.QuaneVik.Commands {
    internal sealed class ImportTargetListMenuItem : CommandMenuBarItem {
        public ImportTargetListMenuItem() : base(ConsoleCommands.ImportTargetList, "Target List", ApplicationIcons.TargetList) {}
    }
}
