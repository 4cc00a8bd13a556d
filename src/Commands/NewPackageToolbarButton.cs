/*
 * Toolbar button with the same command, caption and icon as the new-package menu item.
 */
using QuabeNix.Bars;
using QuabeNix.QuaneVik.Resources;

namespace QuabeNix.QuaneVik.Commands {
    class NewPackageToolbarButton : CommandMenuBarItem {
        public NewPackageToolbarButton() : base(ConsoleCommands.NewPackage, "New Package", ApplicationIcons.PackageNew) {}
    }
}
