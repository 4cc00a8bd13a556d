/*
 * Menu item that fires the console's new-folder command with the folder-new icon.
 */
using QuabeNix.Bars;
using QuabeNix.QuaneVik.Resources;

namespace QuabeNix.QuaneVik.Commands {
    internal sealed class NewFolderMenuItem : CommandMenuBarItem {
        public NewFolderMenuItem() : base(ConsoleCommands.NewFolder, "New Folder", ApplicationIcons.FolderNew) {}
    }
}
