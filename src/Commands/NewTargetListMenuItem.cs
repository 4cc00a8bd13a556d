/*
 * Menu item that fires the console's new target list command with its own caption and icon.
 */
using QuabeNix.Bars;
using QuabeNix.QuaneVik.Resources;

namespace QuabeNix.QuaneVik.Commands {
    internal sealed class NewTargetListMenuItem : CommandMenuBarItem {
        public NewTargetListMenuItem() : base(ConsoleCommands.NewTargetList, "New Target List", ApplicationIcons.TargetListNew) { }
    }
}
