/*
 * Menu item that fires the console's Spiceworks import command with its own caption and icon.
 */
using QuabeNix.Bars;
using QuabeNix.QuaneVik.Resources;

namespace QuabeNix.QuaneVik.Commands {
    internal sealed class ImportSpiceworksMenuItem : CommandMenuBarItem {
        public ImportSpiceworksMenuItem() : base(ConsoleCommands.ImportSpiceworks, "Spiceworks", ApplicationIcons.Spiceworks) {}
    }
}
