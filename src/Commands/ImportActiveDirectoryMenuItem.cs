/*
 * Menu item that fires the console's Active Directory import command, with its own caption and
 * icon.
 */
using QuabeNix.Bars;
using QuabeNix.QuaneVik.Resources;

namespace QuabeNix.QuaneVik.Commands {
    internal sealed class ImportActiveDirectoryMenuItem : CommandMenuBarItem {
        public ImportActiveDirectoryMenuItem() : base(ConsoleCommands.ImportActiveDirectory, "Active Directory", ApplicationIcons.ActiveDirectory) {}
    }
}
