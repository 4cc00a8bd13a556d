/*
 * Menu item that runs the package library's multi-import command under the caption "Import
 * Selected", without an icon.
 */
using QuabeNix.Bars;
using QuabeNix.QuaneVik.Library;

namespace QuabeNix.QuaneVik.Commands {
    internal sealed class ImportLibraryPackageMenuItem : CommandMenuBarItem {
        public ImportLibraryPackageMenuItem() : base(LibraryPackageViewModel.CommandHandlers.ImportMultiple, "Import Selected") {}
    }
}
