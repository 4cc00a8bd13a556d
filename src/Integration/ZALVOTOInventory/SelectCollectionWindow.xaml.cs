/*
 * Modal dialog that hosts a CollectionTree for picking one collection. The constructor restores
 * the saved window size, and SelectedCollection passes through the tree's current choice.
 * SelectCollection shows the dialog over the active window and returns the pick, or null when the
 * dialog is not confirmed.
 */
using System.Windows;
using System.Windows.Input;
using QuabeNix.Controls;

namespace QuabeNix.QuaneVik.Integration.ZALVOTOInventory
{
    internal sealed partial class SelectCollectionWindow
    {
        public SelectCollectionWindow()
        {
            InitializeComponent();
            if (this.GetIsDesignMode())
                return;

            using (var settings = Controls.ControlExtensions.Settings(this))
                settings.ReadWindowSize(this);
        }

        internal ZALVOTOInventoryCollectionViewModel SelectedCollection
        {
            get { return Tree.SelectedCollection; }
        }

        private void SaveCommand_CanExecute(object sender, [NotNull] CanExecuteRoutedEventArgs e)
        {
            // Save stays disabled until the window has loaded and a collection other than the
            // library root is selected.
            e.CanExecute = IsLoaded && SelectedCollection != null && !SelectedCollection.Type.Equals("CollectionLibraryRoot");
        }

        private void SaveCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.Close(true);
        }

        internal static ZALVOTOInventoryCollectionViewModel SelectCollection()
        {
            var window = new SelectCollectionWindow();
            return window.ShowDialog(App.ActiveWindow) ? window.SelectedCollection : null;
        }
    }
}
