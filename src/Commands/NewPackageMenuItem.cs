/*
 * Menu item that fires the console's new-package command with the package-new icon.
 */
using QuabeNix.Bars;
using QuabeNix.QuaneVik.Resources;

namespace QuabeNix.QuaneVik.Commands {
    internal sealed class NewPackageMenuItem : CommandMenuBarItem {
        public NewPackageMenuItem() : base(ConsoleCommands.NewPackage, "New Package", ApplicationIcons.PackageNew) {}
    }
}
