/*
 * Menu item that fires the text file import command, shown with the generic 32-pixel file icon.
 */
using QuabeNix.Bars;
using QuabeNix.QuaneVik.Resources;
using QuabeNix.Resources;

namespace QuabeNix.QuaneVik.Commands {
    internal sealed class ImportFileMenuItem : CommandMenuBarItem {
        public ImportFileMenuItem() : base(ConsoleCommands.ImportFile, "Text File", StandardIcons.File32) {}
    }
}
