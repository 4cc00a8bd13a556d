/*
 * Recent-file entry whose caption and command parameter are both the file name, so the import
 * command receives that path.
 */
using QuabeNix.Bars;
using QuabeNix.QuaneVik.Resources;
using QuabeNix.Resources;

namespace QuabeNix.QuaneVik.Commands {
    class ImportFileRecentMenuItem : CommandMenuBarItem {
        public ImportFileRecentMenuItem(string fileName) : base(ConsoleCommands.ImportFile, fileName, StandardIcons.File32) {
            CommandParameter = fileName;
        }
    }
}
