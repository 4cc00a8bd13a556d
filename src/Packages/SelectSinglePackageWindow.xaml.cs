/*
 * Lets the user pick one package in a modal tree dialog whenever a view model publishes a prompt
 * for a single package. The result is written back into the event arguments. A static initializer
 * subscribes the handler. The handler opens the window with the earlier selection already chosen,
 * and only sets a selection again if the dialog is accepted with a package node selected.
 */
namespace QuabeNix.QuaneVik.Packages {
    using QuabeNix.Controls;
    using QuabeNix.General;
    using QuabeNix.QuaneVik;
    /// <summary>
    /// Interaction logic for SelectSinglePackageWindow.xaml
    /// </summary>
    internal sealed partial class SelectSinglePackageWindow : AADialog
    {
        public SelectSinglePackageWindow()
        {
            InitializeComponent();
            using (UISettings settings = this.Settings()) {
                settings.ReadWindowSize(this);
            }
        }

        protected override bool OnCanSaveDialog() {
            // Saving is allowed only when the selected node holds a package's details; any other
            // node type, or no selection, keeps the dialog from saving.
            return Tree.GetSelectedPackage() is PackageDetailsPackageViewModel;
        }

        [QuabeNix.ViewModelEventInitializer]
        private static void ViewModelEventInitializer() {
            PackageViewModel.CommandHandlers.OnPromptForSinglePackage.Published += OnPromptForSinglePackage_Published;
        }

        private static void OnPromptForSinglePackage_Published(PromptForSinglePackageEventArgs e) {
            var window = new SelectSinglePackageWindow();
            window.Tree.SelectNode(e.Selection == null ? null : e.Selection.Node);
            // The selection is cleared before the dialog opens, so cancelling, or accepting
            // without a package, hands the caller null rather than the old selection.
            e.Selection = null;
            if (window.ShowDialog(global::QuabeNix.QuaneVik.App.ActiveWindow)) {
                var package = window.Tree.GetSelectedPackage() as PackageDetailsPackageViewModel;
                if (package != null) {
                    e.Selection = package.Package;
                }
            }
        }
    }
}
