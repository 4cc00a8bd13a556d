/*
 * Code-behind for the library categories page. Its Open command navigates to the selected category
 * node, and it is enabled only when exactly one grid row is selected.
 */
using System;
using System.Linq;
using System.Windows.Input;
using QuabeNix.Diagnostics;
using QuabeNix.DevEx;

namespace QuabeNix.QuaneVik.Library
{
    [PageControl(typeof(LibraryPackageCategoriesViewModel))]
    [UsedImplicitly]
    public partial class CategoriesPage
    {
        public CategoriesPage()
        {
            InitializeComponent();
        }

        private void CommandBinding_OnExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                Prompt.ShowWaitPointer();
                // Only the first selected item is checked; if it is not a category node, nothing
                // happens.
                if (List.Grid.SelectedItems.OfType<object>().FirstOrDefault() is LibraryPackageCategoryViewModelNode node)
                {
                    NavigationCommands.GoToPage.Execute(node, this);
                }
            }
            catch (Exception ex)
            {
                Prompt.Warning(ex);
            }
        }

        private void Open_OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = false;
            // Before the page has loaded, the command stays disabled without touching the grid.
            if (!IsLoaded)
            {
                return;
            }
            try
            {
                e.CanExecute = List.Grid.SelectedItems.Count == 1;
            }
            catch (Exception ex)
            {
                // Errors while reading the selection are logged at debug level and leave the
                // command disabled.
                Log.Current.Debug(ex);
                e.CanExecute = false;
            }
        }
    }
}
