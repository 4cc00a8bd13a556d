/*
 * Menu item that navigates to the package library through the GoToPage command, passing the
 * library node as its parameter. Setup is queued on the dispatcher. Once a database is open, it
 * subscribes to the library view model and swaps the icon and tooltip whenever the updated-package
 * flag changes.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using QuabeNix.Bars;
using QuabeNix.Converters;
using QuabeNix.Data;
using QuabeNix.QuaneVik.Library;
using QuabeNix.QuaneVik.Resources;

namespace QuabeNix.QuaneVik.Commands {
    class PackageLibraryMenuItem : CommandMenuBarItem {
        public PackageLibraryMenuItem() : base(System.Windows.Input.NavigationCommands.GoToPage, "Package Library") {
            // Initialization is queued rather than run inline. If no database is open when it
            // runs, the item keeps no parameter, icon or tooltip, and nothing in this class tries
            // again.
            Dispatcher.BeginInvoke(new System.Action(Initialize));
        }

        private void Initialize() {
            if(!DatabaseManager.IsCurrentOpen)
                  return;

            PackageLibraryViewModel library = PackageLibraryViewModel.Current;
            CommandParameter = library.Node;

            // The subscription lasts as long as the library view model raises it, so updates keep
            // reaching this item.
            library.PropertyChanged.Subscribe(LibraryPropertyChanged);
            UpdateIcon();
            BindTooltip();
        }

        private void LibraryPropertyChanged(object sender, PropertyChangedEventArgs e) {
            // Only a change to the updated-package flag triggers a refresh, and both updates are
            // routed through this item's dispatcher.
            if(e.HasProperty(PackageLibraryViewModel.HasUpdatedPackageProperty.Name)) {
                Dispatcher.SafeInvoke(UpdateIcon);
                Dispatcher.SafeInvoke(BindTooltip);
            }
        }

        private void BindTooltip() {
            if(PackageLibraryViewModel.Current.HasUpdatedPackage) {
                // The parameter holds a singular and a plural form separated by "|", with {0} for
                // the count. While bound, the tooltip follows UpdatedPackageCount live.
                SetBinding(ToolTipProperty,
                           new Binding {
                               Source = PackageLibraryViewModel.Current,
                               Path = new PropertyPath(PackageLibraryViewModel.UpdatedPackageCountProperty.Name),
                               Converter = StandardConverters.IntegerToPluralConverter,
                               ConverterParameter = "1 Updated Package|{0} Updated Packages"
                           });
            }
            else {
                // With no updated package, clearing the binding removes the tooltip entirely.
                BindingOperations.ClearBinding(this, ToolTipProperty);
            }
        }

        private void UpdateIcon() {
            PackageLibraryViewModel library = PackageLibraryViewModel.Current;
            // Chooses the update icon only while at least one updated package is flagged.
            Icon = library.HasUpdatedPackage ? ApplicationIcons.LibraryUpdate : ApplicationIcons.Library;
        }
    }
}
